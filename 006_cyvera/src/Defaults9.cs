/// <summary>
/// Public static defaults: a label, a single tag, a content provider built by Catalog.Z from two
/// providers, a value and a zero Level.
/// </summary>
internal static class Defaults9
{
  public static string DefaultLabel = ResourceNames.ng;

  public static string[] DefaultTags = new string[]
  {
    ResourceNames.Kg
  };
  public static IContentProvider DefaultFilter = Catalog.Z(new IContentProvider[]
      {
        CollectionHelper.Z(Catalog.I),
        Catalog.eay
      });

  public static INamed DefaultValue = CodecRegistry.bA;
  public static Level DefaultKind = default(Level);
}
