/// <summary>
/// A name, one alias, a provider, a key and Low mode, all as assignable static fields.
/// </summary>
internal static class DefaultSettings13
{
    public static string DefaultName = ResourceNames.GA;

    public static string[] DefaultAliases = new string[1]
    {
    ResourceNames.vA
    };

    public static IContentProvider DefaultProvider = Catalog.lA;

    public static INamed DefaultKey = CodecRegistry.F;

    public static Level DefaultMode = Level.Low;
}
