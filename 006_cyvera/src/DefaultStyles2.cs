/// <summary>
/// Four reassignable static style defaults, each read once from another static member when the
/// class is first initialized.
/// </summary>
internal static class DefaultStyles2 {
    public static string DefaultFill = ResourceNames.bB;
    public static IContentProvider DefaultStrokes = Catalog.LA;
    public static INamed DefaultPaint = CodecRegistry.x;
    public static Level DefaultJoin = Level.Z;
}
