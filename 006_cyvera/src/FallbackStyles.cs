/// <summary>
/// Mutable static fallback defaults: a name with one alias, a content provider, a codec and a
/// level.
/// </summary>
internal static class FallbackStyles
{
	public static string Name = ResourceNames.FallbackName;

	public static string[] Aliases = new string[]
	{
		ResourceNames.FallbackAlias
	};

	public static IContentProvider Style = Catalog.FallbackProvider;

	public static INamed Format = CodecRegistry.FallbackCodec;

	public static Level Alignment = Level.Default;
}
