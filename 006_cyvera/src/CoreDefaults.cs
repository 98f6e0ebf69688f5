/// <summary>
/// Default name, combined core and extra categories, core codec and Extended level for the core
/// entry, held in writable static fields.
/// </summary>
static class CoreDefaults
{
    public static string DefaultName = ResourceNames.CoreName;
    public static IContentProvider DefaultTags = Catalog.Combine(new IContentProvider[]
        {
            Catalog.CoreCategory,
            Catalog.ExtraCategory
        });
    public static INamed DefaultValue = CodecRegistry.CoreCodec;
    public static Level DefaultKind = Level.Extended;
}
