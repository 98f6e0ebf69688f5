/// <summary>
/// Read-only defaults for the export entry: resource name, two aliases, export category, no default
/// value and level None.
/// </summary>
static class ExportDefaults
{
    public static readonly string Name = ResourceNames.ExportName;
    public static readonly string[] Aliases = new string[] { ResourceNames.ExportAlias, ResourceNames.ExportShortAlias};
    public static readonly IContentProvider Category = Catalog.ExportCategory;
    public static readonly INamed DefaultValue = null;
    public static readonly Level Kind = Level.None;
}
