/// <summary>
/// Holds four mutable static defaults: a name, a content provider, a level, and a Handler that
/// starts null.
/// </summary>
internal static class AppDefaults2
{
	public static string DefaultName = ResourceNames.Sg;

	public static IContentProvider DefaultOptions = Catalog.eax;

	public static INamed Handler = null;

	public static Level DefaultMode = Level.Macintosh;
}
