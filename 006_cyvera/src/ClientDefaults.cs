/// <summary>
/// Writable static client defaults: a title, one keyword, a provider built by Catalog.Z from two
/// providers, a fallback and a zero Level.
/// </summary>
internal static class ClientDefaults
{
    public static string Title = ResourceNames.k;

    public static string[] Keywords = new string[]
    {
        ResourceNames.b
    };

    public static IContentProvider Filter = Catalog.Z(new IContentProvider[]
        {
            CollectionHelper.Z(Catalog.O),
            Catalog.eay
        });

    public static INamed Fallback = CodecRegistry.a;
    public static Level Mode = default(Level);
}
