/*
 * Mutable static fields holding a fallback label, content provider, codec entry and the level
 * Level.None.
 */
#nullable disable

#nullable enable
internal static class FallbackFormat
{
  public static string Label = ResourceNames.FallbackLabel;
  public static IContentProvider Frame = Catalog.FallbackProvider;
  public static INamed Fill = CodecRegistry.FallbackEntry;
  public static Level Placement = Level.None;
}
