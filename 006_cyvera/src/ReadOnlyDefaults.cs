/// <summary>
/// Read-only defaults: a heading, a layout provider, a fallback value and a zero Level.
/// </summary>
internal static class ReadOnlyDefaults
{
  public static readonly string Heading = ResourceNames.hh;
  public static readonly IContentProvider Layout = Catalog.Vh;
  public static readonly INamed Fallback = CodecRegistry.qh;
  public static readonly Level Mode = default(Level);
}
