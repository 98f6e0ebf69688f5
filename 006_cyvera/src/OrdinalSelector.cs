/*
 * Matches an element whose 1-based position, counted only among its parent's children that pass
 * the target filter, equals Offset() plus a whole non-negative multiple of Index(). An element
 * with no parent never matches.
 */
using System;

internal sealed class OrdinalSelector : OffsetReference, IFilter
{
	public OrdinalSelector(int index, int offset, IFilter target)
		: base(RuleKind.j, index, offset, target)
	{
	}

	public bool IsAtOrdinal(IElement element, IElement scope)
	{
		IElement parent = ((Container)element).U;
		if (parent != null)
		{
			int sign = Math.Sign(Index());
			int count = 0;
			for (int i = 0; i < ((Container)parent).C.u; i++)
			{
				IElement child = ((Container)parent).C[i] as IElement;
				if (child == null || !Target().IsAtOrdinal(child, scope))
				{
					continue;
				}
				count++;
				if ((object)child == (object)element)
				{
					// With Index 2 and Offset 1, counts 1, 3 and 5 match. With Index −1 and Offset
					// 3, counts 1 to 3 match. With Index 0, only count == Offset() matches, and
					// the modulo is never reached because the sign test fails first.
					int difference = count - Offset();
					return difference == 0 || (Math.Sign(difference) == sign && difference % Index() == 0);
				}
			}
		}
		return false;
	}
}
