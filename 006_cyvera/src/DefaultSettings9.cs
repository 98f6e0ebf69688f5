/// <summary>
/// Fixed defaults: name ResourceNames.L9, reader Catalog.T, root CodecRegistry.i9, mode level 1.
/// </summary>
internal static class DefaultSettings9 {
	public static string Name = ResourceNames.L9;
	public static IContentProvider Reader = Catalog.T;
	public static INamed Root = CodecRegistry.i9;
	public static Level Mode = (Level) 1;
}
