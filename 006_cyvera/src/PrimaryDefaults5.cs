/// <summary>
/// Fixed defaults for one property: a name and one alias from ResourceNames, accepted values of
/// auto or an integer from 1 to 65535, a default of auto, and level None.
/// </summary>
internal static class PrimaryDefaults5
{
	public static readonly string DefaultName = ResourceNames.PrimaryName;

	public static readonly string[] DefaultAliases = new string[1] { ResourceNames.PrimaryAlias };

	public static readonly IContentProvider DefaultAttributes = Catalog.AnyOf((IContentProvider[])(object)new IContentProvider[2]
	{
		Catalog.Auto,
		(IContentProvider)CollectionHelper.Create(Catalog.Integer, 1, 65535, (string)null)
	});

	public static readonly INamed DefaultValue = CodecRegistry.AutoValue;

	public static readonly Level DefaultKind = Level.None;
}
