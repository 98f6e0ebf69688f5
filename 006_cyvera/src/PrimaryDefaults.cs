/// <summary>
/// Static, assignable defaults: a name, a one-entry name list, a settings provider, a handler and
/// the Ascent level.
/// </summary>
internal static class PrimaryDefaults
{
	public static string defaultName = ResourceNames.b9;

	public static string[] defaultNames = new string[1] { ResourceNames.D9 };

	public static IContentProvider defaultSettings = Catalog.Zh;

	public static INamed defaultHandler = CodecRegistry.hA;

	public static Level defaultMode = Level.Ascent;
}
