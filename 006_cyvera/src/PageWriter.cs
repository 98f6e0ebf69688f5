/*
 * Turns a layer's tree of content elements into a PDF content stream, then rebuilds the layer's
 * resource dictionaries so they hold only what the stream refers to. Finish drives the whole
 * write. It clears most of the existing resource maps, writes the layer's own matrix and graphics
 * state, and hands the tree to WriteContent. WriteContent walks the children, tracks the current
 * matrix, the last written graphics state and whether a text object is open, and dispatches each
 * element to a per-kind writer. Those writers assign resource names in the private dictionaries as
 * they go, and Finish converts the dictionaries into the new resource entries once the walk ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// The number, integer, space, byte and operator writers used throughout come from the
/// ContentWriter base, which owns the output stream passed to the constructor.
/// </summary>
internal sealed class PageWriter : ContentWriter
{
    /// <summary>
    /// The layer being serialized. Finish reads and rewrites its resources and matrix, and also
    /// treats it as the root content element and the root group.
    /// </summary>
    private readonly LayerElement _writer;
    /// <summary>
    /// Despite its name, this maps font faces chosen by font changes in WriteGraphicsState to the
    /// resource names written before the font size. Finish turns it into the Font resource
    /// dictionary.
    /// </summary>
    private readonly Dictionary<FontFace, PdfName> _shadingMap;
    /// <summary>
    /// Shared by WriteImage and WriteForm, so a name picked for one kind is checked against names
    /// already given to the other. Finish turns it into the XObject dictionary.
    /// </summary>
    private readonly Dictionary<ObjectNodeBase, PdfName> _graphicsDictionaryMap;
    /// <summary>
    /// Color spaces of colors that are not device gray, RGB or CMYK, keyed by the space itself, so
    /// a space used several times gets one name. Finish turns it into the ColorSpace dictionary.
    /// </summary>
    private readonly Dictionary<NumericValue, PdfName> _colorSpaceMap;
    /// <summary>
    /// Patterns used by pattern colors in WriteColor. Finish turns it into the Pattern resource
    /// dictionary.
    /// </summary>
    private readonly Dictionary<PageMarginsBase, PdfName> _shaderMap;
    /// <summary>
    /// Shadings painted by WriteShading. Finish turns it into the Shading resource dictionary.
    /// </summary>
    private readonly Dictionary<ExtGStateKey, PdfName> _markedCMMMap;
    /// <summary>
    /// Deduplicated extended graphics states. An entry's list index is embedded in the name written
    /// to the stream, and Finish hands the list over in this order, so entries must keep their
    /// positions.
    /// </summary>
    private readonly List<GraphicsStateSnapshot> _graphicsStates;

    public PageWriter(Stream output, LayerElement writer) : base(output)
    {
        _writer = writer;
        _shadingMap = new Dictionary<FontFace, PdfName>();
        _colorSpaceMap = new Dictionary<NumericValue, PdfName>();
        _shaderMap = new Dictionary<PageMarginsBase, PdfName>();
        _markedCMMMap = new Dictionary<ExtGStateKey, PdfName>();
        _graphicsDictionaryMap = new Dictionary<ObjectNodeBase, PdfName>();
        _graphicsStates = new List<GraphicsStateSnapshot>();
    }

    /// <summary>
    /// Writes a line feed (byte 10) only when the stream already has content or the caller forces
    /// it. The stream therefore never starts with a blank line, while every operator group that
    /// calls this first still begins on its own line.
    /// </summary>
    public override void NewLine(bool addNewLine = false)
    {
        if (OutputStream.Length > 0L || addNewLine)
            OutputStream.WriteByte((byte)10);
    }

    /// <summary>
    /// Writes the six coefficients in the order a, b, c, d, e, f, as the operand list for the
    /// matrix operators written by WriteText, WriteContent and Finish.
    /// </summary>
    private void WriteMatrix(Matrix matrix)
    {
        this.WriteNumbers(new double[6]{ matrix.GetA(), matrix.GetB(), matrix.GetC(), matrix.GetD(), matrix.GetE(), matrix.GetF() });
    }

    /// <summary>
    /// Writes the operators that set a stroke color (fill false) or a fill color (fill true).
    /// Device spaces are set directly from their components. Any other space is first selected by
    /// resource name, then given its components. An empty color writes nothing at all, not even a
    /// line break.
    /// </summary>
    private void WriteColor(ColorEntry color, bool fill)
    {
        if (color.IsEmpty())
            return;
        this.NewLine();
        // Gray uses only the first component, RGB the first three and CMYK the first four, so any
        // extra components are not written.
        if (color.GetColorSpace().GetFamily() == ColorFamily.DeviceGray)
        {
            this.WriteNumber(color.GetComponents()[0]);
            this.WriteOperator(fill ? ResourceStringDecoder.GetString(508159294) : ResourceStringDecoder.GetString(508159285));
        }
        else if (color.GetColorSpace().GetFamily() == ColorFamily.DeviceRGB)
        {
            this.WriteNumbers(new double[3]{ color.GetComponents()[0], color.GetComponents()[1], color.GetComponents()[2] });
            this.WriteOperator(fill ? ResourceStringDecoder.GetString(508159249) : ResourceStringDecoder.GetString(508159239));
        }
        else if (color.GetColorSpace().GetFamily() == ColorFamily.DeviceCMYK)
        {
            this.WriteNumbers(new double[4]{ color.GetComponents()[0], color.GetComponents()[1], color.GetComponents()[2], color.GetComponents()[3] });
            this.WriteOperator(fill ? ResourceStringDecoder.GetString(508159460) : ResourceStringDecoder.GetString(508159259));
        }
        else
        {
            // For a pattern color, the pattern and its color space both get resource names. The
            // space name selects the space, and the next line holds the components followed by the
            // pattern name. With no components, only the name precedes the operator.
            if (color.GetColorSpace().GetFamily() == ColorFamily.Pattern)
            {
                PdfName key1;
                // Each new name is formatted from the map's size before insertion, so the first
                // distinct pattern gets index 0 and the third gets 2. A pattern that was already
                // seen reuses its name.
                if (!_shaderMap.TryGetValue(color.GetPattern(), out key1))
                    _shaderMap[color.GetPattern()] = key1 = PdfName.FromText(string.Format(ResourceStringDecoder.GetString(508159469), (object) _shaderMap.Count));
                PdfName key2;
                if (!_colorSpaceMap.TryGetValue(color.GetColorSpace(), out key2))
                    _colorSpaceMap[color.GetColorSpace()] = key2 = PdfName.FromText(string.Format(ResourceStringDecoder.GetString(508159436), (object) _colorSpaceMap.Count));
                key2.WriteTo(this);
                this.WriteOperator(fill ? ResourceStringDecoder.GetString(508159426) : ResourceStringDecoder.GetString(508159480));
                this.NewLine(false);
                this.WriteNumbers(color.GetComponents());
                key1.WriteTo(this);
                this.WriteOperator(fill ? ResourceStringDecoder.GetString(508159395) : ResourceStringDecoder.GetString(508159448));
                return;
            }
            PdfName colorSpaceName;
            // Uses the same naming scheme as the pattern branch and shares the same map. A space
            // named here keeps that name if it later appears as a pattern's color space.
            if (!_colorSpaceMap.TryGetValue(color.GetColorSpace(), out colorSpaceName))
                _colorSpaceMap[color.GetColorSpace()] = colorSpaceName = PdfName.FromText(string.Format(ResourceStringDecoder.GetString(508159436), (object) _colorSpaceMap.Count));
            colorSpaceName.WriteTo(this);
            this.WriteOperator(fill ? ResourceStringDecoder.GetString(508159426) : ResourceStringDecoder.GetString(508159480));
            // When a color has no components, the output stops after the space is selected, so no
            // operator with an empty operand list is written.
            if (color.GetComponents().Length == 0)
                return;
            this.NewLine(false);
            this.WriteNumbers(color.GetComponents());
            this.WriteOperator(fill ? ResourceStringDecoder.GetString(508159395) : ResourceStringDecoder.GetString(508159448));
        }
    }

    /// <summary>
    /// Writes only the parameters of element's state that differ from previous, and returns true if
    /// it wrote anything. Callers use the result to decide whether their tracked state and text
    /// position are still valid. Each parameter is written in a fixed order: colors, line
    /// parameters, dash, intent, flatness, text parameters for text, font, and finally one
    /// extended-state reference that gathers any remaining differences.
    /// </summary>
    private bool WriteGraphicsState(GraphicsStateValues previous, ContentElement element)
    {
        GraphicsStateValues current = element.GetState();
        bool flag = false;
        // A parameter is written when previous had no value and current has one, or when both
        // differ once missing values are replaced by defaults. For example, if previous is unset
        // and current is explicitly the default, it is still written. If previous equals the
        // default and current is unset, nothing is written.
        if (!previous.StrokeColor.HasValue && current.StrokeColor.HasValue || !object.Equals(previous.StrokeColor.GetValueOrDefault(GraphicsStateValues.Default.StrokeColor.Value), current.StrokeColor.GetValueOrDefault(GraphicsStateValues.Default.StrokeColor.Value)))
        {
            this.WriteColor(current.StrokeColor.GetValueOrDefault(GraphicsStateValues.Default.StrokeColor.Value), false);
            flag = true;
        }
        if (!previous.FillColor.HasValue && current.FillColor.HasValue || !object.Equals(previous.FillColor.GetValueOrDefault(GraphicsStateValues.Default.FillColor.Value), current.FillColor.GetValueOrDefault(GraphicsStateValues.Default.FillColor.Value)))
        {
            this.WriteColor(current.FillColor.GetValueOrDefault(GraphicsStateValues.Default.FillColor.Value), true);
            flag = true;
        }
        // Line and other graphics parameters take their fallbacks from
        // GraphicsStateSnapshot.Default, while colors and text parameters use
        // GraphicsStateValues.Default.
        if (previous.Graphics.LineWidth == null && current.Graphics.LineWidth != null || !object.Equals((previous.Graphics.LineWidth ?? GraphicsStateSnapshot.Default.LineWidth), (current.Graphics.LineWidth ?? GraphicsStateSnapshot.Default.LineWidth)))
        {
            this.NewLine();
            this.WriteNumber((current.Graphics.LineWidth ?? GraphicsStateSnapshot.Default.LineWidth).GetValue());
            this.WriteOperator(ResourceStringDecoder.GetString(508159406));
            flag = true;
        }
        if (previous.Graphics.LineCap == null && current.Graphics.LineCap != null || !object.Equals((previous.Graphics.LineCap ?? GraphicsStateSnapshot.Default.LineCap), (current.Graphics.LineCap ?? GraphicsStateSnapshot.Default.LineCap)))
        {
            this.NewLine();
            this.WriteInteger((current.Graphics.LineCap ?? GraphicsStateSnapshot.Default.LineCap).GetValue());
            this.WriteOperator(ResourceStringDecoder.GetString(508159415));
            flag = true;
        }
        if (previous.Graphics.LineJoin == null && current.Graphics.LineJoin != null || !object.Equals((previous.Graphics.LineJoin ?? GraphicsStateSnapshot.Default.LineJoin), (current.Graphics.LineJoin ?? GraphicsStateSnapshot.Default.LineJoin)))
        {
            this.NewLine();
            this.WriteInteger((current.Graphics.LineJoin ?? GraphicsStateSnapshot.Default.LineJoin).GetValue());
            this.WriteOperator(ResourceStringDecoder.GetString(508159360));
            flag = true;
        }
        if (previous.Graphics.MiterLimit == null && current.Graphics.MiterLimit != null || !object.Equals((previous.Graphics.MiterLimit ?? GraphicsStateSnapshot.Default.MiterLimit), (current.Graphics.MiterLimit ?? GraphicsStateSnapshot.Default.MiterLimit)))
        {
            this.NewLine();
            this.WriteNumber((current.Graphics.MiterLimit ?? GraphicsStateSnapshot.Default.MiterLimit).GetValue());
            this.WriteOperator(ResourceStringDecoder.GetString(508123883));
            flag = true;
        }
        // The dash value is an array of the dash lengths array followed by the phase number. It is
        // compared with DashEquals rather than object equality, and both elements are written as
        // operands.
        if (previous.Graphics.DashPattern == null && current.Graphics.DashPattern != null || !GraphicsStateSnapshot.DashEquals(previous.Graphics.DashPattern ?? GraphicsStateSnapshot.Default.DashPattern, current.Graphics.DashPattern ?? GraphicsStateSnapshot.Default.DashPattern))
        {
            this.NewLine();
            PdfArray dash = current.Graphics.DashPattern ?? GraphicsStateSnapshot.Default.DashPattern;
            ((PdfArray) ArrayAccess.Get(dash, 0, new ObjectKind[] { ObjectKind.Array })).WriteTo(this);
            ((LiteralParser) ArrayAccess.Get(dash, 1, new ObjectKind[] { ObjectKind.Number })).WriteTo(this);
            this.WriteOperator(ResourceStringDecoder.GetString(508159369));
            flag = true;
        }
        if (previous.Graphics.RenderingIntent == null && current.Graphics.RenderingIntent != null || !object.Equals((previous.Graphics.RenderingIntent ?? GraphicsStateSnapshot.Default.RenderingIntent), (current.Graphics.RenderingIntent ?? GraphicsStateSnapshot.Default.RenderingIntent)))
        {
            this.NewLine();
            (current.Graphics.RenderingIntent ?? GraphicsStateSnapshot.Default.RenderingIntent).WriteTo(this);
            this.WriteOperator(ResourceStringDecoder.GetString(508159378));
            flag = true;
        }
        if (previous.Graphics.Flatness == null && current.Graphics.Flatness != null || !object.Equals((previous.Graphics.Flatness ?? GraphicsStateSnapshot.Default.Flatness), (current.Graphics.Flatness ?? GraphicsStateSnapshot.Default.Flatness)))
        {
            this.NewLine();
            this.WriteNumber((current.Graphics.Flatness ?? GraphicsStateSnapshot.Default.Flatness).GetValue());
            this.WriteOperator(ResourceStringDecoder.GetString(508159388));
            flag = true;
        }
        // Text-state parameters are compared only when the element is a text element. For other
        // elements they are neither written nor counted toward the return value.
        if (element is GeometryShape)
        {
            if (previous.WordSpacing == null && current.WordSpacing != null || !object.Equals((previous.WordSpacing ?? GraphicsStateValues.Default.WordSpacing), (current.WordSpacing ?? GraphicsStateValues.Default.WordSpacing)))
            {
                this.NewLine();
                this.WriteNumber((current.WordSpacing ?? GraphicsStateValues.Default.WordSpacing).GetValue());
                this.WriteOperator(ResourceStringDecoder.GetString(508159077));
                flag = true;
            }
            if (previous.CharSpacing == null && current.CharSpacing != null || !object.Equals((previous.CharSpacing ?? GraphicsStateValues.Default.CharSpacing), (current.CharSpacing ?? GraphicsStateValues.Default.CharSpacing)))
            {
                this.NewLine();
                this.WriteNumber((current.CharSpacing ?? GraphicsStateValues.Default.CharSpacing).GetValue());
                this.WriteOperator(ResourceStringDecoder.GetString(508159087));
                flag = true;
            }
            if (previous.HorizontalScaling == null && current.HorizontalScaling != null || !object.Equals((previous.HorizontalScaling ?? GraphicsStateValues.Default.HorizontalScaling), (current.HorizontalScaling ?? GraphicsStateValues.Default.HorizontalScaling)))
            {
                this.NewLine();
                // The scaling is held as a fraction but written as a percentage, so a value of
                // 0.85 is written as 85.
                this.WriteNumber((current.HorizontalScaling ?? GraphicsStateValues.Default.HorizontalScaling).GetValue() * 100.0);
                this.WriteOperator(ResourceStringDecoder.GetString(508159097));
                flag = true;
            }
            if (previous.Leading == null && current.Leading != null || !object.Equals((previous.Leading ?? GraphicsStateValues.Default.Leading), (current.Leading ?? GraphicsStateValues.Default.Leading)))
            {
                this.NewLine();
                this.WriteNumber((current.Leading ?? GraphicsStateValues.Default.Leading).GetValue());
                this.WriteOperator(ResourceStringDecoder.GetString(508159043));
                flag = true;
            }
            if (previous.RenderMode == null && current.RenderMode != null || !object.Equals((previous.RenderMode ?? GraphicsStateValues.Default.RenderMode), (current.RenderMode ?? GraphicsStateValues.Default.RenderMode)))
            {
                this.NewLine();
                this.WriteInteger((current.RenderMode ?? GraphicsStateValues.Default.RenderMode).GetValue());
                this.WriteOperator(ResourceStringDecoder.GetString(508159053));
                flag = true;
            }
            if (previous.Rise == null && current.Rise != null || !object.Equals((previous.Rise ?? GraphicsStateValues.Default.Rise), (current.Rise ?? GraphicsStateValues.Default.Rise)))
            {
                this.NewLine();
                this.WriteNumber((current.Rise ?? GraphicsStateValues.Default.Rise).GetValue());
                this.WriteOperator(ResourceStringDecoder.GetString(508159063));
                flag = true;
            }
        }
        // Declared here so the TryGetValue below can fill it. Each Properties entry pairs a getter
        // that reads one parameter from a snapshot with a setter that stores it.
        System.ValueTuple<Func<GraphicsStateSnapshot, PdfObject>, Action<GraphicsStateSnapshot, PdfObject>> valueTuple;
        // A font is written only when it changed and the new font is not null, so switching to no
        // font writes nothing. The font value is an array holding the font dictionary at index 0
        // and the size at index 1.
        if (!GraphicsStateSnapshot.FontEquals(previous.Graphics.Font, current.Graphics.Font) && current.Graphics.Font != null)
        {
            double d = ((LiteralParser) ArrayAccess.Get(current.Graphics.Font, 1, new ObjectKind[] { ObjectKind.Number })).GetValue();
            FontFace font = FontFace.FromDictionary((PdfDictionary) ArrayAccess.Get(current.Graphics.Font, 0, new ObjectKind[] { ObjectKind.Dictionary }));
            font.EnsureLoaded();
            PdfName key;
            // Font names follow the same count-based scheme as the other resource maps, keyed by
            // FontFace, so equal faces share a name.
            if (!_shadingMap.TryGetValue(font, out key))
                _shadingMap[font] = key = PdfName.FromText(string.Format(ResourceStringDecoder.GetString(508159009), (object) _shadingMap.Count));
            this.NewLine();
            key.WriteTo(this);
            this.WriteSpace();
            this.WriteNumber(d);
            this.WriteOperator(ResourceStringDecoder.GetString(508159020));
            flag = true;
        }
        GraphicsStateSnapshot changedState = null;
        // Any remaining differing parameters that have a Properties entry are copied into one
        // fresh snapshot, using the current value or, when current has none, the default. Several
        // changes then cost a single reference instead of one each.
        foreach (PdfName name in previous.Graphics.GetDifferences(current.Graphics))
        {
            if (GraphicsStateSnapshot.Properties.TryGetValue(name, out valueTuple))
            {
                if (changedState == null)
                    changedState = new GraphicsStateSnapshot();
                valueTuple.Item2.Invoke(changedState, valueTuple.Item1.Invoke(current.Graphics) ?? valueTuple.Item1.Invoke(GraphicsStateSnapshot.Default));
            }
        }
        if (changedState != null)
        {
            // Reuses an existing snapshot with the same values. For example, if two elements each
            // need the same set of changes, both refer to index 0 and only one state is stored.
            int num = _graphicsStates.FindIndex(state => state.HasSameValues(changedState));
            if (num == -1)
            {
                num = _graphicsStates.Count;
                _graphicsStates.Add(changedState);
            }
            this.NewLine();
            // The written name carries the list index, which is why Finish must hand the list over
            // unchanged.
            PdfName.FromText(string.Format(ResourceStringDecoder.GetString(508159030), (object) num)).WriteTo(this);
            this.WriteOperator(ResourceStringDecoder.GetString(508158978));
            flag = true;
        }
        return flag;
    }

    /// <summary>
    /// Positions and shows one text element. The previousMatrix value is the transform of the text
    /// written just before it in the same text object, or null when WriteContent has invalidated
    /// it, which forces a full matrix.
    /// </summary>
    private void WriteText(GeometryShape text, Matrix? previousMatrix)
    {
        this.NewLine();
        // A relative offset is used only when both transforms have an identity linear part (a=1,
        // b=0, c=0, d=1). For example, a previous transform of (1,0,0,1,72,700) and a current one
        // of (1,0,0,1,72,686) write the operands 0 -14. Any rotation, scaling or skew writes the
        // full matrix instead.
        if (previousMatrix.HasValue && previousMatrix.Value.GetA() == 1.0 && previousMatrix.Value.GetB() == 0.0 && previousMatrix.Value.GetC() == 0.0 && previousMatrix.Value.GetD() == 1.0 && text.Transform().GetA() == 1.0 && text.Transform().GetB() == 0.0 && text.Transform().GetC() == 0.0 && text.Transform().GetD() == 1.0)
        {
            this.WriteNumbers(new double[2]
            {
                text.Transform().GetE() - previousMatrix.Value.GetE(),
                text.Transform().GetF() - previousMatrix.Value.GetF()
            });
            this.WriteOperator(ResourceStringDecoder.GetString(508158988));
        }
        else
        {
            this.WriteMatrix(text.Transform());
            this.WriteOperator(ResourceStringDecoder.GetString(508158998));
        }
        this.NewLine();
        // The encoder returns either a single string or an array. Each form is followed by its own
        // show operator.
        PdfObject value = TextEncoder.Encode(text.Figure());
        if (value is PdfString str)
        {
            str.WriteTo(this);
            this.WriteOperator(ResourceStringDecoder.GetString(508159200));
        }
        else
        {
            ((PdfArray) value).WriteTo(this);
            this.WriteOperator(ResourceStringDecoder.GetString(508159209));
        }
    }

    /// <summary>
    /// Either writes an image's data directly into the stream (inline) or draws it by reference
    /// through a resource name. Inline images add no resource entry.
    /// </summary>
    private void WriteImage(ShapeNode node)
    {
        Shape image = node.GetShape();
        if (node.IsInline())
        {
            this.NewLine();
            PdfName.BeginImage.WriteTo(this);
            // The short length key is written only when the image dictionary has a numeric Length
            // entry.
            if (DictionaryAccess.Get(NodeExtensions.ToKa((ObjectBase) image), PdfName.Length, true, new ObjectKind[] { ObjectKind.Number }) is PdfNumber length)
            {
                PdfName.LengthShort.WriteTo(this);
                this.WriteSpace();
                length.WriteTo(this);
            }
            PdfName.WidthShort.WriteTo(this);
            this.WriteSpace();
            PdfNumber.Create(image.GetWidth()).WriteTo(this);
            PdfName.HeightShort.WriteTo(this);
            this.WriteSpace();
            PdfNumber.Create(image.GetHeight()).WriteTo(this);
            if (image.IsImageMask())
            {
                PdfName.ImageMaskShort.WriteTo(this);
                this.WriteSpace();
                BooleanObject.GetTrue().WriteTo(this);
            }
            else
            {
                PdfName.ColorSpaceShort.WriteTo(this);
                // Anything other than gray, RGB or CMYK is written with the indexed abbreviation.
                if (image.GetColorSpace() is GrayColorSpace)
                    PdfName.GrayShort.WriteTo(this);
                else if (image.GetColorSpace() is RgbColorSpace)
                    PdfName.RgbShort.WriteTo(this);
                else if (image.GetColorSpace() is CmykColorSpace)
                    PdfName.CmykShort.WriteTo(this);
                else
                    PdfName.IndexedShort.WriteTo(this);
                PdfName.BitsPerComponentShort.WriteTo(this);
                this.WriteSpace();
                // When the image states no bit depth, 8 is written.
                PdfNumber.Create(image.GetBitsPerComponent().GetValueOrDefault(8)).WriteTo(this);
            }
            bool flag = true;
            // Only the first filter of the stream is considered. A filter kind not listed below
            // writes no filter key, while its data is still copied as stored.
            ObjectItem filter = NodeExtensions.ToKa((ObjectBase) image).GetStream().GetFilters().FirstOrDefault<ObjectItem>();
            if (filter != null)
            {
                switch (filter.GetFilter())
                {
                    case FilterLevel.AsciiHex:
                        PdfName.FilterShort.WriteTo(this);
                        PdfName.AsciiHexShort.WriteTo(this);
                        // For the two ASCII filters, the flag is cleared, so no spaces are written
                        // around the data.
                        flag = false;
                        break;
                    case FilterLevel.Ascii85:
                        PdfName.FilterShort.WriteTo(this);
                        PdfName.Ascii85Short.WriteTo(this);
                        flag = false;
                        break;
                    case FilterLevel.Lzw:
                        PdfName.FilterShort.WriteTo(this);
                        PdfName.LzwShort.WriteTo(this);
                        break;
                    case FilterLevel.Flate:
                        PdfName.FilterShort.WriteTo(this);
                        PdfName.FlateShort.WriteTo(this);
                        break;
                    case FilterLevel.RunLength:
                        PdfName.FilterShort.WriteTo(this);
                        PdfName.RunLengthShort.WriteTo(this);
                        break;
                    case FilterLevel.CcittFax:
                        PdfName.FilterShort.WriteTo(this);
                        PdfName.CcittFaxShort.WriteTo(this);
                        break;
                    case FilterLevel.Dct:
                        PdfName.FilterShort.WriteTo(this);
                        PdfName.DctShort.WriteTo(this);
                        break;
                }
            }
            this.WriteSpace();
            PdfName.ImageData.WriteTo(this);
            if (flag)
                this.WriteSpace();
            // The stream is opened raw, so the bytes stay encoded as the filter key written above
            // describes.
            Stream stream = NodeExtensions.ToKa((ObjectBase) image).GetStream().Open(OpenAccess.Raw, OpenShare.Read);
            try
            {
                byte[] buffer = new byte[stream.Length];
                stream.Read(buffer, 0, buffer.Length);
                this.WriteBytes(buffer);
            }
            finally
            {
                stream?.Dispose();
            }
            if (flag)
                this.WriteSpace();
            PdfName.EndImage.WriteTo(this);
        }
        else
        {
            // The name comes from the cache first. Failing that, it is an existing XObject entry
            // that holds this very object, compared by reference. Only after both fail is a new
            // name generated.
            PdfName resource;
            if (!_graphicsDictionaryMap.TryGetValue((ObjectNodeBase) image, out resource))
            {
                PdfName existing = _writer.GetResources().GetXObjectMap().Where(entry => (object) entry.Value == (object) image).Select(entry => entry.Key).FirstOrDefault<PdfName>();
                if (existing != null)
                {
                    resource = existing;
                }
                else
                {
                    // The counter starts at the number of images already named and skips any name
                    // already used in this map or in the layer's XObject map. For example, with
                    // two images named and index 2 already taken, the image gets index 3.
                    int count = _graphicsDictionaryMap.Where(entry => entry.Key is Shape).Count();
                    do
                    {
                        resource = PdfName.FromText(string.Format(ResourceStringDecoder.GetString(508159218), (object) count++));
                    }
                    while (_graphicsDictionaryMap.Any(entry => resource.Equals(entry.Value)) || _writer.GetResources().GetXObjectMap().Contains(resource));
                }
                // Caching the name means every later draw of the same image writes the same
                // reference.
                _graphicsDictionaryMap[(ObjectNodeBase) image] = resource;
            }
            this.NewLine();
            resource.WriteTo(this);
            this.WriteOperator(ResourceStringDecoder.GetString(508159230));
        }
    }

    /// <summary>
    /// Writes each subpath as construction operators, then an optional clip operator, then exactly
    /// one painting operator chosen from the style.
    /// </summary>
    private void WritePath(ClipRegion path)
    {
        foreach (Subpath subpath in path.GetSubpaths())
        {
            this.NewLine();
            // A closed subpath of three straight segments whose corners line up forms an
            // axis-aligned rectangle and is written as x, y, width, height. For example, the
            // points (10,20), (110,20), (110,70), (10,70) give 10 20 100 50. Traversing leftward
            // or downward gives negative sizes.
            if (subpath.IsClosed() && subpath.GetSegments().Count == 3 && subpath.GetSegments().All(segment => segment.IsLine()))
            {
                Mode start = subpath.GetStart();
                Mode first = subpath.GetSegments()[0].GetEnd();
                Mode second = subpath.GetSegments()[1].GetEnd();
                Mode third = subpath.GetSegments()[2].GetEnd();
                if (start.GetX() == third.GetX() && first.GetX() == second.GetX() && start.GetY() == first.GetY() && third.GetY() == second.GetY())
                {
                    this.WriteNumbers(new double[4]
                    {
                        start.GetX(),
                        start.GetY(),
                        first.GetX() - start.GetX(),
                        second.GetY() - first.GetY()
                    });
                    this.WriteOperator(ResourceStringDecoder.GetString(508159176));
                    continue;
                }
            }
            // In the general case, the subpath starts with a move to its start point, followed by
            // one line or curve per segment.
            this.WriteNumbers(new double[2]
            {
                subpath.GetStart().GetX(),
                subpath.GetStart().GetY()
            });
            this.WriteOperator(ResourceStringDecoder.GetString(508159186));
            foreach (PathSegment segment in subpath.GetSegments())
            {
                this.NewLine();
                if (segment.IsLine())
                {
                    this.WriteNumbers(new double[2]
                    {
                        segment.GetEnd().GetX(),
                        segment.GetEnd().GetY()
                    });
                    this.WriteOperator(ResourceStringDecoder.GetString(508159195));
                }
                else
                {
                    // The operands for a curve are the first control point, the second control
                    // point and the end point.
                    this.WriteNumbers(new double[6]
                    {
                        segment.GetControl1().GetX(),
                        segment.GetControl1().GetY(),
                        segment.GetControl2().GetX(),
                        segment.GetControl2().GetY(),
                        segment.GetEnd().GetX(),
                        segment.GetEnd().GetY()
                    });
                    this.WriteOperator(ResourceStringDecoder.GetString(508159140));
                }
            }
            // A closed subpath ends with its own close operator after the last segment, except for
            // rectangles, which skip this through continue.
            if (subpath.IsClosed())
            {
                this.NewLine();
                this.WriteOperator(ResourceStringDecoder.GetString(508091538));
            }
        }
        // The clip operator, chosen by fill rule, comes after all subpaths and before the painting
        // operator, so the path is both clipped and painted in a single pass.
        if (path.GetStyle().GetClip().IsSet())
        {
            this.NewLine();
            this.WriteOperator(path.GetStyle().GetClip().GetRule() == FillRule.EvenOdd ? ResourceStringDecoder.GetString(508159157) : ResourceStringDecoder.GetString(508159149));
        }
        // When both stroke and fill are visible, one combined operator is written that honors the
        // fill rule. Stroke alone ignores the rule.
        if (path.GetStyle().GetStroke().IsVisible() && path.GetStyle().GetFill().IsVisible())
        {
            this.NewLine();
            this.WriteOperator(path.GetStyle().GetFill().GetRule() == FillRule.EvenOdd ? ResourceStringDecoder.GetString(508159110) : ResourceStringDecoder.GetString(508159166));
        }
        else if (path.GetStyle().GetStroke().IsVisible())
        {
            this.NewLine();
            this.WriteOperator(ResourceStringDecoder.GetString(508289342));
        }
        else if (path.GetStyle().GetFill().IsVisible())
        {
            this.NewLine();
            this.WriteOperator(path.GetStyle().GetFill().GetRule() == FillRule.EvenOdd ? ResourceStringDecoder.GetString(508159119) : ResourceStringDecoder.GetString(508087253));
        }
        else
        {
            // With neither stroke nor fill visible, one more operator is written so that the path
            // is still ended.
            this.NewLine();
            this.WriteOperator(ResourceStringDecoder.GetString(508195120));
        }
    }

    /// <summary>
    /// Mirrors the by-reference branch of WriteImage. The counter instead starts at the number of
    /// ShapeAnnotation keys and uses a different name format. Because the map is shared, the
    /// collision check also covers image names.
    /// </summary>
    private void WriteForm(LayerRef form)
    {
        PdfName resource;
        if (!_graphicsDictionaryMap.TryGetValue((ObjectNodeBase) form.GetForm(), out resource))
        {
            PdfName key = _writer.GetResources().GetXObjectMap().Where(entry => (object) entry.Value == (object) form.GetForm()).Select(entry => entry.Key).FirstOrDefault<PdfName>();
            if (key != null)
            {
                resource = key;
            }
            else
            {
                int count = _graphicsDictionaryMap.Where(entry => entry.Key is ShapeAnnotation).Count();
                do
                {
                    resource = PdfName.FromText(string.Format(ResourceStringDecoder.GetString(508159128), (object) count++));
                }
                while (_graphicsDictionaryMap.Any(entry => resource.Equals(entry.Value)) || _writer.GetResources().GetXObjectMap().Contains(resource));
            }
            _graphicsDictionaryMap[(ObjectNodeBase) form.GetForm()] = resource;
        }
        this.NewLine();
        resource.WriteTo(this);
        this.WriteOperator(ResourceStringDecoder.GetString(508159230));
    }

    private void WriteShading(ShadingNode shading)
    {
        PdfName key;
        // Shadings reuse a name when seen again. Otherwise a new name is formatted from the map's
        // size.
        if (!_markedCMMMap.TryGetValue(shading.GetShading(), out key))
            _markedCMMMap[shading.GetShading()] = key = PdfName.FromText(string.Format(ResourceStringDecoder.GetString(508159844), (object) _markedCMMMap.Count));
        this.NewLine();
        key.WriteTo(this);
        this.WriteOperator(ResourceStringDecoder.GetString(508159856));
    }

    /// <summary>
    /// Writes a marked-content marker. An end marker is a single operator. Start and point markers
    /// write the tag name, then either no properties, an inline dictionary or a property resource
    /// name, each with its own operator.
    /// </summary>
    private void WriteMarker(ElementAdd marker)
    {
        this.NewLine();
        if (marker.GetMarkerKind() == PathPosition.End)
        {
            this.WriteOperator(ResourceStringDecoder.GetString(508159866));
        }
        else
        {
            marker.GetTag().GetName().WriteTo(this);
            // When the properties have no entries, only the tag and its operator are written.
            if (((ObjectBase) marker.GetProperties()).Owner().Count == 0)
            {
                this.WriteOperator(marker.GetMarkerKind() == PathPosition.Point ? ResourceStringDecoder.GetString(508159823) : ResourceStringDecoder.GetString(508159812));
                return;
            }
            if (((ObjectBase) marker.GetProperties()).Owner() is PdfDictionary dictionary)
            {
                // A dictionary not shared elsewhere is written inline and marked inline. A shared
                // one is marked not inline and referenced through the property map below.
                if (!((ObjectOwner) dictionary).IsShared())
                {
                    ((ChangeTracker) dictionary).SetInline(true);
                    dictionary.WriteTo(this);
                    this.WriteOperator(marker.GetMarkerKind() == PathPosition.Point ? ResourceStringDecoder.GetString(508159779) : ResourceStringDecoder.GetString(508159833));
                    return;
                }
                ((ChangeTracker) dictionary).SetInline(false);
            }
            // The name index is the property map's current size. Finish clears that map before the
            // walk, so the first registered properties get index 0. Non-dictionary properties use
            // a different name format.
            PdfName key = ((ObjectBase) marker.GetProperties()).Owner() is PdfDictionary ? PdfName.FromText(string.Format(ResourceStringDecoder.GetString(508159800), (object) _writer.GetResources().GetPropertyMap().Count)) : PdfName.FromText(string.Format(ResourceStringDecoder.GetString(508159788), (object) _writer.GetResources().GetPropertyMap().Count));
            _writer.GetResources().GetPropertyMap().Add(key, marker.GetProperties());
            key.WriteTo(this);
            this.WriteOperator(marker.GetMarkerKind() == PathPosition.Point ? ResourceStringDecoder.GetString(508159759) : ResourceStringDecoder.GetString(508159748));
        }
    }

    /// <summary>
    /// Writes a group's children in order. It tracks the current matrix, the last written state,
    /// the last text transform, and whether a text object is open (flag). Matrix changes and
    /// non-text elements are only ever written outside a text object.
    /// </summary>
    private void WriteContent(LayoutNode2 node)
    {
        // The tracked state starts as the group's own state, because the caller has already
        // written it.
        GraphicsStateValues state = ((ContentElement) node).GetState();
        // The matrix starts at identity, so each child's matrix is measured from the group's
        // starting coordinate frame.
        Matrix matrix = Matrix.Identity();
        Matrix? textMatrix = new Matrix?();
        bool flag = false;
        for (Element2 element = node.GetChildren().GetFirst(); element != null; element = element.Next())
        {
            if (element is ContentElement content)
            {
                if (element is GeometryShape text)
                {
                    // A change of matrix for text closes any open text object first, then writes
                    // only the change, computed by RelativeTo.
                    if (!matrix.Equals(content.GetMatrix()))
                    {
                        if (flag)
                        {
                            this.NewLine();
                            this.WriteOperator(ResourceStringDecoder.GetString(508159769));
                            flag = false;
                        }
                        this.NewLine();
                        this.WriteMatrix(matrix.RelativeTo(content.GetMatrix()));
                        this.WriteOperator(ResourceStringDecoder.GetString(508159970));
                        matrix = content.GetMatrix();
                        // The new matrix invalidates the last text position, so the next text
                        // writes a full matrix.
                        textMatrix = new Matrix?();
                    }
                    if (!flag)
                    {
                        this.NewLine();
                        this.WriteOperator(ResourceStringDecoder.GetString(508159980));
                        flag = true;
                    }
                    // After any state write, the next text is positioned with a full matrix rather
                    // than an offset.
                    if (this.WriteGraphicsState(state, content))
                    {
                        textMatrix = new Matrix?();
                        state = content.GetState();
                    }
                    this.WriteText(text, textMatrix);
                    // This is remembered so that the next text in the same text object can be
                    // written as a relative move.
                    textMatrix = new Matrix?(text.Transform());
                }
                else
                {
                    // Any element that is not text ends the relative positioning and closes an
                    // open text object.
                    textMatrix = new Matrix?();
                    if (flag)
                    {
                        this.NewLine();
                        this.WriteOperator(ResourceStringDecoder.GetString(508159769));
                        flag = false;
                    }
                    if (!matrix.Equals(content.GetMatrix()))
                    {
                        this.NewLine();
                        this.WriteMatrix(matrix.RelativeTo(content.GetMatrix()));
                        this.WriteOperator(ResourceStringDecoder.GetString(508159970));
                        matrix = content.GetMatrix();
                    }
                    // A nested group is bracketed by save and restore operators. Its state is
                    // written against the tracked state and its children are written recursively.
                    // The tracked state is not advanced, because the restore returns to it.
                    if (element is LayoutNode2 group)
                    {
                        this.NewLine();
                        this.WriteOperator(ResourceStringDecoder.GetString(508180185));
                        this.WriteGraphicsState(state, (ContentElement) group);
                        this.WriteContent(group);
                        this.NewLine();
                        this.WriteOperator(ResourceStringDecoder.GetString(508159989));
                    }
                    else
                    {
                        // The tracked state advances only when something was written. Text-state
                        // values are written only for text, so the tracked ones are kept.
                        if (this.WriteGraphicsState(state, content))
                        {
                            // A clone is used so that copying the tracked text values does not
                            // alter the element's own state.
                            GraphicsStateValues written = content.GetState().Clone();
                            written.WordSpacing = state.WordSpacing;
                            written.CharSpacing = state.CharSpacing;
                            written.HorizontalScaling = state.HorizontalScaling;
                            written.Leading = state.Leading;
                            written.RenderMode = state.RenderMode;
                            written.Rise = state.Rise;
                            state = written;
                        }
                        // Kinds without a writer have only their state written. Every case
                        // continues straight to the next sibling.
                        switch (element.GetKind())
                        {
                            case ElementKind.Image:
                                this.WriteImage((ShapeNode) element);
                                continue;
                            case ElementKind.Path:
                                this.WritePath((ClipRegion) element);
                                continue;
                            case ElementKind.Form:
                                this.WriteForm((LayerRef) element);
                                continue;
                            case ElementKind.Shading:
                                this.WriteShading((ShadingNode) element);
                                continue;
                            default:
                                continue;
                        }
                    }
                }
            }
            else
            {
                // Elements that are neither content nor markers are skipped, and they leave the
                // text position as it was.
                if (!(element is ElementAdd marker))
                    continue;
                textMatrix = new Matrix?();
                // For a start marker, the code scans ahead to find whether its marked section
                // holds only text. The depth counts nested starts and ends, and the scan stops
                // when the depth returns to zero, at the end of the list, or at the first element
                // that is neither a marker nor text.
                if (marker.GetMarkerKind() == PathPosition.Start)
                {
                    int num = 1;
                    bool flag2 = false;
                    for (Element2 next = ((Element2) marker).Next(); num != 0 && next != null; next = next.Next())
                    {
                        if (next is ElementAdd nested)
                        {
                            switch (nested.GetMarkerKind())
                            {
                                case PathPosition.Start:
                                    ++num;
                                    continue;
                                case PathPosition.End:
                                    --num;
                                    continue;
                                default:
                                    continue;
                            }
                        }
                        if (!(next is GeometryShape))
                            break;
                        flag2 = true;
                    }
                    if (!flag)
                    {
                        // For example, the sequence start, text, text, end resolves the depth to 0
                        // with text seen, so a text object is opened before the marker and the
                        // whole section lies inside it.
                        if (num == 0 & flag2)
                        {
                            this.NewLine();
                            this.WriteOperator(ResourceStringDecoder.GetString(508159980));
                            flag = true;
                        }
                    }
                    else if (num != 0)
                    {
                        this.NewLine();
                        this.WriteOperator(ResourceStringDecoder.GetString(508159769));
                        flag = false;
                    }
                }
                this.WriteMarker(marker);
            }
        }
        // A text object still open after the last child is closed here, so every group ends
        // outside text.
        if (!flag)
            return;
        this.NewLine();
        this.WriteOperator(ResourceStringDecoder.GetString(508159769));
    }

    /// <summary>
    /// Must be the only entry point: it writes the entire content stream and then replaces the
    /// resource entries. The font, color space, pattern, shading and property maps are cleared
    /// first, while the XObject map is kept so that existing image and form names can be reused.
    /// </summary>
    public void Finish()
    {
        // The ExtGState and ProcSet entries are removed outright. Extended states come back only
        // through SetGraphicsStates at the end.
        NodeExtensions.ToKa((ObjectBase) this._writer.GetResources()).Remove(PdfName.ExtGState);
        NodeExtensions.ToKa((ObjectBase) this._writer.GetResources()).Remove(PdfName.ProcSet);
        this._writer.GetResources().GetFontMap().Clear();
        this._writer.GetResources().GetColorSpaceMap().Clear();
        this._writer.GetResources().GetPatternMap().Clear();
        this._writer.GetResources().GetShadingMap().Clear();
        this._writer.GetResources().GetPropertyMap().Clear();
        // A layer matrix other than identity is written before anything else, so every later
        // element is drawn under it.
        if (!this._writer.GetMatrix().Equals(Matrix.Identity()))
        {
            this.NewLine();
            this.WriteMatrix(this._writer.GetMatrix());
            this.WriteOperator(ResourceStringDecoder.GetString(508159970));
        }
        // Comparing against a fresh, empty state means every parameter the layer sets is written,
        // even one equal to its default.
        this.WriteGraphicsState(new GraphicsStateValues(), (ContentElement) this._writer);
        this.WriteContent((LayoutNode2) this._writer);
        // Each resource dictionary is rebuilt only when its map has entries. Every value is a copy
        // of the key's owning object, stored under the name used in the stream.
        if (this._shadingMap.Count > 0)
            NodeExtensions.ToKa((ObjectBase) this._writer.GetResources())[PdfName.Font] = PdfDictionary.FromEntries(this._shadingMap.Select(entry => new NamedReference2(entry.Value, (PdfObject) ((ObjectBase) entry.Key).Owner().Copy(true))));
        // The XObject entry is replaced by exactly the images and forms drawn by reference, so
        // entries that were not drawn do not carry over.
        if (this._graphicsDictionaryMap.Count > 0)
            NodeExtensions.ToKa((ObjectBase) this._writer.GetResources())[PdfName.XObject] = PdfDictionary.FromEntries(this._graphicsDictionaryMap.Select(entry => new NamedReference2(entry.Value, (PdfObject) ((ObjectBase) entry.Key).Owner().Copy(true))));
        if (this._colorSpaceMap.Count > 0)
            NodeExtensions.ToKa((ObjectBase) this._writer.GetResources())[PdfName.ColorSpace] = PdfDictionary.FromEntries(this._colorSpaceMap.Select(entry => new NamedReference2(entry.Value, (PdfObject) ((ObjectBase) entry.Key).Owner().Copy(true))));
        if (this._shaderMap.Count > 0)
            NodeExtensions.ToKa((ObjectBase) this._writer.GetResources())[PdfName.Pattern] = PdfDictionary.FromEntries(this._shaderMap.Select(entry => new NamedReference2(entry.Value, (PdfObject) ((ObjectBase) entry.Key).Owner().Copy(true))));
        if (this._markedCMMMap.Count > 0)
            NodeExtensions.ToKa((ObjectBase) this._writer.GetResources())[PdfName.Shading] = PdfDictionary.FromEntries(this._markedCMMMap.Select(entry => new NamedReference2(entry.Value, (PdfObject) ((ObjectBase) entry.Key).Owner().Copy(true))));
        // Extended states are handed over only when at least one was referenced, in the same order
        // as the indexes written to the stream.
        if (this._graphicsStates.Count <= 0)
            return;
        this._writer.GetResources().SetGraphicsStates(this._graphicsStates);
    }
}
