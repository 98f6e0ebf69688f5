/// <summary>
/// Holds the secondary settings: a resource name, a one-element array of alternate names, content
/// provider, codec source and Level.None, as writable statics.
/// </summary>
internal static class FallbackOptions2
{
	public static string FallbackName = ResourceNames.Secondary;

	public static string[] FallbackNames = new string[]
	{
		ResourceNames.Alternate
	};

	public static IContentProvider FallbackStyle = Catalog.Secondary;

	public static INamed FallbackSource = CodecRegistry.Secondary;

	public static Level FallbackFlags = Level.None;
}
