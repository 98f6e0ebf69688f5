/*
 * Exposes element metadata as string properties, most backed by one attribute each through
 * PropertyAccessor. Label through Remarks, and Owner, work differently: they live together inside
 * the value of the CharsetKeywords.e attribute, which also backs Key, and ReadEntry and WriteEntry
 * reach them through an ObservableSetting. Title and subtitle get lazily built channel objects
 * that write changes back to their attributes and are refreshed by OnTitleChanged and
 * OnSubtitleChanged.
 */
using System;
using System.Threading.Tasks;

internal abstract class DocumentBase : BaseRequest, IEntryData
{
    /// <summary>
    /// Null until TitleTokens is first read; the On...Changed methods skip a null channel.
    /// </summary>
    private TitleChannel titleChannel = null;

    private SubtitleChannel subtitleChannel = null;

    private bool isHidden = false;

    private bool isReadOnly = false;

    public DocumentBase(ContainerHandle handle, string name, string namespaceUri, ElementFlags flags) : base(handle, name, namespaceUri, flags) { }

    public string Header
    {
        get { return PropertyAccessor.Z(this, CharsetKeywords.H); }
        set { PropertyAccessor.Z(this, CharsetKeywords.H, value, false); }
    }

    public string Key
    {
        get { return PropertyAccessor.u(this, CharsetKeywords.e); }
        set { PropertyAccessor.Z(this, CharsetKeywords.e, value, false); }
    }

    public string Label
    {
        get { return ReadEntry(w => ((IEntryData)w).Label); }
        set { WriteEntry(w => ((IEntryData)w).Label = value); }
    }

    public string Description2
    {
        get { return ReadEntry(w => ((IEntryData)w).Description2); }
        set { WriteEntry(w => ((IEntryData)w).Description2 = value); }
    }

    public string Category
    {
        get { return ReadEntry(w => ((IEntryData)w).Category); }
        set { WriteEntry(w => ((IEntryData)w).Category = value); }
    }

    public string Group
    {
        get { return ReadEntry(w => ((IEntryData)w).Group); }
        set { WriteEntry(w => ((IEntryData)w).Group = value); }
    }

    public string Tooltip
    {
        get { return ReadEntry(w => ((IEntryData)w).Tooltip); }
        set { WriteEntry(w => ((IEntryData)w).Tooltip = value); }
    }

    public string Prefix
    {
        get { return ReadEntry(w => ((IEntryData)w).Prefix); }
        set { WriteEntry(w => ((IEntryData)w).Prefix = value); }
    }

    public string Suffix
    {
        get { return ReadEntry(w => ((IEntryData)w).Suffix); }
        set { WriteEntry(w => ((IEntryData)w).Suffix = value); }
    }

    public string Hint
    {
        get { return ReadEntry(w => ((IEntryData)w).Hint); }
        set { WriteEntry(w => ((IEntryData)w).Hint = value); }
    }

    public string Remarks
    {
        get { return ReadEntry(w => ((IEntryData)w).Remarks); }
        set { WriteEntry(w => ((IEntryData)w).Remarks = value); }
    }

    public string Owner
    {
        get { return ReadEntry(w => w.Owner); }
    }

    public string Footer
    {
        get { return PropertyAccessor.Z(this, CharsetKeywords.m); }
        set { PropertyAccessor.Z(this, CharsetKeywords.m, value, false); }
    }

    /// <summary>
    /// Hides the base GetItems with a string read of the CharsetKeywords.q attribute; Channel below
    /// calls the base version.
    /// </summary>
    public new string GetItems()
    {
        return PropertyAccessor.Z(this, CharsetKeywords.q);
    }

    /// <summary>
    /// Writes the same attribute GetItems reads.
    /// </summary>
    public void NotifyValueChanged(string value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.q, value, false);
    }

    public string Title
    {
        get { return PropertyAccessor.Z(this, CharsetKeywords.E); }
        set { PropertyAccessor.Z(this, CharsetKeywords.E, value, false); }
    }

    public IDomTokenList TitleTokens
    {
        get
        {
            // Built on first access from the current attribute value and given SetTitleAttribute,
            // which writes CharsetKeywords.E through SetAttributeInternal.
            if (titleChannel == null)
            {
                titleChannel = new TitleChannel(PropertyAccessor.Z(this, CharsetKeywords.E)); titleChannel.eAFgZ(this.SetTitleAttribute);
            }

            return titleChannel;
        }
    }

    public SubtitleBindingBase SubtitleBinding
    {
        get
        {
            if (subtitleChannel == null)
            {
                subtitleChannel = new SubtitleChannel(PropertyAccessor.Z(this, CharsetKeywords.IA)); subtitleChannel.eAFgZ(this.SetSubtitleAttribute);
            }

            return subtitleChannel;
        }
    }

    public string Note
    {
        get { return PropertyAccessor.Z(this, CharsetKeywords.c); }
        set { PropertyAccessor.Z(this, CharsetKeywords.c, value, false); }
    }

    public string Url
    {
        get { return PropertyAccessor.Z(this, CharsetKeywords.x); }
        set { PropertyAccessor.Z(this, CharsetKeywords.x, value, false); }
    }

    internal bool IsHidden()
    {
        return isHidden;
    }

    internal void NotifyConnection(bool value)
    {
        isHidden = value;
    }

    internal bool IsReadOnly()
    {
        return isReadOnly;
    }

    internal void SetReadOnly(bool value)
    {
        isReadOnly = value;
    }

    public override async void Channel()
    {
        // base.GetItems is the base-class awaitable, not the string method above. A true result
        // skips the PropertyAccessor.v step, and ConfigureAwait(false) keeps the continuations off
        // the captured context.
        if (await base.GetItems().ConfigureAwait(false)) { return; }
        await PropertyAccessor.v(this).ConfigureAwait(false);
    }

    internal void OnTitleChanged(string value)
    {
        // Only an existing channel needs the new value; a channel created later reads the
        // attribute itself.
        titleChannel?.eAFgZ(value);
    }

    internal void OnSubtitleChanged(string value)
    {
        subtitleChannel?.eAFgZ(value);
    }

    /// <summary>
    /// Builds a LocatorValue from c0FgZ() and the CharsetKeywords.e attribute. If the attribute is
    /// missing or kug() is true, reader is not run and an empty string comes back instead of null.
    /// Otherwise reader gets an ObservableSetting over the locator.
    /// </summary>
    private string ReadEntry(Func<IDataRecord, string> reader)
    {
        string attribute = PropertyAccessor.Z(this, CharsetKeywords.e); var locator = attribute != null ? new LocatorValue(((IContainerNode)this).c0FgZ(), attribute) : null;
        if (locator != null && !locator.kug())
        {
            var setting = new ObservableSetting(locator);
            return reader(setting);
        }

        return string.Empty;
    }

    /// <summary>
    /// Unlike ReadEntry, a missing or kug() locator is replaced with a fresh LocatorValue from
    /// c0FgZ() alone. writer must run before setting.Value is read, because that value is stored
    /// back into CharsetKeywords.e, rewriting Key and every other entry held there.
    /// </summary>
    private void WriteEntry(Action<IDataRecord> writer)
    {
        string attribute = PropertyAccessor.Z(this, CharsetKeywords.e); var locator = attribute != null ? new LocatorValue(((IContainerNode)this).c0FgZ(), attribute) : null;
        if (locator == null || locator.kug()) { locator = new LocatorValue(((IContainerNode)this).c0FgZ()); }
        var setting = new ObservableSetting(locator); writer(setting); PropertyAccessor.Z(this, CharsetKeywords.e, setting.Value, false);
    }

    private void SetTitleAttribute(string value)
    {
        this.SetAttributeInternal(CharsetKeywords.E, value);
    }

    private void SetSubtitleAttribute(string value)
    {
        this.SetAttributeInternal(CharsetKeywords.IA, value);
    }
}
