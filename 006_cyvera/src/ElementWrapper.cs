/// <summary>
/// ByteReader subclass that adds only a static Create factory, which passes the conversion options
/// to the base constructor.
/// </summary>
internal sealed class ElementWrapper : ByteReader
{
	protected internal ElementWrapper(ConvertOptions options)
		: base(options)
	{
	}

	public static ElementWrapper Create(ConvertOptions options)
	{
		return new ElementWrapper(options);
	}
}
