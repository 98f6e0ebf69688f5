/*
 * Mutable holder of rendering settings: two margin sets, alignment, a point array, two flags and a
 * depth, on top of a context node. The second margins start at 9 by 0 points; the object also
 * starts visible, left-aligned, disabled, with empty rules and depth 0. The first margins keep
 * their default value. Describe returns an independent copy that shares source, owner and context.
 */
using System;

internal sealed class RenderState : ContextualNode
{
	private Margins layoutA;

	private Margins layoutB;

	private bool active;

	private Measurement source;

	private EndPoint owner;

	private PathOp target;

	private Alignment mode;

	private Point2D[] rules;

	private bool visible;

	private bool enabled;

	private int depth;

	public RenderState(Measurement source, EndPoint owner, ColorRange context)
		: base(context)
	{
		(this.source, this.owner) = (source, owner);
		layoutB = new Margins(9.0, 0.0, LengthUnit.Point);
		visible = true;
		mode = Alignment.Left;
		rules = new Point2D[0];
		enabled = false;
		depth = 0;
	}

	/// <summary>
	/// Returns the first margin set, the one SetLayoutA writes.
	/// </summary>
	public Margins Tag()
	{
		return layoutA;
	}

	public void SetLayoutA(Margins value)
	{
		layoutA = value;
	}

	public Margins GetLayoutB()
	{
		return layoutB;
	}

	public void SetLayoutB(Margins value)
	{
		layoutB = value;
	}

	public bool IsActive()
	{
		return active;
	}

	public void SetActive(bool value)
	{
		active = value;
	}

	public Measurement Source()
	{
		return source;
	}

	public void SetSource(Measurement value)
	{
		source = value;
	}

	public EndPoint Owner()
	{
		return owner;
	}

	public void SetOwner(EndPoint value)
	{
		owner = value;
	}

	public PathOp Target()
	{
		return target;
	}

	public void SetTarget(PathOp value)
	{
		target = value;
	}

	public Alignment Mode()
	{
		return mode;
	}

	public void SetMode(Alignment value)
	{
		mode = value;
	}

	public Point2D[] Rules()
	{
		return rules;
	}

	public void SetRules(Point2D[] value)
	{
		// Null is stored as an empty array, so Rules never returns null and Describe can always
		// clone it.
		if (value == null)
		{
			rules = new Point2D[0];
		}
		else
		{
			rules = value;
		}
	}

	public bool IsVisible()
	{
		return visible;
	}

	public void SetVisible(bool value)
	{
		visible = value;
	}

	public bool IsEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}

	public int Depth()
	{
		return depth;
	}

	public void SetDepth(int value)
	{
		// Negative depth throws; zero and above are kept.
		if (value < 0)
		{
			throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508121651));
		}
		depth = value;
	}

	internal override ContextualNode Describe()
	{
		// Rules gets a fresh array, so replacing an element in one copy does not affect the other;
		// all other fields are assigned as they stand.
		return new RenderState(source, owner, context)
		{
			layoutA = layoutA,
			layoutB = layoutB,
			active = active,
			target = target,
			mode = mode,
			rules = (Point2D[])rules.Clone(),
			visible = visible,
			enabled = enabled,
			depth = depth
		};
	}
}
