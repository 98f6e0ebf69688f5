/// <summary>
/// Holds static profile settings tying the alternate name and its single alias to its content
/// provider, codec and the Extended level.
/// </summary>
internal static class AltProfile {
    public static string Name = ResourceNames.AltName;

    public static string[] Aliases = {
        ResourceNames.AltAlias
    };

    public static IContentProvider Handler = Catalog.AltProvider;
    public static INamed Codec = CodecRegistry.AltCodec;
    public static Level Level = Level.Extended;
}
