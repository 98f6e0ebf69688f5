/// <summary>
/// Public, mutable static defaults: a label, one alias, an identifier-based content provider, a
/// codec default value and Level.None.
/// </summary>
internal static class Fallbacks
{
  public static string DefaultLabel = ResourceNames.FallbackName;
  public static string[] DefaultLabels = new string[]
  {
    ResourceNames.FallbackAlias
  };

  public static IContentProvider DefaultFormatter = CollectionHelper.Wrap(Catalog.Identifier);

  public static INamed DefaultValue = CodecRegistry.Default;

  public static Level DefaultMode = Level.None;
}
