/// <summary>
/// Path segment reporting QuadraticBezier that holds two points. Clone builds a new segment from
/// the same two values, read through Left() and Right().
/// </summary>
internal sealed class Pair2 : PathSegment
{
    private Point2D left;

    private Point2D right;

    internal Pair2(Point2D left, Point2D right)
    {
        this.left = left;
        this.right = right;
    }

    public Point2D Left()
    {
        return this.left;
    }

    public Point2D Right()
    {
        return this.right;
    }

    public override PathSegmentType SegmentType
    {
        get
        {
            return PathSegmentType.QuadraticBezier;
        }
    }

    internal override PathSegment Clone()
    {
        return new Pair2(this.Left(), this.Right());
    }
}
