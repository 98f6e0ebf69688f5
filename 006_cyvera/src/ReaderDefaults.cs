/// <summary>
/// Static reader defaults: a separator resource name, a reader provider, a writer and a High buffer
/// level.
/// </summary>
internal static class ReaderDefaults
{
    public static string Separator = ResourceNames.ReaderSeparator;
    public static IContentProvider Reader = Catalog.ReaderProvider;
    public static INamed Writer = CodecRegistry.ReaderWriter;
    public static Level Buffer = Level.High;
}
