/// <summary>
/// An element whose header text, default index and default count come from a v7 source built from
/// the owner. Its other texts, index, count and visibility are stored as properties keyed by
/// CharsetKeywords. The stored index and count go to IntConverter.Z with the source's value as the
/// second argument. Each refresh reattaches the source to the element's locator.
/// </summary>
internal sealed class TextElement3 : BaseRequest, BU, nw, IElement, Container, Settings, q0, IParentNode, IChildNode, P0, yS, IAsyncSource
{
    private readonly v7 source;

    public TextElement3(ContainerHandle owner, string value = null) : base(owner, Defaults2.dh, value, ElementFlags.Source)
    {
        // source is assigned only here, with new, so it is set for the element's lifetime.
        source = new v7(owner.DSFgZ());
    }

    public TaskHandleBase GetAsync()
    {
        return source?.Open();
    }

    public string GetHeaderText()
    {
        // Returns an empty string instead of calling the source when HasHeaderText reports false.
        if (!HasHeaderText())
        {
            return string.Empty;
        }
        return ((E7<ISized>)source).Z();
    }

    public string GetPrimaryText()
    {
        return PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.W);
    }

    public void SetPrimaryText(string value)
    {
        PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.W, value, false);
    }

    public string GetTertiaryText()
    {
        return PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.mA);
    }

    public void SetTertiaryText(string value)
    {
        PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.mA, value, false);
    }

    public string GetSecondaryText()
    {
        // Unlike the other text getters, this one reads through PropertyAccessor.u.
        return PropertyAccessor.u((ElementBase2)this, CharsetKeywords.i);
    }

    public void SetSecondaryText(string value)
    {
        PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.i, value, false);
    }

    public string GetFooterText()
    {
        return PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.X);
    }

    public void SetFooterText(string value)
    {
        PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.X, value, false);
    }

    public string GetCaption()
    {
        return PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.EA);
    }

    public void SetCaption(string value)
    {
        PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.EA, value, false);
    }

    public string GetNote()
    {
        return PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.xA);
    }

    public void SetNote(string value)
    {
        PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.xA, value, false);
    }

    public int GetIndex()
    {
        // The stored V text and GetDefaultIndex() both go to IntConverter.Z; GetCount does the
        // same with f and GetDefaultCount().
        return IntConverter.Z(PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.V), GetDefaultIndex());
    }

    public void SetIndex(int value)
    {
        // Stored as value.ToString() under V; SetCount does the same under f.
        PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.V, value.ToString(), false);
    }

    public int GetCount()
    {
        return IntConverter.Z(PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.f), GetDefaultCount());
    }

    public void SetCount(int value)
    {
        PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.f, value.ToString(), false);
    }

    public int GetDefaultIndex()
    {
        return source?.Z() ?? 0;
    }

    public int GetDefaultCount()
    {
        return source?.u() ?? 0;
    }

    public bool HasHeaderText()
    {
        return ((E7<ISized>)source)?.u() ?? false;
    }

    public bool IsVisible()
    {
        // Visibility uses the boolean accessor overloads under dA rather than string text.
        return PropertyAccessor.jwt((ElementBase2)this, CharsetKeywords.dA);
    }

    public void SetVisible(bool value)
    {
        PropertyAccessor.Z((ElementBase2)this, CharsetKeywords.dA, value);
    }

    internal override void Refresh()
    {
        // The locator is attached only after the base refresh completes.
        base.Refresh();
        this.AttachLocator();
    }

    internal void AttachLocator()
    {
        LocatorValue locator = PropertyAccessor.Z(this);
        // With no locator, this method does nothing.
        if (locator != null)
        {
            PropertyAccessor.Z((ElementBase2)this, (IStreamSource)source, locator);
        }
    }
}
