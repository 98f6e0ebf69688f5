/// <summary>
/// Static settings: a ResourceNames label, one alias and four keywords, a Catalog content mapping,
/// no fallback, and level 26.
/// </summary>
internal static class AlternateDefaults
{
    public static string Label = ResourceNames.J;
    public static string[] Aliases = new string[] { ResourceNames.xA };

    public static IContentProvider Mapping = Catalog.u(Catalog.mh);

    public static INamed Fallback = null;

    public static Level Priority = (Level)26;

    public static string[] Keywords = new string[] { ResourceNames.yA, ResourceNames.bA, ResourceNames.DA, ResourceNames.UA };
}
