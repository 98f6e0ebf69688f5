/// <summary>
/// Exposes an element's appearance and icon settings as get/set method pairs, reading and writing
/// entries in a widget dictionary obtained from the base class. The constructor takes a stroke
/// style (a color value built from a font name, plus a width) and a style entry from the graphics
/// state; the Fill, Weight and Style setters then pass new combinations to ApplyStyle rather than
/// assigning those fields. Icon-fit settings live in a nested dictionary under IconFit, which is
/// created when a write needs it and removed again once a reset empties it. Every writer that
/// changes the dictionary calls ReadOnlyCheck first.
/// </summary>
internal sealed class AnnotationModel : MapItemBase
{
    internal AnnotationModel(Element3 element) : base(element)
    {
        // The state is read once here. When a font array is present, item 0 must be a dictionary
        // from which the font name is taken and item 1 a number giving the width; for example, an
        // array holding a font dictionary and 9 yields a StrokeStyle of that name's color value
        // and 9.0.
        GraphicsStateValues state = PdfFormFieldSetter();

        if (state.Appearance.FontArray != null)
        {
            ColorValue colorSpace = new ColorValue(FontFace.FromDictionary((PdfDictionary)ArrayAccess.Get(state.Appearance.FontArray, 0, new ObjectKind[] { ObjectKind.Dictionary })).GetFontName());
            double nDouble = ((LiteralParser)ArrayAccess.Get(state.Appearance.FontArray, 1, new ObjectKind[] { ObjectKind.Number })).ToDouble();
            _NumberFormatTest = new StrokeStyle(colorSpace, nDouble);
        }
        else
        {
            // With no font array, the stroke uses the default color value and a width of 12.
            _NumberFormatTest = new StrokeStyle(ColorValue.Default, 12d);
        }

        // Falls back to ColorDefaults.Default when the state carries no style.
        _NonZeroValueNumberFormatTest = state.Style.GetValueOrDefault(ColorDefaults.Default);
    }

    public ColorEntry? Scale() => ScaleCore();

    public void Scale(ColorEntry? value) {
         ScaleCore(value);
    }

    public ColorEntry? Offset() {
         return OffsetCore();
    }

    public void Offset(ColorEntry? value) {
         OffsetCore(value);
    }

    public ProjectionInfo Matrix() {
         return MatrixCore();
    }

    /// <summary>
    /// Unlike the getters, which call Core methods, the Matrix, Clip and Angle setters go through
    /// AppearanceSet.Apply.
    /// </summary>
    public void Matrix(ProjectionInfo value)
    {
        ((AppearanceSet)this).Apply(value);
    }

    public Behavior Clip() {
         return ClipCore();
    }

    public void Clip(Behavior value) {
          ((AppearanceSet)this).Apply(value);
    }

    public double Angle() {
         return AngleCore();
    }

    public void Angle(double value) {
          ((AppearanceSet)this).Apply(value);
    }

    public ColorEntry Style() {
         return _NonZeroValueNumberFormatTest;
    }

    /// <summary>
    /// Style() returns the field set in the constructor; this setter hands the current stroke and
    /// the new entry to ApplyStyle and does not assign that field itself.
    /// </summary>
    public void Style(ColorEntry value)
    {
        ApplyStyle(_NumberFormatTest, value);
    }

    public ColorValue Fill() {
         return _NumberFormatTest.GetColor();
    }

    public void Fill(ColorValue value) {
         // Null is rejected before anything is applied.
         if (value == null) {
             throw new System.ArgumentNullException(ResourceStringDecoder.GetString(508152479));
         }
         // Keeps the current width and style and changes only the color; with a width of 12 the
         // new stroke is (value, 12).
         ApplyStyle(new StrokeStyle(value, Weight()), Style());
    }

    public double Weight() {
        return _NumberFormatTest.GetWidth();
    }

    public void Weight(double value) {
         // Validate runs before the sign check; zero is accepted and any negative width throws.
         LiteralParser.Validate(value);
         if (value < 0d) {
            throw ExceptionFactory.OutOfRangeWithIndex(new object[] { ResourceStringDecoder.GetString(508172735), value, 0 });
         }
         ApplyStyle(new StrokeStyle(Fill(), value), Style());
    }

    public ShapeAnnotation Content() {
         return GetStream(Owner.Normal);
    }

    public void Content(ShapeAnnotation value) {
         SetStream(Owner.Normal, value);
    }

    public Mode Anchor() {
         PdfDictionary d = base.GetWidgetDictionary(false);
         if (d != null)
         {
             // Anchor position is read from the A array inside IconFit.
             PdfDictionary cic = DictionaryAccess.Get(d, PdfName.IconFit, true, new ObjectKind[] { ObjectKind.Dictionary }) as PdfDictionary;
             if (cic != null)
             {
                 PdfArray cA = DictionaryAccess.Get(cic, PdfName.A, true, new ObjectKind[] { ObjectKind.Array }) as PdfArray;
                 if (cA != null)
                 {
                     // A missing item reads as zero; for example, an array holding only 0.25 gives
                     // (0.25, 0).
                     return new Mode(
                         ArrayAccess.GetOrDefault<LiteralParser>(cA, 0, LiteralParser.Zero).ToDouble(),
                         ArrayAccess.GetOrDefault<LiteralParser>(cA, 1, LiteralParser.Zero).ToDouble());
                 }
             }
         }
         // With no widget dictionary, no IconFit or no A array, the anchor is centered at (0.5,
         // 0.5).
         return new Mode(0.5, 0.5);
    }

    public void Anchor(Mode value) {
         // Both coordinates must lie in the inclusive range 0 to 1, so 1.0 passes and 1.01 throws.
         // Validation happens before ReadOnlyCheck and before any dictionary is created.
         if (value.X() < 0d || value.X() > 1d) {
            throw ExceptionFactory.OutOfRangeWithValue(new object[] { ResourceStringDecoder.GetString(508119742), value.X(), 0, 1 });
         }
         if (value.Y() < 0d || value.Y() > 1d) {
            throw ExceptionFactory.OutOfRangeWithValue(new object[] { ResourceStringDecoder.GetString(508163434), value.Y(), 0, 1 });
         }
         ReadOnlyCheck();
         // Passing true lets the widget dictionary be obtained even when none exists yet, unlike
         // the readers, which pass false.
         PdfDictionary d = base.GetWidgetDictionary(true);
         PdfDictionary cic = DictionaryAccess.Get(d, PdfName.IconFit, true, new ObjectKind[] { ObjectKind.Dictionary }) as PdfDictionary;
         if (cic == null)
         {
             cic = PdfDictionary.Create();
             d[PdfName.IconFit] = cic;
         }

         // Replaces the whole A array with exactly two numbers, whatever length the old one had.
         cic[PdfName.A] = PdfArray.FromItems<LiteralParser>(new LiteralParser[] { LiteralParser.FromDouble(value.X()), LiteralParser.FromDouble(value.Y()) });
    }

    public bool IsHidden() {
         PdfDictionary d = base.GetWidgetDictionary(false);
         if (d != null)
         {
             PdfDictionary cic = DictionaryAccess.Get(d, PdfName.IconFit, true, new ObjectKind[] { ObjectKind.Dictionary }) as PdfDictionary;
             if (cic != null)
             {
                 // An absent FitBounds entry reads as false.
                 return DictionaryAccess.GetOrDefault<BooleanObject>(cic, PdfName.FitBounds, BooleanObject.FalseValue()).GetValue();
             }
         }
         return false;
    }

    public void IsHidden(bool value) {
         // A widget dictionary is requested only when setting true, so clearing the flag on an
         // element without one returns before ReadOnlyCheck and changes nothing.
         PdfDictionary d = base.GetWidgetDictionary(value);
         if (d == null) return;
         ReadOnlyCheck();
         PdfDictionary cic = DictionaryAccess.Get(d, PdfName.IconFit, true, new ObjectKind[] { ObjectKind.Dictionary }) as PdfDictionary;
         if (cic == null) {
            if (!value) return;
            cic = PdfDictionary.Create();
            d[PdfName.IconFit] = cic;
         }
         else if (!value) {
             // Clearing removes the key instead of storing false, and drops IconFit once it is
             // empty, so the default leaves no trace.
             cic.Remove(PdfName.FitBounds);
             if (cic.Count == 0) {
                d.Remove(PdfName.IconFit);
             }
            return;
         }

         cic[PdfName.FitBounds] = BooleanObject.FromValue(value);
    }

    public ScaleModeKind Mode() {
         PdfDictionary d = base.GetWidgetDictionary(false);
         if (d != null)
         {
             PdfDictionary cic = DictionaryAccess.Get(d, PdfName.IconFit, true, new ObjectKind[] { ObjectKind.Dictionary }) as PdfDictionary;
             if (cic != null)
             {
                 // The scale mode is the name stored under ScaleWhen.
                 PdfName name = DictionaryAccess.Get(cic, PdfName.ScaleWhen, true, new ObjectKind[] { ObjectKind.Name }) as PdfName;
                 if (name != null)
                 {
                     if (PdfName.B.Equals(name)) return ScaleModeKind.Bigger;
                     if (PdfName.S.Equals(name)) return ScaleModeKind.Smaller;
                     if (PdfName.N.Equals(name)) return ScaleModeKind.Never;
                 }
             }
         }
         // A missing ScaleWhen, or a name other than B, S or N, reads as Always.
         return ScaleModeKind.Always;
    }

    public void Mode(ScaleModeKind value) {
         // Always is the default and is stored by removing the key, so only other values may
         // create the widget dictionary.
         PdfDictionary d = base.GetWidgetDictionary(value != ScaleModeKind.Always);
         if (d == null) return;
         ReadOnlyCheck();
         PdfDictionary cic = DictionaryAccess.Get(d, PdfName.IconFit, true, new ObjectKind[] { ObjectKind.Dictionary }) as PdfDictionary;
         if (cic == null) {
            if (value == ScaleModeKind.Always) return;
            cic = PdfDictionary.Create();
            d[PdfName.IconFit] = cic;
         }
         else if (value == ScaleModeKind.Always) {
            cic.Remove(PdfName.ScaleWhen);
            if (cic.Count == 0) {
                d.Remove(PdfName.IconFit);
            }
            return;
         }

         // Always has already returned above, so this switch only writes the three other names.
         switch (value) {
             case ScaleModeKind.Bigger:
                cic[PdfName.ScaleWhen] = PdfName.B;
                break;
             case ScaleModeKind.Smaller:
                cic[PdfName.ScaleWhen] = PdfName.S;
                break;
             case ScaleModeKind.Never:
                cic[PdfName.ScaleWhen] = PdfName.N;
                break;
         }
    }

    public bool IsVisible() {
         PdfDictionary d = base.GetWidgetDictionary(false);
         if (d != null)
         {
             PdfDictionary cic = DictionaryAccess.Get(d, PdfName.IconFit, true, new ObjectKind[] { ObjectKind.Dictionary }) as PdfDictionary;
             if (cic != null)
             {
                 // Visible when S is P or absent; any other name, such as the A written by the
                 // setter, reads as not visible.
                 return PdfName.P.Equals(DictionaryAccess.GetOrDefault<PdfName>(cic, PdfName.S, PdfName.P));
             }
         }
         return true;
    }

    public void IsVisible(bool value) {
         // The logic is inverted here: the dictionary is needed only to store false, which writes
         // A under S; true removes the key.
         PdfDictionary d = base.GetWidgetDictionary(!value);
         if (d == null) return;
         ReadOnlyCheck();
         PdfDictionary cic = DictionaryAccess.Get(d, PdfName.IconFit, true, new ObjectKind[] { ObjectKind.Dictionary }) as PdfDictionary;
         if (cic == null) {
            if (value) return;
            cic = PdfDictionary.Create();
            d[PdfName.IconFit] = cic;
         }
         else if (value) {
             cic.Remove(PdfName.S);
             if (cic.Count == 0) {
                d.Remove(PdfName.IconFit);
             }
            return;
         }

         cic[PdfName.S] = PdfName.A;
    }

    public string Title() {
         return GetText(Owner.Normal);
    }

    public void Title(string value) {
         SetText(Owner.Normal, value);
    }

    public ArrangeKind Rotation() {
         PdfDictionary d = base.GetWidgetDictionary(false);
         if (d != null)
         {
             PdfNumber cic = DictionaryAccess.Get(d, PdfName.TextPosition, true, new ObjectKind[] { ObjectKind.Number }) as PdfNumber;
             if (cic != null)
             {
                 // Stored numbers 1 to 6 map to the arrangements below; 0, any other number or a
                 // missing TextPosition reads as TextOnly.
                 switch (cic.ToInteger()) {
                     case 1: return ArrangeKind.IconOnly;
                     case 2: return ArrangeKind.TextBelowIcon;
                     case 3: return ArrangeKind.TextAboveIcon;
                     case 4: return ArrangeKind.TextRightOfIcon;
                     case 5: return ArrangeKind.TextLeftOfIcon;
                     case 6: return ArrangeKind.TextOverIcon;
                 }
             }
         }
         return ArrangeKind.TextOnly;
    }

    public void Rotation(ArrangeKind value) {
         PdfDictionary d = base.GetWidgetDictionary(value != ArrangeKind.TextOnly);
         if (d == null) return;
         ReadOnlyCheck();
         // TextOnly is stored as the absence of TextPosition, not as a number.
         if (value == ArrangeKind.TextOnly) {
            d.Remove(PdfName.TextPosition);
            return;
         }

         switch (value) {
             case ArrangeKind.IconOnly: d[PdfName.TextPosition] = PdfNumber.FromInteger(1); break;
             case ArrangeKind.TextBelowIcon: d[PdfName.TextPosition] = PdfNumber.FromInteger(2); break;
             case ArrangeKind.TextAboveIcon: d[PdfName.TextPosition] = PdfNumber.FromInteger(3); break;
             case ArrangeKind.TextRightOfIcon: d[PdfName.TextPosition] = PdfNumber.FromInteger(4); break;
             case ArrangeKind.TextLeftOfIcon: d[PdfName.TextPosition] = PdfNumber.FromInteger(5); break;
             case ArrangeKind.TextOverIcon: d[PdfName.TextPosition] = PdfNumber.FromInteger(6); break;
         }
    }

    public ShapeAnnotation GetStream(Owner owner) {
         PdfDictionary d = base.GetWidgetDictionary(false);
         if (d == null) return null;
         // Rollover and Down select their own icon keys; every other Owner value, including
         // Normal, selects NormalIcon.
         PdfName key;
         if (owner == Owner.Rollover) {
            key = PdfName.RolloverIcon;
         }
         else if (owner == Owner.Down) {
            key = PdfName.DownIcon;
         }
         else {
            key = PdfName.NormalIcon;
         }
         XmlBinaryContent ic = DictionaryAccess.Get(d, key, true, new ObjectKind[] { ObjectKind.Stream }) as XmlBinaryContent;
         // Returns null both when there is no widget dictionary and when the chosen key holds no
         // stream.
         if (ic == null) return null;
         return ShapeAnnotation.Create(ic);
    }

    public string GetText(Owner owner) {
         PdfDictionary d = base.GetWidgetDictionary(false);
         if (d == null) return null;
         // Uses the same Owner-to-key mapping as GetStream, but over the caption keys.
         PdfName key;
         if (owner == Owner.Rollover) {
            key = PdfName.RolloverCaption;
         }
         else if (owner == Owner.Down) {
            key = PdfName.DownCaption;
         }
         else {
            key = PdfName.NormalCaption;
         }
         PdfString ic = DictionaryAccess.Get(d, key, true, new ObjectKind[] { ObjectKind.String }) as PdfString;
         if (ic == null) return null;
         return ic.ToString();
    }

    public void SetStream(Owner owner, ShapeAnnotation value) {
         // A null value never creates the widget dictionary; it only removes the key from an
         // existing one.
         PdfDictionary d = base.GetWidgetDictionary(value != null);
         if (d == null) return;
         ReadOnlyCheck();
         PdfName key;
         if (owner == Owner.Rollover) {
            key = PdfName.RolloverIcon;
         }
         else if (owner == Owner.Down) {
            key = PdfName.DownIcon;
         }
         else {
            key = PdfName.NormalIcon;
         }
         if (value == null) {
            d.Remove(key);
         }
         else {
            // The stored entry is the result of ToKa(value).Track(true), not the ShapeAnnotation
            // itself.
            d[key] = NodeExtensions.ToKa(value).Track(true);
         }
    }

    public void SetText(Owner owner, string value) {
         // A null and an empty string both mean removal, so an empty caption is never written.
         PdfDictionary d = base.GetWidgetDictionary(!string.IsNullOrEmpty(value));
         if (d == null) return;
         ReadOnlyCheck();
         PdfName key;
         if (owner == Owner.Rollover) {
            key = PdfName.RolloverCaption;
         }
         else if (owner == Owner.Down) {
            key = PdfName.DownCaption;
         }
         else {
            key = PdfName.NormalCaption;
         }
         if (string.IsNullOrEmpty(value)) {
            d.Remove(key);
         }
         else {
            d[key] = PdfString.FromText(value);
         }
    }
}
