/// <summary>
/// Masks[n] has the low n bits set, from Masks[0] = 0 up to Masks[16] = 65535.
/// </summary>
internal static class BitMasks
{
    internal static readonly int[] Masks = new int[17]
    {
        0, 1, 3, 7, 15, 31, 63, 127, 255, 511,
        1023, 2047, 4095, 8191, 16383, 32767, 65535
    };
}
