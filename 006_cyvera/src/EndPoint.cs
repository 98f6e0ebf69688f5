/*
 * A value type that combines a category, a layer and a value. One constructor sets the category
 * and leaves the value 0. The other stores UnitConverter.Z(value, unit) and leaves the category at
 * its default. Equality and the hash code both use all three fields, so equal instances always
 * hash alike.
 */
using System;

internal struct EndPoint : IEquatable<EndPoint>
{

    #region Constructors (2)

    public EndPoint(CapKind category, ArrowKind2 layer)
    {
        this.category = category;
        this.layer = layer;
        this.value = 0.0D;
    }

    public EndPoint(double value, LengthUnit unit, ArrowKind2 layer)
    {
        this.value = UnitConverter.Z(value, unit);
        this.category = default(CapKind);
        this.layer = layer;
    }

    #endregion Constructors

    #region Properties (3)

    public CapKind GetCategory()
    {
        return this.category;
    }

    public ArrowKind2 GetLayer()
    {
        return this.layer;
    }

    public double GetValue()
    {
        return this.value;
    }
    #endregion Properties
    #region Methods (4)

    public bool Equals(EndPoint other)
    {
        return this == other;
    }

    public override bool Equals(Object obj)
    {
        // Returns false for null or for any object that is not an EndPoint.
        return obj is EndPoint && Equals((EndPoint)obj);
    }

    public override int GetHashCode()
    {
        return HashCombiner.HashOf(new int[] { this.GetCategory().GetHashCode(), this.GetLayer().GetHashCode(), this.GetValue().GetHashCode() });
    }

    public static bool operator ==(EndPoint left, EndPoint right)
    {
        // The double value is compared exactly, so an instance whose value is NaN is not equal
        // even to itself.
        return left.GetCategory() == right.GetCategory() && left.GetLayer() == right.GetLayer() && left.GetValue() == right.GetValue();
    }

    public static bool operator !=(EndPoint left, EndPoint right)
    {
        return !(left == right);
    }
    #endregion Methods
    #region Fields (3)

    private CapKind category;
    private ArrowKind2 layer;
    private double value;
    #endregion Fields
}
