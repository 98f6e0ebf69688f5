/// <summary>
/// Static defaults for a name, an options provider combining two Catalog providers, a style and a
/// level.
/// </summary>
internal static class DefaultSettings2
{
    public static string DefaultName = ResourceNames.j9;

    public static IContentProvider DefaultOptions = Catalog.Z(new IContentProvider[2] { Catalog.c, Catalog.eay });

    public static INamed DefaultStyle = CodecRegistry.Th;

    public static Level DefaultLevel = (Level)8;
}
