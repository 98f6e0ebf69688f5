/*
 * Holds the formatting settings of one list as getter and setter pairs around a context fixed at
 * construction. Most setters just assign. SetContainer moves the context from the old container to
 * the new one, SetLevel clamps to at least 1, and SetTemplate checks the template against the
 * context. Clone and CloneFor create a new instance for a target context, copy the plain settings
 * and items with CopyFrom, then attach a separately produced container and template. The cloned
 * template must therefore pass the check against the new context.
 */
using System;
using System.Runtime;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Globalization;

internal sealed class ListFormatting {
    /// <summary>
    /// Set once by the constructor. SetContainer attaches it and SetTemplate checks against it.
    /// CopyFrom does not copy it, so a clone keeps the context it was created with.
    /// </summary>
    private    IDocumentContext context;

    private    string title;

    private    BodyResult container;

    private    bool hidden;

    private    SeparatorSpec checkedBullet;

    private    ArgbColor justification;

    private    DateTime? modifiedDate;

    private    Direction3 effects;

    private    string prefix;

    private    CultureInfo culture;

    private    UnitKind numbering;

    private    Alignment2 tabs;

    private    string suffix;

    private    int? startNumber;

    private    bool continueNumbering;

    /// <summary>
    /// Readonly and created in the constructor. CopyFrom clears and refills this same list, so a
    /// reference obtained earlier from Items() sees the copied entries.
    /// </summary>
    private readonly IList<ReferenceEntry> items;

    private    bool hanging;

    private    bool keepTogether;

    private    bool keepWithNext;

    private    bool widowControl;

    private    int level;

    private    string description;

    private    bool visible;

    private    string label;

    /// <summary>
    /// CopyFrom does not take the source's entry directly. It points this at the matching entry in
    /// the rebuilt items list.
    /// </summary>
    private    ReferenceEntry linkedItem;

    private    string marker;

    private    string tooltip;

    private    SeparatorSpec uncheckedBullet;

    private    bool active;

    private    ValueFactory template;

    /// <summary>
    /// Defaults go through the setters. The new BodyResult gets this context attached, with no
    /// previous container to detach, and level becomes 1. Both bullets use the same resource
    /// string, with ☒ for checked and ☐ for unchecked. Fields not set here keep their type
    /// defaults, for example visible and active are false and startNumber is null.
    /// </summary>
    internal ListFormatting(IDocumentContext context)
    {
        this.context = context;
        this.SetTitle(null);
        this.SetContainer(new BodyResult());
        this.SetJustification(ArgbColor.q);
        this.SetSuffix(null);
        SeparatorSpec checkedSpec = new SeparatorSpec();
        checkedSpec.Z('☒');
        checkedSpec.Z(ResourceStringDecoder.GetString(508088623));
        this.SetCheckedBullet(checkedSpec);
        SeparatorSpec uncheckedSpec = new SeparatorSpec();
        uncheckedSpec.Z('☐');
        uncheckedSpec.Z(ResourceStringDecoder.GetString(508088623));
        this.SetUncheckedBullet(uncheckedSpec);
        this.items = new List<ReferenceEntry>();
        this.SetLevel(1);
        return;
    }

    public string Title()
    {
        return this.title;
    }

    public void SetTitle(string title)
    {
        this.title = title;
        return;
    }

    public BodyResult Container()
    {
        return this.container;
    }

    /// <summary>
    /// Null throws ArgumentNullException. Passing the current container returns early, so it is not
    /// detached and reattached. Otherwise the old container is given a null context through its
    /// CacheKey cast before the new one receives this list's context, and only then is the field
    /// replaced.
    /// </summary>
    public void SetContainer(BodyResult container)
    {
        if (container == null)
        {
            throw new ArgumentNullException();
        }
        if (ReferenceEquals(container, this.container))
        {
            return;
        }
        if (this.container != null)
        {
            ((CacheKey)this.container).Z((IDocumentContext)null);
        }
        ((CacheKey)container).Z(this.context);
        this.container = container;
        return;
    }

    public bool IsHidden()
    {
        return this.hidden;
    }

    public void SetHidden(bool hidden)
    {
        this.hidden = hidden;
        return;
    }

    public SeparatorSpec CheckedBullet()
    {
        return this.checkedBullet;
    }

    internal void SetCheckedBullet(SeparatorSpec bullet)
    {
        this.checkedBullet = bullet;
        return;
    }

    public ArgbColor Justification()
    {
        return this.justification;
    }

    public void SetJustification(ArgbColor justification)
    {
        this.justification = justification;
        return;
    }

    public DateTime? ModifiedDate()
    {
        return this.modifiedDate;
    }

    public void SetModifiedDate(DateTime? date)
    {
        this.modifiedDate = date;
        return;
    }

    public Direction3 Effects()
    {
        return this.effects;
    }

    public void SetEffects(Direction3 effects)
    {
        this.effects = effects;
        return;
    }

    public string Prefix()
    {
        return this.prefix;
    }

    public void SetPrefix(string prefix)
    {
        this.prefix = prefix;
        return;
    }

    public CultureInfo Culture()
    {
        return this.culture;
    }

    public void SetCulture(CultureInfo culture)
    {
        this.culture = culture;
        return;
    }

    public UnitKind Numbering()
    {
        return this.numbering;
    }

    public void SetNumbering(UnitKind numbering)
    {
        this.numbering = numbering;
        return;
    }

    public Alignment2 Tabs()
    {
        return this.tabs;
    }

    public void SetTabs(Alignment2 tabs)
    {
        this.tabs = tabs;
        return;
    }

    public string Suffix()
    {
        return this.suffix;
    }

    public void SetSuffix(string suffix)
    {
        this.suffix = suffix;
        return;
    }

    public int? StartNumber()
    {
        return this.startNumber;
    }

    public void SetStartNumber(int? startNumber)
    {
        this.startNumber = startNumber;
        return;
    }

    public bool ContinueNumbering()
    {
        return this.continueNumbering;
    }

    public void SetContinueNumbering(bool value)
    {
        this.continueNumbering = value;
        return;
    }

    public IList<ReferenceEntry> Items()
    {
        return this.items;
    }

    public bool Hanging()
    {
        return this.hanging;
    }

    public void SetHanging(bool value)
    {
        this.hanging = value;
        return;
    }

    public bool KeepTogether()
    {
        return this.keepTogether;
    }

    public void SetKeepTogether(bool value)
    {
        this.keepTogether = value;
        return;
    }

    public bool KeepWithNext()
    {
        return this.keepWithNext;
    }

    public void SetKeepWithNext(bool value)
    {
        this.keepWithNext = value;
        return;
    }

    public bool WidowControl()
    {
        return this.widowControl;
    }

    public void SetWidowControl(bool value)
    {
        this.widowControl = value;
        return;
    }

    public int Level()
    {
        return this.level;
    }

    /// <summary>
    /// Clamps to 1 or more: 0 and -3 both store 1, while 4 stores 4. CopyFrom goes through this
    /// clamp too.
    /// </summary>
    public void SetLevel(int level)
    {
        this.level = Math.Max(1, level);
        return;
    }

    public string Description()
    {
        return this.description;
    }

    public void SetDescription(string description)
    {
        this.description = description;
        return;
    }

    public bool Visible()
    {
        return this.visible;
    }

    public void SetVisible(bool value)
    {
        this.visible = value;
        return;
    }

    public string Label()
    {
        return this.label;
    }

    public void SetLabel(string label)
    {
        this.label = label;
        return;
    }

    public ReferenceEntry LinkedItem()
    {
        return this.linkedItem;
    }

    public void SetLinkedItem(ReferenceEntry item)
    {
        this.linkedItem = item;
        return;
    }

    public string Marker()
    {
        return this.marker;
    }

    public void SetMarker(string marker)
    {
        this.marker = marker;
        return;
    }

    public string Tooltip()
    {
        return this.tooltip;
    }

    public void SetTooltip(string tooltip)
    {
        this.tooltip = tooltip;
        return;
    }

    public SeparatorSpec UncheckedBullet()
    {
        return this.uncheckedBullet;
    }

    internal void SetUncheckedBullet(SeparatorSpec bullet)
    {
        this.uncheckedBullet = bullet;
        return;
    }

    public bool IsActive()
    {
        return this.active;
    }

    public void SetActive(bool value)
    {
        this.active = value;
        return;
    }

    public ValueFactory Template()
    {
        return this.template;
    }

    /// <summary>
    /// Null clears the template without any check. A non-null template must return from Z() the
    /// very object this context's x8FgZ() returns, compared by reference and not by Equals.
    /// Otherwise ArgumentException is thrown and the previous template stays.
    /// </summary>
    public void SetTemplate(ValueFactory template)
    {
        if (template != null && !ReferenceEquals(template.Z(), this.context.x8FgZ()))
        {
            throw new ArgumentException(ResourceStringDecoder.GetString(508088639));
        }
        this.template = template;
        return;
    }

    /// <summary>
    /// Copies every setting except context, container and template, which Clone and CloneFor handle
    /// themselves. Bullets pass through itt() and items through hkx() instead of being assigned
    /// directly. The linked item is set after the item loop because it is looked up in the rebuilt
    /// list.
    /// </summary>
    private void CopyFrom(ListFormatting source)
    {
        this.SetTitle(source.Title());
        this.SetHidden(source.IsHidden());
        this.SetCheckedBullet(source.CheckedBullet().itt());
        this.SetJustification(source.Justification());
        this.SetModifiedDate(source.ModifiedDate());
        this.SetEffects(source.Effects());
        this.SetPrefix(source.Prefix());
        this.SetCulture(source.Culture());
        this.SetNumbering(source.Numbering());
        this.SetTabs(source.Tabs());
        this.SetSuffix(source.Suffix());
        this.SetStartNumber(source.StartNumber());
        this.SetContinueNumbering(source.ContinueNumbering());
        this.Items().Clear();
        foreach (ReferenceEntry entry in source.Items())
        {
            this.Items().Add(entry.hkx());
        }
        this.SetHanging(source.Hanging());
        this.SetKeepTogether(source.KeepTogether());
        this.SetKeepWithNext(source.KeepWithNext());
        this.SetWidowControl(source.WidowControl());
        this.SetLevel(source.Level());
        this.SetDescription(source.Description());
        this.SetVisible(source.Visible());
        this.SetLabel(source.Label());
        // The source's link is matched by string.Equals on u() against the copied entries, and the
        // first equal entry wins. If nothing matches, the link is null even though the source had
        // one.
        this.SetLinkedItem((source.LinkedItem() != null) ? this.Items().FirstOrDefault(x => string.Equals(x.u(), source.LinkedItem().u())) : null);
        this.SetMarker(source.Marker());
        this.SetTooltip(source.Tooltip());
        this.SetUncheckedBullet(source.UncheckedBullet().itt());
        this.SetActive(source.IsActive());
        return;
    }

    /// <summary>
    /// The copy is built for the given context, so krp() of this container is attached to that
    /// context. The template from kbk() must pass SetTemplate's check against the new context, or
    /// ArgumentException is thrown after everything else has been copied.
    /// </summary>
    internal ListFormatting Clone(IDocumentContext context)
    {
        ListFormatting copy = new ListFormatting(context);
        copy.CopyFrom(this);
        copy.SetContainer(this.Container().krp());
        if (this.Template() != null)
        {
            copy.SetTemplate(this.Template().kbk());
        }
        return copy;
    }

    /// <summary>
    /// Like Clone, but the container and template come from cloneContext through Q8FgZ and
    /// Z(cloneContext.u()). The container result is cast to BodyResult, which throws
    /// InvalidCastException for any other type.
    /// </summary>
    internal ListFormatting CloneFor(IDocumentContext context, CloneContext cloneContext)
    {
        ListFormatting copy = new ListFormatting(context);
        copy.CopyFrom(this);
        copy.SetContainer((BodyResult)this.Container().Q8FgZ(cloneContext));
        if (this.Template() != null)
        {
            copy.SetTemplate(this.Template().Z(cloneContext.u()));
        }
        return copy;
    }
}
