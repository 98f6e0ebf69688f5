/// <summary>
/// Holds writable static fallbacks: a name, Catalog.o, CodecRegistry.XA and Level.None.
/// </summary>
internal static class FallbackValues {
    public static string FallbackName = ResourceNames.Q9;
    public static IContentProvider FallbackResolver = Catalog.o;
    public static INamed FallbackHandler = CodecRegistry.XA;
    public static Level FallbackMode = Level.None;
}
