/// <summary>
/// Mutable static fallback settings: a name, one alias, a content provider, a codec, Normal level.
/// </summary>
static class FallbackSettings5
{
    public static string FallbackName = ResourceNames.FallbackName;

    public static string[] Aliases = new string[] { ResourceNames.FallbackAlias };

    public static IContentProvider Formatter = Catalog.Fallback;

    public static INamed Encoder = CodecRegistry.FallbackCodec;

    public static Level Mode = Level.Normal;
}
