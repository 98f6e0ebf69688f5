/*
 * Holds up to five selector parts, set once in the constructor, and rebuilds their text in
 * GetLabel, skipping null parts. Head, body and tail are joined by single spaces. Child and
 * sibling each follow a fixed separator with no space.
 */
using System.Text;

internal sealed class SelectorSequence : KeyBase, INamed
{
	private readonly INamed head;

	private readonly INamed body;

	private readonly INamed child;

	private readonly INamed sibling;

	private readonly INamed tail;

	public string GetLabel()
	{
		StringBuilder stringBuilder = StringBuilderHelper.Acquire();
		if (head != null)
		{
			if (stringBuilder.Length > 0)
			{
				stringBuilder.Append(' ');
			}
			stringBuilder.Append(head.GetLabel());
		}
		if (body != null)
		{
			if (stringBuilder.Length > 0)
			{
				stringBuilder.Append(' ');
			}
			stringBuilder.Append(body.GetLabel());
		}
		if (child != null)
		{
			stringBuilder.Append(ResourceStringDecoder.GetString(508184642)).Append(child.GetLabel());
		}
		if (sibling != null)
		{
			// Without a child the separator is written twice before the sibling. A sibling alone
			// gives separator, separator, sibling; with a child the text is separator, child,
			// separator, sibling.
			if (child == null)
			{
				stringBuilder.Append(ResourceStringDecoder.GetString(508184642));
			}
			stringBuilder.Append(ResourceStringDecoder.GetString(508184642)).Append(sibling.GetLabel());
		}
		if (tail != null)
		{
			if (stringBuilder.Length > 0)
			{
				stringBuilder.Append(' ');
			}
			stringBuilder.Append(tail.GetLabel());
		}
		return StringBuilderHelper.Release(stringBuilder);
	}

	public SelectorSequence(INamed head, INamed body, INamed child, INamed sibling, INamed tail)
	{
		this.head = head;
		this.body = body;
		this.child = child;
		this.sibling = sibling;
		this.tail = tail;
	}

	public INamed Head()
	{
		return head;
	}

	public INamed Body()
	{
		return body;
	}

	public INamed Child()
	{
		return child;
	}

	public INamed Sibling()
	{
		return sibling;
	}

	public INamed Tail()
	{
		return tail;
	}
}
