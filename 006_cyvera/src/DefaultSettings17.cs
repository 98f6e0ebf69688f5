/// <summary>
/// Reassignable static defaults for a style name, paint, font and a Level of 8.
/// </summary>
internal static class DefaultSettings17
{
    public static string DefaultStyleName = ResourceNames.x9;

    public static IContentProvider DefaultPaint = Catalog.q;

    public static INamed DefaultFont = CodecRegistry.zA;

    public static Level DefaultSize = (Level)8;
}
