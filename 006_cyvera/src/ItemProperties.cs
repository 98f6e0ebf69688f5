/*
 * Keeps a form field's properties as stored attributes. Each one is read and written through
 * PropertyAccessor under a CharsetKeywords key, and IntConverter supplies parsing and defaults.
 * Dates, numbers, stepping, page bounds and emptiness go through pdfFormFieldType, a helper that
 * InitFormatter builds from the stored type attribute. LoadState, Reset and Clone build that
 * helper, and the members that use it depend on one of them having run first. A few flags and an
 * override value live only in memory.
 */
using System;

internal sealed class ItemProperties : SelectableText, ColumnContext, LayoutRect, IElement, Container, Settings, Element4, IParentNode, IChildNode, ISiblingNavigation, yS, IDescribable
{
    /// <summary>
    /// Stays null until InitFormatter runs. FileName, Date, Length, Advance, Rewind, Clone,
    /// ApplyFilter, ApplyState and IsEmpty dereference it directly, while Files, MinPage and
    /// MaxPage go through "as" casts.
    /// </summary>
    private ColumnConverterBase pdfFormFieldType;

    /// <summary>
    /// Held only in memory behind IsPending and never written through PropertyAccessor.
    /// </summary>
    bool noProtect {get;set;}

    public ItemProperties(ContainerHandle handle, string type = null) : base(handle, Defaults2.l, type, ElementFlags.Default)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override String IsRequired()
    {
        // A missing attribute reads as an empty string. This getter and Caption share key I.
        return PropertyAccessor.Z(this, CharsetKeywords.I) ?? string.Empty;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void Caption(String value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.I, value, false);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool ShowInList()
    {
        return PropertyAccessor.jwt(this, CharsetKeywords.Ih);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void ShowInList(bool value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.Ih, value);
    }


    /// <summary>
    /// Null means no override, and ShowInListOverride then returns the stored Ih attribute. Clone
    /// copies this value and Reset clears it.
    /// </summary>
    private bool? isUserProtectedExplicitOverride;

    [System.Runtime.CompilerServices.SpecialName]
    public bool ShowInListOverride()
    {
        if (!isUserProtectedExplicitOverride.HasValue)
        {
            return ShowInList();
        }

        return isUserProtectedExplicitOverride.Value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void ShowInListOverride(bool value)
    {
        isUserProtectedExplicitOverride = value;
    }


    [System.Runtime.CompilerServices.SpecialName]
    public String FileName()
    {
        // Reads the type from the helper, whereas the setter writes attribute x. A new value
        // reaches the helper only when InitFormatter runs again, as in LoadState or Reset.
        return pdfFormFieldType.Z();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void FileName(string value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.x, value, false);
    }


    [System.Runtime.CompilerServices.SpecialName]
    public bool IsPending()
    {
        return noProtect;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void IsPending(bool value)
    {
        noProtect = value;
    }


    [System.Runtime.CompilerServices.SpecialName]
    public bool IsReadOnly3()
    {
        return PropertyAccessor.jwt(this, CharsetKeywords.lA);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void IsReadOnly3(bool value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.lA, value);
    }


    [System.Runtime.CompilerServices.SpecialName]
    public DateTime? Date()
    {
        // Parses the current DisplayText through the helper.
        return pdfFormFieldType.F3FgZ(DisplayText());
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void Date(DateTime? value)
    {
        // Null clears the text to an empty string rather than storing anything.
        if (!value.HasValue)
        {
            DisplayText(String.Empty);
            return;
        }

        DisplayText(pdfFormFieldType.F3FgZ(value.Value));
    }


    [System.Runtime.CompilerServices.SpecialName]
    public double Length()
    {
        // Text that the helper cannot convert, including empty text, reads as NaN.
        return pdfFormFieldType.F3FgZ(DisplayText()).GetValueOrDefault(double.NaN);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void Length(double value)
    {
        // Infinities throw TypeMismatch and NaN clears the text. Length(5) stores the helper's
        // formatting of 5.
        if (double.IsInfinity(value))
        {
            throw new DomException(ExceptionCode.TypeMismatch);
        }
        if (double.IsNaN(value))
        {
            DisplayText(String.Empty);
            return;
        }

        DisplayText(pdfFormFieldType.F3FgZ(value));
    }


    [System.Runtime.CompilerServices.SpecialName]
    public String Path()
    {
        // Only a missing attribute K falls back to jyl()'s DSFgC(). An empty string is returned as
        // stored, and the result is null when jyl() is null.
        var da = PropertyAccessor.Z(this, CharsetKeywords.K);
        if (da == null)
        {
            var dr = jyl();
            return dr == null ? null : dr.DSFgC();
        }

        return da;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void Path(string value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.K, value, false);
    }


    [System.Runtime.CompilerServices.SpecialName]
    public String Author()
    {
        // The stored value passes through IntConverter.t, and a null result becomes empty.
        return IntConverter.t(PropertyAccessor.Z(this, CharsetKeywords.g)) ?? string.Empty;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void Author(String value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.g, value, false);
    }


    [System.Runtime.CompilerServices.SpecialName]
    public String Notes()
    {
        return IntConverter.M(PropertyAccessor.Z(this, CharsetKeywords.T)) ?? string.Empty;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void Notes(String value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.T, value, false);
    }


    [System.Runtime.CompilerServices.SpecialName]
    public bool IsEnabled()
    {
        return PropertyAccessor.jwt(this, CharsetKeywords.n);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void IsEnabled(bool value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.n, value);
    }


    [System.Runtime.CompilerServices.SpecialName]
    public String Tag()
    {
        return PropertyAccessor.Z(this, CharsetKeywords.J) ?? string.Empty;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void Tag(String value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.J, value, false);
    }


    [System.Runtime.CompilerServices.SpecialName]
    public String Identifier()
    {
        return PropertyAccessor.Z(this, CharsetKeywords.mh);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void Identifier(String value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.mh, value, false);
    }


    public VerticalAlign Kind()
    {
        // Parses the stored text as a VerticalAlign and uses Alphabetic as the fallback. The
        // setter stores the enum name.
        return IntConverter.Z<VerticalAlign>(PropertyAccessor.Z(this, CharsetKeywords.B), VerticalAlign.Alphabetic);
    }

    public void Kind(VerticalAlign value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.B, value.ToString(), false);
    }


    [System.Runtime.CompilerServices.SpecialName]
    public String Category()
    {
        return PropertyAccessor.Z(this, CharsetKeywords.X);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void Category(String value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.X, value, false);
    }


    [System.Runtime.CompilerServices.SpecialName]
    public String Location()
    {
        return PropertyAccessor.Z(this, CharsetKeywords.GA);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void Location(String value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.GA, value, false);
    }


    [System.Runtime.CompilerServices.SpecialName]
    public IFileList Files()
    {
        // Null unless the helper is an l3.
        return (pdfFormFieldType as l3)?.Z();
    }


    [System.Runtime.CompilerServices.SpecialName]
    public IU LinkedItem()
    {
        // Resolves the Oh attribute through jyl(). The result is null when jyl() is null or when
        // the match is not an IU.
        var u = PropertyAccessor.Z(this, CharsetKeywords.Oh);

        return jyl()?.bSFgZ(u) as IU;
    }


    [System.Runtime.CompilerServices.SpecialName]
    public String Subject()
    {
        return PropertyAccessor.Z(this, CharsetKeywords.Zh);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void Subject(String value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.Zh, value, false);
    }


    [System.Runtime.CompilerServices.SpecialName]
    public String Label()
    {
        return PropertyAccessor.Z(this, CharsetKeywords.oA);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void Label(String value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.oA, value, false);
    }


    [System.Runtime.CompilerServices.SpecialName]
    public String Owner()
    {
        return PropertyAccessor.Z(this, CharsetKeywords.kh);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void Owner(String value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.kh, value, false);
    }


    [System.Runtime.CompilerServices.SpecialName]
    public int Revision()
    {
        // 20 is the fallback passed to IntConverter.Z for the Uh attribute.
        return IntConverter.Z(PropertyAccessor.Z(this, CharsetKeywords.Uh), 20);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void Revision(int value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.Uh, value.ToString(), false);
    }


    [System.Runtime.CompilerServices.SpecialName]
    public String Source()
    {
        return PropertyAccessor.Z(this, CharsetKeywords.i);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void Source(String value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.i, value, false);
    }


    [System.Runtime.CompilerServices.SpecialName]
    public String Extension()
    {
        return PropertyAccessor.Z(this, CharsetKeywords.ph);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void Extension(String value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.ph, value, false);
    }


    public String Signature()
    {
        return PropertyAccessor.Z(this, CharsetKeywords.xA);
    }
    public void Signature(String value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.xA, value, false);
    }


    [System.Runtime.CompilerServices.SpecialName]
    public int StartPage()
    {
        // Falls back to MinPage, just as EndPage falls back to MaxPage.
        return IntConverter.Z(PropertyAccessor.Z(this, CharsetKeywords.V), MinPage());
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void StartPage(int value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.V, value.ToString(), false);
    }


    [System.Runtime.CompilerServices.SpecialName]
    public int EndPage()
    {
        return IntConverter.Z(PropertyAccessor.Z(this, CharsetKeywords.f), MaxPage());
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void EndPage(int value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.f, value.ToString(), false);
    }


    public int MinPage()
    {
        // Comes from the helper's Width when it is a FieldNode, otherwise 0; MaxPage does the same
        // with Height.
        return (pdfFormFieldType as FieldNode)?.Width() ?? 0;
    }

    public int MaxPage()
    {
        return (pdfFormFieldType as FieldNode)?.Height() ?? 0;
    }

    /// <summary>
    /// Held only in memory, and its getter and setter have unrelated names.
    /// </summary>
    bool noRender { get; set; }

    internal bool IsDirty()
    {
        return noRender;
    }

    internal void IsChecked(bool value)
    {
        noRender = value;
    }

    bool noView { get; set; }
    internal bool IsLocked()
    {
        return noView;
    }

    internal void SetLocked(bool value)
    {
        noView = value;
    }


    public sealed override IContainerNode Clone(ContainerHandle handle, bool deep)
    {
        // Copies the override and builds a fresh helper for the clone from this helper's type, so
        // the two copies do not share one.
        var target = (ItemProperties)base.Clone(handle, deep);
        target.isUserProtectedExplicitOverride = isUserProtectedExplicitOverride;
        target.InitFormatter(pdfFormFieldType.Z());
        return target;
    }

    /// <summary>
    /// Waits for GetItems. Only when that result is false and a form exists does it compare the
    /// field type with two ValueKinds and call rUFgZ on a match.
    /// </summary>
    public async override void CheckAsync()
    {
        var cancelled = await ((BaseRequest)this).GetItems().ConfigureAwait(false);
        var page = ((StatefulControl)this).Form();
        if (!cancelled && page != null)
        {
            var fieldType = FileName();
            if (IntConverter.Z(fieldType, ValueKinds.LocalizedText20))
            {
                await page.rUFgZ().ConfigureAwait(false);
            }
            else if (IntConverter.Z(fieldType, ValueKinds.LocalizedText22))
            {
                await page.rUFgZ().ConfigureAwait(false);
            }
        }
    }

    internal override ThreePartName CreateKey()
    {
        // The key holds the label, the type and the displayed text.
        return new ThreePartName(((StatefulControl)this).Label(), FileName(), DisplayText());
    }

    internal override void ApplyKey(ThreePartName value)
    {
        // The text is restored only when both the type and the label match, so a key from another
        // field leaves the value unchanged.
        if (IntConverter.Z(value.Second(), FileName()) && IntConverter.Z(value.First(), ((StatefulControl)this).Label()))
        {
            DisplayText(value.Third());
        }
    }

    public void Advance(int offset = 1)
    {
        pdfFormFieldType.F3FgZ(offset);
    }

    public void Rewind(int offset = 1)
    {
        // Passes the negated offset, so Rewind(2) calls F3FgZ(-2).
        pdfFormFieldType.F3FgZ(-offset);
    }

    internal bool CanEdit()
    {
        // Editable only when both IsVisible3 and IsReadOnly3 are false.
        return !IsVisible3() && !IsReadOnly3();
    }

    internal override void LoadState()
    {
        // The base runs first so the attributes are loaded before type x is read.
        base.LoadState();
        var u = PropertyAccessor.Z(this, CharsetKeywords.x);
        this.InitFormatter(u);
    }

    internal void InitFormatter(string type)
    {
        // Asks the ew service from GetItems() for a helper bound to this field and type.
        pdfFormFieldType = ClientExtensions.GetEncoding<ew>(((ElementBase2)this).GetItems()).ewFgZ(this, type);
    }

    internal override void ApplyFilter(MultipartBuilder oldWidgetFrame, LayoutRect pageFrame)
    {
        // Emits into oldWidgetFrame only when the helper matches pageFrame.
        if (pdfFormFieldType.Matches(pageFrame))
        {
            pdfFormFieldType.Emit(oldWidgetFrame);
        }
    }

    internal override void Reset()
    {
        base.Reset();
        isUserProtectedExplicitOverride = null;
        // FileName still reads the previous helper's type here, so the rebuilt helper keeps that
        // type.
        InitFormatter(FileName());
    }

    protected override void ApplyState(OptionFlags value)
    {
        base.ApplyState(value);
        // The helper adds its flags after the base has applied its state.
        var da = pdfFormFieldType.F3FgZ(value);
        value.SetFlags(da);
    }

    protected override bool IsEmpty()
    {
        // The field is empty only when both the helper and the base report empty.
        return pdfFormFieldType.hnh() && base.IsEmpty();
    }
}
