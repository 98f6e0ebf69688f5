/*
 * Describes one axis-aligned segment of a polyline shape. It records which axis the segment runs
 * along, the coordinate held fixed, and its ordered min and max along the other axis. It also
 * holds a band Start to End centred on the fixed coordinate, whose width is the owner's
 * GetRotation value. The owner-derived accessors return defaults when there is no owner.
 */
using System;

internal sealed class SegmentBounds
{
    readonly PolylineShape owner;

    readonly NodeKind2 kind;

    readonly double fixedCoord;

    readonly double start;

    readonly double end;

    readonly double min;

    readonly double max;

    public SegmentBounds(PolylineShape shape, Mode from, Mode to)
    {
        owner = shape;
        // Equal X makes a vertical segment (kind Y, fixed X), and equal Y makes a horizontal one
        // (kind X, fixed Y). A diagonal gets None, with fixed, min and max left at 0. For example,
        // (5,10) to (5,2) gives min 2 and max 10; with GetRotation 4, Start is 5−2=3 and End
        // 3+4=7.
        if (from.X() == to.X())
            {
            kind = NodeKind2.Y;
            fixedCoord = from.X();
            if (from.Y() < to.Y())
            {
                min = from.Y();
                max = to.Y();
            }
            else
            {
                min = to.Y();
                max = from.Y();
            }
        }
        else if (from.Y() == to.Y())
            {
            kind = NodeKind2.X;
            fixedCoord = from.Y();
            if (from.X() < to.X())
            {
                min = from.X();
                max = to.X();
            }
            else
            {
                min = to.X();
                max = from.X();
            }
        }
        else
        {
            kind = NodeKind2.None;
        }
        start = FixedCoord() - shape.GetRotation() / 2.0;
        end = Start() + shape.GetRotation();
    }

    /// <summary>
    /// Ownerless point-like bounds: fixed, Start and End all equal value, while Min and Max stay 0.
    /// </summary>
    public SegmentBounds(double value, NodeKind2 kind)
    {
        owner = null;
        fixedCoord = start = end = value;
        this.kind = kind;
    }
    
    public PolylineShape Owner()
    {
        return owner;
    }
    
    public NodeKind2 Kind()
    {
        return kind;
    }
    
    public double FixedCoord()
    {
        return fixedCoord;
    }
    
    public double Start()
    {
        return start;
    }

    public double End()
    {
        return end;
    }

    public double Min()
    {
        return min;
    }

    public double Max()
    {
        return max;
    }

    public double OwnerOffset()
    {
        return Owner() != null ? Owner().GetRotation() : 0.0;
    }

    public ColorEntry OwnerAlignment()
    {
        return Owner() != null ? Owner().GetLineCap() : ColorEntry.Default;
    }

    public double OwnerScale()
    {
        return Owner() != null ? Owner().GetStrokeWidth() : 1.0;
    }

    public double Span()
    {
        return Max() - Min();
    }

    public uint OwnerFlags()
    {
        return Owner() != null ? Owner().GetFlags() : 0u;
    }
}
