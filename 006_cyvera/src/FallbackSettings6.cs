/// <summary>
/// Fixed settings for one property: a label, a provider that chooses between the Primary and
/// Secondary keywords, a fallback value from CodecRegistry and Level.None.
/// </summary>
internal static class FallbackSettings6 {
    public static string Label = ResourceNames.FallbackLabel;

    public static IContentProvider Resolver = Catalog.Choose(Keyword.Primary, Keyword.Secondary);

    public static INamed Fallback = CodecRegistry.FallbackValue;

    public static Level Mode = Level.None;
}
