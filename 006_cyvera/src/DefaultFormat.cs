/*
 * Static default name, single alias, content provider, codec entry and level, read once from
 * shared resources when the class initialises.
 */
#nullable disable

#nullable enable
internal static class DefaultFormat
{
  public static readonly string Name = ResourceNames.PrimaryName;
  public static readonly string[] Aliases = new string[1]
  {
    ResourceNames.AliasName
  };
  public static readonly IContentProvider Outline = Catalog.DefaultProvider;
  public static INamed Shade = CodecRegistry.DefaultEntry;
  public static readonly Level Justify = Level.Full;
}
