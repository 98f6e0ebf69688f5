/// <summary>
/// Wraps one mutable double that starts at 0 unless one is given; the two Value overloads read it
/// and replace it.
/// </summary>
internal sealed class DoubleValue
{
    private double value;

    public DoubleValue()
    {
        value = 0d;
    }

    public DoubleValue(double value)
    {
        this.value = value;
    }

    public double Value()
    {
        return value;
    }

    public void Value(double value)
    {
        this.value = value;
    }
}
