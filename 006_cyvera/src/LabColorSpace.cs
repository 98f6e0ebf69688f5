/*
 * Reads a Lab colour space array whose second element is its parameter dictionary, and converts
 * Lab values to RGB. GetSingle and GetDouble fall back to a zero triple and to -100..100 for both
 * a and b when their arrays are absent, while WhitePoint has no fallback. TryGetValues applies the
 * CIE Lab inverse function and scales by the white point to reach XYZ, then uses a fixed matrix to
 * reach RGB.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class LabColorSpace : NumericValue
{
    private static readonly double[] DefaultRange;
    private static readonly double[] DefaultBlackPoint;

    private LabColorSpace(PdfArray array) : base(array)
    {
    }

    static LabColorSpace()
    {
        LabColorSpace.DefaultRange = new double[]
        {
            -100.0,
            100.0,
            -100.0,
            100.0
        };
        LabColorSpace.DefaultBlackPoint = new double[]
        {
            0.0,
            0.0,
            0.0
        };
    }

    private static double InverseTransfer(double value)
    {
        // Cube above the threshold, linear below it; both branches give the same value at the
        // threshold, so the curve has no jump.
        if (value >= 0.20689655172413793)
        {
            return value * value * value;
        }
        return 0.12841854934601665 * (value - 0.13793103448275862);
    }

    public override ColorFamily ColorSpaceKind
    {
        get
        {
            return ColorFamily.Lab;
        }
    }

    private PdfDictionary GetParameters()
    {
        return (PdfDictionary)ArrayAccess.C(NodeExtensions.ToBa(this), 1, new ObjectKind[]
        {
            ObjectKind.Dictionary
        });
    }

    public override int ComponentCount
    {
        get
        {
            return 3;
        }
    }

    public double[] WhitePoint()
    {
        // The white point array is required, and each element becomes a double.
        return Enumerable.Select<PdfObject, double>((PdfArray)DictionaryAccess.GetIndirectValue(this.GetParameters(), PdfName.Od, new ObjectKind[]
        {
            ObjectKind.Array
        }), value => ((LiteralParser)value).Z()).ToArray<double>();
    }

    public double[] GetSingle()
    {
        PdfArray array = DictionaryAccess.GetIndirectValue(this.GetParameters(), PdfName.ch, true, new ObjectKind[]
        {
            ObjectKind.Array
        }) as PdfArray;
        if (array != null)
        {
            return Enumerable.Select<PdfObject, double>(array, value => ((LiteralParser)value).Z()).ToArray<double>();
        }
        // Both defaults are the shared static arrays themselves, not copies.
        return LabColorSpace.DefaultBlackPoint;
    }

    public double[] GetDouble()
    {
        PdfArray array = DictionaryAccess.GetIndirectValue(this.GetParameters(), PdfName.NR, true, new ObjectKind[]
        {
            ObjectKind.Array
        }) as PdfArray;
        if (array != null)
        {
            return Enumerable.Select<PdfObject, double>(array, value => ((LiteralParser)value).Z()).ToArray<double>();
        }
        return LabColorSpace.DefaultRange;
    }

    internal override bool TryGetValues(double[] values, out double red, out double green, out double blue)
    {
        // Needs at least three values, L, a and b. Example: L = 100, a = b = 0 gives num2 = num3 =
        // x = 1 and InverseTransfer(1) = 1, so X, Y and Z equal the white point. L = 0 gives
        // 16/116, which falls in the linear branch and yields 0.
        double num = values[0];
        double num2 = (num + 16.0) / 116.0;
        double num3 = num2 + values[1] / 500.0;
        double x = num2 - values[2] / 200.0;
        double num4 = this.WhitePoint()[0] * LabColorSpace.InverseTransfer(num3);
        double num5 = this.WhitePoint()[1] * LabColorSpace.InverseTransfer(num2);
        double num6 = this.WhitePoint()[2] * LabColorSpace.InverseTransfer(x);
        // Each matrix row has its own scale factor; the result then passes through
        // ColorTransform.Z with bounds 0 and 1 and a square root.
        red = (3.240449 * num4 + -1.537136 * num5 + -0.498531 * num6) * 0.830026;
        green = (-0.969265 * num4 + 1.876011 * num5 + 0.041556 * num6) * 1.05452;
        blue = (0.055643 * num4 + -0.204026 * num5 + 1.057229 * num6) * 1.1003;
        red = Math.Sqrt(ColorTransform.Z(red, 0.0, 1.0));
        green = Math.Sqrt(ColorTransform.Z(green, 0.0, 1.0));
        blue = Math.Sqrt(ColorTransform.Z(blue, 0.0, 1.0));
        return true;
    }

    internal override ColorEntry DefaultColor
    {
        get
        {
            return new ColorEntry(this, null, Enumerable.Repeat<double>(0.0, this.ComponentCount).ToArray<double>());
        }
    }

    internal override double[] DecodeRange
    {
        get
        {
            // L's range is fixed at 0..100 and placed before the a and b ranges; with the default
            // range, the result is {0, 100, -100, 100, -100, 100}.
            return Enumerable.Concat<double>(new double[]
            {
                0.0,
                100.0
            }, this.GetDouble()).ToArray<double>();
        }
    }

    public static LabColorSpace FromNode(PdfArray array)
    {
        return NodeExtensions.GetOrCreate<LabColorSpace>(array, () => new LabColorSpace(array));
    }
}
