/// <summary>
/// Defaults for a second property that accepts a number, defaults to none and has level Inherited;
/// the fields are not readonly, so an assignment affects every reader.
/// </summary>
internal static class SecondaryDefaults5
{
	public static string FallbackName = ResourceNames.SecondaryName;

	public static string[] FallbackAliases = new string[1] { ResourceNames.SecondaryAlias };

	public static IContentProvider FallbackAttributes = CollectionHelper.Create(Catalog.Number);

	public static INamed FallbackValue = (INamed)(object)CodecRegistry.NoneValue;

	public static Level FallbackKind = Level.Inherited;
}
