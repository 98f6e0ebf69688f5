/*
 * Models a calibrated RGB colour space over a PDF array. It has three components, each ranging
 * from 0 to 1 by default, and its default colour is all zeros.
 */
using System.Linq;

internal sealed class CalibratedRgbSpace : NumericValue
{
    public override ColorFamily GetColorFamily() => ColorFamily.CalRGB;

    public override int GetComponentCount() => 3;

    internal override ColorEntry CreateDefaultColor() => new ColorEntry(this, null, Enumerable.Repeat(0.0, GetComponentCount()).ToArray());

    internal override double[] GetDefaultRanges()
    => defaultRanges;

    /// <summary>
    /// Copies the three components unchanged. Any other length yields NaN for all three outputs and
    /// returns false.
    /// </summary>
    internal override bool TryGetValues(double[] arr, out double x, out double y, out double z) {
        if (arr.Length != 3) {
            x = y = z = double.NaN;
            return false;
        }
        x = arr[0];
        y = arr[1];
        z = arr[2];
        return true;
    }

    private CalibratedRgbSpace(PdfArray array) : base(array) { }

    /// <summary>
    /// The ranges are stored as one min and max pair per component.
    /// </summary>
    static CalibratedRgbSpace() => defaultRanges = new double[] { 0, 1, 0, 1, 0, 1 };

    public static CalibratedRgbSpace FromNode(PdfArray array)
    => NodeExtensions.GetOrCreate<CalibratedRgbSpace>(array, () => new CalibratedRgbSpace(array));

    private static readonly double[] defaultRanges;
}
