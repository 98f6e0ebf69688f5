/// <summary>
/// Public mutable static fields. Assigning one changes the default for every later reader in the
/// process.
/// </summary>
internal static class DefaultSettings
{
	public static string DefaultKey =
		ResourceNames.Default;

	public static IContentProvider DefaultProvider =
		Catalog.Default;

	public static INamed DefaultFactory =
		CodecRegistry.Default;

	public static Level DefaultLevel =
		Level.Default;
}
