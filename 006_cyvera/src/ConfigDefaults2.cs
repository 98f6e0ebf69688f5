/// <summary>
/// Static configuration defaults: a resource prefix, a parser, a codec and a Low level, held in
/// mutable public fields.
/// </summary>
internal static class ConfigDefaults2
{
    public static string Prefix = ResourceNames.ConfigPrefix;
    public static IContentProvider Parser = Catalog.ConfigParser;
    public static INamed Codec = CodecRegistry.ConfigCodec;
    public static Level Options = Level.Low;
}
