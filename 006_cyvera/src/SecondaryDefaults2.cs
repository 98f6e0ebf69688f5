/// <summary>
/// Static defaults with three tags and default(Level) priority; like PrimaryDefaults2's fields,
/// these are public, static and not readonly.
/// </summary>
internal static class SecondaryDefaults2
{
	public static string SecondaryLabel = ResourceNames.eA;

	public static string[] SecondaryTags = new string[]
	{
		ResourceNames.xA,
		ResourceNames.ZA,
		ResourceNames.Q
	};

	public static IContentProvider SecondaryGroup = Catalog.s;

	public static INamed SecondarySource = CodecRegistry.j;

	public static Level SecondaryPriority = default(Level);
}
