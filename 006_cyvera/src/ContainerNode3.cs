/// <summary>
/// Expression node that wraps exactly one inner node: its function name is the group keyword, its
/// only argument is that inner node, and its label formats a call around the inner label.
/// </summary>
internal sealed class ContainerNode3 : ExpressionBase, INamed
{
	private readonly INamed inner;

	public ContainerNode3(INamed inner)
	{
		this.inner = inner;
	}

	public INamed Inner()
	{
		return inner;
	}

	public string FunctionName
	{
		get
		{
			return Keywords2.Group;
		}
	}

	public INamed[] Arguments
	{
		get
		{
			return new INamed[] { inner };
		}
	}

	public string GetLabel()
	{
		return IntConverter.FormatCall(FunctionName, inner.GetLabel());
	}
}
