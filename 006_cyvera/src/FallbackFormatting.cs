/// <summary>
/// Fallback label, name list, colour, font and alignment. These fields are writable, so any
/// assignment changes them for every later reader.
/// </summary>
internal static class FallbackFormatting
{
    public static string FallbackLabel = ResourceNames.e;

    public static string[] FallbackNames = new string[1] { ResourceNames.b };

    public static IContentProvider FallbackColor = CollectionHelper.Z(Catalog.f);

    public static INamed FallbackFont = CodecRegistry.uA;

    public static Level FallbackAlignment = (Level)0;
}
