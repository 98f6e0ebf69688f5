/*
 * Builds and configures the normal appearance of a widget owned by an ElementHost whose signature
 * supplies default texts. The appearance is a stack of XObject layers (fill, optional border,
 * label, optional highlight and mask) nested in a frame XObject. Setters validate their input and
 * call SetModified. Text getters fall back to the owner's signature when no explicit value is
 * stored. BuildLayers turns the stored settings into content: it draws the background and border,
 * carves out an inner area, and lets DrawText and DrawImage paint the label according to
 * ArrangeMode. The layer getters read a previously built appearance back through GetLayer, so the
 * frame's XObject names tie writing and reading together.
 */
using System;
using System.Linq;
using System.Reflection;

internal sealed class PointSymbolizer : MapItemBase
{
    /// <summary>
    /// XObject resource keys for the frame and its sublayers. BuildLayers writes under these names
    /// and GetLayer looks them up again, so the two sides must use the same keys.
    /// </summary>
    private static readonly PdfName FrameName = PdfName.FromText(ResourceStringDecoder.GetString(508163832));
    private static readonly PdfName FillLayerName = PdfName.FromText(ResourceStringDecoder.GetString(508163778));
    private static readonly PdfName BorderLayerName = PdfName.FromText(ResourceStringDecoder.GetString(508163787));
    private static readonly PdfName LabelLayerName = PdfName.FromText(ResourceStringDecoder.GetString(508163796));
    private static readonly PdfName HighlightLayerName = PdfName.FromText(ResourceStringDecoder.GetString(508163805));
    private static readonly PdfName MaskLayerName = PdfName.FromText(ResourceStringDecoder.GetString(508163750));
    /// <summary>
    /// Explicitly assigned layers. When a field is null, its getter searches the current normal
    /// appearance instead.
    /// </summary>
    private ShapeAnnotation fillLayer;
    private string userAgent;
    private DateTimeOffset? timestamp;
    private string dateFormat;
    private IFormatProvider formatProvider;
    private string datePrefix;
    private string headerText;
    private string title;
    private DepthAlign depthAlignment;
    private FontSlant horizontalAlignment;
    private FontBoldKind verticalAlignment;
    private ObjectNodeBase borderStyle;
    private Mode anchorPoint;
    private ScaleModeKind scaleMode;
    private bool shrinkToFit;
    private bool showVersion;
    private bool showPrefix;
    private double fontSize;
    private string firstLine;
    private string firstLinePrefix;
    private string secondLine;
    private string secondLinePrefix;
    private Mode spacing;
    private double padding;
    private string thirdLine;
    private string thirdLinePrefix;
    private bool allowEnlarge;
    private ShapeAnnotation highlightLayer;
    private Matrix transform;
    private ShapeAnnotation labelLayer;
    private ShapeAnnotation borderLayer;
    private Matrix offsetTransform;
    private double splitRatio;
    private Mode offsetRange;
    private ArrangeKind arrangeMode;
    private ShapeAnnotation maskLayer;
    private Matrix maskTransform;

    /// <summary>
    /// Takes the font and size from the first two operands of the graphics state's font entry (a
    /// dictionary, then a number) when present. Otherwise it uses the default font at size 10. The
    /// three alignment fields are then copied from that font, so the alignment setters start from
    /// its actual style.
    /// </summary>
    internal PointSymbolizer(Element3 owner)
        : base(owner)
    {
        GraphicsStateValues state = GetGraphicsState();
        if (state.Font.Operands != null)
        {
            ColorValue font = new ColorValue(FontFace.FromDictionary((PdfDictionary)ArrayAccess.GetItem(state.Font.Operands, 0, new ObjectKind[] { ObjectKind.Dictionary })).GetTypeface());
            double size = ((LiteralParser)ArrayAccess.GetItem(state.Font.Operands, 1, new ObjectKind[] { ObjectKind.Number })).GetValue();
            strokeStyle = new StrokeStyle(font, size);
        }
        else
        {
            strokeStyle = new StrokeStyle(ColorValue.Default, 10d);
        }
        horizontalAlignment = strokeStyle.GetFont().GetSlant();
        verticalAlignment = strokeStyle.GetFont().GetBoldKind();
        depthAlignment = strokeStyle.GetFont().GetDepthAlign();
        // The stroke color defaults to black when the graphics state has none.
        strokeColor = state.StrokeColor.GetValueOrDefault(ColorDefaults.Black);
        // Defaults: text only, an even split, and the text placed at left and top of its free
        // space (offset 0, 1). The image is scaled in every case, uniformly, and centred by the
        // anchor (0.5, 0.5).
        arrangeMode = ArrangeKind.TextOnly;
        splitRatio = 0.5;
        offsetRange = new Mode(0d, 1d);
        scaleMode = ScaleModeKind.Always;
        shrinkToFit = true;
        anchorPoint = new Mode(0.5, 0.5);
        offsetTransform = Matrix.Identity();
        transform = Matrix.Identity();
        maskTransform = Matrix.Identity();
        secondLinePrefix = ResourceStringDecoder.GetString(508163668);
        title = ResourceStringDecoder.GetString(508163631);
        thirdLinePrefix = ResourceStringDecoder.GetString(508163642);
        firstLinePrefix = ResourceStringDecoder.GetString(508163593);
        datePrefix = ResourceStringDecoder.GetString(508163610);
        // The user agent starts as the assembly name followed by a resource string. When
        // ShowVersion is set, DrawText prints it before the assembly version.
        AssemblyName assemblyName = typeof(Document2).Assembly.GetName();
        userAgent = string.Concat(assemblyName.Name, ResourceStringDecoder.GetString(508163815));
        showPrefix = true;
        fontSize = 11.56;
        padding = 0d;
        spacing = new Mode(1.66, 0d);
    }

    /// <summary>
    /// Passes through to the base background color. BuildLayers fills the background rectangle with
    /// it and also hands it to DrawBracket.
    /// </summary>
    public ColorEntry? XUnit()
    {
        return GetBackgroundColor();
    }

    public void XUnit(ColorEntry? value)
    {
        SetBackgroundColor(value);
    }

    /// <summary>
    /// Returns the explicitly set layer. Otherwise it returns the layer named FillLayerName inside
    /// the frame of the current normal appearance. The result is null when either level is missing
    /// or GetLayer rejects it.
    /// </summary>
    public ShapeAnnotation FillLayer()
    {
        if (fillLayer != null)
            return fillLayer;
        ShapeAnnotation frame = GetLayer(GetNormalAppearance(), FrameName);
        if (frame == null)
            return null;
        return GetLayer(frame, FillLayerName);
    }

    /// <summary>
    /// A supplied fill layer must have its bounding box origin at (0,0). Passing null clears it,
    /// and BuildLayers then draws a fresh background.
    /// </summary>
    public void FillLayer(ShapeAnnotation value)
    {
        if (value != null)
        {
            Box box = value.GetContext();
            if (box.GetLeft() != 0d || box.GetBottom() != 0d)
                throw new ArgumentException(ResourceStringDecoder.GetString(508163759), ResourceStringDecoder.GetString(508162372));
        }
        SetModified();
        fillLayer = value;
    }

    /// <summary>
    /// Passes through to the base border color, which BuildLayers hands to DrawBracket.
    /// </summary>
    public ColorEntry? YUnit()
    {
        return GetBorderColor();
    }

    public void YUnit(ColorEntry? value)
    {
        SetBorderColor(value);
    }

    public ProjectionInfo Projection()
    {
        return GetProjection();
    }

    public void Projection(ProjectionInfo value)
    {
        SetProjection(value);
    }

    public Behavior CoordinateSystem()
    {
        return GetCoordinateSystem();
    }

    public void CoordinateSystem(Behavior value)
    {
        SetCoordinateSystem(value);
    }

    public double Angle()
    {
        return GetAngle();
    }

    public void Angle(double value)
    {
        SetAngle(value);
    }

    public string UserAgent()
    {
        return userAgent;
    }

    public void UserAgent(string value)
    {
        SetModified();
        userAgent = value;
    }

    /// <summary>
    /// An explicit timestamp wins. Otherwise the owner's signature signing time is used, or null
    /// when there is no signature. Setting null restores this fallback.
    /// </summary>
    public DateTimeOffset? Timestamp()
    {
        var date = timestamp;
        if (!date.HasValue)
            return ((ElementHost)GetOwner()).GetSignature()?.SigningTime();
        return date;
    }

    public void Timestamp(DateTimeOffset? value)
    {
        SetModified();
        timestamp = value;
    }

    public string DateFormat()
    {
        return dateFormat;
    }

    /// <summary>
    /// In DrawText, null means default DateTimeOffset formatting and an empty string hides the date
    /// line. A non-null FormatProvider takes precedence over this value.
    /// </summary>
    public void DateFormat(string value)
    {
        SetModified();
        dateFormat = value;
    }

    public IFormatProvider FormatProvider()
    {
        return formatProvider;
    }

    public void FormatProvider(IFormatProvider value)
    {
        SetModified();
        formatProvider = value;
    }

    public string DatePrefix()
    {
        return datePrefix;
    }

    public void DatePrefix(string value)
    {
        SetModified();
        datePrefix = value;
    }

    public string HeaderText()
    {
        return headerText;
    }

    public void HeaderText(string value)
    {
        SetModified();
        headerText = value;
    }

    public string Title()
    {
        return title;
    }

    public void Title(string value)
    {
        SetModified();
        title = value;
    }

    public StrokeStyle Stroke()
    {
        return strokeStyle;
    }

    /// <summary>
    /// Stroke style and color change together through ApplyStroke. Each setter passes the current
    /// value of whichever part it does not replace.
    /// </summary>
    public void Stroke(StrokeStyle value)
    {
        if (value == null)
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508162383));
        ApplyStroke(value, StrokeUnit());
    }

    public ColorEntry StrokeUnit()
    {
        return strokeColor;
    }

    public void StrokeUnit(ColorEntry value)
    {
        ApplyStroke(Stroke(), value);
    }

    /// <summary>
    /// The font lives inside strokeStyle. Paint, Theme and StrokeWidth read from it rather than
    /// from separate fields.
    /// </summary>
    public ColorValue Paint()
    {
        return strokeStyle.GetFont();
    }

    public void Paint(ColorValue value)
    {
        if (value == null)
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508162394));
        ApplyStroke(new StrokeStyle(value, StrokeWidth()), StrokeUnit());
    }

    public StyleSet Theme()
    {
        return strokeStyle.GetFont().GetStyleSet();
    }

    /// <summary>
    /// Switches to the style set's font matching the current slant, bold kind and depth alignment,
    /// falling back to the all-Normal font. If the set has neither, nothing changes.
    /// </summary>
    public void Theme(StyleSet value)
    {
        if (value == null)
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508162341));
        ColorValue font;
        if (value.TryGetFont(HorizontalAlignment(), VerticalAlignment(), DepthAlignment(), out font) || value.TryGetFont(FontSlant.Normal, FontBoldKind.Normal, DepthAlign.Normal, out font))
            Paint(font);
    }

    public double StrokeWidth()
    {
        return strokeStyle.GetSize();
    }

    /// <summary>
    /// Checked by LiteralParser.CheckValue and rejected below zero. Zero is allowed and makes
    /// DrawText shape at size 12 and then scale the text to its area.
    /// </summary>
    public void StrokeWidth(double value)
    {
        LiteralParser.CheckValue(value);
        if (value < 0d)
            throw ExceptionFactory.OutOfRangeWithIndex(new object[] { ResourceStringDecoder.GetString(508172735), value, 0 });
        ApplyStroke(new StrokeStyle(Paint(), value), StrokeUnit());
    }

    public DepthAlign DepthAlignment()
    {
        return depthAlignment;
    }

    /// <summary>
    /// Switches to a matching font from the current style set when one exists, but stores the
    /// requested value either way, so the field can differ from the font actually in use.
    /// HorizontalAlignment and VerticalAlignment follow the same pattern.
    /// </summary>
    public void DepthAlignment(DepthAlign value)
    {
        ColorValue font;
        if (Paint().GetStyleSet().TryGetFont(HorizontalAlignment(), VerticalAlignment(), value, out font))
            ApplyStroke(new StrokeStyle(font, StrokeWidth()), StrokeUnit());
        depthAlignment = value;
    }

    public FontSlant HorizontalAlignment()
    {
        return horizontalAlignment;
    }

    public void HorizontalAlignment(FontSlant value)
    {
        ColorValue font;
        if (Paint().GetStyleSet().TryGetFont(value, VerticalAlignment(), DepthAlignment(), out font))
            ApplyStroke(new StrokeStyle(font, StrokeWidth()), StrokeUnit());
        horizontalAlignment = value;
    }

    public FontBoldKind VerticalAlignment()
    {
        return verticalAlignment;
    }

    public void VerticalAlignment(FontBoldKind value)
    {
        ColorValue font;
        if (Paint().GetStyleSet().TryGetFont(HorizontalAlignment(), value, DepthAlignment(), out font))
            ApplyStroke(new StrokeStyle(font, StrokeWidth()), StrokeUnit());
        verticalAlignment = value;
    }

    public ObjectNodeBase BorderStyle()
    {
        return borderStyle;
    }

    public void BorderStyle(ObjectNodeBase value)
    {
        SetModified();
        borderStyle = value;
    }

    public Mode AnchorPoint()
    {
        return anchorPoint;
    }

    /// <summary>
    /// Both coordinates must lie in [0,1]. DrawImage multiplies them by the spare room in its area,
    /// so (0,0) pins the image to the lower left and (1,1) to the upper right.
    /// </summary>
    public void AnchorPoint(Mode value)
    {
        if (value.GetX() < 0d || value.GetX() > 1d)
            throw ExceptionFactory.OutOfRangeWithValue(new object[] { ResourceStringDecoder.GetString(508119742), value.GetX(), 0, 1 });
        if (value.GetY() < 0d || value.GetY() > 1d)
            throw ExceptionFactory.OutOfRangeWithValue(new object[] { ResourceStringDecoder.GetString(508163434), value.GetY(), 0, 1 });
        SetModified();
        anchorPoint = value;
    }

    public ScaleModeKind ScaleMode()
    {
        return scaleMode;
    }

    public void ScaleMode(ScaleModeKind value)
    {
        SetModified();
        scaleMode = value;
    }

    public bool ShrinkToFit()
    {
        return shrinkToFit;
    }

    public void ShrinkToFit(bool value)
    {
        SetModified();
        shrinkToFit = value;
    }

    /// <summary>
    /// Off unless set. When on, DrawText appends the assembly version as the last line.
    /// </summary>
    public bool ShowVersion()
    {
        return showVersion;
    }

    public void ShowVersion(bool value)
    {
        SetModified();
        showVersion = value;
    }

    public bool ShowPrefix()
    {
        return showPrefix;
    }

    public void ShowPrefix(bool value)
    {
        SetModified();
        showPrefix = value;
    }

    public double FontSize()
    {
        return fontSize;
    }

    /// <summary>
    /// Only negative values are rejected. DrawText passes this value to the shaper as its spacing,
    /// not as the glyph size.
    /// </summary>
    public void FontSize(double value)
    {
        if (value < 0d)
            throw ExceptionFactory.OutOfRangeWithIndex(new object[] { ResourceStringDecoder.GetString(508172735), value, 0 });
        SetModified();
        fontSize = value;
    }

    /// <summary>
    /// Falls back to the signature's contact info when no explicit value is stored, and returns
    /// null when there is no signature either. SecondLine and ThirdLine do the same with the signer
    /// name and the location.
    /// </summary>
    public string FirstLine()
    {
        string value = firstLine;
        if (value == null)
        {
            PdfSignature signature = ((ElementHost)GetOwner()).GetSignature();
            if (signature == null)
                return null;
            value = signature.ContactInfo();
        }
        return value;
    }

    public void FirstLine(string value)
    {
        SetModified();
        firstLine = value;
    }

    public string FirstLinePrefix()
    {
        return firstLinePrefix;
    }

    public void FirstLinePrefix(string value)
    {
        SetModified();
        firstLinePrefix = value;
    }

    public string SecondLine()
    {
        string value = secondLine;
        if (value == null)
        {
            PdfSignature signature = ((ElementHost)GetOwner()).GetSignature();
            if (signature == null)
                return null;
            value = signature.SignerName();
        }
        return value;
    }

    public void SecondLine(string value)
    {
        SetModified();
        secondLine = value;
    }

    public string SecondLinePrefix()
    {
        return secondLinePrefix;
    }

    public void SecondLinePrefix(string value)
    {
        SetModified();
        secondLinePrefix = value;
    }

    public Mode Spacing()
    {
        return spacing;
    }

    public void Spacing(Mode value)
    {
        SetModified();
        spacing = value;
    }

    public double Padding()
    {
        return padding;
    }

    /// <summary>
    /// Rejected below zero. DrawText passes it to the shaper's SetDefaultSize. Only when it is zero
    /// does DrawText shift the text origin for Center and Right orientation.
    /// </summary>
    public void Padding(double value)
    {
        if (value < 0d)
            throw ExceptionFactory.OutOfRangeWithIndex(new object[] { ResourceStringDecoder.GetString(508172735), value, 0 });
        SetModified();
        padding = value;
    }

    public string ThirdLine()
    {
        string value = thirdLine;
        if (value == null)
        {
            PdfSignature signature = ((ElementHost)GetOwner()).GetSignature();
            if (signature == null)
                return null;
            value = signature.Location();
        }
        return value;
    }

    public void ThirdLine(string value)
    {
        SetModified();
        thirdLine = value;
    }

    public string ThirdLinePrefix()
    {
        return thirdLinePrefix;
    }

    public void ThirdLinePrefix(string value)
    {
        SetModified();
        thirdLinePrefix = value;
    }

    /// <summary>
    /// DrawText consults this flag when the text block overflows its area. Its scale factor there
    /// is the smaller of the two ratios, so the block is reduced to fit.
    /// </summary>
    public bool AllowEnlarge()
    {
        return allowEnlarge;
    }

    public void AllowEnlarge(bool value)
    {
        SetModified();
        allowEnlarge = value;
    }

    public ShapeAnnotation HighlightLayer()
    {
        if (highlightLayer != null)
            return highlightLayer;
        ShapeAnnotation frame = GetLayer(GetNormalAppearance(), FrameName);
        if (frame == null)
            return null;
        return GetLayer(frame, HighlightLayerName);
    }

    public void HighlightLayer(ShapeAnnotation value)
    {
        SetModified();
        highlightLayer = value;
    }

    public Matrix Transform()
    {
        return transform;
    }

    public void Transform(Matrix value)
    {
        SetModified();
        transform = value;
    }

    public ShapeAnnotation LabelLayer()
    {
        if (labelLayer != null)
            return labelLayer;
        ShapeAnnotation frame = GetLayer(GetNormalAppearance(), FrameName);
        if (frame == null)
            return null;
        return GetLayer(frame, LabelLayerName);
    }

    /// <summary>
    /// A supplied label layer must start at (0,0) and match the width and height of the owner's
    /// points rectangle exactly. BuildLayers places it without any transform into a frame of that
    /// size.
    /// </summary>
    public void LabelLayer(ShapeAnnotation value)
    {
        if (value != null)
        {
            Box box = value.GetContext();
            if (box.GetLeft() != 0d || box.GetBottom() != 0d)
                throw new ArgumentException(ResourceStringDecoder.GetString(508163759), ResourceStringDecoder.GetString(508162352));
            Box points = GetOwner().GetPoints();
            if (box.GetWidth() != points.GetWidth() || box.GetHeight() != points.GetHeight())
                throw new ArgumentException(ResourceStringDecoder.GetString(508162363), ResourceStringDecoder.GetString(508162509));
        }
        SetModified();
        labelLayer = value;
    }

    public ShapeAnnotation BorderLayer()
    {
        if (borderLayer != null)
            return borderLayer;
        ShapeAnnotation frame = GetLayer(GetNormalAppearance(), FrameName);
        if (frame == null)
            return null;
        return GetLayer(frame, BorderLayerName);
    }

    public void BorderLayer(ShapeAnnotation value)
    {
        SetModified();
        borderLayer = value;
    }

    public Matrix OffsetTransform()
    {
        return offsetTransform;
    }

    public void OffsetTransform(Matrix value)
    {
        SetModified();
        offsetTransform = value;
    }

    /// <summary>
    /// Takes the first numeric OR entry found along the dictionary's lineage. A value of 1 means
    /// Center and 2 means Right; any other number, or no entry, means Left.
    /// </summary>
    public OrientationKind Orientation()
    {
        PdfNumber number = DictionaryAccess.GetLineage(GetDictionary(), true)
            .Select(item => DictionaryAccess.GetTyped(item, PdfName.OR, true, new ObjectKind[] { ObjectKind.Number }))
            .OfType<LiteralParser>()
            .FirstOrDefault() as PdfNumber;
        if (number != null)
        {
            switch (number.GetInt())
            {
                case 1:
                    return OrientationKind.Center;
                case 2:
                    return OrientationKind.Right;
            }
        }
        return OrientationKind.Left;
    }

    /// <summary>
    /// Justify is refused. The value is encoded as 0, 1 or 2 and compared with the first numeric OR
    /// entry from the lineage lookup. For example, with a found value of 2, setting Right removes
    /// the local entry and setting Left writes 0.
    /// </summary>
    public void Orientation(OrientationKind value)
    {
        if (value == OrientationKind.Justify)
            throw ExceptionFactory.NotSupportedFormatted(new object[] { ResourceStringDecoder.GetString(508162520), ResourceStringDecoder.GetString(508162470) });
        SetModified();
        int quadding;
        switch (value)
        {
            case OrientationKind.Center:
                quadding = 1;
                break;
            case OrientationKind.Right:
                quadding = 2;
                break;
            default:
                quadding = 0;
                break;
        }
        PdfNumber inherited = DictionaryAccess.GetLineage(GetDictionary(), false)
            .Select(item => (PdfNumber)DictionaryAccess.GetTyped(item, PdfName.OR, true, new ObjectKind[] { ObjectKind.Number }))
            .OfType<LiteralParser>()
            .FirstOrDefault() as PdfNumber;
        if (inherited != null)
        {
            if (quadding == inherited.GetInt())
            {
                GetDictionary().Remove(PdfName.OR);
                return;
            }
            GetDictionary()[PdfName.OR] = PdfNumber.FromInt(quadding);
            return;
        }
        // With no entry found, 0 already reads back as Left, so only Center and Right are stored.
        if (quadding != 0)
        {
            GetDictionary()[PdfName.OR] = PdfNumber.FromInt(quadding);
            return;
        }
        GetDictionary().Remove(PdfName.OR);
    }

    public double SplitRatio()
    {
        return splitRatio;
    }

    /// <summary>
    /// The text's share of the label area, in [0,1]. BuildLayers ignores it and gives the text the
    /// whole area when BorderStyle is null.
    /// </summary>
    public void SplitRatio(double value)
    {
        if (value < 0d || value > 1d)
            throw ExceptionFactory.OutOfRangeWithValue(new object[] { ResourceStringDecoder.GetString(508172735), value, 0, 1 });
        SetModified();
        splitRatio = value;
    }

    public Mode OffsetRange()
    {
        return offsetRange;
    }

    /// <summary>
    /// Uses the same [0,1] bounds as AnchorPoint, but DrawText uses it to place the text block
    /// within its area.
    /// </summary>
    public void OffsetRange(Mode value)
    {
        if (value.GetX() < 0d || value.GetX() > 1d)
            throw ExceptionFactory.OutOfRangeWithValue(new object[] { ResourceStringDecoder.GetString(508119742), value.GetX(), 0, 1 });
        if (value.GetY() < 0d || value.GetY() > 1d)
            throw ExceptionFactory.OutOfRangeWithValue(new object[] { ResourceStringDecoder.GetString(508163434), value.GetY(), 0, 1 });
        SetModified();
        offsetRange = value;
    }

    public ArrangeKind ArrangeMode()
    {
        return arrangeMode;
    }

    public void ArrangeMode(ArrangeKind value)
    {
        SetModified();
        arrangeMode = value;
    }

    public ShapeAnnotation MaskLayer()
    {
        if (maskLayer != null)
            return maskLayer;
        ShapeAnnotation frame = GetLayer(GetNormalAppearance(), FrameName);
        if (frame == null)
            return null;
        return GetLayer(frame, MaskLayerName);
    }

    public void MaskLayer(ShapeAnnotation value)
    {
        SetModified();
        maskLayer = value;
    }

    public Matrix MaskTransform()
    {
        return maskTransform;
    }

    public void MaskTransform(Matrix value)
    {
        SetModified();
        maskTransform = value;
    }

    /// <summary>
    /// Accepts a layer only if three conditions hold. The appearance content must list it as an
    /// XObject under key, it must be a ShapeAnnotation, and a LayerRef among the content's children
    /// must target that very object. A resource that is registered but never drawn yields null, and
    /// so does null content.
    /// </summary>
    private static ShapeAnnotation GetLayer(ShapeAnnotation appearance, PdfName key)
    {
        LayerElement content = appearance.GetContent();
        ObjectNodeBase layer;
        if (content == null || !content.GetResources().GetXObjects().TryGetValue(key, out layer) || !(layer is ShapeAnnotation))
            return null;
        if (!((LayoutNode2)content).GetChildren().GetItems().OfType<LayerRef>().Any(item => ReferenceEquals(item.GetTarget(), layer)))
            return null;
        return (ShapeAnnotation)layer;
    }

    /// <summary>
    /// Lays out up to five parts, in order: signer name, location, contact info, date and version.
    /// Each part is preceded by its prefix when ShowPrefix is set. A line break is added only when
    /// glyphs already exist, so empty parts leave no blank lines. The finally block disposes the
    /// shaper on every return path.
    /// </summary>
    private void DrawText(LayerElement target, QuadBounds area)
    {
        TextShaper shaper = new TextShaper();
        try
        {
            shaper.SetDefaultSize(Padding());
            shaper.SetSpacing(FontSize());
            shaper.SetDirection(Orientation());
            shaper.SetFontFace(Paint());
            // A stroke width of 0 means automatic size: the text is shaped at 12 and scaled to the
            // area later.
            shaper.SetFontSize(StrokeWidth() == 0d ? 12d : StrokeWidth());
            shaper.SetLineBreaker(StrokeUnit());
            if (!string.IsNullOrEmpty(SecondLine()))
            {
                if (ShowPrefix() && !string.IsNullOrEmpty(SecondLinePrefix()))
                    shaper.AppendText(SecondLinePrefix());
                shaper.AppendText(SecondLine());
            }
            if (!string.IsNullOrEmpty(ThirdLine()))
            {
                if (shaper.GetGlyphCount() > 0)
                    shaper.AppendLineBreak();
                if (ShowPrefix() && !string.IsNullOrEmpty(ThirdLinePrefix()))
                    shaper.AppendText(ThirdLinePrefix());
                shaper.AppendText(ThirdLine());
            }
            if (!string.IsNullOrEmpty(FirstLine()))
            {
                if (shaper.GetGlyphCount() > 0)
                    shaper.AppendLineBreak();
                if (ShowPrefix() && !string.IsNullOrEmpty(FirstLinePrefix()))
                    shaper.AppendText(FirstLinePrefix());
                shaper.AppendText(FirstLine());
            }
            // The date part is skipped when Timestamp has no value, even if a format is set.
            DateTimeOffset? date = Timestamp();
            if (date.HasValue)
            {
                if (FormatProvider() != null)
                {
                    if (shaper.GetGlyphCount() > 0)
                        shaper.AppendLineBreak();
                    if (ShowPrefix() && !string.IsNullOrEmpty(DatePrefix()))
                        shaper.AppendText(DatePrefix());
                    shaper.AppendText(Timestamp().Value.ToString(FormatProvider()));
                }
                else if (DateFormat() != string.Empty)
                {
                    if (shaper.GetGlyphCount() > 0)
                        shaper.AppendLineBreak();
                    if (ShowPrefix() && !string.IsNullOrEmpty(DatePrefix()))
                        shaper.AppendText(DatePrefix());
                    if (DateFormat() == null)
                        shaper.AppendText(Timestamp().Value.ToString());
                    else
                        shaper.AppendText(Timestamp().Value.ToString(DateFormat()));
                }
            }
            // On the version line the user agent acts as the prefix, so with ShowPrefix off only
            // the assembly version is printed.
            if (ShowVersion())
            {
                if (shaper.GetGlyphCount() > 0)
                    shaper.AppendLineBreak();
                if (ShowPrefix() && !string.IsNullOrEmpty(UserAgent()))
                    shaper.AppendText(UserAgent());
                AssemblyName assemblyName = typeof(Document2).Assembly.GetName();
                shaper.AppendText(assemblyName.Version.ToString());
            }
            // If nothing was shaped, or the block has zero width or height, no group or clip is
            // added.
            if (shaper.GetGlyphCount() == 0)
                return;
            // The widest line advance becomes the block width and the total advance becomes its
            // height.
            Dimensions size = new Dimensions(shaper.GetMaxAdvance(), shaper.GetTotalAdvance());
            if (size.GetWidth() == 0d || size.GetHeight() == 0d)
                return;
            LayoutNode2 group = ((LayoutNode2)target).GetChildren().AddGroup(null);
            ClipRegion clip = group.GetChildren().AddClip(null);
            clip.AddRectangle(area.MinX(), area.MinY(), area.Width(), area.Height());
            clip.GetPath().GetOptions().SetClosed(true);
            // The && binds tighter than ||. Scaling happens when the width is 0, or when
            // AllowEnlarge is set and the block overflows. Example: an area of 100 by 50 and a
            // block of 200 by 40 give scale min(0.5, 1.25) = 0.5 and a 100 by 20 block. That
            // yields x = MinX, and with the default offset Y of 1, y = MinY + 30.
            if (StrokeWidth() == 0d || AllowEnlarge() && (size.GetWidth() > area.Width() || size.GetHeight() > area.Height()))
            {
                LayoutNode2 scaled = group.GetChildren().AddGroup(null);
                double scale = Math.Min(area.Width() / size.GetWidth(), area.Height() / size.GetHeight());
                size = new Dimensions(size.GetWidth() * scale, size.GetHeight() * scale);
                double x = area.MinX() + (area.Width() - size.GetWidth()) * OffsetRange().GetX();
                double y = area.MinY() + (area.Height() - size.GetHeight()) * OffsetRange().GetY();
                // When Padding is 0, the origin moves right by half the block width for Center and
                // by the full width for Right.
                if (Padding() == 0d)
                {
                    OrientationKind orientation = Orientation();
                    if (orientation == OrientationKind.Center)
                        x += size.GetWidth() / 2d;
                    else if (orientation == OrientationKind.Right)
                        x += size.GetWidth();
                }
                // The placement goes into the group's matrix, and RenderPath receives a default
                // Mode.
                scaled.SetTransform(new Matrix(scale, 0d, 0d, scale, x, y));
                scaled.RenderPath(shaper, default(Mode));
                return;
            }
            // The unscaled path uses the same placement but passes it as the render origin.
            // Example: area MinX 10, width 100, block width 60 and offset X 0 give left = 10. With
            // Padding 0 and Center orientation, left becomes 40.
            double left = area.MinX() + (area.Width() - size.GetWidth()) * OffsetRange().GetX();
            double bottom = area.MinY() + (area.Height() - size.GetHeight()) * OffsetRange().GetY();
            if (Padding() == 0d)
            {
                OrientationKind orientation = Orientation();
                if (orientation == OrientationKind.Center)
                    left += size.GetWidth() / 2d;
                else if (orientation == OrientationKind.Right)
                    left += size.GetWidth();
            }
            group.RenderPath(shaper, new Mode(left, bottom));
        }
        finally
        {
            ((IDisposable)shaper).Dispose();
        }
    }

    /// <summary>
    /// Draws BorderStyle, cast to ShapeAnnotation or Shape, scaled according to ScaleMode, placed
    /// by AnchorPoint and clipped to area. Content with zero width or height draws nothing.
    /// </summary>
    private void DrawImage(LayerElement target, QuadBounds area)
    {
        double scaleX, scaleY, x, y;
        ShapeAnnotation existing = BorderStyle() as ShapeAnnotation;
        Dimensions size = existing != null ? existing.GetSize() : ((Shape)BorderStyle()).GetSize();
        if (size.GetWidth() == 0d || size.GetHeight() == 0d)
            return;
        // Always scales in every case. Shrink scales only when the content overflows on either
        // side. Enlarge scales only when the content is smaller on either side. Otherwise the
        // scale is 1.
        if (ScaleMode() == ScaleModeKind.Always
            || (ScaleMode() == ScaleModeKind.Shrink && (size.GetWidth() > area.Width() || size.GetHeight() > area.Height()))
            || (ScaleMode() == ScaleModeKind.Enlarge && (size.GetWidth() < area.Width() || size.GetHeight() < area.Height())))
        {
            // ShrinkToFit keeps the aspect ratio by using the smaller ratio; without it each axis
            // stretches to fill the area. Example: an area of 80 by 40 and a 20 by 20 image give
            // scale 2 and a 40 by 40 result. With anchor (0.5, 0.5), that gives x = MinX + 20 and
            // y = MinY.
            if (ShrinkToFit())
            {
                scaleX = scaleY = Math.Min(area.Width() / size.GetWidth(), area.Height() / size.GetHeight());
                x = area.MinX() + Math.Max(0d, (area.Width() - size.GetWidth() * scaleX) * AnchorPoint().GetX());
                y = area.MinY() + Math.Max(0d, (area.Height() - size.GetHeight() * scaleY) * AnchorPoint().GetY());
            }
            else
            {
                x = area.MinX();
                y = area.MinY();
                scaleX = area.Width() / size.GetWidth();
                scaleY = area.Height() / size.GetHeight();
            }
        }
        else
        {
            scaleX = scaleY = 1d;
            // Math.Max keeps an oversized unscaled image at the area's lower left rather than
            // shifting it left of or below the clip.
            x = area.MinX() + Math.Max(0d, (area.Width() - size.GetWidth()) * AnchorPoint().GetX());
            y = area.MinY() + Math.Max(0d, (area.Height() - size.GetHeight()) * AnchorPoint().GetY());
        }
        LayoutNode2 group = ((LayoutNode2)target).GetChildren().AddGroup(null);
        ClipRegion clip = group.GetChildren().AddClip(null);
        clip.GetPath().GetOptions().SetClosed(true);
        clip.AddRectangle(area.MinX(), area.MinY(), area.Width(), area.Height());
        // A Shape gets its size folded into the matrix, while a ShapeAnnotation gets the scale
        // factors alone.
        Shape shape = BorderStyle() as Shape;
        if (shape != null)
        {
            ((ContentElement)group.GetChildren().Add(shape, null)).SetTransform(new Matrix(scaleX * size.GetWidth(), 0d, 0d, scaleY * size.GetHeight(), x, y));
            return;
        }
        ((ContentElement)group.GetChildren().Add((ShapeAnnotation)BorderStyle(), null)).SetTransform(new Matrix(scaleX, 0d, 0d, scaleY, x, y));
    }

    /// <summary>
    /// Rebuilds the normal appearance from the stored settings. When source is given, it first
    /// fills in any unset texts and timestamp, and values already set are kept. The copied values
    /// become explicit fields through the setters, so the signature fallbacks no longer apply to
    /// them.
    /// </summary>
    public void BuildLayers(PdfStream source)
    {
        if (source != null)
        {
            if (!Timestamp().HasValue)
                Timestamp(source.GetDate());
            if (FirstLine() == null)
                FirstLine(source.GetContactInfo());
            if (SecondLine() == null)
                SecondLine(source.GetSignerName());
            if (ThirdLine() == null)
                ThirdLine(source.GetLocation());
            // An empty header from source leaves HeaderText unset. A null header falls back to the
            // certificate subject's common name.
            if (HeaderText() == null && source.GetHeader() != string.Empty)
                HeaderText(source.GetHeader() == null ? source.GetCertificate().GetSubject().GetCommonName() : source.GetHeader());
        }
        ElementHost host = (ElementHost)GetOwner();
        // Without a signature, only the background and border are drawn, into one XObject of the
        // owner's size with no frame or sublayers, and the method returns.
        if (host.GetSignature() == null)
        {
            ShapeAnnotation plain = new ShapeAnnotation(((ChangeTracker)GetDictionary()).GetOwnerDocument(), new Dimensions(host.GetPoints().GetWidth(), host.GetPoints().GetHeight()));
            LayerElement plainContent = plain.GetContent();
            plainContent.Begin();
            QuadBounds plainBounds = QuadBounds.FromRect(plain.GetContext());
            DrawingExtensions.FillRectangle((LayoutNode2)plainContent, plainBounds, XUnit());
            DrawingExtensions.DrawBracket((LayoutNode2)plainContent, plainBounds, CoordinateSystem(), Projection(), YUnit(), Angle(), false, XUnit());
            plainContent.End(false);
            SetAppearanceStates(Owner.Normal, null);
            SetNormalAppearance(plain);
            return;
        }
        ShapeAnnotation fill;
        QuadBounds area;
        // Without an explicit fill layer, the background is drawn fresh and the label area is
        // inset from the content area by the border width on each side. Math.Max stops the size
        // from going negative. Example: an inner area of 200 by 100 at (0,0) with width 2 gives
        // (2, 2, 196, 96). An explicit fill layer gets the full points rectangle instead.
        if (fillLayer == null)
        {
            fill = new ShapeAnnotation(((ChangeTracker)GetDictionary()).GetOwnerDocument(), new Dimensions(host.GetPoints().GetWidth(), host.GetPoints().GetHeight()));
            LayerElement fillContent = fill.GetContent();
            fillContent.Begin();
            QuadBounds bounds = QuadBounds.FromRect(fill.GetContext());
            DrawingExtensions.FillRectangle((LayoutNode2)fillContent, bounds, XUnit());
            DrawingExtensions.DrawBracket((LayoutNode2)fillContent, bounds, CoordinateSystem(), Projection(), YUnit(), Angle(), false, XUnit());
            fillContent.End(false);
            double borderWidth;
            QuadBounds inner = GetContentArea(bounds, out borderWidth);
            area = QuadBounds.FromCoordinates(inner.MinX() + borderWidth, inner.MinY() + borderWidth, Math.Max(0d, inner.Width() - borderWidth * 2d), Math.Max(0d, inner.Height() - borderWidth * 2d));
        }
        else
        {
            fill = fillLayer;
            area = QuadBounds.FromCoordinates(0d, 0d, host.GetPoints().GetWidth(), host.GetPoints().GetHeight());
        }
        // With no BorderStyle the text takes the whole area, so the image slices below get zero
        // size and DrawImage is skipped. The split cases rely on this rather than on a null check.
        double textShare = BorderStyle() == null ? 1d : SplitRatio();
        double imageShare = 1d - textShare;
        ShapeAnnotation label;
        if (labelLayer == null)
        {
            label = new ShapeAnnotation(((ChangeTracker)GetDictionary()).GetOwnerDocument(), new Dimensions(host.GetPoints().GetWidth(), host.GetPoints().GetHeight()));
            LayerElement labelContent = label.GetContent();
            labelContent.Begin();
            // A degenerate area leaves the label empty, but the label is still created and stacked
            // into the frame.
            if (area.Width() > 0d && area.Height() > 0d)
            {
                // ImageRight and ImageLeft cut the area by width; ImageBelow and ImageAbove cut it
                // by height. Text gets textShare of the cut. Example: width 200 and SplitRatio 0.5
                // in ImageRight put the text at MinX over 100 and the image at MinX + 100 over
                // 100.
                switch (ArrangeMode())
                {
                    case ArrangeKind.TextOnly:
                        DrawText(labelContent, area);
                        break;
                    case ArrangeKind.ImageOnly:
                        if (BorderStyle() != null)
                            DrawImage(labelContent, area);
                        break;
                    case ArrangeKind.ImageBehind:
                        if (BorderStyle() != null)
                            DrawImage(labelContent, area);
                        DrawText(labelContent, area);
                        break;
                    case ArrangeKind.ImageRight:
                        QuadBounds textLeft = QuadBounds.FromCoordinates(area.MinX(), area.MinY(), area.Width() * textShare, area.Height());
                        if (textLeft.Width() > 0d)
                            DrawText(labelContent, textLeft);
                        QuadBounds imageRight = QuadBounds.FromCoordinates(area.MinX() + area.Width() * textShare, area.MinY(), area.Width() * imageShare, area.Height());
                        if (imageRight.Width() > 0d)
                            DrawImage(labelContent, imageRight);
                        break;
                    case ArrangeKind.ImageLeft:
                        QuadBounds imageLeft = QuadBounds.FromCoordinates(area.MinX(), area.MinY(), area.Width() * imageShare, area.Height());
                        if (imageLeft.Width() > 0d)
                            DrawImage(labelContent, imageLeft);
                        QuadBounds textRight = QuadBounds.FromCoordinates(area.MinX() + area.Width() * imageShare, area.MinY(), area.Width() * textShare, area.Height());
                        if (textRight.Width() > 0d)
                            DrawText(labelContent, textRight);
                        break;
                    case ArrangeKind.ImageBelow:
                        QuadBounds imageBottom = QuadBounds.FromCoordinates(area.MinX(), area.MinY(), area.Width(), area.Height() * imageShare);
                        if (imageBottom.Height() > 0d)
                            DrawImage(labelContent, imageBottom);
                        QuadBounds textTop = QuadBounds.FromCoordinates(area.MinX(), area.MinY() + area.Height() * imageShare, area.Width(), area.Height() * textShare);
                        if (textTop.Height() > 0d)
                            DrawText(labelContent, textTop);
                        break;
                    case ArrangeKind.ImageAbove:
                        QuadBounds textBottom = QuadBounds.FromCoordinates(area.MinX(), area.MinY(), area.Width(), area.Height() * textShare);
                        if (textBottom.Height() > 0d)
                            DrawText(labelContent, textBottom);
                        QuadBounds imageTop = QuadBounds.FromCoordinates(area.MinX(), area.MinY() + area.Height() * textShare, area.Width(), area.Height() * imageShare);
                        if (imageTop.Height() > 0d)
                            DrawImage(labelContent, imageTop);
                        break;
                }
            }
            labelContent.End(false);
        }
        else
        {
            label = labelLayer;
        }
        // The frame registers each layer as an XObject and also draws it in its own group. The
        // order is fill, border, label, highlight, mask, so later layers paint on top. GetLayer
        // needs both the resource and the drawn reference to read a layer back.
        ShapeAnnotation frame = new ShapeAnnotation(((ChangeTracker)GetDictionary()).GetOwnerDocument(), new Dimensions(host.GetPoints().GetWidth(), host.GetPoints().GetHeight()));
        LayerElement frameContent = frame.GetContent();
        frameContent.GetResources().GetXObjects()[FillLayerName] = fill;
        // Border, highlight and mask go through their getters, so a layer found in the previous
        // appearance is carried over. Fill and label use the fields and are redrawn unless set
        // explicitly.
        if (BorderLayer() != null)
            frameContent.GetResources().GetXObjects()[BorderLayerName] = BorderLayer();
        frameContent.GetResources().GetXObjects()[LabelLayerName] = label;
        if (HighlightLayer() != null)
            frameContent.GetResources().GetXObjects()[HighlightLayerName] = HighlightLayer();
        if (MaskLayer() != null)
            frameContent.GetResources().GetXObjects()[MaskLayerName] = MaskLayer();
        frameContent.Begin();
        ((LayoutNode2)frameContent).GetChildren().AddGroup(null).GetChildren().Add(fill, null);
        if (BorderLayer() != null)
            ((LayoutNode2)frameContent).GetChildren().AddGroup(null).GetChildren().Add(BorderLayer(), null);
        ((LayoutNode2)frameContent).GetChildren().AddGroup(null).GetChildren().Add(label, null);
        if (HighlightLayer() != null)
            ((LayoutNode2)frameContent).GetChildren().AddGroup(null).GetChildren().Add(HighlightLayer(), null);
        if (MaskLayer() != null)
            ((LayoutNode2)frameContent).GetChildren().AddGroup(null).GetChildren().Add(MaskLayer(), null);
        frameContent.End(false);
        // The outer appearance wraps the frame under FrameName, which is the entry every layer
        // getter starts from.
        ShapeAnnotation appearance = new ShapeAnnotation(((ChangeTracker)GetDictionary()).GetOwnerDocument(), new Dimensions(host.GetPoints().GetWidth(), host.GetPoints().GetHeight()));
        LayerElement appearanceContent = appearance.GetContent();
        appearanceContent.GetResources().GetXObjects()[FrameName] = frame;
        appearanceContent.Begin();
        ((LayoutNode2)appearanceContent).GetChildren().AddGroup(null).GetChildren().Add(frame, null);
        appearanceContent.End(false);
        SetAppearanceStates(Owner.Normal, null);
        SetNormalAppearance(appearance);
    }
}
