/*
 * Fills the table with round(maxValue × (i/(size−1))^gamma), reading gamma from info's first
 * entry; for example, size 256, maxValue 255 and gamma 1 give u[i]=i.
 */
using System;

internal sealed class GammaRamp : Fv
{
    public GammaRamp(StreamInfo info, int size, int maxValue)
        : base(info, size, maxValue)
    {
        double gamma = StreamInfo.GetLongName(info.GetEntry(0));
        for (int i = 0; i < size; i++)
        {
            this.u[i] = (int)Math.Floor(Math.Pow((double)i / (double)(size - 1), gamma) * (double)maxValue + 0.5);
        }
    }
}
