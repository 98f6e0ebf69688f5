/*
 * Keeps an ordered list of PathData figures and an optional extent, and paints the figures in
 * Build. Figures enter through AddFigure or the CreateFigure overloads, which construct and append
 * in one step, and are read back in insertion order by index, count or enumeration. Build walks
 * the figures: in clip-only mode it only clips, when both the transform tree and paint source of
 * page report support it paints a unit square, and otherwise it adapts the paint to the figure's
 * style and draws the path, adding arrowheads and trimming the stroked line for them.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;

internal sealed class ColorSpaceWriter : IColorSpaceHandler, IEnumerable<PathData>
{
    /// <summary>
    /// The indexer and both enumerators read this list directly, so a bad index raises the List's
    /// ArgumentOutOfRangeException.
    /// </summary>
    private List<PathData> figures;

    /// <summary>
    /// Page() returns this value and SetExtent replaces it; nothing else in this class reads it.
    /// </summary>
    private Bounds? extent;

    internal ColorSpaceWriter(IColorSpace space)
        : base(space)
    {
        figures = new List<PathData>();
    }

    internal ColorSpaceWriter(IColorSpace space, Dictionary<string, double> delimiters)
        : base(space, delimiters)
    {
        figures = new List<PathData>();
    }

    public Bounds? Page()
    {
        return extent;
    }

    public void SetExtent(Bounds? value)
    {
        extent = value;
    }

    public int GetFigureCount()
    {
        return figures.Count;
    }

    public PathData this[int index]
    {
        get
        {
            return figures[index];
        }
    }

    internal void AddFigure(PathData figure)
    {
        figures.Add(figure);
    }

    public PathData CreateFigure(ColorRange bounds)
    {
        var figure = new PathData(bounds);
        figures.Add(figure);

        return figure;
    }

    public PathData CreateFigure(ColorRange bounds, Point2D[] points)
    {
        var figure = new PathData(bounds, points, false);
        figures.Add(figure);

        return figure;
    }

    public PathData CreateFigure(ColorRange bounds, Point2D[] points, bool flag)
    {
        var figure = new PathData(bounds, points, flag);
        figures.Add(figure);

        return figure;
    }

    public IEnumerator<PathData> GetEnumerator()
    {
        return figures.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return figures.GetEnumerator();
    }

    internal override void Build(IAudioRenderer renderer, AffineMatrix2 matrix, bool clipOnly)
    {
        foreach (var figure in figures)
        {
            if (clipOnly)
            {
                renderer.Clip(figure, matrix);
            }
            else if (page.Transform().Tree().IsSupported() && page.GetPaintSource().IsSupported())
            {
                // The corners span the unit square, so placement comes entirely from matrix and
                // the figure's own geometry is not used on this branch.
                var corners = new Point2D[4] {
                    new Point2D(0.0, 0.0),
                    new Point2D(0.0, 1.0),
                    new Point2D(1.0, 1.0),
                    new Point2D(1.0, 0.0)
                };

                renderer.DrawPolygon(corners, page.Transform(), page.GetPaintSource(), matrix);
            }
            else
            {
                ContentBuilder? paint = page.GetPaintSource();
                // A figure with style None keeps its outline but is drawn with a null paint.
                if (figure.Style() == LineStyle.None)
                {
                    paint = null;
                }
                else if (paint is TransparentFill transparent)
                {
                    // A transparent fill is drawn as its image, clipped to the figure and
                    // stretched over unit bounds, followed by Flush2; the path itself is then
                    // drawn with no paint.
                    renderer.Clip(figure, matrix);
                    renderer.DrawImage(transparent.GetImage(), new Bounds(0, 0, 1, 1), matrix);
                    renderer.Flush2();

                    paint = null;
                }
                else if (paint is SolidFillStyle solid && figure.Style() != LineStyle.Normal)
                {
                    // Any style other than Normal swaps in a new SolidFillStyle whose colour is
                    // the original with saturation scaled by 0.5, 0.75, 1.5 or 1.25; a style not
                    // listed keeps the new fill's initial colour.
                    var color = solid.GetColor();
                    var shaded = new SolidFillStyle(page);
                    paint = shaded;

                    switch (figure.Style())
                    {
                        case LineStyle.Darken:
                            shaded.SetColor(ColorBlender.ScaleSaturation(color, 0.5));
                            break;

                        case LineStyle.DarkenLess:
                            shaded.SetColor(ColorBlender.ScaleSaturation(color, 0.75));
                            break;

                        case LineStyle.Lighten:
                            shaded.SetColor(ColorBlender.ScaleSaturation(color, 1.5));
                            break;

                        case LineStyle.LightenLess:
                            shaded.SetColor(ColorBlender.ScaleSaturation(color, 1.25));
                            break;
                    }
                }

                // Arrowheads are handled only for stroked figures whose transform has a
                // non-default Source (start arrow) or Target (end arrow).
                if (figure.IsStroked() && (page.Transform().Source() != default || page.Transform().Target() != default))
                {
                    // Dividing by the figure's size brings its coordinates into unit space, and a
                    // zero or negative width or height counts as 1 to avoid dividing by zero; a
                    // 200 by 50 figure scales by 0.005 and 0.02.
                    var scaleX = 1.0
                        / (figure.Size().Width() <= 0.0 ? 1.0 : figure.Size().Width());
                    var scaleY = 1.0
                        / (figure.Size().Height() <= 0.0 ? 1.0 : figure.Size().Height());
                    matrix.Scale(scaleX, scaleY);
                    // Points are flattened and transformed here, so arrow placement and trimming
                    // work on final coordinates, and the result is drawn with a new AffineMatrix2
                    // instead of matrix.
                    var points = matrix.Transform(BezierArc.Flatten(figure));
                    matrix.Scale(1.0 / scaleX, 1.0 / scaleY);
                    if (points.Length == 0)
                    {
                        continue;
                    }

                    // A trim stays 0 unless CreateArrow returns an arrow, so the line is only
                    // shortened by lengths of arrows actually drawn.
                    var startTrim = 0.0;
                    var endTrim = 0.0;
                    if (page.Transform().Source() != default)
                    {
                        var startArrow = BezierArc.CreateArrow(true, page.Transform(), out var startLength);
                        if (startArrow != null)
                        {
                            startTrim = startLength;
                            var startMatrix = BezierArc.StartArrowMatrix(points, startTrim);
                            startMatrix.Scale(startArrow.Size().Width(), startArrow.Size().Height());
                            renderer.DrawPath(startArrow, null, page.Transform().Tree(), startMatrix);
                        }
                    }

                    if (page.Transform().Target() != default)
                    {
                        var endArrow = BezierArc.CreateArrow(false, page.Transform(), out var endLength);
                        if (endArrow != null)
                        {
                            endTrim = endLength;
                            var endMatrix = BezierArc.EndArrowMatrix(points, endTrim);
                            endMatrix.Scale(endArrow.Size().Width(), endArrow.Size().Height());
                            renderer.DrawPath(endArrow, null, page.Transform().Tree(), endMatrix);
                        }
                    }

                    // Arrow matrices were computed from the untrimmed points; only now is the line
                    // cut back by each arrow's length.
                    if (startTrim != 0.0)
                    {
                        points = BezierArc.TrimStart(points, startTrim);
                    }

                    if (endTrim != 0.0)
                    {
                        points = BezierArc.TrimEnd(points, endTrim);
                    }

                    // Trimming can consume a short line entirely, and the figure is then skipped.
                    if (points.Length == 0)
                    {
                        continue;
                    }

                    // A trailing EmptyPk segment in the figure becomes the flag of the rebuilt
                    // path, which keeps the stroke flag and style but uses a fixed ColorRange(1,
                    // 1).
                    var lastIsEmpty = figure.LastOrDefault<PathSegment>() is EmptyPk;
                    var trimmed = new PathData(new ColorRange(1, 1), points, lastIsEmpty);
                    trimmed.SetStroked(true);
                    trimmed.SetStyle(figure.Style());

                    renderer.DrawPath(trimmed, page.Transform(), paint, new AffineMatrix2());

                    continue;
                }

                // Without arrows the figure is drawn unchanged, and the transform is passed only
                // when the figure is stroked.
                renderer.DrawPath(figure, figure.IsStroked() ? page.Transform() : null, paint, matrix);
            }
        }
    }
}
