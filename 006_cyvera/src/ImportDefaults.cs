/// <summary>
/// Writable static defaults for the import entry: name, one alias, wrapped import category, import
/// codec and level None.
/// </summary>
static class ImportDefaults
{
    public static string Name = ResourceNames.ImportName;
    public static string[] Aliases = new string[] { ResourceNames.ImportAlias };
    public static IContentProvider Category = CollectionHelper.Wrap(Catalog.ImportCategory);
    public static INamed DefaultValue = CodecRegistry.ImportCodec;
    public static Level Kind = Level.None;
}
