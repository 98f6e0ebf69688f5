/*
 * Fills a sample buffer with a power curve whose exponent is read from the stream info.
 */
using System;
using System.Text;

sealed class GammaCurve : SampleBuffer
{
    internal double gamma = -1;

    public GammaCurve(StreamInfo info, int len) : base(info, len)
    {
        this.gamma = StreamInfo.u(info.ics(0));
        for (int i = 0; i < len; i += 1)
        {
            // Sample i is (i/(len-1))^gamma, so len 5 and gamma 2 give 0, 0.0625, 0.25, 0.5625 and
            // 1. A len of 1 divides by 1 instead of zero.
            this.Samples[i] = (float)Math.Pow((double)(((double)i) / ((double)(len > 1 ? len - 1 : 1))), this.gamma);
        }
    }

    public override string ToString()
    {
        StringBuilder zcv = new StringBuilder(ResourceStringDecoder.GetString(508291800));
        zcv.Append(ResourceStringDecoder.GetString(508291761) + this.gamma.ToString());
        zcv.Append(ResourceStringDecoder.GetString(508292015) + this.Samples.Length.ToString());
        return zcv.Append(']').ToString();
    }
}
