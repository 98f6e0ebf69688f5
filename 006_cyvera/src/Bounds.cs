/*
 * Holds an immutable axis-aligned rectangle as an origin plus a size in doubles. The unit-taking
 * constructor converts all four values through UnitConverter.Z before storing them. Right and
 * Bottom are derived from the origin and size, and equality, hashing and ToString all read the
 * four stored values.
 */
using System;

internal struct Bounds : IEquatable<Bounds>
{
    private double x;

    private double y;

    private double width;

    private double height;

    public Bounds(double x, double y, double width, double height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }

    public Bounds(double x, double y, double width, double height, LengthUnit unit)
    {
        this.x = UnitConverter.Z(x, unit);
        this.y = UnitConverter.Z(y, unit);
        this.width = UnitConverter.Z(width, unit);
        this.height = UnitConverter.Z(height, unit);
    }

    public double X()
    {
        return x;
    }

    /// <summary>
    /// Derived edge: x 10 and width 5 give 15, and a negative width puts the right edge left of X.
    /// </summary>
    public double Right()
    {
        return x + width;
    }

    public double Y()
    {
        return y;
    }

    public double Bottom()
    {
        return y + height;
    }

    public double Width()
    {
        return width;
    }

    public double Height()
    {
        return height;
    }

    public Point2D ToPoint()
    {
        return new Point2D(x, y);
    }

    public bool Equals(Bounds other)
    {
        return this == other;
    }

    public override bool Equals(object obj)
    {
        if (obj is Bounds)
        {
            return Equals((Bounds)obj);
        }

        return false;
    }

    public override int GetHashCode()
    {
        return HashCombiner.HashOf(new int[] { X().GetHashCode(), Y().GetHashCode(), Width().GetHashCode(), Height().GetHashCode() });
    }

    public override string ToString()
    {
        return string.Format(ResourceStringDecoder.GetString(508121825), X(), Y(), Width(), Height());
    }

    /// <summary>
    /// Compares all four components with exact double equality and no tolerance, so rectangles that
    /// differ only by rounding are unequal; Equals and != both route here.
    /// </summary>
    public static bool operator ==(Bounds left, Bounds right)
    {
        if (left.X() == right.X() && left.Y() == right.Y() && left.Width() == right.Width())
        {
            return left.Height() == right.Height();
        }

        return false;
    }

    public static bool operator !=(Bounds left, Bounds right)
    {
        return !(left == right);
    }
}
