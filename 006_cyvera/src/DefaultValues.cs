/// <summary>
/// Shared defaults copied from other types' static members at type initialization; the fields are
/// writable.
/// </summary>
internal static class DefaultValues
{
    public static string DefaultText = ResourceNames.w9;

    public static IContentProvider DefaultFormat = Catalog.AA;

    public static INamed DefaultSource = CodecRegistry.ah;

    public static Level DefaultMode = default(Level);
}
