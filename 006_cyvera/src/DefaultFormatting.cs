/// <summary>
/// Read-only default label, colour, font and alignment, set once when the type initialises. The
/// alignment is level zero.
/// </summary>
internal static class DefaultFormatting
{
    public static readonly string DefaultLabel = ResourceNames.rh;

    public static readonly IContentProvider DefaultColor = Catalog.Vh;

    public static readonly INamed DefaultFont = CodecRegistry.ch;

    public static readonly Level DefaultAlignment = (Level)0;
}
