/// <summary>
/// Mutable static fallback values: a label, a format provider and a handler taken from shared
/// registries, plus Mode left at default(Level).
/// </summary>
internal static class FallbackSettings7
{
    public static string Label = ResourceNames.FallbackLabel;

    public static IContentProvider Format = Catalog.FallbackFormat;

    public static INamed Handler = CodecRegistry.FallbackHandler;

    public static Level Mode = default(Level);
}
