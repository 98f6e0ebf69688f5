/// <summary>
/// Static, assignable defaults: a name, a three-entry name list, a settings provider, a handler and
/// the Top level.
/// </summary>
internal static class SecondaryDefaults
{
	public static string defaultName = ResourceNames.mA;

	public static string[] defaultNames = new string[3]
	{
		ResourceNames.xA,
		ResourceNames.uA,
		ResourceNames.Q
	};

	public static IContentProvider defaultSettings = Catalog.s;

	public static INamed defaultHandler = CodecRegistry.i;

	public static Level defaultMode = Level.Top;
}
