/// <summary>
/// Groups a tag, parser, result and Level.Fallback kind as shared static fallback defaults.
/// </summary>
internal static class FallbackDefaults2
{
	public static string DefaultTag = ResourceNames.Cg;

	public static IContentProvider FallbackParser = Catalog.Oh;

	public static INamed FallbackResult = CodecRegistry.Rh;

	public static Level FallbackKind = Level.Fallback;
}
