/// <summary>
/// Static, reassignable fallback title, one-element tag array, category, status and level; the
/// category is passed through CollectionHelper.Wrap.
/// </summary>
internal static class FallbackDefaults
{
	public static string FallbackTitle = ResourceNames.FallbackName;

	public static string[] FallbackTags = new string[1] { ResourceNames.FallbackTag };

	public static IContentProvider FallbackCategory = CollectionHelper.Wrap(Catalog.Fallback);

	public static INamed FallbackStatus = CodecRegistry.Fallback;

	public static Level FallbackLevel = Level.Default;
}
