/// <summary>
/// Mutable static defaults: a name, a content provider, a codec and a level, each taken from shared
/// registries.
/// </summary>
internal static class DefaultStyles
{
	public static string Name = ResourceNames.DefaultName;

	public static IContentProvider Style = Catalog.DefaultProvider;

	public static INamed Format = CodecRegistry.DefaultCodec;

	public static Level Alignment = Level.Default;
}
