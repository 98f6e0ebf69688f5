/*
 * Value type pairing a FillKind and a DataSource2 with a double. The first constructor leaves the
 * value at 0.0. The second stores the amount after UnitConverter.Z converts it from the given
 * LengthUnit, and leaves the kind at its default. Equality and hashing both use all three fields.
 */
using System;

internal struct Measurement : IEquatable<Measurement>
{
    private FillKind unit;
    private DataSource2 source;
    private double value;

    public Measurement(FillKind unit, DataSource2 source)
    {
        this.unit = unit;
        this.source = source;
        this.value = 0.0;
    }

    public Measurement(double value, LengthUnit lengthUnit, DataSource2 source)
    {
        this.value = UnitConverter.Z(value, lengthUnit);
        this.unit = default(FillKind);
        this.source = source;
    }

    public FillKind GetUnit() => unit;

    public DataSource2 GetSource() => source;

    public double GetValue() => value;

    public bool Equals(Measurement other) => this == other;

    public override bool Equals(object obj) => obj is Measurement && Equals((Measurement)obj);

    public override int GetHashCode() =>
        HashCombiner.Z(new int[] { GetUnit().GetHashCode(), GetSource().GetHashCode(), GetValue().GetHashCode() });

    /// <summary>
    /// The double is compared with exact ==, so values that differ only by rounding error compare
    /// unequal.
    /// </summary>
    public static bool operator ==(Measurement left, Measurement right) =>
        left.GetUnit() == right.GetUnit() && left.GetSource() == right.GetSource() && left.GetValue() == right.GetValue();

    public static bool operator !=(Measurement left, Measurement right) => !(left == right);
}
