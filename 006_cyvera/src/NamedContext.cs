/// <summary>
/// Pairs a ContextData with a name, both fixed at construction. It also holds a SourceLocation
/// handle that starts at its default value and can be replaced through SetHandle.
/// </summary>
internal class NamedContext
{
	private readonly ContextData context;

	private readonly string name;

	private SourceLocation handle;

	public NamedContext(ContextData context, string name)
	{
		this.context = context;
		this.name = name;
	}

	public ContextData GetContext()
	{
		return this.context;
	}

	public string GetName()
	{
		return this.name;
	}

	public SourceLocation GetHandle()
	{
		return this.handle;
	}

	public void SetHandle(SourceLocation handle)
	{
		this.handle = handle;
	}
}
