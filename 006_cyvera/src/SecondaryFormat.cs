/// <summary>
/// Static settings for a second format: a name, one alias, a catalog built from three codecs, no
/// default codec, mode Full and three tags. None of the fields is readonly.
/// </summary>
internal static class SecondaryFormat {

    public static string Name = ResourceNames.SecondaryFormatName;

    public static string[] Aliases = new string[] { ResourceNames.SecondaryFormatAlias };

    public static IContentProvider Converter = Catalog.Create(CodecRegistry.FirstCodec, CodecRegistry.SecondCodec, CodecRegistry.ThirdCodec);

    public static INamed Default = null;

    public static Level Mode = Level.Full;

    public static string[] Tags = new string[] { ResourceNames.SecondaryFormatTag1, ResourceNames.SecondaryFormatTag2, ResourceNames.SecondaryFormatTag3 };
}
