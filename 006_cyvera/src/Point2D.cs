/*
 * A two-dimensional point of doubles with value equality, whose coordinates no member changes
 * after construction. The unit-aware constructor passes each coordinate through UnitConverter.Z
 * with the given unit before storing it, while the plain constructor stores the values as passed.
 * Every form of equality goes through the == operator, and the hash combines the hashes of both
 * coordinates.
 */
using System;

/// <summary>
/// Represents a point with x and y coordinates.
/// </summary>
internal struct Point2D : System.IEquatable<Point2D>
{
    /// <summary>
    /// Specifies the horizontal component of the Point.
    /// </summary>
    double x;

    /// <summary>
    /// Specifies the vertical component of the Point.
    /// </summary>
    double y;

    /// <summary>
    /// Initializes a new instance of the <see cref="Point2D" /> structure with the specified point x and y location.
    /// </summary>
    /// <param name="x">The point x.</param>
    /// <param name="y">The point y.</param>
    public Point2D(double x, double y)
    {
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Point2D" /> structure with the specified point x and y location in the given unit.
    /// </summary>
    /// <param name="x">The point x.</param>
    /// <param name="y">The point y.</param>
    /// <param name="unit">The unit of the coordinates.</param>
    public Point2D(double x, double y, LengthUnit unit)
    {
        this.x = UnitConverter.Z(x, unit);
        this.y = UnitConverter.Z(y, unit);
    }

    /// <summary>
    /// Gets the point x coordinate.
    /// </summary>
    public double X()
    {
        return this.x;
    }

    /// <summary>
    /// Gets the point y coordinate.
    /// </summary>
    public double Y()
    {
        return this.y;
    }

    /// <summary>
    /// Indicates whether this instance is equal to a specified Point.
    /// </summary>
    /// <param name="other">A Point to compare for equality with this instance.</param>
    public bool Equals(Point2D other)
    {
        // This is an exact comparison with double ==, so a point built from 0.1 + 0.2 differs from
        // one built from 0.3. A NaN coordinate makes a point unequal even to itself.
        return this == other;
    }

    /// <summary>
    /// Indicates whether this instance is equal to a specified object.
    /// </summary>
    /// <param name="obj">An object to compare for equality with this instance.</param>
    public override bool Equals(object obj)
    {
        // Returns false for null and for boxed values of any other type.
        return obj is Point2D number && Equals(number);
    }

    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    public override int GetHashCode()
    {
        // Hashes X before Y, so (1, 2) and (2, 1) reach HashCombiner as different sequences.
        return HashCombiner.HashOf(new int[] { this.X().GetHashCode(), this.Y().GetHashCode() });
    }

    /// <summary>
    /// Returns the text form of the Point.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // The format pattern receives X as argument 0 and Y as argument 1.
        return string.Format(ResourceStringDecoder.GetString(508121614), this.X(), this.Y());
    }

    /// <summary>
    /// Indicates whether the values of two specified Point objects are equal.
    /// </summary>
    /// <param name="p1">The first Point to compare.</param>
    /// <param name="p2">The second Point to compare.</param>
    public static bool operator ==(Point2D p1, Point2D p2)
    {
        return p1.X() == p2.X() && p1.Y() == p2.Y();
    }

    /// <summary>
    /// Indicates whether the values of two specified Point objects are not equal.
    /// </summary>
    /// <param name="p1">The first Point to compare.</param>
    /// <param name="p2">The second Point to compare.</param>
    public static bool operator !=(Point2D p1, Point2D p2)
    {
        return !(p1 == p2);
    }
}
