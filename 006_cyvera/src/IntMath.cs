/*
 * Integer helpers for the floor of a base-2 logarithm, the least common multiple and the greatest
 * common divisor, each for two values and folded over an array. The array versions start from the
 * last two elements and walk leftward. The pairwise call checks those first two elements, and each
 * later element's sign is checked in the loop before it is folded in.
 */
using System;

internal sealed class IntMath
{
    public IntMath()
    {
    }
    /// <summary>
    /// Counts how many right shifts it takes to bring the value to zero, minus one; for 10 (binary
    /// 1010) there are four shifts, so the result is 3.
    /// </summary>
    public static int FloorLog2(int value)
    {
        if (value <= 0)
        {
            throw new ArgumentException(value.ToString() + ResourceStringDecoder.GetString(508038375));
        }
        int result = -1;
        for (int remaining = value; remaining > 0; remaining >>= 1)
        {
            result++;
        }
        return result;
    }
    public static int Lcm(int a, int b)
    {
        if (a <= 0 || b <= 0)
        {
            throw new ArgumentException(ResourceStringDecoder.GetString(508038387));
        }
        int larger, smaller;
        if (a > b)
        {
            larger = a;
            smaller = b;
        }
        else
        {
            larger = b;
            smaller = a;
        }
        // Tries successive multiples of the larger value and returns the first one the smaller
        // divides; for 4 and 6 it tests 6 (6 % 4 = 2), then 12 (12 % 4 = 0) and returns 12. The
        // factor never needs to pass the smaller value, since larger times smaller is always a
        // common multiple.
        for (int factor = 1; factor <= smaller; factor++)
        {
            if (larger * factor % smaller == 0)
            {
                return factor * larger;
            }
        }
        throw new Exception(ResourceStringDecoder.GetString(508038287) + a.ToString() + ResourceStringDecoder.GetString(508184669) + b.ToString());
    }
    public static int LcmOfAll(int[] values)
    {
        // Fewer than two elements throws rather than returning the single value.
        if (values.Length < 2)
        {
            throw new Exception(ResourceStringDecoder.GetString(508038983));
        }
        int result = IntMath.Lcm(values[values.Length - 1], values[values.Length - 2]);
        // The last two elements were already checked by the pairwise Lcm call, so the sign check
        // here covers only the remaining ones.
        for (int index = values.Length - 3; index >= 0; index--)
        {
            if (values[index] <= 0)
            {
                throw new ArgumentException(ResourceStringDecoder.GetString(508038920));
            }
            result = IntMath.Lcm(result, values[index]);
        }
        return result;
    }
    public static int Gcd(int a, int b)
    {
        if (a < 0 || b < 0)
        {
            throw new ArgumentException(ResourceStringDecoder.GetString(508039083));
        }
        int larger, smaller;
        if (a > b)
        {
            larger = a;
            smaller = b;
        }
        else
        {
            larger = b;
            smaller = a;
        }
        if (smaller == 0)
        {
            return 0;
        }
        int divisor = smaller;
        int remainder;
        // Euclid's remainder loop; for 12 and 18 it computes 18 % 12 = 6, then 12 % 6 = 0, and
        // returns 6.
        do
        {
            remainder = larger % divisor;
            larger = divisor;
        }
        while ((divisor = remainder) != 0);
        return larger;
    }
    public static int GcdOfAll(int[] values)
    {
        if (values.Length < 2)
        {
            throw new Exception(ResourceStringDecoder.GetString(508038983));
        }
        int result = IntMath.Gcd(values[values.Length - 1], values[values.Length - 2]);
        for (int index = values.Length - 3; index >= 0; index--)
        {
            // Zero is accepted here, unlike in LcmOfAll, matching Gcd's own check, which rejects
            // only negatives.
            if (values[index] < 0)
            {
                throw new ArgumentException(ResourceStringDecoder.GetString(508038920));
            }
            result = IntMath.Gcd(result, values[index]);
        }
        return result;
    }
}
