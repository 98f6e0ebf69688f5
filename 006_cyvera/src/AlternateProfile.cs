/// <summary>
/// Holds, as static fields, the identifier, one alias, policy, provider and level of another
/// profile.
/// </summary>
internal static class AlternateProfile
{
    public static string Identifier = ResourceNames.i;
    public static string[] Aliases = new[] { ResourceNames.r };
    public static IContentProvider Policy = Catalog.Nh;
    public static INamed Provider = CodecRegistry.k9;
    public static Level Level = Level.jwx;
}
