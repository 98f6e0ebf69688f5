internal static class FallbackSettings
{
	public static string FallbackKey =
		ResourceNames.Fallback;

	public static IContentProvider FallbackProvider =
		Catalog.Fallback;

	public static INamed FallbackFactory =
		CodecRegistry.Fallback;

	public static Level FallbackLevel =
		Level.None;
}
