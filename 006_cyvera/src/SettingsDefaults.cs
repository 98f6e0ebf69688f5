/// <summary>
/// Static defaults: a label, one name, a mode from Catalog.u over Catalog.s, no handler, Level.Full
/// and four tags. The arrays are shared and writable.
/// </summary>
static class SettingsDefaults
{
    public static string Label = ResourceNames.Q;
    public static string[] Names =
    {
        ResourceNames.xA
    };
    public static IContentProvider Mode =
        Catalog.u(Catalog.s);
    public static INamed Handler = null;

    public static Level Flags = Level.Full;
    public static string[] Tags =
    {
        ResourceNames.tA,
        ResourceNames.eA,
        ResourceNames.mA,
        ResourceNames.MA
    };
}
