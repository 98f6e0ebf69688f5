/// <summary>
/// A resource item whose name and label are read and written through PropertyAccessor under the
/// keys CharsetKeywords.Ch and yh, with a fixed category from Defaults2.o.
/// </summary>
internal sealed class ResourceItem : QU, Ud, LayoutRect, IElement, Container, Settings, Element4, IParentNode, IChildNode, ISiblingNavigation, yS, IDescribable
{
  public ResourceItem(ContainerHandle handle, string name = null)
          : base(handle, Defaults2.o, name, (ElementFlags)1u)
  {

  }

  public string GetName()
  {
    return PropertyAccessor.Z(this, CharsetKeywords.Ch);
  }

  public void SetName(string value)
  {
    PropertyAccessor.Z(this, CharsetKeywords.Ch, value, false);
  }

  public string GetLabel()
  {
    return PropertyAccessor.Z(this, CharsetKeywords.yh);
  }
  public void SetLabel(string value)
  {
    PropertyAccessor.Z(this, CharsetKeywords.yh, value, false);
  }

  public string GetCategory()
  {
    return Defaults2.o;
  }

  internal override ThreePartName CreateState()
  {
    return new ThreePartName(((StatefulControl)this).IsLocked(), GetCategory(), GetName());
  }

  /// <summary>
  /// The stored name is applied only when IntConverter.Z accepts both the state's category against
  /// this item's and its locked flag against the current one; otherwise the state is ignored.
  /// </summary>
  internal override void ApplyState(ThreePartName state)
  {
    if (IntConverter.Z(state.Second(), GetCategory()) && IntConverter.Z(state.First(), ((StatefulControl)this).IsLocked()))
    {
      SetName(state.Third());
    }
  }

  /// <summary>
  /// Items of this type never merge.
  /// </summary>
  protected override bool AllowsMerge()
  {
    return false;
  }
}
