/*
 * Reads and writes fill settings in the graphics state of a content element. Each setter passes a
 * callback to the owner's rOFgZ with true, and the callback sets one state field. HasClip reads
 * the same p flag that SetAntialias writes. For LayoutNode2 owners it also checks the ksf().jbh()
 * flag.
 */
using System;

internal sealed class ShapeFillOptions
{
	private readonly ContentElement owner;

	internal ShapeFillOptions(ContentElement owner)
	{
		this.owner = owner;
	}

	internal ContentElement GetOwner()
	{
		return this.owner;
	}

	public bool HasClip()
	{
		return this.GetOwner().Z().p.jpr() || (this.GetOwner() is LayoutNode2 && this.GetOwner().ksf().jbh().C());
	}

	public void SetAntialias(bool enabled)
	{
		// GeometryShape and LayoutNode2 owners also mirror the antialias flag into ksf().jbh().
		this.GetOwner().rOFgZ(new Action<ContentElement, GraphicsStateValues>((element, state) =>
		{
			state.p = BooleanObject.Z(enabled);
			if (element is GeometryShape || element is LayoutNode2)
			{
				element.ksf().jbh().C(enabled);
			}
		}), true);
	}

	public FillRule GetFillRule()
	{
		// A set O flag means EvenOdd; otherwise the rule is nonzero winding.
		return this.GetOwner().Z().O.jpr() ? FillRule.EvenOdd : FillRule.NonzeroWindingNumber;
	}

	public void SetFillRule(FillRule rule)
	{
		// Rejects any value outside the range from NonzeroWindingNumber to EvenOdd before the
		// state is touched.
		if (rule < FillRule.NonzeroWindingNumber || rule > FillRule.EvenOdd)
		{
			throw ExceptionFactory.OutOfRangeWithValue(new object[] { ResourceStringDecoder.GetString(508172735), rule, ResourceStringDecoder.GetString(508154322), ResourceStringDecoder.GetString(508154285) });
		}
		this.GetOwner().rOFgZ(new Action<ContentElement, GraphicsStateValues>((element, state) =>
		{
			state.O = BooleanObject.Z(rule == FillRule.EvenOdd);
		}), true);
	}
}
