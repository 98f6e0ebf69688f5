/// <summary>
/// Holds the primary settings: a resource name, content provider, codec source and Level.Maximum,
/// all as writable static fields.
/// </summary>
internal static class DefaultOptions3
{
	public static string DefaultName = ResourceNames.Primary;

	public static IContentProvider DefaultStyle = Catalog.Primary;

	public static INamed DefaultSource = CodecRegistry.Primary;

	public static Level DefaultFlags = Level.Maximum;
}
