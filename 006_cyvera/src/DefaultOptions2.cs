/// <summary>
/// Static, publicly writable defaults: a label, a content provider, a key and level 1, each read
/// from another static member.
/// </summary>
internal static class DefaultOptions2
{
    public static string DefaultLabel = ResourceNames.v9;

    public static IContentProvider DefaultValue = Catalog.x;

    public static INamed DefaultKey = CodecRegistry.q9;

    public static Level DefaultLevel = (Level)1;
}
