/// <summary>
/// Static defaults for one settings group: a name, a one-element name list, a content provider, a
/// handler and a Level left at its default value. Each is copied from shared registries when the
/// type initializes. The fields are not readonly, so any code can reassign them.
/// </summary>
internal static class DefaultSettings16
{
    public static string DefaultName = ResourceNames.SettingsName;

    public static string[] DefaultNames = new string[1]
    {
        ResourceNames.SettingsGroup,
    };

    public static IContentProvider DefaultEncoding = Catalog.SettingsProvider;

    public static INamed DefaultHandler = CodecRegistry.SettingsHandler;

    public static Level DefaultMode = default(Level);
}
