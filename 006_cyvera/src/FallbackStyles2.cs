/// <summary>
/// Reassignable static fallback style values. FallbackFamilies is a one-element array, so its
/// single slot can also be changed in place.
/// </summary>
internal static class FallbackStyles2 {
    public static string FallbackFill = ResourceNames.D;
    public static string[] FallbackFamilies = new string[1] { ResourceNames.b };
    public static IContentProvider FallbackPaint = CollectionHelper.Z(Catalog.X);
    public static INamed FallbackCap = CodecRegistry.l;
    public static Level FallbackJoin = Level.Z;
}
