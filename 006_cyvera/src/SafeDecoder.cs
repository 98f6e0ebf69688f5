/// <summary>
/// Resamples the entries of a StreamInfo into count evenly spaced samples by linear interpolation.
/// Each entry is converted with StreamInfo.FromNormalized before blending, and results are stored
/// as floats in the base Samples array; ToString reports the sample count.
/// </summary>
internal sealed class SafeDecoder : SampleBuffer
{
    public SafeDecoder(StreamInfo info, int count)
        : base(info, count)
    {
        // The first and last samples land on the first and last entries. With 5 entries and count
        // 3, step is 2 and the positions are 0, 2 and 4. With count 9, step is 0.5.
        double step = count > 1 ? (double)(info.Count - 1) / (double)(count - 1) : 0.0;
        for (int i = 0; i < count; i++)
        {
            double position = (double)i * step;
            double lower = System.Math.Floor(position);
            int lowerIndex = (int)lower;
            int upperIndex = (int)System.Math.Ceiling(position);
            // A whole-number position hits one entry exactly, so no blending is needed.
            if (lowerIndex == upperIndex)
            {
                Samples[i] = (float)StreamInfo.FromNormalized(info.GetEntry(lowerIndex));
                continue;
            }
            double lowerValue = StreamInfo.FromNormalized(info.GetEntry(lowerIndex));
            double upperValue = StreamInfo.FromNormalized(info.GetEntry(upperIndex));
            // Linear blend by the fractional part: position 1.5 between converted values 10 and 20
            // gives 10 + 10 × 0.5 = 15.
            Samples[i] = (float)(lowerValue + (upperValue - lowerValue) * (position - lower));
        }
    }

    public override string ToString()
    {
        return new System.Text.StringBuilder(ResourceStringDecoder.GetString(508291649)).Append(ResourceStringDecoder.GetString(508291773) + Samples.Length).Append(']')
            .ToString();
    }
}
