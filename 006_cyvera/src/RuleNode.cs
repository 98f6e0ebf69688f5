/// <summary>
/// Holds a Point2D rule and a ColorRange condition, the condition kept in the base context field.
/// Both can be set, and Describe returns a new node copying both.
/// </summary>
internal sealed class RuleNode : ContextualNode
{
	private Point2D rule;

	public RuleNode(Point2D rule, ColorRange range)
		: base(range)
	{
		this.rule = rule;
	}

	public Point2D Tag()
	{
		return rule;
	}

	public void SetRule(Point2D value)
	{
		rule = value;
	}

	public ColorRange GetCondition()
	{
		return context;
	}

	public void Context(ColorRange value)
	{
		context = value;
	}

	internal override ContextualNode Describe()
	{
		return new RuleNode(rule, context);
	}
}
