/// <summary>
/// Static defaults for a name, a content mode, a policy and a Level of zero.
/// </summary>
static class DefaultSettings7
{
    public static string DefaultName = ResourceNames.X9;
    public static IContentProvider DefaultMode = Catalog.xA;
    public static INamed DefaultPolicy = CodecRegistry.BA;
    public static Level DefaultLimit = 0;
}
