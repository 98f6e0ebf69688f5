/// <summary>
/// Ordered list of CSS rules whose index-based insert and remove throw DomException codes. Insert
/// refuses null and charset rules. A namespace rule can be inserted or removed by index only while
/// every rule in the list is an import, charset or namespace rule. Add and AddRange append without
/// these checks, and Add ignores null.
/// </summary>
internal sealed class ItemCollection3: ICssRuleList, System.Collections.Generic.IEnumerable<ICssRule>, System.Collections.IEnumerable
{
  private readonly System.Collections.Generic.List<ICssRule> items = new System.Collections.Generic.List<ICssRule>();

  public ICssRule this[int index]
  {
    get
    {
      return items[index];
    }
  }

  public bool HasRemovableItems()
  {
    return System.Linq.Enumerable.Any(items, new System.Func<ICssRule, bool>(IsRemovable));
  }

  public int GetCount()
  {
    return items.Count;
  }

  public void Clear()
  {
    items.Clear();
  }

  public void RemoveAt(int index)
  {
    if (index < 0 || index >= GetCount())
    {
      throw new DomException(ExceptionCode.IndexSize);
    }
    ICssRule rule = this[index];
    // Example: in [namespace, style rule], removing index 0 throws InvalidState because the style
    // rule counts as removable.
    if (rule.Kind == NodeKind5.Namespace && HasRemovableItems())
    {
      throw new DomException(ExceptionCode.InvalidState);
    }
    Remove(rule);
  }

  public void Remove(ICssRule rule)
  {
    if (rule != null)
    {
      items.Remove(rule);
    }
  }

  public void Insert(int index, ICssRule rule)
  {
    if (rule == null)
    {
      throw new DomException(ExceptionCode.Syntax);
    }
    if (rule.Kind == NodeKind5.Charset)
    {
      throw new DomException(ExceptionCode.Syntax);
    }
    // An index equal to the count is allowed and appends the rule at the end.
    if (index > GetCount() || index < 0)
    {
      throw new DomException(ExceptionCode.IndexSize);
    }
    if (rule.Kind == NodeKind5.Namespace && HasRemovableItems())
    {
      throw new DomException(ExceptionCode.InvalidState);
    }
    if (index == GetCount())
    {
      items.Add(rule);
    }
    else
    {
      items.Insert(index, rule);
    }
  }

  public void Add(ICssRule rule)
  {
    if (rule != null)
    {
      items.Add(rule);
    }
  }

  public void AddRange(System.Collections.Generic.IEnumerable<ICssRule> rules)
  {
    items.AddRange(rules);
  }

  public System.Collections.Generic.IEnumerator<ICssRule> GetEnumerator()
  {
    return items.GetEnumerator();
  }

  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }

  /// <summary>
  /// A rule counts as removable for any kind except import, charset and namespace.
  /// </summary>
  private static bool IsRemovable(ICssRule rule)
  {
    NodeKind5 kind = rule.Kind;
    if (kind != NodeKind5.Import && kind != NodeKind5.Charset)
    {
      return kind != NodeKind5.Namespace;
    }
    return false;
  }
}
