/// <summary>
/// Walks a tree of Container nodes, within root, from a movable current position, and reports only
/// nodes that pass both a type mask and a filter delegate. Every move starts at current and updates
/// current only when it finds an accepted node. When nothing is found it returns null and current
/// stays where it was. AcceptNode gives Skip for nodes outside the mask and otherwise the filter's
/// answer. In most walks Reject keeps the walk out of that node's children, while Skip lets it look
/// inside. A null filter accepts every node.
/// </summary>
internal sealed class TreeFilterWalker: ITreeWalker
{
  private readonly Container root;
  private readonly NodeMask whatToShow;
  private readonly NodeFilter2 filter;
  private Container current;

  public TreeFilterWalker(Container root, NodeMask whatToShow, NodeFilter2 filter)
  {
    this.root = root;
    this.whatToShow = whatToShow;
    this.filter = filter ?? (node => FilterResult.Accept);
    current = this.root;
  }

  public Container GetRoot()
  {
    return root;
  }

  public NodeMask GetWhatToShow()
  {
    return whatToShow;
  }

  public NodeFilter2 GetFilter()
  {
    return filter;
  }

  public Container GetCurrent()
  {
    return current;
  }

  public void SetCurrent(Container node)
  {
    current = node;
  }

  /// <summary>
  /// Moves forward in document order. It tries first children, then next siblings, and climbs to
  /// parents that have no next sibling. It returns null once the climb reaches root.
  /// </summary>
  public Container GetPreviousNode()
  {
    Container node = current;
    FilterResult result = FilterResult.Accept;
    while (node != null)
    {
      // result starts as Accept, so the subtree of current is searched first. The children of a
      // rejected node are never entered.
      while (result != FilterResult.Reject && node.HasChildren)
      {
        node = node.FirstChild;
        result = AcceptNode(node);
        if (result == FilterResult.Accept)
        {
          current = node;
          return node;
        }
      }
      while (node != root)
      {
        Container sibling = node.NextSibling;
        if (sibling != null)
        {
          node = sibling;
          break;
        }
        node = node.Parent;
      }
      if (node == root)
      {
        return null;
      }
      result = AcceptNode(node);
      if (result == FilterResult.Accept)
      {
        current = node;
        return node;
      }
    }
    return null;
  }

  /// <summary>
  /// Moves backward in document order. It goes to a previous sibling's deepest last descendant, not
  /// passing through rejected nodes, or else to the parent, which may be root.
  /// </summary>
  public Container GetNextNode()
  {
    Container node = current;
    while (node != null && node != root)
    {
      Container sibling = node.PreviousSibling;
      while (sibling != null)
      {
        node = sibling;
        FilterResult result = AcceptNode(node);
        // Descends through last children while the node is not rejected. If the deepest node is
        // not accepted, the loop continues from that node's previous sibling.
        while (result != FilterResult.Reject && node.HasChildren)
        {
          node = node.LastChild;
          result = AcceptNode(node);
        }
        if (result == FilterResult.Accept)
        {
          current = node;
          return node;
        }
        sibling = node.PreviousSibling;
      }
      if (node == root || node.Parent == null)
      {
        break;
      }
      node = node.Parent;
      if (AcceptNode(node) == FilterResult.Accept)
      {
        current = node;
        return node;
      }
    }
    return null;
  }

  /// <summary>
  /// Climbs the ancestors of current and returns the first accepted one. The climb stops at root,
  /// and root itself is returned when the filter accepts it.
  /// </summary>
  public Container GetPreviousSibling()
  {
    Container node = current;
    while (node != null && node != root)
    {
      node = node.Parent;
      if (node != null && AcceptNode(node) == FilterResult.Accept)
      {
        current = node;
        return node;
      }
    }
    return null;
  }

  /// <summary>
  /// Returns the first accepted descendant of current in document order. It enters the children of
  /// skipped nodes but not of rejected ones. The upward climb stops at current, at root or at a
  /// null parent.
  /// </summary>
  public Container GetFirstNode()
  {
    Container node = current?.FirstChild;
    while (node != null)
    {
      FilterResult result = AcceptNode(node);
      if (result == FilterResult.Accept)
      {
        current = node;
        return node;
      }
      if (result == FilterResult.Skip && node.FirstChild != null)
      {
        node = node.FirstChild;
        continue;
      }
      while (true)
      {
        Container sibling = node.NextSibling;
        if (sibling != null)
        {
          node = sibling;
          break;
        }
        Container parent = node.Parent;
        if (parent == null || parent == root || parent == current)
        {
          node = null;
          break;
        }
        node = parent;
      }
    }
    return null;
  }

  /// <summary>
  /// Mirror of GetFirstNode that starts at the last child and moves through previous siblings.
  /// </summary>
  public Container GetLastNode()
  {
    Container node = current?.LastChild;
    while (node != null)
    {
      FilterResult result = AcceptNode(node);
      if (result == FilterResult.Accept)
      {
        current = node;
        return node;
      }
      if (result == FilterResult.Skip && node.LastChild != null)
      {
        node = node.LastChild;
        continue;
      }
      while (true)
      {
        Container sibling = node.PreviousSibling;
        if (sibling != null)
        {
          node = sibling;
          break;
        }
        Container parent = node.Parent;
        if (parent == null || parent == root || parent == current)
        {
          node = null;
          break;
        }
        node = parent;
      }
    }
    return null;
  }

  /// <summary>
  /// Scans the previous siblings of current and of each ancestor, entering a non-rejected sibling
  /// through its last child.
  /// </summary>
  public Container GetFollowingNode()
  {
    Container node = current;
    if (node != root)
    {
      while (node != null)
      {
        Container next = node.PreviousSibling;
        while (next != null)
        {
          node = next;
          FilterResult result = AcceptNode(node);
          if (result == FilterResult.Accept)
          {
            current = node;
            return node;
          }
          next = node.LastChild;
          if (result == FilterResult.Reject || next == null)
          {
            next = node.PreviousSibling;
          }
        }
        node = node.Parent;
        // The search ends with null when the climb reaches a null parent, reaches root, or finds
        // an ancestor the filter accepts.
        if (node == null || node == root || AcceptNode(node) == FilterResult.Accept)
        {
          break;
        }
      }
    }
    return null;
  }

  /// <summary>
  /// Mirror of GetFollowingNode that scans next siblings and enters them through their first child.
  /// </summary>
  public Container GetPrecedingNode()
  {
    Container node = current;
    if (node != root)
    {
      while (node != null)
      {
        Container next = node.NextSibling;
        while (next != null)
        {
          node = next;
          FilterResult result = AcceptNode(node);
          if (result == FilterResult.Accept)
          {
            current = node;
            return node;
          }
          next = node.FirstChild;
          if (result == FilterResult.Reject || next == null)
          {
            next = node.NextSibling;
          }
        }
        node = node.Parent;
        if (node == null || node == root || AcceptNode(node) == FilterResult.Accept)
        {
          break;
        }
      }
    }
    return null;
  }

  private FilterResult AcceptNode(Container node)
  {
    if (!TreeExtensions2.HasFlag(whatToShow, node))
    {
      return FilterResult.Skip;
    }
    return filter(node);
  }
}
