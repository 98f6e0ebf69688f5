/*
 * Holds a paragraph's formatting values in a FormatState, along with a BorderCollection and a
 * BorderSource that point back to this object. Each Get accessor passes a static TryGet helper to
 * the inherited Z lookup and falls back to a default when no value comes back. Each Set accessor
 * writes the matching state field, either in place or on a clone that replaces the state. Accessor
 * names differ from the state fields they use: GetKeepTogether reads IsBold, and GetSpaceAfter
 * reads SpaceBefore. Clone, CloneFor and Equals each cover the state, borders, items and document
 * part together, and Dispose resets the first three.
 */
using System;
using System.Linq;
using PrivovanSoft.Document;

internal sealed class ParagraphFormat : CacheKey, IBorderSource
{
    #region Members

    /// <summary>
    /// State fields left null count as unset: the TryGet helpers report false for them, and the
    /// getters then return their defaults.
    /// </summary>
    private FormatState state;
    private BorderCollection borders;
    private BorderSource items;

    public ParagraphFormat()
    {
        // Borders start with BorderSides.All. Both collections go through their setters so that
        // their back references point at this object. The state is assigned directly, so
        // EquateAttributes does not run during construction.
        this.SetBorders(new BorderCollection(BorderSides.All));
        this.SetItems(new BorderSource());

        this.state = new FormatState();
    }

    internal FormatState GetState()
    {
        return this.state;
    }
    internal void SetState(FormatState value)
    {
        this.state = value;
        // Running EquateAttributes here puts a newly supplied state through the same
        // iio()-dependent handling that Dispose applies to a fresh state.
        this.EquateAttributes();
    }

    #endregion
    #region Methods

    internal override CacheEntry2 CreateInternalAttributes()
    {
        // Each field is filled with the resolved value of the same state field through its
        // accessor, so unset fields come out as the accessor defaults. For example, with nothing
        // set, Alignment becomes Left, IsRightToLeft becomes true and LeftIndent becomes 1.
        // FirstLineIndent becomes 14 whenever WidowControl resolves to true.
        var result = new FormatState();

        result.Alignment = this.GetAlignment();
        result.Weight = this.GetUnit();
        result.IsBold = this.GetKeepTogether();
        result.IsItalic = this.GetKeepWithNext();
        result.FontSize = this.GetLeftIndent();
        result.LeftIndent = this.GetFirstLineIndent();
        result.Decoration = this.GetIndentUnit();
        result.IsUnderlined = this.GetPageBreakBefore();
        result.IsStrikethrough = this.GetWidowControl();
        result.Shading = this.GetLineSpacingRule();
        result.KeepTogether = this.GetHyphenate();
        result.RightIndent = this.GetSpaceBefore();
        result.KeepWithNext = this.GetContextualSpacing();
        result.WidowControl = this.GetAutoSpacing();
        result.FirstLineIndent = this.GetSpacingValue();
        result.IsHidden = this.GetSuppressLineNumbers();
        result.SpaceBefore = this.GetSpaceAfter();
        result.SpaceAfter = this.GetLineSpacing();
        result.IsRightToLeft = this.GetAllowOverlap();

        return result;
    }

    public DocumentPart GetDocumentPart()
    {
        // Returns null when csc is unset or holds something other than a DocumentPart.
        return this.csc as DocumentPart;
    }
    public void SetDocumentPart(DocumentPart value)
    {
        this.Q8FgZ(value);
    }

    public BorderCollection GetBorders()
    {
        return this.borders;
    }
    internal void SetBorders(BorderCollection value)
    {
        this.borders = value;

        // The value must be non-null, because the parent back reference is set on it straight
        // away.
        this.borders.parent = this;
    }

    public BorderSource GetItems()
    {
        return this.items;
    }
    internal void SetItems(BorderSource value)
    {
        this.items = value;

        // As with borders, the value must be non-null, and its gxp field is pointed at this
        // format.
        this.items.gxp = this;
    }

    /// <summary>
    /// Every TryGet helper except TryGetBorderValue follows this shape. The attributes must be a
    /// ParagraphFormat: a failed as-cast gives null, and the state access then throws
    /// NullReferenceException. The return value tells whether that format holds its own value.
    /// </summary>
    private static bool TryGetAlignment(CacheKey attributes, out Alignment5? value, object[] parameters)
    {
        value = (attributes as ParagraphFormat).state.Alignment;

        return value.HasValue;
    }
    public Alignment5 GetAlignment()
    {
        // Every getter calls Z with its helper wrapped in a ContentResolver and an empty parameter
        // array. When the result has no value, a per-accessor default is used, here Left.
        return this.Z(new ContentResolver<Alignment5?>(ParagraphFormat.TryGetAlignment),
            Array.Empty<object>()).GetValueOrDefault(Alignment5.Left);
    }
    public void SetAlignment(Alignment5 value)
    {
        // When state.Z() returns null, the field is written on the existing state object.
        // Otherwise the old state object is left unchanged and a modified clone takes its place.
        if (this.state.Z() == null)
        {
            this.state.Alignment = value;
        }
        else
        {
            CacheEntry2 previous = this.state;
            this.state = this.state.Clone();

            this.state.Alignment = value;
            // The clone is handed to previous.Z().Z, and that result, cast to FormatState, becomes
            // the state. jvp is then called on the new state and u on the old one, in that order.
            // Every setter below repeats this sequence.
            this.state = (FormatState)previous.Z().Z(this.state);

            this.state.jvp();
            previous.u();
        }
    }

    private static bool TryGetUnit(CacheKey attributes, out ArgbColor? value, object[] parameters)
    {
        value = (attributes as ParagraphFormat).state.Weight;

        return value.HasValue;
    }
    /// <summary>
    /// GetUnit and SetUnit work on state.Weight as an ArgbColor, and fall back to ArgbColor.q when
    /// it resolves to nothing.
    /// </summary>
    public ArgbColor GetUnit()
    {
        return this.Z(new ContentResolver<ArgbColor?>(ParagraphFormat.TryGetUnit),
            Array.Empty<object>()).GetValueOrDefault(ArgbColor.q);
    }
    public void SetUnit(ArgbColor value)
    {
        if (this.state.Z() == null)
        {
            this.state.Weight = value;
        }
        else
        {
            CacheEntry2 previous = this.state;
            this.state = this.state.Clone();

            this.state.Weight = value;
            this.state = (FormatState)previous.Z().Z(this.state);

            this.state.jvp();
            previous.u();
        }
    }

    private static bool TryGetKeepTogether(CacheKey attributes, out Boolean? value, object[] parameters)
    {
        value = (attributes as ParagraphFormat).state.IsBold;

        return value.HasValue;
    }
    /// <summary>
    /// Reads state.IsBold, and SetKeepTogether writes it. An unresolved value counts as false.
    /// </summary>
    public Boolean GetKeepTogether()
    {
        return this.Z(new ContentResolver<Boolean?>(ParagraphFormat.TryGetKeepTogether),
            Array.Empty<object>()).GetValueOrDefault(false);
    }
    public void SetKeepTogether(Boolean value)
    {
        if (this.state.Z() == null)
        {
            this.state.IsBold = value;
        }
        else
        {
            CacheEntry2 previous = this.state;
            this.state = this.state.Clone();

            this.state.IsBold = value;
            this.state = (FormatState)previous.Z().Z(this.state);

            this.state.jvp();
            previous.u();
        }
    }

    private static bool TryGetKeepWithNext(CacheKey attributes, out Boolean? value, object[] parameters)
    {
        value = (attributes as ParagraphFormat).state.IsItalic;

        return value.HasValue;
    }
    /// <summary>
    /// Reads state.IsItalic, which SetKeepWithNext writes. The default is false.
    /// </summary>
    public Boolean GetKeepWithNext()
    {
        return this.Z(new ContentResolver<Boolean?>(ParagraphFormat.TryGetKeepWithNext),
            Array.Empty<object>()).GetValueOrDefault(false);
    }
    public void SetKeepWithNext(Boolean value)
    {
        if (this.state.Z() == null)
        {
            this.state.IsItalic = value;
        }
        else
        {
            CacheEntry2 previous = this.state;
            this.state = this.state.Clone();

            this.state.IsItalic = value;
            this.state = (FormatState)previous.Z().Z(this.state);

            this.state.jvp();
            previous.u();
        }
    }

    private static bool TryGetLeftIndent(CacheKey attributes, out Double? value, object[] parameters)
    {
        value = (attributes as ParagraphFormat).state.FontSize;

        return value.HasValue;
    }
    /// <summary>
    /// Reads state.FontSize as a Double and falls back to 0.
    /// </summary>
    public Double GetLeftIndent()
    {
        return this.Z(new ContentResolver<Double?>(ParagraphFormat.TryGetLeftIndent),
            Array.Empty<object>()).GetValueOrDefault(0);
    }
    public void SetLeftIndent(Double value)
    {
        if (this.state.Z() == null)
        {
            this.state.FontSize = value;
        }
        else
        {
            CacheEntry2 previous = this.state;
            this.state = this.state.Clone();

            this.state.FontSize = value;
            this.state = (FormatState)previous.Z().Z(this.state);

            this.state.jvp();
            previous.u();
        }
    }

    private static bool TryGetFirstLineIndent(CacheKey attributes, out Double? value, object[] parameters)
    {
        value = (attributes as ParagraphFormat).state.LeftIndent;

        return value.HasValue;
    }
    public Double GetFirstLineIndent()
    {
        Double? value = this.Z(new ContentResolver<Double?>(ParagraphFormat.TryGetFirstLineIndent),
            Array.Empty<object>());

        // The fallback follows the resolved indent unit. When Decoration is also unset,
        // GetIndentUnit returns Relative and this returns 1. With any other unit the result is 0.
        return value.GetValueOrDefault(this.GetIndentUnit() == BorderType.Relative ? 1d : 0d);
    }
    public void SetFirstLineIndent(Double value)
    {
        if (this.state.Z() == null)
        {
            // Only the magnitude is stored, so -2.5 is kept as 2.5. An unset Decoration is given
            // Relative, so the value never sits without a unit; an existing unit is kept.
            this.state.LeftIndent = Math.Abs(value);
            if (!this.state.Decoration.HasValue)
            {
                this.state.Decoration = BorderType.Relative;
            }
        }
        else
        {
            CacheEntry2 previous = this.state;
            this.state = this.state.Clone();

            this.state.LeftIndent = Math.Abs(value);
            // Same rules as the in-place branch, applied to the clone before it replaces the
            // state.
            if (!this.state.Decoration.HasValue)
            {
                this.state.Decoration = BorderType.Relative;
            }

            this.state = (FormatState)previous.Z().Z(this.state);

            this.state.jvp();
            previous.u();
        }
    }

    private static bool TryGetIndentUnit(CacheKey attributes, out BorderType? value, object[] parameters)
    {
        value = (attributes as ParagraphFormat).state.Decoration;

        return value.HasValue;
    }
    public BorderType GetIndentUnit()
    {
        // Reads state.Decoration. Relative is the fallback, which GetFirstLineIndent relies on to
        // choose between 1 and 0.
        return this.Z(new ContentResolver<BorderType?>(ParagraphFormat.TryGetIndentUnit),
            Array.Empty<object>()).GetValueOrDefault(BorderType.Relative);
    }
    public void SetIndentUnit(BorderType value)
    {
        if (this.state.Z() == null)
        {
            this.state.Decoration = value;
        }
        else
        {
            CacheEntry2 previous = this.state;
            this.state = this.state.Clone();

            this.state.Decoration = value;
            this.state = (FormatState)previous.Z().Z(this.state);

            this.state.jvp();
            previous.u();
        }
    }

    private static bool TryGetPageBreakBefore(CacheKey attributes, out Boolean? value, object[] parameters)
    {
        value = (attributes as ParagraphFormat).state.IsUnderlined;

        return value.HasValue;
    }
    public Boolean GetPageBreakBefore()
    {
        // Reads state.IsUnderlined and falls back to false.
        return this.Z(new ContentResolver<Boolean?>(ParagraphFormat.TryGetPageBreakBefore),
            Array.Empty<object>()).GetValueOrDefault(false);
    }
    public void SetPageBreakBefore(Boolean value)
    {
        if (this.state.Z() == null)
        {
            this.state.IsUnderlined = value;
        }
        else
        {
            CacheEntry2 previous = this.state;
            this.state = this.state.Clone();

            this.state.IsUnderlined = value;
            this.state = (FormatState)previous.Z().Z(this.state);

            this.state.jvp();
            previous.u();
        }
    }

    private static bool TryGetWidowControl(CacheKey attributes, out Boolean? value, object[] parameters)
    {
        value = (attributes as ParagraphFormat).state.IsStrikethrough;

        return value.HasValue;
    }
    public Boolean GetWidowControl()
    {
        // Reads state.IsStrikethrough and falls back to false.
        return this.Z(new ContentResolver<Boolean?>(ParagraphFormat.TryGetWidowControl),
            Array.Empty<object>()).GetValueOrDefault(false);
    }
    public void SetWidowControl(Boolean value)
    {
        if (this.state.Z() == null)
        {
            this.state.IsStrikethrough = value;
        }
        else
        {
            CacheEntry2 previous = this.state;
            this.state = this.state.Clone();

            this.state.IsStrikethrough = value;
            this.state = (FormatState)previous.Z().Z(this.state);

            this.state.jvp();
            previous.u();
        }
    }

    private static bool TryGetLineSpacingRule(CacheKey attributes, out LineSpacingRule? value, object[] parameters)
    {
        value = (attributes as ParagraphFormat).state.Shading;

        return value.HasValue;
    }
    public LineSpacingRule GetLineSpacingRule()
    {
        // Reads state.Shading as a LineSpacingRule and falls back to Auto.
        return this.Z(new ContentResolver<LineSpacingRule?>(ParagraphFormat.TryGetLineSpacingRule),
            Array.Empty<object>()).GetValueOrDefault(LineSpacingRule.Auto);
    }
    public void SetLineSpacingRule(LineSpacingRule value)
    {
        if (this.state.Z() == null)
        {
            this.state.Shading = value;
        }
        else
        {
            CacheEntry2 previous = this.state;
            this.state = this.state.Clone();

            this.state.Shading = value;
            this.state = (FormatState)previous.Z().Z(this.state);

            this.state.jvp();
            previous.u();
        }
    }

    private static bool TryGetHyphenate(CacheKey attributes, out Boolean? value, object[] parameters)
    {
        value = (attributes as ParagraphFormat).state.KeepTogether;

        return value.HasValue;
    }
    public Boolean GetHyphenate()
    {
        // Reads state.KeepTogether and falls back to false.
        return this.Z(new ContentResolver<Boolean?>(ParagraphFormat.TryGetHyphenate),
            Array.Empty<object>()).GetValueOrDefault(false);
    }
    public void SetHyphenate(Boolean value)
    {
        if (this.state.Z() == null)
        {
            this.state.KeepTogether = value;
        }
        else
        {
            CacheEntry2 previous = this.state;
            this.state = this.state.Clone();

            this.state.KeepTogether = value;
            this.state = (FormatState)previous.Z().Z(this.state);

            this.state.jvp();
            previous.u();
        }
    }

    private static bool TryGetSpaceBefore(CacheKey attributes, out Double? value, object[] parameters)
    {
        value = (attributes as ParagraphFormat).state.RightIndent;

        return value.HasValue;
    }
    public Double GetSpaceBefore()
    {
        // Reads state.RightIndent and falls back to 0.
        return this.Z(new ContentResolver<Double?>(ParagraphFormat.TryGetSpaceBefore),
            Array.Empty<object>()).GetValueOrDefault(0);
    }
    public void SetSpaceBefore(Double value)
    {
        if (this.state.Z() == null)
        {
            this.state.RightIndent = value;
        }
        else
        {
            CacheEntry2 previous = this.state;
            this.state = this.state.Clone();

            this.state.RightIndent = value;
            this.state = (FormatState)previous.Z().Z(this.state);

            this.state.jvp();
            previous.u();
        }
    }

    private static bool TryGetContextualSpacing(CacheKey attributes, out Boolean? value, object[] parameters)
    {
        value = (attributes as ParagraphFormat).state.KeepWithNext;

        return value.HasValue;
    }
    public Boolean GetContextualSpacing()
    {
        // Reads state.KeepWithNext and falls back to false.
        return this.Z(new ContentResolver<Boolean?>(ParagraphFormat.TryGetContextualSpacing),
            Array.Empty<object>()).GetValueOrDefault(false);
    }
    public void SetContextualSpacing(Boolean value)
    {
        if (this.state.Z() == null)
        {
            this.state.KeepWithNext = value;
        }
        else
        {
            CacheEntry2 previous = this.state;
            this.state = this.state.Clone();

            this.state.KeepWithNext = value;
            this.state = (FormatState)previous.Z().Z(this.state);

            this.state.jvp();
            previous.u();
        }
    }

    private static bool TryGetSpacingValue(CacheKey attributes, out Double? value, object[] parameters)
    {
        value = (attributes as ParagraphFormat).state.FirstLineIndent;

        return value.HasValue;
    }
    public Double GetSpacingValue()
    {
        // When GetAutoSpacing returns true, the stored value is ignored and 14 is returned. For
        // example, FirstLineIndent 6 with WidowControl true gives 14, while the same value with
        // WidowControl false gives 6.
        if (this.GetAutoSpacing())
        {
            return 14d;
        }

        return this.Z(new ContentResolver<Double?>(ParagraphFormat.TryGetSpacingValue),
            Array.Empty<object>()).GetValueOrDefault(0);
    }
    public void SetSpacingValue(Double value)
    {
        if (this.state.Z() == null)
        {
            this.state.FirstLineIndent = value;
            // An explicit WidowControl is forced to false so that GetSpacingValue returns the
            // value just set. An unset WidowControl stays null, and the result then depends on
            // what GetAutoSpacing resolves.
            if (this.state.WidowControl.HasValue)
            {
                this.state.WidowControl = false;
            }
        }
        else
        {
            CacheEntry2 previous = this.state;
            this.state = this.state.Clone();

            this.state.FirstLineIndent = value;
            if (this.state.WidowControl.HasValue)
            {
                this.state.WidowControl = false;
            }

            this.state = (FormatState)previous.Z().Z(this.state);

            this.state.jvp();
            previous.u();
        }
    }

    private static bool TryGetAutoSpacing(CacheKey attributes, out Boolean? value, object[] parameters)
    {
        value = (attributes as ParagraphFormat).state.WidowControl;

        return value.HasValue;
    }
    public Boolean GetAutoSpacing()
    {
        // Reads state.WidowControl, the flag that makes GetSpacingValue return 14. The fallback is
        // false.
        return this.Z(new ContentResolver<Boolean?>(ParagraphFormat.TryGetAutoSpacing),
            Array.Empty<object>()).GetValueOrDefault(false);
    }
    public void SetAutoSpacing(Boolean value)
    {
        if (this.state.Z() == null)
        {
            this.state.WidowControl = value;
        }
        else
        {
            CacheEntry2 previous = this.state;
            this.state = this.state.Clone();

            this.state.WidowControl = value;
            this.state = (FormatState)previous.Z().Z(this.state);

            this.state.jvp();
            previous.u();
        }
    }

    private static bool TryGetSpaceAfter(CacheKey attributes, out Double? value, object[] parameters)
    {
        value = (attributes as ParagraphFormat).state.SpaceBefore;

        return value.HasValue;
    }
    public Double GetSpaceAfter()
    {
        // Mirrors GetSpacingValue: when GetSuppressLineNumbers returns true, 14 is returned
        // instead of state.SpaceBefore.
        if (this.GetSuppressLineNumbers())
        {
            return 14d;
        }

        return this.Z(new ContentResolver<Double?>(ParagraphFormat.TryGetSpaceAfter),
            Array.Empty<object>()).GetValueOrDefault(0);
    }
    public void SetSpaceAfter(Double value)
    {
        if (this.state.Z() == null)
        {
            this.state.SpaceBefore = value;
            // An explicit IsHidden is set to false so that the value just stored is the one
            // GetSpaceAfter returns. An unset IsHidden stays null.
            if (this.state.IsHidden.HasValue)
            {
                this.state.IsHidden = false;
            }
        }
        else
        {
            CacheEntry2 previous = this.state;
            this.state = this.state.Clone();

            this.state.SpaceBefore = value;
            if (this.state.IsHidden.HasValue)
            {
                this.state.IsHidden = false;
            }

            this.state = (FormatState)previous.Z().Z(this.state);

            this.state.jvp();
            previous.u();
        }
    }

    private static bool TryGetSuppressLineNumbers(CacheKey attributes, out Boolean? value, object[] parameters)
    {
        value = (attributes as ParagraphFormat).state.IsHidden;

        return value.HasValue;
    }
    public Boolean GetSuppressLineNumbers()
    {
        // Reads state.IsHidden, the flag that makes GetSpaceAfter return 14. The fallback is
        // false.
        return this.Z(new ContentResolver<Boolean?>(ParagraphFormat.TryGetSuppressLineNumbers),
            Array.Empty<object>()).GetValueOrDefault(false);
    }
    public void SetSuppressLineNumbers(Boolean value)
    {
        if (this.state.Z() == null)
        {
            this.state.IsHidden = value;
        }
        else
        {
            CacheEntry2 previous = this.state;
            this.state = this.state.Clone();

            this.state.IsHidden = value;
            this.state = (FormatState)previous.Z().Z(this.state);

            this.state.jvp();
            previous.u();
        }
    }

    private static bool TryGetLineSpacing(CacheKey attributes, out Double? value, object[] parameters)
    {
        value = (attributes as ParagraphFormat).state.SpaceAfter;

        return value.HasValue;
    }
    public Double GetLineSpacing()
    {
        // Reads state.SpaceAfter and falls back to 0.
        return this.Z(new ContentResolver<Double?>(ParagraphFormat.TryGetLineSpacing),
            Array.Empty<object>()).GetValueOrDefault(0);
    }
    public void SetLineSpacing(Double value)
    {
        if (this.state.Z() == null)
        {
            this.state.SpaceAfter = value;
        }
        else
        {
            CacheEntry2 previous = this.state;
            this.state = this.state.Clone();

            this.state.SpaceAfter = value;
            this.state = (FormatState)previous.Z().Z(this.state);

            this.state.jvp();
            previous.u();
        }
    }

    private static bool TryGetAllowOverlap(CacheKey attributes, out Boolean? value, object[] parameters)
    {
        value = (attributes as ParagraphFormat).state.IsRightToLeft;

        return value.HasValue;
    }
    public Boolean GetAllowOverlap()
    {
        // Reads state.IsRightToLeft. This is the only Boolean accessor here whose fallback is
        // true.
        return this.Z(new ContentResolver<Boolean?>(ParagraphFormat.TryGetAllowOverlap),
            Array.Empty<object>()).GetValueOrDefault(true);
    }
    public void SetAllowOverlap(Boolean value)
    {
        if (this.state.Z() == null)
        {
            this.state.IsRightToLeft = value;
        }
        else
        {
            CacheEntry2 previous = this.state;
            this.state = this.state.Clone();

            this.state.IsRightToLeft = value;
            this.state = (FormatState)previous.Z().Z(this.state);

            this.state.jvp();
            previous.u();
        }
    }

    public ParagraphFormat Clone()
    {
        var attributes = new ParagraphFormat();

        // The document part is the same reference, not a mapped one. Borders and items are copied
        // through Clone and ldb and set through the setters, so their back references point at the
        // new format.
        attributes.SetDocumentPart(this.GetDocumentPart());
        // Assigned directly, so the clone skips the EquateAttributes pass that SetState would run.
        attributes.state = this.state.Clone();
        attributes.SetBorders(this.GetBorders().Clone());
        attributes.SetItems(this.GetItems().ldb());

        return attributes;
    }
    internal override CacheKey CloneFor(CloneContext context)
    {
        var attributes = new ParagraphFormat();

        // An existing document part is mapped through context.Z. Without one, and only when
        // base.Z() is a BlockCollection, the default DocumentPart from context.Z() is used,
        // provided it is non-null and differs from the one context.u() gives. In every other case
        // the copy has no document part.
        if (this.GetDocumentPart() != null)
        {
            attributes.SetDocumentPart((DocumentPart)context.Z(this.GetDocumentPart()));
        }
        else if (base.Z() is BlockCollection)
        {
            DocumentPart part = context.Z().Z<DocumentPart>(ComponentKey.Default);
            if (part != null && !part.Equals(context.u().Z<DocumentPart>(ComponentKey.Default)))
            {
                attributes.SetDocumentPart((DocumentPart)context.Z(part));
            }
        }

        attributes.state = this.state.Clone();
        attributes.SetBorders(this.GetBorders().Clone());

        // Items are rebuilt as new LayoutKey objects from each item's Size, Owner and Kind, rather
        // than copied through ldb as Clone does.
        foreach (LayoutKey item in this.GetItems().u())
        {
            attributes.GetItems().Z(new LayoutKey(item.Size(), item.Owner(), item.Kind()));
        }

        return attributes;
    }
    public override void Dispose()
    {
        // After the base dispose, Reset is called on the borders and lcy on the items. Then u is
        // called on the old state, and a new FormatState is put through EquateAttributes.
        base.Dispose();

        this.borders.Reset();
        this.items.lcy();

        this.state.u();
        this.state = new FormatState();
        this.EquateAttributes();
    }
    public override Boolean Equals(Object obj)
    {
        // Anything that is not a ParagraphFormat, including null, compares unequal.
        if (!(obj is ParagraphFormat))
        {
            return false;
        }
        if (object.ReferenceEquals(this, obj))
        {
            return true;
        }

        ParagraphFormat attributes = (ParagraphFormat)obj;
        if (!attributes.state.Equals(this.state))
        {
            return false;
        }

        // Only the sides listed by this format's borders are checked. A missing own value counts
        // as Dimension.Empty, so an unset side equals one set explicitly to Dimension.Empty.
        foreach (SingleBorderType type in this.borders.Sides())
        {
            Dimension own = this.borders.GetOwnValue(type).GetValueOrDefault(Dimension.Empty);
            if (!own.Equals(attributes.borders.GetOwnValue(type).GetValueOrDefault(Dimension.Empty)))
            {
                return false;
            }
        }

        // Items must match in count and in order. For example, [a, b] against [b, a] is unequal
        // even though both hold the same keys.
        LayoutKey[] defined = this.items.u().ToArray();
        LayoutKey[] received = attributes.items.u().ToArray();
        if (defined.Length != received.Length)
        {
            return false;
        }

        for (Int32 i = 0; i < defined.Length; i++)
        {
            if (!defined[i].Equals(received[i]))
            {
                return false;
            }
        }

        // Two null document parts, or one shared instance, count as equal. When this format has no
        // part and the other has one, the result is false.
        if (object.ReferenceEquals(this.GetDocumentPart(), attributes.GetDocumentPart()))
        {
            return true;
        }
        if (this.GetDocumentPart() != null)
        {
            return this.GetDocumentPart().Equals(attributes.GetDocumentPart());
        }

        return false;
    }

    internal override void EquateAttributes()
    {
        // With a non-null iio(), the state is replaced by the result of a Z call. When state.Z()
        // is null, that call is made on iio().ips().u(); otherwise it is made on state.Z(). jvp is
        // then called on the new state, and in the second case u is called on the old one.
        if (this.iio() != null)
        {
            if (this.state.Z() == null)
            {
                this.state = (FormatState)this.iio().ips().u().Z(this.state);
                this.state.jvp();
            }
            else
            {
                CacheEntry2 previous = this.state;

                this.state = (FormatState)previous.Z().Z(this.state);
                this.state.jvp();
                previous.u();
            }
        }
        else
        {
            // Without iio(), u is called on the current state, and the state is then replaced by
            // its clone.
            this.state.u();

            this.state = this.state.Clone();
        }
    }

    private static bool TryGetBorderValue(CacheKey attributes, out Dimension? value, object[] parameters)
    {
        // Unlike the other helpers, this one accepts an attributes object that is not a
        // ParagraphFormat and reports no value for it. parameters[0] must hold the
        // SingleBorderType.
        var format = attributes as ParagraphFormat;
        var type = (SingleBorderType)parameters[0];

        value = format == null ? null : format.GetBorders().GetOwnValue(type);

        return value.HasValue;
    }
    Dimension? IBorderSource.tZFgZ(SingleBorderType type)
    {
        // The side travels in the parameter array, because a ContentResolver receives only the
        // format and that array.
        return this.Z(new ContentResolver<Dimension?>(ParagraphFormat.TryGetBorderValue), new object[] { type });
    }

    ~ParagraphFormat()
    {
        // Calls u on whatever state remains, including the fresh one that Dispose installs, and
        // then clears the field.
        if (this.state != null)
        {
            this.state.u();
            this.state = null;
        }
    }

    #endregion
}
