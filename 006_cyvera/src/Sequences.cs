/*
 * Doublings yields 1, 2, 4 and so on, jumping to 5 instead of 64. Sums turns those steps into
 * count running values. Values mixes each with count and conditional XOR masks and stops after
 * seven.
 */
using System.Collections.Generic;

internal static class Sequences
{
    internal static IEnumerable<int> Values(int count)
    {
        int remaining = 7;
        foreach (int value in Sums(count))
        {
            int result = value ^ count;
            if ((result & 3) == 0)
            {
                result ^= 2005660044;
            }
            remaining--;
            if ((result & 15) == 0)
            {
                result ^= -1189707964;
            }
            yield return result;
            if (remaining == 0)
            {
                yield break;
            }
        }
    }

    internal static IEnumerable<int> Sums(int count)
    {
        int previous = 0;
        int current = 1;
        foreach (int step in Doublings())
        {
            yield return current;
            // A count of zero or less never reaches zero here, so the sequence runs on; Values
            // still stops at seven.
            count--;
            if (count == 0)
            {
                yield break;
            }
            int last = current;
            // Addition binds tighter than XOR, so this is (last + previous + count) XOR
            // (-1358275320 + step).
            current = last + previous + count ^ -1358275320 + step;
            previous = last;
        }
    }

    internal static IEnumerable<int> Doublings()
    {
        int value = 1;
        while (true)
        {
            yield return value;
            value += value;
            if (value == 64)
            {
                value = 5;
            }
        }
    }
}
