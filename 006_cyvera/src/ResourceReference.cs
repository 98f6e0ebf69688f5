/// <summary>
/// An element node that pairs an xP kind with a SourceLocation. Its identifier comes from IP.Z and
/// its name from the kind's enum description.
/// </summary>
internal sealed class ResourceReference : ElementNode
{
	private readonly xP kind;

	private readonly SourceLocation location;

	public ResourceReference(xP kind, SourceLocation location)
		: base(StringConstants.TextKey04, false, false)
	{
		this.kind = kind;
		this.location = location;
	}

	public SourceLocation GetTarget()
	{
		return location;
	}

	public int GetIdentifier()
	{
		return IP.Z(kind);
	}

	public string GetName()
	{
		return CoreExtensions.GetEnumDescription<xP>(kind);
	}
}
