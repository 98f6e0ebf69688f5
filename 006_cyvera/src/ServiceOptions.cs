/// <summary>
/// Static service settings: a name, a single-entry alias array, a content provider built by
/// CollectionHelper.Z, a format registry entry and a level of zero.
/// </summary>
internal static class ServiceOptions
{
    public static string ServiceName = ResourceNames.P;
    public static string[] Aliases = new string[] { ResourceNames.A };
    public static IContentProvider Defaults = CollectionHelper.Z(Catalog.R);
    public static INamed Formats = CodecRegistry.U;
    public static Level Mode = (Level)0;
}
