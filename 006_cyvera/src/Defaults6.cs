/// <summary>
/// Static defaults for a shorthand: a name, four part names, a parser, a null value and the
/// Inherited level. The nested ProxyFactory parses one to four groups. It also splits a parsed
/// group back into four parts, taking any missing part from a nested group or from a None keyword.
/// </summary>
internal static class Defaults6
{
  public static readonly string DefaultName = ResourceNames.ShorthandName;
  public static readonly string[] NameList = new string[]
  {
    ResourceNames.FirstPartName,
    ResourceNames.SecondPartName,
    ResourceNames.ThirdPartName,
    ResourceNames.FourthPartName
  };

  public static readonly IContentProvider DefaultProvider = new ProxyFactory();

  public static readonly INamed NullValue = null;

  public static readonly Level DefaultFlags = Level.Inherited;

  private sealed class ProxyFactory: ParserBase2, IContentProvider
  {
    private static readonly string name = ResourceStringDecoder.GetString(508184642);
    /// <summary>
    /// Each repeated group is a None keyword followed by one of: a Fill keyword (value true), a
    /// number or a length. The group repeats 1 to 4 times under the decoded name.
    /// </summary>
    private static readonly IContentProvider provider = CollectionHelper.Repeat(Catalog.Group(Catalog.Sequence(new IContentProvider[]{Catalog.Keyword<object>(Keyword.None, null), Catalog.Choice(new IContentProvider[]{Catalog.Keyword<bool>(Keyword.Fill, true), Catalog.Number, Catalog.Length})})), 1, 4, name);

    public INamed Provide(StringSource source)
    {
      return provider.Provide(source);
    }

    public INamed CreateNode(INamed[] parts)
    {
      return new ContentGroup(parts, name);
    }

    /// <summary>
    /// A value that is not a ContentGroup gives null. A group must hold at least one item, because
    /// item 0 is read directly.
    /// </summary>
    public INamed[] SplitChildren(INamed value)
    {
      ContentGroup group = value as ContentGroup;
      if (group != null)
      {
        return new INamed[]
        {
          group.GetItems()[0],
          GetPart(group, 1),
          GetPart(group, 2),
          GetPart(group, 3)
        };
      }
      return null;
    }

    private static INamed GetPart(ContentGroup group, int index)
    {
      if (group.GetItems().Length > index)
      {
        return group.GetItems()[index];
      }
      // A missing part reads item index/2 by integer division. Part 1 reads item 0, and parts 2
      // and 3 read item 1.
      return ProxyFactory.GetNestedFallback(group, index / 2);
    }

    private static INamed GetNestedFallback(ContentGroup group, int index)
    {
      if (group.GetItems().Length > index)
      {
        ContentGroup nested = group.GetItems()[index] as ContentGroup;
        // Only a three-item nested group whose first two items are null supplies its third item.
        // Anything else yields a new None keyword.
        if (nested != null && nested.GetItems().Length == 3 && nested.GetItems()[0] == null && nested.GetItems()[1] == null)
        {
          return nested.GetItems()[2];
        }
      }
      return new KeywordValue<object>(Keyword.None, null);
    }
  }
}
