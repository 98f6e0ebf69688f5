/// <summary>
/// Expression named by Keyword.Value whose single child wraps the constructor string; GetLabel
/// combines that name with the joined children.
/// </summary>
internal sealed class UploadCompleted : ExpressionBase, INamed
{
	private readonly string name;

	public UploadCompleted(string name)
	{
		this.name = name;
	}

	public string GetName()
	{
		return Keyword.Value;
	}

	public INamed[] GetChildren()
	{
		return new INamed[]
		{
			new NamedValue(this.name)
		};
	}

	public string GetLabel()
	{
		return IntConverter.Combine(GetName(), CollectionHelper.Join<INamed>(GetChildren(), ResourceStringDecoder.GetString(508184828)));
	}
}
