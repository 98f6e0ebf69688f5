/*
 * Builds a byte lookup table of maxIndex + 1 entries. Indices up to linearEnd get
 * round(linearSlope × i), and the rest get round(scale × (i / maxIndex)^exponent − offset).
 */
using System;

internal sealed class GammaTable : NumericBuffer
{
    protected internal GammaTable(int linearEnd, double linearSlope, int maxIndex, double scale, double exponent, double offset)
    : base(maxIndex + 1, 0)
    {
        int index = -1;
        double ids = 1.0 / (float)maxIndex;

        for (index = 0; index <= linearEnd; index++) {
            // Adding 0.5 before Floor rounds halves up: a slope of 2.25 at index 2 gives
            // Floor(5.0) = 5.
            this.Values[index] = (byte)System.Math.Floor(linearSlope * index + 0.5);
        }

        for (; index <= maxIndex; index++) {
            this.Values[index] = (byte)System.Math.Floor(scale * System.Math.Pow(index * ids, exponent) - offset + 0.5);
        }
    }

    public static GammaTable Z(int linearEnd, double linearSlope, int maxIndex, double scale, double exponent, double offset)
    {
        return new GammaTable(linearEnd, linearSlope, maxIndex, scale, exponent, offset);
    }
}
