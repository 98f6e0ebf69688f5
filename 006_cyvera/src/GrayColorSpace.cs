/// <summary>
/// A one-component DeviceGray color space with a default range of 0 to 1 and an initial color of
/// 0.0. TryGetValues copies the single value into red, green and blue alike, so 0.25 gives (0.25,
/// 0.25, 0.25). Any other number of values sets all three to NaN and returns false.
/// </summary>
internal sealed class GrayColorSpace : NumericValue
{
    private static readonly double[] defaultRange = new double[2] { 0.0, 1.0 };

    private readonly ColorEntry initialColor;

    public override ColorFamily GetFamily()
    {
        return ColorFamily.DeviceGray;
    }

    public override int GetComponentCount()
    {
        return 1;
    }

    internal override ColorEntry GetInitialColor()
    {
        return initialColor;
    }

    internal override double[] GetDefaultRange()
    {
        return defaultRange;
    }

    internal override bool TryGetValues(double[] values, out double red, out double green, out double blue)
    {
        if (values.Length != 1)
        {
            red = (green = (blue = double.NaN));
            return false;
        }
        red = values[0];
        green = values[0];
        blue = values[0];
        return true;
    }

    public GrayColorSpace()
        : base(null)
    {
        initialColor = new ColorEntry(this, 0.0);
    }
}
