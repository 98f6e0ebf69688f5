/// <summary>
/// Holds, as static fields, the identifier, single alias, policy, provider and level of one
/// profile.
/// </summary>
internal static class DefaultProfile2
{
    public static string Identifier = ResourceNames.oh;
    public static string[] Aliases = new[] { ResourceNames.u9 };
    public static IContentProvider Policy = Catalog.a;
    public static INamed Provider = CodecRegistry.dh;
    public static Level Level = Level.hme;
}
