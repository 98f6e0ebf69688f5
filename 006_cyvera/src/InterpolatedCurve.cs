/*
 * Resamples the T entries of a StreamInfo into count values by linear interpolation, then scales
 * each value and rounds it to a short. Each output index is mapped to a fractional source
 * position, and the entries on either side of that position are blended.
 */
using System;

internal sealed class InterpolatedCurve : NumericBuffer
{

    #region Constructors (1)

    public InterpolatedCurve(StreamInfo source, int count, int scale)
        : base(source, count, scale)
    {
        int i;
        double position, lower, value;
        int lowerIndex;
        double lowerValue;
        int upperIndex;

        // For example, with T 3 and count 5 the step is 0.5, so output 1 is the midpoint of
        // entries 0 and 1. count must be at least 2 for the step to be finite.
        double step = (double)(source.T - 1) / (double)(count - 1);

        for (i = 0; i < count; i++)
        {
            position = i * step;

            lower = System.Math.Floor(position);
            lowerIndex = (int)lower;
            upperIndex = (int)System.Math.Ceiling(position);
            if (lowerIndex == upperIndex)
            {
                value = StreamInfo.FromNormalized(source.GetEntry(lowerIndex));
            }
            else
            {
                lowerValue = StreamInfo.FromNormalized(source.GetEntry(lowerIndex));
                double upperValue = StreamInfo.FromNormalized(source.GetEntry(upperIndex));
                value = lowerValue + (upperValue - lowerValue) * (position - lower);
            }

            // Adding 0.5 before Floor rounds halves upward. For example, 2.5 becomes 3 and -2.5
            // becomes -2.
            this.Values[i] = (short)System.Math.Floor(value * scale + 0.5D);
        }

    }

    #endregion Constructors
}
