/*
 * Holds four ColorValue2 sides, in top, right, bottom, left order, plus an important flag, and
 * renders them as a space-separated label.
 */
using System.Text;

internal sealed class QuadValue : KeyBase, INamed
{
	private readonly ColorValue2 bottom;

	private readonly ColorValue2 left;

	private readonly ColorValue2 right;

	private readonly ColorValue2 top;

	private readonly bool important;

	public QuadValue(ColorValue2 top, ColorValue2 right, ColorValue2 bottom, ColorValue2 left, bool important)
	{
		this.top = top;
		this.right = right;
		this.bottom = bottom;
		this.left = left;
		this.important = important;
	}

	public ColorValue2 Bottom()
	{
		return bottom;
	}

	public ColorValue2 Left()
	{
		return left;
	}

	public ColorValue2 Top()
	{
		return top;
	}

	public ColorValue2 Right()
	{
		return right;
	}

	public bool IsImportantSet()
	{
		return important;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetLabel()
	{
		// Skips each side equal to ColorValue2.D. For example, top a, right D, bottom b and left c
		// give "a b c". If top itself is D, no side is printed, even when the others are set, and
		// only the important keyword can appear.
		StringBuilder stringBuilder = StringBuilderHelper.irm();
		if (!top.Equals(ColorValue2.D))
		{
			stringBuilder.Append(top.GetLabel());
			if (!right.Equals(ColorValue2.D))
			{
				stringBuilder.Append(' ');
				stringBuilder.Append(right.GetLabel());
			}
			if (!bottom.Equals(ColorValue2.D))
			{
				stringBuilder.Append(' ');
				stringBuilder.Append(bottom.GetLabel());
			}
			if (!left.Equals(ColorValue2.D))
			{
				stringBuilder.Append(' ');
				stringBuilder.Append(left.GetLabel());
			}
			// A separator goes before the keyword only when side text precedes it. With top D and
			// important set, the label is the keyword alone.
			if (important)
			{
				stringBuilder.Append(' ');
			}
		}
		if (important)
		{
			stringBuilder.Append(Keyword.uB);
		}
		return StringBuilderHelper.Z(stringBuilder);
	}
}
