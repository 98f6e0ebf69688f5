/// <summary>
/// Fallback key, content source, value and None level, held in writable static fields.
/// </summary>
internal static class FallbackSettings3 {
	public static string FallbackKey = ResourceNames.yB;

	public static IContentProvider FallbackSource = Catalog.O;

	public static INamed FallbackValue = CodecRegistry.v;

	public static Level FallbackLevel = Level.None;
}
