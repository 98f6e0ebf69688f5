/// <summary>
/// Writable static defaults: a primary name, one alias, a Catalog.V resolver, a CodecRegistry.ZA
/// fallback and Level.None.
/// </summary>
static class NameDefaults
{
    public static string PrimaryName = ResourceNames.t;
    public static string[] AliasNames = new[] { ResourceNames.b };
    public static IContentProvider Resolver = CollectionHelper.Z(Catalog.V);
    public static INamed Fallback = CodecRegistry.ZA;
    public static Level Mode = Level.None;
}
