/*
 * Renders a document's pages as markup text by acting as the IAudioRenderer callback target:
 * _WritePage hands this writer to the page element's uQFgZ, which calls back the WWFgZ overloads
 * for glyph runs, point and path shapes, images, and element push and pop. Page content
 * accumulates in styleBuffer, while font declarations and, for storage modes above Linked, the
 * head frame markup go to bodyBuffer. Glyph calls are batched: characters gather in pendingText
 * until style, baseline offset, horizontal position or transform changes, and _FlushShape closes
 * the open text container before any other output. ExportDocument writes one frame; Write lays out
 * pages and renders a selected range or list, and _WriteOutput then writes the result to the
 * stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

internal sealed class HtmlDocumentWriter : HtmlExportBase, IDocumentExporter, IDocumentWriter, IAudioRenderer
{
    #region Construction

    /// <summary>
    /// Characters of the current run. Every character in one run shares the same style key,
    /// baseline offset and transform, because a change in any of these flushes the run first.
    /// </summary>
    private TextBuffer pendingText;
    /// <summary>
    /// Shape options and font of the pending run; _Flush reads them and then sets both to null.
    /// </summary>
    private ShapeOptions textOptions;
    private FontSettings fontKey;
    /// <summary>
    /// ComputeStyleKey result for the pending run; a different key on the next glyph call forces a
    /// flush.
    /// </summary>
    private int styleKey;
    /// <summary>
    /// Matrix of the open text container; a glyph call with a different matrix closes the container
    /// and opens a new one.
    /// </summary>
    private AffineMatrix2 transform;
    /// <summary>
    /// Holds x divided by scale at the start of the run, and _Flush writes it as the run position.
    /// </summary>
    private double textWidth;
    private double baselineOffset;
    /// <summary>
    /// Holds x plus glyphs[0].kua() from the latest glyph call, and the next call compares its own
    /// x against it to detect a horizontal gap.
    /// </summary>
    private double sbOffsetX;
    /// <summary>
    /// Elements pushed and popped by the callbacks. Stack enumeration starts at the most recent
    /// push, so FirstOrDefault finds the innermost match.
    /// </summary>
    private Stack<ChildElement> mystack;
    private bool groupOpen;
    /// <summary>
    /// True between _BeginPath and _FlushShape; the glyph callback opens a new container whenever
    /// it is false.
    /// </summary>
    private bool pathOpen;
    /// <summary>
    /// _Reset never clears this list, so each font name is declared at most once per writer
    /// instance, across all pages.
    /// </summary>
    private List<string> writtenFonts = new List<string>();

    public HtmlDocumentWriter()
    {
        pendingText = new TextBuffer();
        mystack = new Stack<ChildElement>();
    }

    #endregion Construction

    #region Utility

    /// <summary>
    /// The cast throws InvalidCastException if options is not a RenderSettings.
    /// </summary>
    private RenderSettings GetSettings() { return (RenderSettings)options; }

    private string _Format(AffineMatrix2 value)
    {
        string result = string.Format(ResourceStringDecoder.GetString(508123396), value[0].ToString(nineDigitFormat), value[1].ToString(nineDigitFormat),
            value[2].ToString(nineDigitFormat), value[3].ToString(nineDigitFormat), value[4].ToString(nineDigitFormat), value[5].ToString(nineDigitFormat));

        return result;
    }

    private string _Format(Point2D value)
    {
        string result = string.Format(ResourceStringDecoder.GetString(508123618), value.Z().ToString(nineDigitFormat), value.u().ToString(nineDigitFormat));
        return result;
    }

    #endregion Utility

    #region Text

    /// <summary>
    /// Combines hashes of shape flags y and I, color D, the face's u() and the font's b(). Runs
    /// that agree on these five values get equal keys and continue without a flush.
    /// </summary>
    protected override int ComputeStyleKey(ShapeOptions bg, FontSettings fn)
    {
        int result = HashCombiner.Z(
          bg.y.Value.GetHashCode(),
          bg.D.Value.GetHashCode(),
          fn.Z().u().GetHashCode(),
          bg.I.Value.GetHashCode(),
          fn.b().GetHashCode());

        return result;
    }

    protected override void WriteStyleDefinition(TextBuffer sb, ShapeOptions bg, FontSettings fn)
    {
        // The length comes from options.hxz() when it is set, and otherwise from fn.b().
        if (options.hxz() != null)
        {
            sb.Z(ResourceStringDecoder.GetString(508123632) + FormatLength((double)options.hxz().Value) + ResourceStringDecoder.GetString(508184680));
        }
        else
        {
            sb.Z(ResourceStringDecoder.GetString(508123632) + FormatLength(fn.b()) + ResourceStringDecoder.GetString(508184680));
        }

        // A non-empty options.Z() replaces the family; otherwise the face's u() is used when kjc()
        // is true, and C() when it is false.
        if (!string.IsNullOrEmpty(options.Z()))
        {
            sb.Z(ResourceStringDecoder.GetString(508123586) + options.Z() + ResourceStringDecoder.GetString(508123608));
        }
        else
        {
            sb.Z(ResourceStringDecoder.GetString(508123586) + (fn.Z().kjc() ? fn.Z().u() : fn.Z().C()) + ResourceStringDecoder.GetString(508123608));
        }

        string fontWeight;
        // The color fragment is written when options.hya() supplies an override, which takes
        // precedence, or when D is neither kub() nor kuc(). Otherwise no color is written.
        if (!bg.D.Value.kub() && !bg.D.Value.kuc() || options.hya() != null)
        {
            if (options.hya() != null)
            {
                fontWeight = ResourceStringDecoder.GetString(508123553) + FormatColorWithMode(options.hya().Value, options.hyf()) + ResourceStringDecoder.GetString(508184680);
                sb.Z(fontWeight);
            }
            else
            {
                fontWeight = ResourceStringDecoder.GetString(508123553) + FormatColorWithMode(bg.D.Value, options.hyf()) + ResourceStringDecoder.GetString(508184680);
                sb.Z(fontWeight);
            }
        }

        if (bg.y.Value)
        {
            sb.Z(ResourceStringDecoder.GetString(508123567));
        }

        if (bg.I.Value)
        {
            sb.Z(ResourceStringDecoder.GetString(508123528));
        }
    }

    /// <summary>
    /// Emits the pending run into styleBuffer and resets run state. On the first run with a font
    /// whose kjc() is false, it also declares that font.
    /// </summary>
    private void _Flush()
    {
        // With no pending characters it returns before touching any field.
        if (pendingText.Z() == 0)
        {
            return;
        }

        if (!fontKey.Z().kjc() && !writtenFonts.Contains(fontKey.Z().C()))
        {
            writtenFonts.Add(fontKey.Z().C());
            // Saving the file and writing the declaration into bodyBuffer need a non-empty
            // baseFolder. The options.hyj() handler below runs in either case.
            if (baseFolder != null && baseFolder != string.Empty)
            {
                // The font bytes are saved only when the ExportOptions2 Z() string is non-empty,
                // and the folder is created first if missing.
                if (((ExportOptions2)options).Z() != string.Empty)
                {
                    if (!string.IsNullOrWhiteSpace(baseFolder) && !Directory.Exists(baseFolder))
                    {
                        Directory.CreateDirectory(baseFolder);
                    }

                    MemoryStream tempStream = new MemoryStream();
                    fontKey.Z().kjl().CopyTo(tempStream);
                    tempStream.Position = 0;
                    File.WriteAllBytes(baseFolder + ResourceStringDecoder.GetString(508049813) + fontKey.Z().C() + ResourceStringDecoder.GetString(508123234), tempStream.ToArray());
                }

                bodyBuffer.Z(ResourceStringDecoder.GetString(508123245));
                bodyBuffer.Z(ResourceStringDecoder.GetString(508123202) + fontKey.Z().C() + ResourceStringDecoder.GetString(508123223));
                // The reference path is baseFolder with its parent directory text removed, then
                // the decoded replacements. For example, a baseFolder of C:\out\fonts leaves
                // \fonts before those replacements, which are also applied to the font name.
                bodyBuffer.Z(ResourceStringDecoder.GetString(508123170)
                    + baseFolder.Replace(Path.GetDirectoryName(baseFolder), string.Empty).Replace(ResourceStringDecoder.GetString(508049813), string.Empty).Replace(ResourceStringDecoder.GetString(508186923), ResourceStringDecoder.GetString(508179286))
                    + ResourceStringDecoder.GetString(508168406)
                    + fontKey.Z().C().Replace(ResourceStringDecoder.GetString(508186923), ResourceStringDecoder.GetString(508179286))
                    + ResourceStringDecoder.GetString(508123186));
                bodyBuffer.Z(ResourceStringDecoder.GetString(508123199));
            }

            // The handler receives a StreamContext3 over the document and the font's kjl() stream,
            // named with C().
            if (options.hyj() != null)
            {
                StreamContext3 sHandler = new StreamContext3(document, fontKey.Z().kjl());
                sHandler.Z(fontKey.Z().C());

                StreamContext3 gh = sHandler;
                options.hyj().bZFgZ(gh);

                // A stream left in ljz() with nonzero length has that length passed to gh.Z. The
                // stream is flushed even if Z throws, and it is disposed unless lkb() is true.
                if (gh.ljz() != null)
                {
                    try
                    {
                        if (gh.ljz().Length > 0)
                        {
                            gh.Z((int)gh.ljz().Length);
                        }
                    }
                    finally
                    {
                        gh.ljz().Flush();
                        if (!gh.lkb())
                            gh.ljz().Dispose();
                    }
                }
            }
        }

        styleBuffer.Z(ResourceStringDecoder.GetString(508123145));

        // Modes above Linked reference a shared style from GetOrAddStyle; other modes inline the
        // full WriteStyleDefinition output. Each path uses its own position template.
        if ((int)options.hye() > (int)ImageStorageMode.Linked)
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508123158) + GetOrAddStyle(textOptions, fontKey) + ResourceStringDecoder.GetString(508212304));
            styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508123372), FormatLength(textWidth)));
        }
        else
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508123331));
            WriteStyleDefinition(styleBuffer, textOptions, fontKey);
            styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508123316), FormatLength(textWidth)));
        }

        if (baselineOffset != 0)
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508123268) + FormatLength(baselineOffset));
        }

        styleBuffer.Z(ResourceStringDecoder.GetString(508123292));
        // A high surrogate followed by a low one is written as a pair through WriteChars, and the
        // index then skips the low half. For example, U+1F600 stored as D83D DE00 goes out in one
        // two-char write. A lone surrogate goes through WriteEscapedChar.
        for (int ff = 0; ff < pendingText.Z(); ff++)
        {
            char xx = pendingText[ff];
            if (char.IsHighSurrogate(xx) && ff < pendingText.Z() - 1 && char.IsLowSurrogate(pendingText[ff + 1]))
            {
                WriteChars(styleBuffer, new char[] { xx, pendingText[ff + 1] });
                ff = ff + 1;
            }
            else
            {
                WriteEscapedChar(styleBuffer, xx);
            }
        }

        pendingText.hpp();
        styleBuffer.Z(ResourceStringDecoder.GetString(508124005));

        // Run fields are cleared, but transform, pathOpen and groupOpen stay. The next glyph call
        // with the same matrix therefore starts a new run in the same container.
        textOptions = null;
        fontKey = null;
        styleKey = 0;
        textWidth = 0;
        baselineOffset = 0;
        sbOffsetX = 0;
    }

    void IAudioRenderer.WWFgZ(int[] codes, Glyph[] glyphs, ShapeOptions shape, FontSettings font, AffineMatrix2 matrix, double x, bool flag)
    {
        // Empty arrays return early; the glyphs[0] access below needs at least one glyph.
        if (glyphs.Length == 0 || codes.Length == 0)
        {
            return;
        }

        matrix = matrix.jah();
        // scale is font.U()/font.b() rounded to one decimal, and offset is shape.P divided by
        // scale, rounded with Math.Round's to-even rule. For example, U 12 and b 10 give a scale
        // of 1.2, and P 3 gives 2.5, which rounds to 2.
        double scale = Math.Round(font.U() / font.b(), 1);
        double offset = Math.Round(shape.P.Value / scale, 0);
        // The scale and a vertical shift by -font.lds() are folded into matrix. A different scale
        // or shift therefore also means a different transform.
        matrix.Z(new AffineMatrix2(scale, 0d, 0d, 1d, 0d, -font.lds()), false);

        // _FlushShape writes any pending run and closes the old container before the transform is
        // replaced, so _BeginPath writes the new one.
        if (!pathOpen || !matrix.Equals(transform))
        {
            _FlushShape();
            transform = matrix;
            styleKey = ComputeStyleKey(shape, font);
            textWidth = x / scale;
            baselineOffset = offset;
            _BeginPath();
        }
        else
        {
            // The key is recomputed for every call, since the shape style can change while the
            // font instance stays the same.
            int key = ComputeStyleKey(shape, font);
            // Within one container the run also breaks on a gap. With pending text, (x -
            // sbOffsetX) / scale - offset must stay below 0.5 in absolute value. For example, with
            // scale 1, offset 0 and sbOffsetX 100, x 100.3 continues the run and x 101 flushes it.
            if (key != styleKey || baselineOffset != offset || pendingText.Z() > 0 && Math.Abs((x - sbOffsetX) / scale - offset) >= 0.5)
            {
                _Flush();
                textWidth = x / scale;
                baselineOffset = offset;
                styleKey = key;
            }
        }

        // These are assigned after any flush above, so _Flush still used the previous run's shape
        // and font.
        textOptions = shape;
        fontKey = font;
        foreach (char ch in CharClass2.Z(codes))
        {
            pendingText.Z(ch);
        }

        // Only the first glyph's kua() is added for the next call's gap test.
        sbOffsetX = x + glyphs[0].kua();
    }

    #endregion

    #region Paths

    /// <summary>
    /// Opens a text container at the current transform, using a class reference or inline markup
    /// depending on storage mode. It adds a wrapper when the top stack entry is a BlockMarker.
    /// </summary>
    private void _BeginPath()
    {
        styleBuffer.Z(ResourceStringDecoder.GetString(508124019));

        if ((int)options.hye() > (int)ImageStorageMode.Linked)
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508123970));
            styleBuffer.Z(ResourceStringDecoder.GetString(508123992));
        }
        else
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508123943));
        }

        styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508123913), FormatLength(transform.U()), FormatLength(transform.b())));

        // The linear part, with translation zeroed, is written through five templates only when
        // [0] or [3] differs from 1. For example, 1.2, 0, 0, 1 triggers it, while 1, x, y, 1 does
        // not, whatever x and y are.
        if (transform[0] != 1d || transform[3] != 1d)
        {
            string shift = _Format(new AffineMatrix2(transform[0], transform[1], transform[2], transform[3], 0d, 0d));
            styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508124130), shift));
            styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508124104), shift));
            styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508124075), shift));
            styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508124045), shift));
            styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508123758), shift));
        }

        styleBuffer.Z(ResourceStringDecoder.GetString(508123292));

        // Only the stack top is checked here, whereas shape and image output search the whole
        // stack. When lfe() is true the wrapper comes from b; otherwise it comes from Z(), with an
        // optional C() attribute.
        if (mystack.Count > 0 && mystack.Peek() is BlockMarker gv)
        {
            if (gv.lfe() == true)
            {
                styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508123724), gv.b));
            }
            else
            {
                styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508123686), gv.Z()));
                if (!string.IsNullOrWhiteSpace(gv.C()))
                {
                    styleBuffer.Z(ResourceStringDecoder.GetString(508123706) + gv.C() + ResourceStringDecoder.GetString(508212304));
                }

                styleBuffer.Z('>');
            }

            groupOpen = true;
        }

        pathOpen = true;
    }

    /// <summary>
    /// Pending text is flushed first so it lands inside the container. Then the BlockMarker
    /// wrapper, if open, and the container are closed in that order. The method does nothing when
    /// no container is open.
    /// </summary>
    private void _FlushShape()
    {
        if (pathOpen == false)
        {
            return;
        }

        _Flush();

        pathOpen = false;

        if (groupOpen == true)
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508123658));
            groupOpen = false;
        }

        styleBuffer.Z(ResourceStringDecoder.GetString(508123669));
    }

    /// <summary>
    /// Writes 'M' and the first point, then each further point after a decoded separator; an empty
    /// array throws at points[0].
    /// </summary>
    private void _Write(Point2D[] points)
    {
        styleBuffer.Z('M');
        styleBuffer.Z(_Format(points[0]));
        for (int ff = 1; ff < points.Length; ++ff)
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508123874));
            styleBuffer.Z(_Format(points[ff]));
        }
    }

    /// <summary>
    /// Writes a path
    /// </summary>
    private void _Write(PathData geometry, AffineMatrix2 transform)
    {
        // loc is the current point in untransformed coordinates, because arcs are placed relative
        // to it. Every written point passes through transform.
        Point2D[] ActionG;
        int cc;

        Point2D loc = new Point2D(0, 0);
        foreach (PathSegment action_ in geometry)
        {
            EllipseSegment gk;

            // Close and segment types without a case write or update nothing beyond what is shown,
            // leaving loc unchanged.
            switch (action_.PkFgZ())
            {
                case PathSegmentType.MoveTo:
                    loc = ((MoveToSegment)action_).Z();
                    styleBuffer.Z(ResourceStringDecoder.GetString(508123883));
                    styleBuffer.Z(_Format(transform.Z(loc)));
                    break;

                case PathSegmentType.LineTo:
                    loc = ((LineToSegment)action_).Z();
                    styleBuffer.Z(ResourceStringDecoder.GetString(508123874));
                    styleBuffer.Z(_Format(transform.Z(loc)));
                    break;

                case PathSegmentType.Close:
                    styleBuffer.Z(ResourceStringDecoder.GetString(508123892));
                    break;

                // BezierArc.Z gives a start point followed by groups of three cubic points. The
                // list is shifted so the start equals loc, and curves are written from index 1.
                // For example, seven points give curves 1–3 and 4–6, and loc becomes point 6. An
                // empty list writes nothing.
                case PathSegmentType.Arc:
                    gk = ((EllipseSegment)action_);
                    ActionG = BezierArc.Z(gk.u(), gk.Z(), gk.C(), gk.y());

                    if (ActionG.Length > 0)
                    {
                        AffineMatrix2 v = new AffineMatrix2();
                        v.Z(-ActionG[0].Z() + loc.Z(), -ActionG[0].u() + loc.u());
                        ActionG = v.Z(ActionG);

                        for (cc = 1; cc < ActionG.Length; cc += 3)
                        {
                            styleBuffer.Z(ResourceStringDecoder.GetString(508123901));
                            styleBuffer.Z(_Format(transform.Z(ActionG[cc])));
                            styleBuffer.Z(' ');
                            styleBuffer.Z(_Format(transform.Z(ActionG[cc + 1])));
                            styleBuffer.Z(' ');
                            styleBuffer.Z(_Format(transform.Z(ActionG[cc + 2])));
                        }

                        loc = ActionG[ActionG.Length - 1];
                    }
                    break;

                // Control points come from Z() and u(), and the end point from C(), which becomes
                // loc.
                case PathSegmentType.CubicBezier:
                    {
                        styleBuffer.Z(ResourceStringDecoder.GetString(508123901)); Point2D p2 = transform.Z(((CubicSegment)action_).Z()), p3 = transform.Z(((CubicSegment)action_).u()); loc = ((CubicSegment)action_).C();
                        Point2D np = transform.Z(loc);
                        styleBuffer.Z(_Format(p2));
                        styleBuffer.Z(' ');
                        styleBuffer.Z(_Format(p3));
                        styleBuffer.Z(' ');
                        styleBuffer.Z(_Format(np));
                    }
                    break;

                case PathSegmentType.QuadraticBezier:
                    {
                        // Left() is the control point and Right() the end point, which becomes
                        // loc.
                        styleBuffer.Z(ResourceStringDecoder.GetString(508123846)); Point2D p2 = transform.Z(((Pair2)action_).Left()); loc = ((Pair2)action_).Right(); Point2D np = transform.Z(loc);
                        styleBuffer.Z(_Format(p2));
                        styleBuffer.Z(' ');
                        styleBuffer.Z(_Format(np));
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// A solid fill whose color is not kub() writes color and alpha, where alpha is the color's Z()
    /// divided by 255; for example, 128 gives about 0.502. Any other case writes a fixed fragment,
    /// unless the fill is a TransparentFill whose IsSupported() is false.
    /// </summary>
    private void _Write(ContentBuilder fill)
    {
        if (fill != null && fill is SolidFillStyle)
        {
            if (((SolidFillStyle)fill).Z().kub() == false)
            {
                styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508123855), FormatColorWithMode(((SolidFillStyle)fill).Z(), options.hyf()), (((SolidFillStyle)fill).Z().Z() / 255.0).ToString(nineDigitFormat)));
                return;
            }
        }

        if (fill == null || !(fill is TransparentFill) || ((TransparentFill)fill).IsSupported())
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508123784));
        }
    }

    /// <summary>
    /// Only a solid stroke whose color is not kub() writes anything: width in twoDigitFormat,
    /// color, alpha, then join, cap and dash names. Types without their own case map to a default
    /// name.
    /// </summary>
    private void _Write(Rule stroke)
    {
        if (stroke != null && stroke.Z() is SolidFillStyle)
        {
            string dash, cap, join;
            if (((SolidFillStyle)stroke.Z()).Z().kub() == false)
            {
                switch (stroke.jxi())
                {
                    case LineCapType.Flat:
                        cap = ResourceStringDecoder.GetString(508188994);
                        break;
                    case LineCapType.Round:
                        cap = ResourceStringDecoder.GetString(508189618);
                        break;
                    default:
                        cap = ResourceStringDecoder.GetString(508189046);
                        break;
                }
                switch (stroke.jxh())
                {
                    case LineJoinType.Round:
                        join = ResourceStringDecoder.GetString(508189618);
                        break;
                    case LineJoinType.Bevel:
                        join = ResourceStringDecoder.GetString(508183059);
                        break;
                    default:
                        join = ResourceStringDecoder.GetString(508189035);
                        break;
                }
                switch (stroke.jxg())
                {
                    case DashType.Dash:
                        dash = ResourceStringDecoder.GetString(508036463);
                        break;
                    case DashType.Dot:
                        dash = ResourceStringDecoder.GetString(508123803);
                        break;
                    case DashType.DashDot:
                        dash = ResourceStringDecoder.GetString(508118373);
                        break;
                    case DashType.DashDotDot:
                        dash = ResourceStringDecoder.GetString(508118388);
                        break;
                    default:
                        dash = ResourceStringDecoder.GetString(508189127);
                        break;
                }
                styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508118343),
                    stroke.jxj().ToString(twoDigitFormat),
                    FormatColorWithMode(((SolidFillStyle)stroke.Z()).Z(), options.hyf()),
                    (((SolidFillStyle)stroke.Z()).Z().Z() / 255.0).ToString(nineDigitFormat),
                    join,
                    cap,
                    dash));
            }
        }
    }

    /// <summary>
    /// Closes any open text container, then writes a standalone box sized to the transformed
    /// points. The box is wrapped by the innermost BlockMarker and resource link, and the points
    /// are written inside as path data.
    /// </summary>
    void IAudioRenderer.WWFgZ(Point2D[] geometry, Rule stroke, ContentBuilder fill, AffineMatrix2 t)
    {
        _FlushShape();

        // Output happens only if the stroke's Z() or the fill reports IsSupported() false; if both
        // are null or report true, the call ends here.
        if (stroke == null || stroke.Z().IsSupported())
        {
            if (fill == null || fill.IsSupported())
            {
                return;
            }
        }

        geometry = t.Z(geometry);
        // Bounds are widened by jxj() only when the stroke itself is drawn, and by 0 otherwise.
        double width = stroke != null && !stroke.Z().IsSupported() ? stroke.jxj() : 0;

        Bounds bounds = BezierArc.Z(geometry, width);

        styleBuffer.Z(ResourceStringDecoder.GetString(508124019));
        if ((int)options.hye() > (int)ImageStorageMode.Linked)
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508123970));
            styleBuffer.Z(ResourceStringDecoder.GetString(508123992));
        }
        else
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508123943));
        }

        styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508118492), FormatLength(bounds.Z()), FormatLength(bounds.C())));

        BlockMarker gv = mystack.FirstOrDefault(x => x is BlockMarker) as BlockMarker;
        if (gv != null)
        {
            if (gv.lfe())
            {
                styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508123724), gv.b));
            }
            else
            {
                styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508123686), gv.Z()));
                if (!string.IsNullOrWhiteSpace(gv.C()))
                {
                    styleBuffer.Z(ResourceStringDecoder.GetString(508123706) + gv.C() + ResourceStringDecoder.GetString(508212304));
                }

                styleBuffer.Z('>');
            }
        }

        // The innermost IResourceItem with a non-null jyx() adds a second wrapper, using
        // AbsoluteUri for absolute URIs and AbsolutePath for others.
        IResourceItem se = (IResourceItem)mystack.FirstOrDefault(x => x is IResourceItem si && si.jyx() != null);
        if (se != null)
        {
            if (se.jyx().IsAbsoluteUri)
            {
                styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508123686), se.jyx().AbsoluteUri));
            }
            else
            {
                styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508123686), se.jyx().AbsolutePath));
            }

            styleBuffer.Z('>');
        }

        styleBuffer.Z(ResourceStringDecoder.GetString(508118455));

        string sizeFormat = ResourceStringDecoder.GetString(508118051);
        // Each bounds side is converted from points to pixels, truncated and increased by 1; for
        // example, a converted 14.13 becomes 15.
        int size = (int)UnitConverter.Z(bounds.U(), LengthUnit.Point, LengthUnit.Pixel) + 1;
        string sizeWidth = size.ToString();
        size = (int)UnitConverter.Z(bounds.b(), LengthUnit.Point, LengthUnit.Pixel) + 1;
        styleBuffer.Z(string.Format(sizeFormat, sizeWidth, size.ToString()));

        if ((int)options.hye() > (int)ImageStorageMode.Linked)
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508118019));
        }
        else
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508118043));
        }

        #region Attributes

        styleBuffer.Z(ResourceStringDecoder.GetString(508118270));
        styleBuffer.Z(ResourceStringDecoder.GetString(508118221));

        // The negated box origin shifts the path so its coordinates are local to the box
        // positioned above.
        styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508118194), _Format(new AffineMatrix2(-bounds.Z(), -bounds.C()))));

        styleBuffer.Z(ResourceStringDecoder.GetString(508118164));
        _Write(geometry);
        styleBuffer.Z('"');

        _Write(stroke);

        _Write(fill);

        #endregion

        styleBuffer.Z(ResourceStringDecoder.GetString(508118884));
        styleBuffer.Z(ResourceStringDecoder.GetString(508118894));
        styleBuffer.Z(ResourceStringDecoder.GetString(508118894));
        styleBuffer.Z(ResourceStringDecoder.GetString(508118905));

        // Wrappers close in reverse of their opening order: the resource link first, then the
        // BlockMarker, then the outer element.
        if (se != null)
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508123658));
        }

        if (gv != null)
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508123658));
        }

        styleBuffer.Z(ResourceStringDecoder.GetString(508123669));
    }

    /// <summary>
    /// Produces the same output as the point-list overload, but the path is written segment by
    /// segment through the adjusted matrix.
    /// </summary>
    void IAudioRenderer.WWFgZ(PathData geometry, Rule stroke, ContentBuilder fill, AffineMatrix2 t)
    {
        _FlushShape();

        if (stroke == null || stroke.Z().IsSupported())
        {
            if (fill == null || fill.IsSupported())
            {
                return;
            }
        }

        // t.u receives the reciprocals of geometry.Z()'s u() and Z(), with a nonpositive value
        // replaced by 1 to avoid dividing by zero. For example, u 2 and Z 0 give 0.5 and 1.
        t = t.jah();
        double m1 = geometry.Z().u() <= 0d ? 1d : geometry.Z().u();
        double m2 = geometry.Z().Z() <= 0d ? 1d : geometry.Z().Z();
        t.u(1d / m1, 1d / m2);
        double width = stroke != null && !stroke.Z().IsSupported() ? stroke.jxj() : 0;

        // Bounds use the same t as _Write(geometry, t) below, so the box and the path line up.
        Bounds bounds = BezierArc.Z(t.Z(BezierArc.Z(geometry)), width);

        styleBuffer.Z(ResourceStringDecoder.GetString(508124019));
        if ((int)options.hye() > (int)ImageStorageMode.Linked)
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508123970));
            styleBuffer.Z(ResourceStringDecoder.GetString(508123992));
        }
        else
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508123943));
        }

        styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508118492), FormatLength(bounds.Z()), FormatLength(bounds.C())));

        BlockMarker gv = mystack.FirstOrDefault(x => x is BlockMarker) as BlockMarker;
        if (gv != null)
        {
            if (gv.lfe())
            {
                styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508123724), gv.b));
            }
            else
            {
                styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508123686), gv.Z()));
                if (!string.IsNullOrWhiteSpace(gv.C()))
                {
                    styleBuffer.Z(ResourceStringDecoder.GetString(508123706) + gv.C() + ResourceStringDecoder.GetString(508212304));
                }

                styleBuffer.Z('>');
            }
        }

        IResourceItem se = (IResourceItem)mystack.FirstOrDefault(x => x is IResourceItem si && si.jyx() != null);
        if (se != null)
        {
            if (se.jyx().IsAbsoluteUri)
            {
                styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508123686), se.jyx().AbsoluteUri));
            }
            else
            {
                styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508123686), se.jyx().AbsolutePath));
            }

            styleBuffer.Z('>');
        }

        styleBuffer.Z(ResourceStringDecoder.GetString(508118455));

        string sizeFormat = ResourceStringDecoder.GetString(508118051);
        int size = (int)UnitConverter.Z(bounds.U(), LengthUnit.Point, LengthUnit.Pixel) + 1;
        string sizeWidth = size.ToString();
        size = (int)UnitConverter.Z(bounds.b(), LengthUnit.Point, LengthUnit.Pixel) + 1;
        styleBuffer.Z(string.Format(sizeFormat, sizeWidth, size.ToString()));

        if ((int)options.hye() > (int)ImageStorageMode.Linked)
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508118019));
        }
        else
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508118043));
        }

        #region Attributes

        styleBuffer.Z(ResourceStringDecoder.GetString(508118270));
        styleBuffer.Z(ResourceStringDecoder.GetString(508118221));

        styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508118194), _Format(new AffineMatrix2(-bounds.Z(), -bounds.C()))));

        styleBuffer.Z(ResourceStringDecoder.GetString(508118164));
        _Write(geometry, t);
        styleBuffer.Z('"');

        _Write(stroke);

        _Write(fill);

        #endregion

        styleBuffer.Z(ResourceStringDecoder.GetString(508118884));
        styleBuffer.Z(ResourceStringDecoder.GetString(508118894));
        styleBuffer.Z(ResourceStringDecoder.GetString(508118894));
        styleBuffer.Z(ResourceStringDecoder.GetString(508118905));

        if (se != null)
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508123658));
        }

        if (gv != null)
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508123658));
        }

        styleBuffer.Z(ResourceStringDecoder.GetString(508123669));
    }

    #endregion

    #region Images

    /// <summary>
    /// Writes an outer positioned element, any wrappers from the stack, then the inner image sized
    /// to bounds.
    /// </summary>
    void IAudioRenderer.WWFgZ(Image2 picture, Bounds bounds, AffineMatrix2 transform)
    {
        // Unknown formats return before _FlushShape, so an open text container stays open.
        if (picture.Z() == PrivovanSoft.Document.Drawing.PictureFormat.Unknown)
        {
            return;
        }

        if (picture.Z() == PrivovanSoft.Document.Drawing.PictureFormat.Svg)
        {
            picture = PictureConversion.ConvertFormat(picture, PrivovanSoft.Document.Drawing.PictureFormat.Png, 100);
        }

        _FlushShape();

        styleBuffer.Z(ResourceStringDecoder.GetString(508124019));

        if ((int)options.hye() > (int)ImageStorageMode.Linked)
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508123970));
            styleBuffer.Z(ResourceStringDecoder.GetString(508123992));
        }
        else
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508123943));
        }

        // Positioning and the linear part work as in _BeginPath, but the first and last templates
        // differ.
        styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508118854), FormatLength(transform.U()), FormatLength(transform.b())));

        if (transform[0] != 1d || transform[3] != 1d)
        {
            string shift = _Format(new AffineMatrix2(transform[0], transform[1], transform[2], transform[3], 0d, 0d));
            styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508118878), shift));
            styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508124104), shift));
            styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508124075), shift));
            styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508124045), shift));
            styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508118789), shift));
        }

        styleBuffer.Z(ResourceStringDecoder.GetString(508119010));

        BlockMarker gv = mystack.FirstOrDefault(x => x is BlockMarker) as BlockMarker;
        if (gv != null)
        {
            if (gv.lfe())
            {
                styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508123724), gv.b));
            }
            else
            {
                styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508123686), gv.Z()));
                if (!string.IsNullOrWhiteSpace(gv.C()))
                {
                    styleBuffer.Z(ResourceStringDecoder.GetString(508123706) + gv.C() + ResourceStringDecoder.GetString(508212304));
                }

                styleBuffer.Z('>');
            }
        }

        IResourceItem se = (IResourceItem)mystack.FirstOrDefault(x => x is IResourceItem si && si.jyx() != null);
        if (se != null)
        {
            if (se.jyx().IsAbsoluteUri)
            {
                styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508123686), se.jyx().AbsoluteUri));
            }
            else
            {
                styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508123686), se.jyx().AbsolutePath));
            }

            styleBuffer.Z('>');
        }

        styleBuffer.Z(ResourceStringDecoder.GetString(508119020));

        if ((int)options.hye() > (int)ImageStorageMode.Linked)
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508119036));
            styleBuffer.Z(ResourceStringDecoder.GetString(508123992));
        }
        else
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508123943));
        }

        styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508118994), FormatLength(bounds.U()), FormatLength(bounds.b())));

        // options.hyk() selects inline data through WriteImageData; otherwise SaveImage stores the
        // bytes and returns the source text written here.
        if (options.hyk())
        {
            WriteImageData(picture.hmt(), picture.Z());
        }
        else
        {
            string imgSource = SaveImage(picture.hmt(), null, picture.Z());
            styleBuffer.Z(imgSource);
        }

        styleBuffer.Z(ResourceStringDecoder.GetString(508118965));

        if (se != null)
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508123658));
        }

        if (gv != null)
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508123658));
        }

        styleBuffer.Z(ResourceStringDecoder.GetString(508123669));
    }

    #endregion

    /// <summary>
    /// The container is closed first, because its wrapper was chosen from the previous stack top.
    /// </summary>
    void IAudioRenderer.WWFgZ(ChildElement me)
    {
        _FlushShape();

        mystack.Push(me);
    }

    /// <summary>
    /// Calling Pop on an empty stack throws InvalidOperationException.
    /// </summary>
    void IAudioRenderer.WWFgZ(Bounds bounds, AffineMatrix2 t)
    {
        _FlushShape();
        mystack.Pop();
    }

    #region Not-So-Used

    /// <summary>
    /// These three callbacks are accepted and change neither output nor state.
    /// </summary>
    void IAudioRenderer.WWFgZ(Point2D[] ic, AffineMatrix2 t) { }

    void IAudioRenderer.WWFgZ(PathData geometry, AffineMatrix2 t) { }

    void IAudioRenderer.Flush2() { }

    #endregion

    #region Entry Points

    /// <summary>
    /// Runs once per page; writtenFonts, sbOffsetX and both buffers are left as they are.
    /// </summary>
    private void _Reset()
    {
        transform = null;
        textOptions = null;
        fontKey = null;
        styleKey = 0;
        textWidth = 0.0;
        baselineOffset = 0.0;
        groupOpen = false;
        pathOpen = false;
        pendingText.hpp();
        mystack.Clear();
    }

    private void _WriteFrameMarkup(TextBuffer textWriter)
    {
        textWriter.Z(ResourceStringDecoder.GetString(508118912));
        if (GetSettings().IsWrapEnabled())
        {
            textWriter.Z(ResourceStringDecoder.GetString(508118937));
        }

        textWriter.Z(string.Format(ResourceStringDecoder.GetString(508118648), FormatLength(GetSettings().GetScale()), FormatLength(GetSettings().GetScale())));
        textWriter.Z(ResourceStringDecoder.GetString(508118617));
    }

    /// <summary>
    /// Writes one page: an opening sized by sheet.lke() and sheet.u(), an optional page number,
    /// then all output the element produces through these callbacks.
    /// </summary>
    private void _WritePage(IFrameProvider sheet, Nullable<int> page)
    {
        DrawingElement element = sheet.Z();
        // FormatFlags has kerning on, and the style is null when the element's uQFgZ() result is
        // not a DocumentModel.
        FormatFlags flags = new FormatFlags();
        flags.Kerning(true);
        ParserState state = new ParserState();
        state.context = flags;
        state.style = ((BaseNode)element).uQFgZ() as DocumentModel;
        state.cursor = element;

        // Above Linked, the frame markup sits in the head written by _WriteHead; otherwise
        // _WriteFrameMarkup writes it inline into every page.
        if ((int)options.hye() > (int)ImageStorageMode.Linked)
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508118577));
            styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508118543), FormatLength(sheet.lke()), FormatLength(sheet.u())));
        }
        else
        {
            styleBuffer.Z(ResourceStringDecoder.GetString(508118774));
            _WriteFrameMarkup(styleBuffer);
            styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508118732), FormatLength(sheet.lke()), FormatLength(sheet.u())));
        }

        if (page != null)
        {
            // The zero-based index is written 1-based into two slots; for example, index 0 writes
            // 1 twice.
            styleBuffer.Z(string.Format(ResourceStringDecoder.GetString(508118700), page.Value + 1, page.Value + 1));
        }

        // The reset happens after the opening is written and before rendering, so no state from
        // the previous page carries over.
        _Reset();

        element.uQFgZ(this, state, new AffineMatrix2());

        _FlushShape();

        styleBuffer.Z(ResourceStringDecoder.GetString(508123669));
    }

    /// <summary>
    /// Fills bodyBuffer with the frame markup and fixed fragments; it is called only for modes
    /// above Linked.
    /// </summary>
    private void _WriteHead()
    {
        bodyBuffer.Z(ResourceStringDecoder.GetString(508118675));
        _WriteFrameMarkup(bodyBuffer);
        bodyBuffer.Z(ResourceStringDecoder.GetString(508123199));
        bodyBuffer.Z(ResourceStringDecoder.GetString(508117348));
        bodyBuffer.Z(ResourceStringDecoder.GetString(508117322));
        bodyBuffer.Z(ResourceStringDecoder.GetString(508117249));
        bodyBuffer.Z(ResourceStringDecoder.GetString(508117478));
    }

    /// <summary>
    /// Uses the encoding from options.hyb(). When hyl() is true, only the page markup in
    /// styleBuffer is written, with no surrounding document.
    /// </summary>
    private void _WriteOutput(Stream radS)
    {
        // The writer is flushed but not disposed, leaving the caller's stream open.
        StreamWriter sw = new StreamWriter(radS, options.hyb());

        if (options.hyl() == false)
        {
            WriteDocType(sw);
            sw.Write(ResourceStringDecoder.GetString(508117451));
            sw.Write(ResourceStringDecoder.GetString(508117464));
            WriteHtmlDocument(sw, GetDocumentTitle());
            sw.Write(ResourceStringDecoder.GetString(508117380));
        }

        sw.Write(styleBuffer.hpo(), 0, styleBuffer.Z());

        if (options.hyl() == false)
        {
            sw.Write(ResourceStringDecoder.GetString(508117395));
            sw.Write(ResourceStringDecoder.GetString(508117091));
        }

        sw.Flush();
    }

    #endregion

    #region Rendering

    /// <summary>
    /// Exports one frame with no page number, after setting options and document and resolving
    /// paths.
    /// </summary>
    public void ExportDocument(IFrameProvider sheet, Stream radS, ExportOptions2 M2)
    {
        options = (RenderSettings)M2;
        document = (DocumentModel)((BaseNode)sheet.Z()).uQFgZ();

        if (options.hye() == ImageStorageMode.Folder)
        {
            ResolveOutputPaths();
        }

        ResolveImagePaths();
        ResolveBasePaths();

        if ((int)options.hye() > (int)ImageStorageMode.Linked)
        {
            _WriteHead();
        }

        _WritePage(sheet, default(Nullable<int>));

        _WriteOutput(radS);
    }

    public void Write(DocumentModel root, Stream radS, ExportOptions2 M2)
    {
        options = (RenderSettings)M2;
        document = root;

        if (options.hye() == ImageStorageMode.Folder)
        {
            ResolveOutputPaths();
        }

        ResolveImagePaths();
        ResolveBasePaths();

        if ((int)options.hye() > (int)ImageStorageMode.Linked)
        {
            _WriteHead();
        }

        int pageNumber_l;
        int pageNumber_u;
        // With an empty GetColumnWidths() list, the range runs from GetOffset() to GetOffset() +
        // GetPageSize(), exclusive. Otherwise it runs from the minimum to the maximum listed
        // value, and only listed indexes render. For example, {2, 5} gives bounds 2 and 6 and
        // renders pages 2 and 5.
        if (GetSettings().GetColumnWidths().Length == 0)
        {
            pageNumber_l = GetSettings().GetOffset();
            pageNumber_u = GetSettings().GetOffset() + GetSettings().GetPageSize();
        }
        else
        {
            pageNumber_l = GetSettings().GetColumnWidths().Min();
            pageNumber_u = GetSettings().GetColumnWidths().Max() + 1;
        }

        PageLayout sd = new PageLayout(root, new FormatFlags(), pageNumber_u);
        // The loop ends at the number of lines PageLayout produced, which may come before
        // pageNumber_u.
        for (int radJ = pageNumber_l; radJ < sd.Lines().Count; ++radJ)
        {
            if (GetSettings().GetColumnWidths().Length == 0 || GetSettings().GetColumnWidths().Any(pageNumber => pageNumber == radJ))
            {
                _WritePage(sd.Lines()[radJ], radJ);
            }
        }

        _WriteOutput(radS);
    }

    #endregion
}
