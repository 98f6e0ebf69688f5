/// <summary>
/// Lays out a LayoutArea inside its parent node. It takes the parent's full width and either the
/// whole height or the part below its sibling, then evaluates. After that it replaces its stored
/// height. When drawing, it translates the origin to its own bounds.
/// </summary>
internal sealed class RectangleLayout : SelectorMatcher
{
	public RectangleLayout(NodeBase node, LayoutArea layout)
		: base(node)
	{
		this.layout = layout;
	}

	public override ChildElement GetFirstChild()
	{
		return this.layout.FirstChild;
	}

	public LayoutArea GetLayout()
	{
		return this.layout;
	}

	public override EvaluationResult Evaluate(EvaluationContext context)
	{
		if (this.GetSibling() == null)
		{
			base.SetBounds(new Bounds(0.0, 0.0, this.GetParentNode().GetBounds().Width(), this.GetParentNode().GetBounds().Height()));
		}
		else
		{
			// With a sibling, the box starts at the sibling's bottom; a parent height of 100 and a
			// sibling bottom of 30 give a box at y 30 with height 70.
			base.SetBounds(new Bounds(0.0, this.GetSibling().GetBounds().Bottom(), this.GetParentNode().GetBounds().Width(), this.GetParentNode().GetBounds().Height() - this.GetSibling().GetBounds().Bottom()));
		}
		EvaluationResult result = base.Evaluate(context);
		Bounds bounds = this.GetBounds();
		// After the base evaluation only the height is replaced, keeping X, Y and width. It
		// becomes the sibling's bottom when IsSplit is true, and 0 otherwise.
		if (this.IsSplit())
		{
			base.SetBounds(new Bounds(bounds.X(), bounds.Y(), bounds.Width(), this.GetSibling().GetBounds().Bottom()));
		}
		else
		{
			base.SetBounds(new Bounds(bounds.X(), bounds.Y(), bounds.Width(), 0.0));
		}
		return result;
	}

	public override void Draw(IAudioRenderer renderer, ParserState state, AffineMatrix2 matrix)
	{
		// The translation is applied to the result of Clone, not to the matrix the caller passed
		// in.
		matrix = matrix.Clone();
		matrix.Translate(this.GetBounds().X(), this.GetBounds().Y());
		base.Draw(renderer, state, matrix);
	}

	private LayoutArea layout;
}
