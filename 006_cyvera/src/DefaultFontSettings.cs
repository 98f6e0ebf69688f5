/// <summary>
/// Four public, writable static fields initialised from ResourceNames.G9, Catalog.QA,
/// CodecRegistry.VA and Level.Primary.
/// </summary>
internal static class DefaultFontSettings
{
    public static string Family = ResourceNames.G9;

    public static IContentProvider Primary = Catalog.QA;

    public static INamed Style = CodecRegistry.VA;

    public static Level Kind = Level.Primary;
}
