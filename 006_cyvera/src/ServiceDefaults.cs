/// <summary>
/// Static default values for a key, content root, schema and level, read from other static members
/// or a fixed cast.
/// </summary>
internal static class ServiceDefaults
{
    public static string DefaultKey = ResourceNames.qh;
    public static IContentProvider DefaultRoot = Catalog.Zh;
    public static INamed DefaultSchema = CodecRegistry.T9;
    public static Level DefaultOptions = (Level)12;
}
