/// <summary>
/// Static default settings: the primary name, the default catalog rule, the default codec node and
/// level None.
/// </summary>
internal static class DefaultOptions4
{
	public static string DefaultName = ResourceNames.Primary;

	public static IContentProvider DefaultRule = Catalog.Default;

	public static INamed DefaultNode = CodecRegistry.Default;

	public static Level DefaultMode = Level.None;
}
