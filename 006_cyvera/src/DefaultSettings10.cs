/// <summary>
/// Default key, key list, content source, value and Highest level, held in writable public static
/// fields.
/// </summary>
internal static class DefaultSettings10 {
	public static string DefaultKey = ResourceNames.cA;

	public static string[] DefaultKeys = new string[1] {
		ResourceNames.qA
	};

	public static IContentProvider DefaultSource = Catalog.T;

	public static INamed DefaultValue = CodecRegistry.S;

	public static Level DefaultLevel = Level.Highest;
}
