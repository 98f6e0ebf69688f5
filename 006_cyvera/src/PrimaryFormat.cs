/// <summary>
/// Static settings for one format: a name, one alias, the default catalog, the primary codec and
/// mode None. None of the fields is readonly.
/// </summary>
internal static class PrimaryFormat {

    public static string Name = ResourceNames.PrimaryFormatName;

    public static string[] Aliases = new string[] { ResourceNames.PrimaryFormatAlias };

    public static IContentProvider Converter = Catalog.Default;

    public static INamed Default = CodecRegistry.PrimaryCodec;

    public static Level Mode = Level.None;
}
