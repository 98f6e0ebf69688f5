internal static class DefaultValues3
{
	public static string DefaultName = ResourceNames.Yg;

	public static IContentProvider DefaultKind = Catalog.Zh;

	public static INamed DefaultSource = CodecRegistry.K9;

	public static Level DefaultLevel = (Level)12;
}
