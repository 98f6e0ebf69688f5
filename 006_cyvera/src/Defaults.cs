/// <summary>
/// These fields are not readonly, so reassigning one changes the default for every later reader.
/// </summary>
internal static class Defaults
{
	public static string DefaultTitle = ResourceNames.SquareName;

	public static IContentProvider DefaultCategory = Catalog.Square;

	public static INamed DefaultStatus = CodecRegistry.Square;

	public static Level DefaultLevel = Level.Default;
}
