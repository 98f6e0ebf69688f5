/// <summary>
/// Shared static defaults: a name, a one-element alias array, a wrapped catalog provider, a codec
/// registry item and level None; the fields are not readonly, so an assignment changes them for
/// every user.
/// </summary>
internal static class Defaults7 {
	public static string DefaultName = ResourceNames.DefaultName;

	public static string[] DefaultNames = new string[1] { ResourceNames.DefaultAlias };

	public static IContentProvider DefaultProvider = CollectionHelper.Wrap(Catalog.Default);

	public static INamed DefaultItem = CodecRegistry.Default;

	public static Level DefaultMode = Level.None;
}
