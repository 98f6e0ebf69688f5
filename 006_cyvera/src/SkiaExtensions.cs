/*
 * Converts drawing-model values into SkiaSharp objects: affine matrices, bounds, path data, point
 * lists, colours, fills and picture formats. ToSkiaPath replays segments in order and tracks the
 * current point, which arc segments need in order to attach to the path.
 */
using PrivovanSoft.Document.Drawing;

internal static class SkiaExtensions
{
    public static SkiaSharp.SKMatrix ToSkiaMatrix(this AffineMatrix2 matrix)
    {
        // The six entries are read as a, b, c, d, e, f, with x' = a·x + c·y + e and y' = b·x + d·y
        // + f. They are reordered into SKMatrix's row order, and the perspective row is fixed at
        // 0, 0, 1.
        return new SkiaSharp.SKMatrix((float) matrix[0], (float) matrix[2], (float) matrix[4], (float) matrix[1], (float) matrix[3],
            (float) matrix[5], 0, 0, 1);
    }
    
    public static SkiaSharp.SKRect ToSkiaRect(this Bounds bounds)
    {
        // SKRect takes left, top, right and bottom, so edges are passed rather than width and
        // height.
        return new SkiaSharp.SKRect((float) bounds.X(), (float) bounds.Y(), (float) bounds.Right(), (float) bounds.Bottom());
    }
    
    public static SkiaSharp.SKPath ToSkiaPath(this PathData path)
    {
        SkiaSharp.SKPath skPath = new SkiaSharp.SKPath();
        Point2D current = new Point2D(0.0, 0.0);
        // Segment types not listed in the switch are skipped without adding anything.
        foreach (PathSegment segment in path)
        {
            switch (segment.SegmentType())
            {
                case PathSegmentType.MoveTo:
                    current = ((MoveToSegment) segment).Target();
                    skPath.MoveTo((float) current.X(), (float) current.Y());
                    break;

                case PathSegmentType.LineTo:
                {
                    Point2D lineEnd = ((LineToSegment) segment).Target();
                    skPath.LineTo((float) lineEnd.X(), (float) lineEnd.Y());
                    current = lineEnd;
                    break;
                }
                case PathSegmentType.Close:
                    skPath.Close();
                    break;

                case PathSegmentType.Arc:
                {
                    EllipseSegment arc = (EllipseSegment) segment;
                    // The arc's bezier points come in the ellipse's own coordinates, then are
                    // translated so the first point lands on the current point. After the first
                    // point they form triples (two controls and an end), hence the step of 3:
                    // seven points give two cubics. An empty result adds nothing and leaves the
                    // current point unchanged.
                    Point2D[] points = BezierArc.ToBezierPoints(arc.Bottom(), arc.Left(), arc.Top(), arc.Right());
                    if (points.Length == 0)
                    {
                        break;
                    }
                    AffineMatrix2 shift = new AffineMatrix2();
                    shift.Translate(-points[0].X() + current.X(), -points[0].Y() + current.Y());
                    points = shift.Transform(points);
                    int index = 1;
                    for (; index < points.Length; index = index + 3)
                    {
                        skPath.CubicTo((float) points[index].X(), (float) points[index].Y(), (float) points[index + 1].X(),
                            (float) points[index + 1].Y(), (float) points[index + 2].X(), (float) points[index + 2].Y());
                        current = points[index + 2];
                    }
                    break;
                }
                case PathSegmentType.CurveTo:
                    Point2D control1 = ((CubicSegment) segment).Control1();
                    Point2D control2 = ((CubicSegment) segment).Control2();
                    Point2D curveEnd = ((CubicSegment) segment).EndPoint();
                    skPath.CubicTo((float) control1.X(), (float) control1.Y(), (float) control2.X(), (float) control2.Y(), (float) curveEnd.X(),
                        (float) curveEnd.Y());
                    current = curveEnd;
                    break;

                case PathSegmentType.Quadratic:
                    Point2D quadControl = ((Pair2) segment).Left();
                    Point2D quadEnd = ((Pair2) segment).Right();
                    skPath.QuadTo((float) quadControl.X(), (float) quadControl.Y(), (float) quadEnd.X(), (float) quadEnd.Y());
                    current = quadEnd;
                    break;
            }
        }
        return skPath;
    }
    
    public static SkiaSharp.SKPath ToSkiaPolyPath(this Point2D[] points, bool closed)
    {
        SkiaSharp.SKPath path = new SkiaSharp.SKPath();
        // An empty array gives an empty path, and a single point gives only a MoveTo.
        if (points.Length == 0)
        {
            return path;
        }
        path.MoveTo((float) points[0].X(), (float) points[0].Y());
        for (int i = 1; i < points.Length; i++)
        {
            path.LineTo((float) points[i].X(), (float) points[i].Y());
        }
        if (closed)
        {
            path.Close();
        }
        return path;
    }
    
    public static SkiaSharp.SKColor ToSkiaColor(this ArgbColor color, ArgbColor fallback)
    {
        // Empty or transparent colours are replaced by the fallback, so a fully transparent fill
        // is painted in the fallback colour.
        color = color.IsEmpty() || color.IsTransparent() ? fallback : color;
        return new SkiaSharp.SKColor(color.Red(), color.Green(), color.Blue(), color.Alpha());
    }
    
    public static SkiaSharp.SKPaint ToSkiaPaint(this ContentBuilder fill, ArgbColor fallback)
    {
        SkiaSharp.SKPaint paint = new SkiaSharp.SKPaint();
        if (fill is SolidFillStyle)
        {
            paint.Color = ((SolidFillStyle) fill).Color().ToSkiaColor(fallback);
            return paint;
        }
        // Image fills are used only when the picture has a non-default format. TIFF is converted
        // to PNG at quality 100 before decoding. An empty stream falls through to the transparent
        // result below.
        if (fill is TransparentFill && (((TransparentFill) fill).Image().Format() != default(PictureFormat)))
        {
            Image2 image = ((TransparentFill) fill).Image();
            if (image.Format() == PictureFormat.Tiff)
            {
                image = PictureConversion.ConvertFormat(image, PictureFormat.Png, 100);
            }
            using (System.IO.MemoryStream fs = image.GetImageStream())
            {
                if (fs.Length != 0)
                {
                    paint.Shader = SkiaSharp.SKShader.CreateBitmap(SkiaSharp.SKBitmap.Decode(fs));
                    return paint;
                }
            }
        }
        // Any other fill type, or an image fill without data, yields a paint with SKColor.Empty,
        // which is fully transparent.
        paint.Color = SkiaSharp.SKColor.Empty;
        return paint;
    }
    
    /// <summary>
    /// Only PNG, JPEG, BMP and GIF map to an encoder format; every other format returns null, which
    /// callers must handle.
    /// </summary>
    public static SkiaSharp.SKEncodedImageFormat? ToEncodedImageFormat(this PictureFormat format)
    {
        switch (format)
        {
            case PictureFormat.Png:
                return SkiaSharp.SKEncodedImageFormat.Png;

            case PictureFormat.Jpeg:
                return SkiaSharp.SKEncodedImageFormat.Jpeg;

            case PictureFormat.Bmp:
                return SkiaSharp.SKEncodedImageFormat.Bmp;

            case PictureFormat.Gif:
                return SkiaSharp.SKEncodedImageFormat.Gif;
        }
        return null;
    }
}
