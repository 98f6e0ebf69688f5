/// <summary>
/// Static, publicly writable fallbacks: a label, a three-name array, a content provider, a key and
/// level 12, each taken from other static members when the type initializes.
/// </summary>
internal static class FallbackOptions
{
    public static string FallbackLabel = ResourceNames.pA;

    public static string[] FallbackNames = new string[3]
    {
        ResourceNames.xA,
        ResourceNames.CA,
        ResourceNames.dA
    };

    public static IContentProvider FallbackValue = Catalog.ebb;

    public static INamed FallbackKey = CodecRegistry.r;

    public static Level FallbackLevel = (Level)12;
}
