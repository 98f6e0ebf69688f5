/*
 * Draws document content onto a SkiaSharp bitmap by acting as the IAudioRenderer callback target.
 * RenderDocument and RenderPage size a bitmap, store a canvas and a scale in fields, and pass this
 * renderer to the node or item, which calls back into the WWFgZ overloads to draw text, shapes,
 * paths and images. The clip overloads save the canvas state and Flush2 restores it, so every clip
 * call needs a matching Flush2. Fonts built for text are cached per font file for the renderer's
 * life and released in Dispose.
 */
using PrivovanSoft.Document.Drawing;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class SkiaRenderer : IAudioRenderer, IDisposable
{
    /// <summary>
    /// Cache of Skia fonts, each created at size 12 from its font file's stream; the entries are
    /// disposed in Dispose.
    /// </summary>
    private readonly Dictionary<FontFile2, SKFont> fonts;
    private bool disposed = false;
    /// <summary>
    /// Canvas created by the latest render call; the callbacks draw on it, and it is null before
    /// any render call.
    /// </summary>
    private SKCanvas canvas;
    /// <summary>
    /// Pixels per point, set by each render call and used by ApplyStroke to scale stroke widths.
    /// </summary>
    private double scale;

    public SkiaRenderer()
    {
        this.fonts = new Dictionary<FontFile2, SKFont>();
        this.canvas = null;
    }

    void IAudioRenderer.WWFgZ(int[] codes, Glyph[] glyphs, ShapeOptions options, FontSettings fontSettings, AffineMatrix2 transform, double offset, bool vertical)
    {
        AffineMatrix2 matrix = transform.jah();
        // Text is laid out with a fixed 12-point font and the matrix scales by the real size over
        // 12, so one cached SKFont serves every size of a font file.
        matrix.Z(offset, 0.0);
        matrix.u(fontSettings.U() / 12.0, fontSettings.b() / 12.0);
        this.canvas.SetMatrix(ij.Z(matrix));
        SKFont skfont;
        if (!this.fonts.TryGetValue(fontSettings.Z(), out skfont))
        {
            skfont = new SKFont(SKTypeface.FromStream(fontSettings.Z().RebuildFontStream()), 12f);
            this.fonts.Add(fontSettings.Z(), skfont);
        }
        // GlyphId encoding makes Skia read the ushort array as glyph indices rather than
        // characters.
        SKPaint skpaint = new SKPaint(skfont)
        {
            Color = ij.Z(options.D.Value, ArgbColor.gmz),
            TextEncoding = SKTextEncoding.GlyphId
        };
        ushort[] array = glyphs.Select(glyph => (ushort)glyph.Z()).ToArray();
        // Glyph offsets are divided by the same factor the matrix multiplies by, and y is negated;
        // e.g. size 24 gives a matrix scale of 2, so an offset of 10 becomes 5 and is drawn back
        // at 10.
        SKPoint[] positions = glyphs.Select(delegate(Glyph glyph)
        {
            return new SKPoint((float)(glyph.u() * 12.0 / fontSettings.U()), -(float)(glyph.C() * 12.0 / fontSettings.b()));
        }).ToArray();
        SKTextBlobBuilder skTextBlobBuilder = new SKTextBlobBuilder();
        skTextBlobBuilder.AddPositionedRun(new ReadOnlySpan<ushort>(array), skfont, new ReadOnlySpan<SKPoint>(positions));
        this.canvas.DrawText(skTextBlobBuilder.Build(), 0f, 0f, skpaint);
        // Resetting the matrix keeps the text transform from carrying over into later callbacks.
        this.canvas.ResetMatrix();
    }

    private void ApplyStroke(SKPaint paint, Rule rule)
    {
        // Width is in points and multiplied by scale, and each dash pattern is a multiple of the
        // scaled width; e.g. width 2 gives DashDot intervals 8, 6, 2, 6. Other dash types leave
        // PathEffect unset.
        paint.StrokeWidth = (float)(rule.jxj() * this.scale);
        switch (rule.jxg())
        {
            case DashType.Dot:
                paint.PathEffect = SKPathEffect.CreateDash(new float[] { paint.StrokeWidth, paint.StrokeWidth }, 0f);
                break;
            case DashType.DashDot:
                paint.PathEffect = SKPathEffect.CreateDash(new float[] { 4f * paint.StrokeWidth, 3f * paint.StrokeWidth, paint.StrokeWidth, 3f * paint.StrokeWidth }, 0f);
                break;
            case DashType.DashDotDot:
                paint.PathEffect = SKPathEffect.CreateDash(new float[] { 4f * paint.StrokeWidth, 3f * paint.StrokeWidth, paint.StrokeWidth, 3f * paint.StrokeWidth, paint.StrokeWidth, 3f * paint.StrokeWidth }, 0f);
                break;
            case DashType.Dash:
                paint.PathEffect = SKPathEffect.CreateDash(new float[] { 4f * paint.StrokeWidth, 4f * paint.StrokeWidth }, 0f);
                break;
            case DashType.LongDash:
                paint.PathEffect = SKPathEffect.CreateDash(new float[] { 4f * paint.StrokeWidth, paint.StrokeWidth }, 0f);
                break;
        }
        // The jxh value sets the stroke cap and the jxi value sets the join; unmatched values
        // leave the paint's current cap or join.
        switch (rule.jxh())
        {
            case LineJoinType.Flat:
                paint.StrokeCap = SKStrokeCap.Butt;
                break;
            case LineJoinType.Square:
                paint.StrokeCap = SKStrokeCap.Square;
                break;
            case LineJoinType.Round:
                paint.StrokeCap = SKStrokeCap.Round;
                break;
        }
        switch (rule.jxi())
        {
            case LineCapType.Round:
                paint.StrokeJoin = SKStrokeJoin.Round;
                break;
            case LineCapType.Bevel:
                paint.StrokeJoin = SKStrokeJoin.Bevel;
                break;
            case LineCapType.Miter:
                paint.StrokeJoin = SKStrokeJoin.Miter;
                break;
        }
    }

    void IAudioRenderer.WWFgZ(Point2D[] points, Rule rule, ContentBuilder fill, AffineMatrix2 transform)
    {
        // Points are mapped by the transform first; the fill is drawn as a closed path and the
        // stroke as an open one, fill before stroke so the outline lies on top.
        points = transform.Z(points);
        if (fill != null && !fill.IsSupported())
        {
            SKPaint skpaint = ij.Z(fill, ArgbColor.N);
            skpaint.IsAntialias = true;
            skpaint.Style = SKPaintStyle.Fill;
            this.canvas.DrawPath(ij.Z(points, true), skpaint);
        }
        // Stroking needs a non-null rule with positive width whose rule.Z() returns false from
        // IsSupported.
        if (rule != null && rule.jxj() > 0.0 && !rule.Z().IsSupported())
        {
            SKPaint skpaint2 = ij.Z(rule.Z(), ArgbColor.gmz);
            skpaint2.IsAntialias = true;
            this.ApplyStroke(skpaint2, rule);
            skpaint2.Style = SKPaintStyle.Stroke;
            this.canvas.DrawPath(ij.Z(points, false), skpaint2);
        }
    }

    void IAudioRenderer.WWFgZ(PathData path, Rule rule, ContentBuilder fill, AffineMatrix2 transform)
    {
        transform = transform.jah();
        // The path is scaled by the inverse of its Z() extents, with zero or negative extents
        // taken as 1 to avoid dividing by zero; e.g. an extent of 200 gives a factor of 0.005.
        transform.u(1.0 / ((path.Z().u() <= 0.0) ? 1.0 : path.Z().u()), 1.0 / ((path.Z().Z() <= 0.0) ? 1.0 : path.Z().Z()));
        SKPath skpath = ij.Z(path);
        skpath.Transform(ij.Z(transform));
        if (fill != null && !fill.IsSupported())
        {
            SKPaint skpaint = ij.Z(fill, ArgbColor.N);
            skpaint.IsAntialias = true;
            skpaint.Style = SKPaintStyle.Fill;
            this.canvas.DrawPath(skpath, skpaint);
        }
        if (rule != null && rule.jxj() > 0.0 && !rule.Z().IsSupported())
        {
            SKPaint skpaint2 = ij.Z(rule.Z(), ArgbColor.gmz);
            skpaint2.IsAntialias = true;
            this.ApplyStroke(skpaint2, rule);
            skpaint2.Style = SKPaintStyle.Stroke;
            this.canvas.DrawPath(skpath, skpaint2);
        }
    }

    void IAudioRenderer.WWFgZ(Image2 image, Bounds bounds, AffineMatrix2 transform)
    {
        // Unknown formats are skipped; TIFF and SVG are converted to PNG first, and a bitmap that
        // fails to decode draws nothing.
        if (image.Z() == PictureFormat.Unknown)
        {
            return;
        }
        if (image.Z() == PictureFormat.Tiff)
        {
            image = PictureConversion.ConvertFormat(image, PictureFormat.Png, 100);
        }
        if (image.Z() == PictureFormat.Svg)
        {
            image = PictureConversion.ConvertFormat(image, PictureFormat.Png, 100);
        }
        using (SKBitmap skbitmap = SKBitmap.Decode(image.hmt()))
        {
            if (skbitmap != null)
            {
                this.canvas.SetMatrix(ij.Z(transform));
                this.canvas.DrawBitmap(skbitmap, ij.Z(bounds), null);
                this.canvas.ResetMatrix();
            }
        }
    }

    /// <summary>
    /// Element and bounds callbacks draw nothing in this renderer.
    /// </summary>
    void IAudioRenderer.WWFgZ(ChildElement element) { }

    void IAudioRenderer.WWFgZ(Bounds bounds, AffineMatrix2 transform) { }

    void IAudioRenderer.WWFgZ(Point2D[] points, AffineMatrix2 transform)
    {
        points = transform.Z(points);
        // Save pushes the canvas state so Flush2's Restore removes this clip; each clip intersects
        // any active one and is not antialiased.
        this.canvas.Save();
        this.canvas.ClipPath(ij.Z(points, true), SKClipOperation.Intersect, false);
    }

    void IAudioRenderer.WWFgZ(PathData path, AffineMatrix2 transform)
    {
        transform = transform.jah();
        transform.u(1.0 / ((path.Z().u() <= 0.0) ? 1.0 : path.Z().u()), 1.0 / ((path.Z().Z() <= 0.0) ? 1.0 : path.Z().Z()));
        SKPath skpath = ij.Z(path);
        skpath.Transform(ij.Z(transform));
        this.canvas.Save();
        canvas.ClipPath(skpath, SKClipOperation.Intersect, false);
    }

    void IAudioRenderer.Flush2()
    {
        // Pops the state saved by the most recent clip callback.
        this.canvas.Restore();
    }

    /// <summary>
    /// Renders image of the drawing according to specified parameters.
    /// </summary>
    /// <param name="node">Node whose drawing is rendered.</param>
    /// <param name="options">Horizontal and vertical resolution of the result image.</param>
    /// <param name="background">Background color.</param>
    public SKBitmap RenderDocument(BaseNode node, ImageOptions options, ArgbColor background)
    {
        // The first DrawingElement child supplies the style and cursor; without one both stay
        // null.
        DrawingElement shape = node.Z(true).FirstOrDefault(child => child is DrawingElement) as DrawingElement;
        FormatFlags flags = new FormatFlags();
        flags.Kerning = true;
        ParserState state = new ParserState()
        {
            context = flags,
            style = shape?.uQFgZ() as DocumentModel,
            cursor = shape
        };
        // Page size in points is converted to pixels at the requested DPI; e.g. 612 points at 96
        // DPI gives 816 pixels.
        int width = (int)(node.Z().U() / 72.0 * options.kbp());
        int height = (int)(node.Z().b() / 72.0 * options.kbq());
        AffineMatrix2 matrix = new AffineMatrix2();
        double scaleX = options.kbp() / 72.0;
        double scaleY = options.kbq() / 72.0;
        matrix.u(scaleX, scaleY);
        // Stroke widths use the smaller axis scale when the two resolutions differ.
        this.scale = Math.Min(scaleX, scaleY);
        SKBitmap skbitmap = new SKBitmap(width, height, SKColorType.Rgba8888, SKAlphaType.Premul);
        using (SKCanvas skcanvas = this.canvas = new SKCanvas(skbitmap))
        {
            // A background for which kub returns true clears to transparent.
            this.canvas.Clear(background.kub() ? SKColor.Empty : ij.Z(background, ArgbColor.N));
            node.uQFgZ(this, state, matrix);
            // When FormatDetector.Z returns non-zero, a decoded text is drawn in red at (5, 14),
            // scaled by the horizontal factor on both axes, over the rendered content.
            if (FormatDetector.Z(DocumentModel.currentName) != 0)
            {
                this.canvas.SetMatrix(SKMatrix.CreateScale((float)scaleX, (float)scaleX));
                using (SKPaint skpaint = new SKPaint
                {
                    Color = SKColors.Red,
                    IsAntialias = true,
                    TextSize = 12f
                })
                {
                    string text = ResourceStringDecoder.GetString(508133218);
                    var bounds = new SKRect();
                    skpaint.MeasureText(text, ref bounds);
                    var point = new SKPoint(5f, 14f);
                    canvas.DrawText(text, point, skpaint);
                }
            }
        }
        return skbitmap;
    }

    /// <summary>
    /// Renders image of the drawing according to specified parameters.
    /// </summary>
    /// <param name="item">Drawing instance to be rendered.</param>
    /// <param name="resolution">Resolution of the result image in dots per inch.</param>
    /// <param name="background">Background color.</param>
    public SKBitmap RenderPage(IResourceItem item, int resolution, ArgbColor background)
    {
        var visitor = new nQ();
        FormatFlags flags = new FormatFlags();
        flags.Kerning = false;
        ParserState state = new ParserState()
        {
            context = flags,
            style = ((ChildElement)item).Z()
        };
        // A first pass with the nQ visitor collects the item's bounds, which set the bitmap size
        // and origin.
        visitor.Z(item, state, new AffineMatrix2());
        Bounds bounds = visitor.kgi();
        // Negative width or height is replaced by a 1 by 1 area at the same origin.
        if (bounds.U() < 0.0 || bounds.b() < 0.0)
        {
            bounds = new Bounds(bounds.Z(), bounds.C(), 1.0, 1.0);
        }
        // E.g. 300 DPI gives a scale of about 4.17, and 144 points of width give 601 pixels; the
        // extra pixel covers the truncated fractional edge.
        this.scale = (double)resolution / 72.0;
        int skbitmapWidth = (int)(bounds.U() * this.scale) + 1;
        int skbitmapHeigth = (int)(bounds.b() * this.scale) + 1;
        SKBitmap skbitmap = new SKBitmap(skbitmapWidth, skbitmapHeigth, SKColorType.Rgba8888, SKAlphaType.Premul);
        using (SKCanvas skcanvas = this.canvas = new SKCanvas(skbitmap))
        {
            this.canvas.Clear(background.kub() ? SKColor.Empty : ij.Z(background, ArgbColor.N));
            // The matrix scales by the DPI factor and offsets by minus the bounds origin.
            AffineMatrix2 matrix = new AffineMatrix2(this.scale, 0.0, 0.0, this.scale, -bounds.Z(), -bounds.C());
            item.ikFgZ(this, state, item.jza().ihb(), matrix);
        }
        return skbitmap;
    }

    /// <summary>
    /// Frees unmanaged resources.
    /// </summary>
    public void Dispose()
    {
        // The flag makes a second call a no-op; only cached fonts are released here, since each
        // canvas is disposed at the end of its render call.
        if (this.disposed)
        {
            return;
        }

        foreach (SKFont sKFont in this.fonts.Values)
        {
            sKFont.Dispose();
        }

        this.disposed = true;
        GC.SuppressFinalize(this);
    }
}
