/// <summary>
/// Holds static profile settings tying the default name and its single alias to its content
/// provider, codec and the Standard level.
/// </summary>
internal static class DefaultProfile {
    public static string Name = ResourceNames.DefaultName;

    public static string[] Aliases = {
        ResourceNames.DefaultAlias
    };

    public static IContentProvider Handler = Catalog.DefaultProvider;
    public static INamed Codec = CodecRegistry.DefaultCodec;
    public static Level Level = Level.Standard;
}
