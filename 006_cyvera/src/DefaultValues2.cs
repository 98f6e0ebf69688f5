/// <summary>
/// Holds writable static defaults: a name, a one-item name list, a resolver from Catalog.u computed
/// at type initialization, a null handler, Level.Full and four keys.
/// </summary>
internal static class DefaultValues2 {
    public static string DefaultName = ResourceNames.dA;
    public static string[] NameList = new string[]{ResourceNames.xA};
    public static IContentProvider Resolver = Catalog.u(Catalog.ebb);
    public static INamed CurrentHandler = null;
    public static Level Mode = Level.Full;
    public static string[] KeyList = new string[]{ResourceNames.kA, ResourceNames.OA, ResourceNames.IA, ResourceNames.pA};
}
