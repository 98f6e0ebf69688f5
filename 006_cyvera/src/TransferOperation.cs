/// <summary>
/// Holds a target set once at construction; the primary flag picks which of two text keys names the
/// base node.
/// </summary>
internal sealed class TransferOperation : ElementNode
{
	private TransferTarget target;

	public TransferOperation(TransferTarget target, bool primary)
		: base(primary ? StringConstants.TextKey82 : StringConstants.TextKey81, false, false)
	{
		this.Target(target);
	}

	public TransferTarget Target()
	{
		return target;
	}

	private void Target(TransferTarget value)
	{
		target = value;
	}
}
