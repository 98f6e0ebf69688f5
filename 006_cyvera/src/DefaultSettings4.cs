/// <summary>
/// Static defaults: a label, the catalog's default provider, the registry default value and mode
/// None.
/// </summary>
internal static class DefaultSettings4
{
    public static string DefaultLabel = ResourceNames.Label;

    public static IContentProvider DefaultResolver = Catalog.Default;
    public static INamed DefaultValue = CodecRegistry.Default;
    public static Level DefaultMode = Level.None;
}
