/*
 * Holds a path as an array of points together with its stroke settings. The constructor is
 * private, so shapes are made only by CreateLine, CreateFromQuad and CreateStroked. Each factory
 * sets the points, builds a SegmentBounds for each step when the path is axis-aligned, and then
 * runs ComputeBounds. IntersectsWith first requires the base-class check to pass. It then compares
 * segments using a tolerance when both shapes have them, and otherwise runs an exact orientation
 * test on every pair of point-to-point segments. CreateStroked drops redundant collinear points
 * and turns thin axis-aligned rectangles into a single thick line.
 */
using System;
using System.Collections.Generic;

internal sealed class PolylineShape : ILayoutItem
{
    #region Constructors (1)
    /// <summary>
    /// Defaults are stroke width 1, butt line end, miter join, dash offset 0, closed, not flipped,
    /// and no transform. base.Z is given UInt32.MinValue, which is 0. Points and segments stay null
    /// until a factory sets them.
    /// </summary>
    private PolylineShape()
        : base()
    {
        this.SetFill(ProjectionInfo.eoi);
        this.SetLineCap(ColorEntry.exi);
        this.SetStrokeWidth(1);
        this.SetLineEnd(LineCap.Butt);
        this.SetLineJoin(LineJoin.Miter);
        this.SetDashOffset(0);
        base.Z(UInt32.MinValue);
        this.SetClosed(true);
        this.SetFlipped(false);
        this.SetTransform((LayoutTarget)null!);
    }
    #endregion Constructors

    #region Properties (13)

    public Mode[] GetPoints()
    {
        return this.points;
    }
    /// <summary>
    /// Setting the points does not rebuild the segments or bounds, which still describe the old
    /// points. Only the factories rebuild them.
    /// </summary>
    public void SetPoints(Mode[] points)
    {
        this.points = points;
    }

    public bool IsClosed()
    {
        return this.closed;
    }
    public void SetClosed(bool closed)
    {
        this.closed = closed;
    }

    public ColorEntry GetLineCap()
    {
        return this.lineCap;
    }
    public void SetLineCap(ColorEntry lineCap)
    {
        this.lineCap = lineCap;
    }

    public double GetStrokeWidth()
    {
        return this.strokeWidth;
    }
    public void SetStrokeWidth(double strokeWidth)
    {
        this.strokeWidth = strokeWidth;
    }

    public double GetRotation()
    {
        return this.rotation;
    }
    public void SetRotation(double rotation)
    {
        this.rotation = rotation;
    }

    public LineCap GetLineEnd()
    {
        return this.lineEnd;
    }
    public void SetLineEnd(LineCap lineEnd)
    {
        this.lineEnd = lineEnd;
    }

    public LineJoin GetLineJoin()
    {
        return this.lineJoin;
    }
    public void SetLineJoin(LineJoin lineJoin)
    {
        this.lineJoin = lineJoin;
    }

    public ProjectionInfo GetFill()
    {
        return this.fill;
    }
    public void SetFill(ProjectionInfo fill)
    {
        this.fill = fill;
    }

    public double GetDashOffset()
    {
        return this.dashOffset;
    }
    public void SetDashOffset(double dashOffset)
    {
        this.dashOffset = dashOffset;
    }

    /// <summary>
    /// This is null unless BuildSegments ran. CreateStroked skips BuildSegments for paths that are
    /// not axis-aligned.
    /// </summary>
    public List<SegmentBounds> GetSegments()
    {
        return this.segments;
    }
    private void SetSegments(List<SegmentBounds> segments)
    {
        this.segments = segments;
    }
    public bool IsFlipped()
    {
        return this.flipped;
    }
    public void SetFlipped(bool flipped)
    {
        this.flipped = flipped;
    }
    public LayoutTarget GetTransform()
    {
        return this.transform;
    }
    public void SetTransform(LayoutTarget transform)
    {
        this.transform = transform;
    }
    public bool HasSegments()
    {
        return (GetSegments() != null);
    }

    #endregion Properties

    #region Methods (12)
    public bool IsHorizontal()
    {
        // Only a two-point shape whose t() is 0 reaches GetFill().jmz(); any other point count
        // returns false.
        if (this.GetPoints().Length == 2 && this.t() == 0.0)
        {
            return GetFill().jmz();
        }
        return false;
    }
    public bool IsVertical()
    {
        if (this.GetPoints().Length == 2 && this.M() == 0.0)
        {
            return GetFill().jmz();
        }
        return false;
    }
    public bool IsRectangle()
    {
        // The shape must have built segments and five points, with the last point equal to the
        // first by Mode's == operator. CreateFromQuad produces exactly this form.
        return (HasSegments() && this.GetPoints().Length == 5 && this.GetPoints()[0] == this.GetPoints()[4]);
    }

    public int GetSegmentCount()
    {
        // For example, a quad outline has 5 points and therefore 4 segments.
        return (this.GetPoints().Length - 1);
    }
    private void BuildSegments()
    {
        this.SetSegments(new List<SegmentBounds>());
        // There is one SegmentBounds for each pair of consecutive points. A closing segment exists
        // only when the last point repeats the first.
        for (int i = 0; i < GetPoints().Length - 1; i++)
        {
            GetSegments().Add(new SegmentBounds(this, GetPoints()[i], GetPoints()[i + 1]));
        }
    }
    /// <summary>
    /// Orientation test using cross products over the Z() and u() coordinates. For example, take
    /// (0,0)-(2,0) against (1,-1)-(1,1). side1 is -2 and side2 is 2, and side3 is 2 and side4 is
    /// -2. Neither product is positive, so the result is true.
    /// </summary>
    private static bool SegmentsIntersect(Mode firstStart, Mode firstEnd, Mode secondStart, Mode secondEnd)
    {
        double side1 = (firstEnd.Z() - firstStart.Z()) * (secondStart.u() - firstStart.u()) - (secondStart.Z() - firstStart.Z()) * (firstEnd.u() - firstStart.u());
        double side2 = (firstEnd.Z() - firstStart.Z()) * (secondEnd.u() - firstStart.u()) - (secondEnd.Z() - firstStart.Z()) * (firstEnd.u() - firstStart.u());
        // A positive product means both points of the second segment lie strictly on the same side
        // of the first, so the segments cannot meet. A product of zero counts as meeting, so
        // segments that only touch at an endpoint return true.
        if (side1 * side2 > 0)
        {
            return false;
        }
        double side3 = (secondEnd.Z() - secondStart.Z()) * (firstStart.u() - secondStart.u()) - (firstStart.Z() - secondStart.Z()) * (secondEnd.u() - secondStart.u());
        double side4 = (secondEnd.Z() - secondStart.Z()) * (firstEnd.u() - secondStart.u()) - (firstEnd.Z() - secondStart.Z()) * (secondEnd.u() - secondStart.u());
        if (side3 * side4 > 0)
        {
            return false;
        }
        if (side1 == 0 && side2 == 0)
        {
            return System.Math.Max(System.Math.Min(firstStart.Z(), firstEnd.Z()), System.Math.Min(secondStart.Z(), secondEnd.Z())) <= System.Math.Min(System.Math.Max(firstStart.Z(), firstEnd.Z()), System.Math.Max(secondStart.Z(), secondEnd.Z()))
                && System.Math.Max(System.Math.Min(firstStart.u(), firstEnd.u()), System.Math.Min(secondStart.u(), secondEnd.u())) <= System.Math.Min(System.Math.Max(firstStart.u(), firstEnd.u()), System.Math.Max(secondStart.u(), secondEnd.u()));
        }
        return true;
    }
    public bool IntersectsWith(PolylineShape other, double tolerance)
    {
        // The base-class test base.Z(other.isy(), tolerance) must pass first. When it fails, no
        // segments are examined.
        if (!base.Z(other.isy(), tolerance))
        {
            return false;
        }
        if (other.HasSegments() && this.HasSegments())
        {
            foreach (SegmentBounds segment in GetSegments())
            {
                double low = segment.Min() - tolerance;
                double high = segment.Max() + tolerance;
                foreach (SegmentBounds otherSegment in other.GetSegments())
                {
                    // For segments of different Kind, each FixedCoord must fall strictly inside
                    // the other's Min..Max range widened by tolerance. For example, with tolerance
                    // 0.5, a segment with Min 0, Max 10 and FixedCoord 5 against one with
                    // FixedCoord 10.4, Min 4 and Max 6 gives true. 10.4 lies in (-0.5, 10.5) and 5
                    // lies in (3.5, 6.5).
                    if (segment.Kind() != otherSegment.Kind())
                    {
                        if (otherSegment.FixedCoord() > low && otherSegment.FixedCoord() < high && segment.FixedCoord() > otherSegment.Min() - tolerance && segment.FixedCoord() < otherSegment.Max() + tolerance)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // For segments of the same Kind, the fixed coordinates must differ by less
                        // than tolerance. This segment's widened span must also overlap the
                        // other's unwidened span.
                        if (System.Math.Abs(segment.FixedCoord() - otherSegment.FixedCoord()) < tolerance && high > otherSegment.Min() && low < otherSegment.Max())
                        {
                            return true;
                        }
                    }
                }
            }
        }
        else
        {
            // When either shape lacks segments, every segment of this shape is tested against
            // every segment of the other with no tolerance. The cost grows with the product of the
            // two point counts.
            for (int j = 0; j < this.GetPoints()!.Length - 1; j++)
            {
                for (int k = 0; k < other.GetPoints()!.Length - 1; k++)
                {
                    if (PolylineShape.SegmentsIntersect(this.GetPoints()![j], this.GetPoints()![j + 1], other.GetPoints()![k], other.GetPoints()![k + 1]))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    public bool IntersectsAny(List<ILayoutItem> items, double tolerance)
    {
        // The typed foreach casts each item, so any ILayoutItem that is not a PolylineShape throws
        // InvalidCastException. An empty list returns false.
        foreach (PolylineShape shape in items)
        {
            if (this.IntersectsWith(shape, tolerance))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 		<para>Recalculates the position and size of the graphical structure.</para>
    /// 		</summary>
    public override void ComputeBounds()
    {
        // The two minima start at double.MaxValue and the two maxima at 0.0. Each point then
        // lowers base.Z() and y() toward its smallest Z() and u(), and raises C() and u() toward
        // its largest. base.TiFgu() runs only after every point has been folded in.
        base.Z(double.MaxValue);
        this.y(double.MaxValue);
        base.C(0.0);
        base.u(0.0);
        for (int i = 0; i < this.GetPoints()!.Length; i++)
        {
            base.Z(System.Math.Min(base.Z(), this.GetPoints()[i].Z()));
            this.y(System.Math.Min(base.y(), this.GetPoints()[i].u()));
            base.C(System.Math.Max(base.C(), this.GetPoints()[i].Z()));
            base.u(System.Math.Max(base.u(), this.GetPoints()[i].u()));
        }
        base.TiFgu();
    }
    /// <summary>
    /// Copies the stroke and style settings and base.Z(source.isz()). The points, segments and
    /// transform are not copied, so this shape keeps its own geometry.
    /// </summary>
    public void CopyFrom(PolylineShape source)
    {
        this.SetClosed(source.IsClosed());
        this.SetLineCap(source.GetLineCap());
        this.SetStrokeWidth(source.GetStrokeWidth());
        this.SetRotation(source.GetRotation());
        this.SetLineEnd(source.GetLineEnd());
        this.SetLineJoin(source.GetLineJoin());
        this.SetFill(source.GetFill());
        this.SetDashOffset(source.GetDashOffset());
        this.SetFlipped(source.IsFlipped());
        base.Z(source.isz());
    }
    #endregion Methods
    public static PolylineShape CreateLine(Mode start, Mode end)
    {
        PolylineShape shape = new PolylineShape();
        PolylineShape line = shape;
        line.SetPoints(new Mode[] { start, end });
        // A two-point line always gets its segment built, whatever its direction.
        line.BuildSegments();
        line.ComputeBounds();
        return line;
    }

    public static PolylineShape CreateFromQuad(QuadBounds quad)
    {
        PolylineShape shape = new PolylineShape();
        PolylineShape outline = shape;
        // The first corner is repeated as the fifth point so the outline closes. That closing
        // segment is what makes IsRectangle true.
        outline.SetPoints(new Mode[] { quad.FirstCorner(), quad.SecondCorner(), quad.ThirdCorner(), quad.FourthCorner(), quad.FirstCorner() });
        outline.BuildSegments();
        outline.ComputeBounds();
        return outline;
    }

    public static PolylineShape CreateStroked(Mode[] points, bool stroked, YO style, uint order, double scale)
    {
        int i;
        Mode[] filtered = new Mode[points.Length];

        int count;

        double width;

        // This stays true only if every kept point moves less than 0.02 away from the previous
        // kept point in either Z or u.
        bool axisAligned = true;
        for (i = 0, count = 0; i < points.Length; i++)
        {
            if (i > 1)
            {
                // When the current point has the same Z as the previous two original points, or
                // the same u, and continues in the same direction, count-- makes it overwrite the
                // middle point. For example, (0,0),(0,5),(0,9) become (0,0),(0,9). The test needs
                // exact equality.
                if ((points[i].Z() == points[i - 1].Z() && points[i].Z() == points[i - 2].Z()
                    && (points[i].u() >= points[i - 1].u() && points[i - 1].u() >= points[i - 2].u()
                        || points[i].u() <= points[i - 1].u() && points[i - 1].u() <= points[i - 2].u()))
                    || (points[i].u() == points[i - 1].u() && points[i].u() == points[i - 2].u()
                    && (points[i].Z() >= points[i - 1].Z() && points[i - 1].Z() >= points[i - 2].Z()
                        || points[i].Z() <= points[i - 1].Z() && points[i - 1].Z() <= points[i - 2].Z())))
                {
                    count--;
                }
            }
            filtered[count] = points[i];
            axisAligned &= (count == 0 || System.Math.Abs(filtered[count].Z() - filtered[count - 1].Z()) <= 0.02
                || System.Math.Abs(filtered[count].u() - filtered[count - 1].u()) <= 0.02);
            count++;
        }
        // The array is shortened only when points were dropped.
        if (count != i)
        {
            Array.Resize<Mode>(ref filtered, count);
        }
        // The stroke width comes from style.jbf() multiplied by scale. After any collapse below,
        // this width is what gets passed to SetRotation.
        width = style.jbf().u() * scale;
        LineCap lineEnd = style.jbf().hvr();
        bool closed = stroked;
        // A five-point, axis-aligned path that closes on its first point is treated as a
        // rectangle, with filtered[2] as the corner opposite filtered[0].
        if (filtered.Length == 5 & axisAligned && filtered[0] == filtered[4])
        {
            double dx = System.Math.Abs(filtered[0].Z() - filtered[2].Z());
            double dy = System.Math.Abs(filtered[0].u() - filtered[2].u());
            double originalWidth = width;
            // A rectangle whose side is at most 2.5 becomes a single line along its longer side.
            // For example, corners (10,20) and (11,60), stroked with width 0.5, give dx 1 and dy
            // 40. The result is a line at Z 10.5 running from 19.75 to 60.25, with width 1.5.
            if (dx <= 2.5 || dy <= 2.5)
            {
                if (dx <= dy)
                {
                    Mode[] vertical = new Mode[2];
                    width = stroked ? dx + width : dx;
                    double x = System.Math.Min(filtered[0].Z(), filtered[2].Z()) + dx / 2;
                    double margin = stroked ? originalWidth / 2 : 0;
                    double top = System.Math.Min(filtered[0].u(), filtered[2].u()) - margin;
                    double bottom = System.Math.Max(filtered[0].u(), filtered[2].u()) + margin;
                    vertical[0] = new Mode(x, top);
                    vertical[1] = new Mode(x, bottom);
                    filtered = vertical;
                    lineEnd = LineCap.Butt;
                    closed = true;
                }
                else
                {
                    Mode[] horizontal = new Mode[2];
                    width = stroked ? dy + width : dy;
                    double y = System.Math.Min(filtered[0].u(), filtered[2].u()) + dy / 2;
                    double margin = stroked ? originalWidth / 2 : 0;
                    double left = System.Math.Min(filtered[0].Z(), filtered[2].Z()) - margin;
                    double right = System.Math.Max(filtered[0].Z(), filtered[2].Z()) + margin;
                    horizontal[0] = new Mode(left, y);
                    horizontal[1] = new Mode(right, y);
                    filtered = horizontal;
                    lineEnd = LineCap.Butt;
                    closed = true;
                }
            }
        }
        PolylineShape shape = new PolylineShape();
        shape.SetPoints(filtered);
        shape.SetClosed(closed);
        // Stroked shapes take their cap and stroke width from style.jbf(), and other shapes take
        // them from style.jbe().
        shape.SetLineCap(stroked ? style.jbf().hvp() : style.jbe().hxe());
        shape.SetStrokeWidth(stroked ? style.jbf().hvq() : style.jbe().hxf());
        shape.SetRotation(width);
        shape.SetLineJoin(style.jbf().hvs());
        shape.SetLineEnd(lineEnd);
        shape.SetDashOffset(style.jbf().C());
        shape.SetFill(style.jbf().hvt());
        shape.Z(order);
        PolylineShape result = shape;
        // Segments are built only for axis-aligned paths. Without them, IntersectsWith falls back
        // to the exact orientation test.
        if (axisAligned)
        {
            result.BuildSegments();
        }
        result.ComputeBounds();
        return result;
    }
    #region Fields (12)

    private Mode[] points;     // Coordinates.
    private bool closed;
    private ColorEntry lineCap;
    private double strokeWidth;
    private double rotation;
    private LineCap lineEnd;
    private LineJoin lineJoin;
    private ProjectionInfo fill;
    private double dashOffset;
    private List<SegmentBounds> segments = null!;
    private bool flipped;
    private LayoutTarget transform = null!;
    #endregion Fields
}
