/// <summary>
/// Element whose display name, summary, notes and owner are string properties read and written
/// through PropertyAccessor under fixed CharsetKeywords keys. Every setter passes false as the last
/// argument. The constructor builds an AsyncCounter from the container handle, and GetAsync opens
/// it. When attribute listeners are notified, the base notification runs first. Then, if the
/// display-name property is not null, a LocatorValue is built from the display name and passed to
/// PropertyAccessor together with the counter.
/// </summary>
internal sealed class ModelItem : BaseRequest, GU, LayoutRect, IElement, Container, Settings, Element4, IParentNode, IChildNode, ISiblingNavigation, yS, IAsyncSource
{
    private readonly AsyncCounter asyncCounter;

    public ModelItem(ContainerHandle handle, string name = null) : base(handle, Defaults2.K, name, ElementFlags.jxg)
        => this.asyncCounter = new AsyncCounter(handle.DSFgZ());

    public TaskHandleBase GetAsync()
    {
        return asyncCounter?.Open();
    }

    public string DisplayName2()
    {
        return PropertyAccessor.Z(this, CharsetKeywords.i);
    }

    public void DisplayName(string value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.i, value, false);
    }

    public string Summary()
    {
        return PropertyAccessor.Z(this, CharsetKeywords.x);
    }

    public void Summary(string value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.x, value, false);
    }

    public string Notes()
    {
        return PropertyAccessor.Z(this, CharsetKeywords.V);
    }

    public void Notes(string value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.V, value, false);
    }

    public string Owner()
    {
        return PropertyAccessor.Z(this, CharsetKeywords.f);
    }

    public void Owner(string value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.f, value, false);
    }

    internal override void NotifyAttributeListeners()
    {
        base.NotifyAttributeListeners();
        NotifyValueChanged(PropertyAccessor.Z(this, CharsetKeywords.i));
    }

    internal void NotifyValueChanged(string value)
    {
        if (value != null)
        {
            var locator = new LocatorValue(DisplayName2());
            PropertyAccessor.Z(this, asyncCounter, locator);
        }
    }
}
