internal sealed partial class ArrayNode: ChildElement, ContainerNode2, IDocumentContext
{
  /// <summary>
  /// Store owned by this node. SetAttachedStore keeps it non-null and sets its owner to this node.
  /// </summary>
  private FlagSink attachedStore;
  /// <summary>
  /// Every node starts with an empty children list and a fresh FlagSink, so the store is set once
  /// construction ends.
  /// </summary>
  public ArrayNode(DocumentModel document) : base(document)
  {
    elements = new ElementList(this);
    SetAttachedStore(new FlagSink());
  }

  /// <summary>
  /// Both item constructors add the items in the given order through GetChildren().Add.
  /// </summary>
  public ArrayNode(DocumentModel document, params ElementItem[] items) : this(document)
  {
    foreach (ElementItem item in items)
    {
      GetChildren().Add(item);
    }
  }

  public ArrayNode(DocumentModel document, System.Collections.Generic.IEnumerable<ElementItem> items) : this(document)
  {
    foreach (ElementItem item in items)
    {
      GetChildren().Add(item);
    }
  }

  public ElementList GetChildren()
  {
    return elements;
  }

  public override ElementKind2 GetNodeKind()
  {
    return ElementKind2.Row;
  }

  public TableElement GetFormatOwner()
  {
    return GetParentElement() as TableElement;
  }

  /// <summary>
  /// Casts through object. A parent that is not a NodeSequence throws InvalidCastException, and no
  /// parent returns null.
  /// </summary>
  public NodeSequence GetParentLayout()
  {
    return (NodeSequence)(object)parentNode;
  }

  public FlagSink GetAttachedStore()
  {
    return attachedStore;
  }

  /// <summary>
  /// Null throws, and passing the current store does nothing. Otherwise the old store's owner is
  /// cleared before the new store is bound, so the replaced store no longer points back at this
  /// node.
  /// </summary>
  public void SetAttachedStore(FlagSink store)
  {
    if (store == null)
    {
      throw new System.ArgumentNullException();
    }
    if (store == attachedStore)
    {
      return;
    }
    if (attachedStore != null)
    {
      ((CacheKey)attachedStore).SetOwner(null);
    }
    ((CacheKey)store).SetOwner(this);
    attachedStore = store;
  }

  System.Collections.Generic.IEnumerable<ElementCollection> ContainerNode2.GetCollections()
  {
    yield return elements;
  }

  /// <summary>
  /// ArrayNode elements go to the base rule. Block, block-node and item elements are placed within
  /// the children list. Anything else falls back to ResolveDefault.
  /// </summary>
  internal override NodeRange ResolveRelation(ChildElement element, NodePosition position)
  {
    if (element is ArrayNode)
    {
      return base.ResolveRelation(element, position);
    }
    if (element is BlockElement || element is BlockNode || element is ElementItem)
    {
      return GetChildren().Resolve(element, position);
    }
    // A position whose container is not this node is replaced by the parent's end position before
    // default resolution.
    position = ((position.GetContainer() != this) ? GetParent().GetEndPosition() : position);
    return ResolveDefault(element, position);
  }

  /// <summary>
  /// The store is copied through Clone. Children are copied, each deeply, only when deep is true.
  /// </summary>
  protected override ChildElement CloneNode(bool deep)
  {
    ArrayNode copy = new ArrayNode(base.GetDocument());
    copy.SetAttachedStore(GetAttachedStore().Clone());
    if (deep)
    {
      foreach (ElementItem item in GetChildren())
      {
        copy.GetChildren().Add(item.CopyNode(true));
      }
    }
    return copy;
  }

  public ArrayNode CopyNode(bool deep)
  {
    return (ArrayNode)CloneNode(deep);
  }

  /// <summary>
  /// Works like CloneNode but builds the copy in the context's target scope, cloning the store and
  /// the children through the context.
  /// </summary>
  internal override ChildElement CloneWithContext(CloneContext context, bool deep)
  {
    ArrayNode copy = new ArrayNode(context.GetTargetScope());
    copy.SetAttachedStore((FlagSink)GetAttachedStore().CloneFor(context));
    if (deep)
    {
      foreach (ElementItem item in GetChildren())
      {
        copy.GetChildren().Add((ElementItem)item.CloneWithContext(context, true));
      }
    }
    return copy;
  }

  /// <summary>
  /// Lookups go to the owning TableElement, with this node as the requester. With no owner, or when
  /// it does not resolve, default(T) is returned, which is null for bool?.
  /// </summary>
  T IDocumentContext.Resolve<T>(CacheKey key, ContentResolver<T> resolver, object[] args)
  {
    if (GetFormatOwner() != null && GetFormatOwner().TryResolve<T>(key, resolver, this, null, out var result, args))
    {
      return result;
    }
    return default(T);
  }

  /// <summary>
  /// The bool? overload just forwards to the generic one.
  /// </summary>
  bool? IDocumentContext.Resolve(CacheKey key, ContentResolver<bool?> resolver, object[] args)
  {
    return ((IDocumentContext)this).Resolve<bool?>(key, resolver, args);
  }
}
