/// <summary>
/// Four public, writable static fields set from ResourceNames.g, CollectionHelper.Z(Catalog.c, 1,
/// 2, null), CodecRegistry.dA and Level.Secondary.
/// </summary>
internal static class FallbackFontSettings
{
    public static string Family = ResourceNames.g;

    public static IContentProvider Primary = CollectionHelper.Z(Catalog.c, 1, 2, (string)null);

    public static INamed Style = CodecRegistry.dA;

    public static Level Kind = Level.Secondary;
}
