/*
 * Computes djb2-style integer hashes over integer sequences or over the bytes of a stream. The
 * hash starts at 5381 (or a given seed), and each element updates it as hash * 33 XOR element.
 * Overflow wraps unless checked arithmetic is enabled.
 */
using System.IO;

internal static class HashCombiner
{
    public static int HashOf(System.Collections.Generic.IEnumerable<int> values)
    {
        int hash = 5381;
        foreach (int value in values)
        {
            // Because + binds tighter than ^, each step is ((hash << 5) + hash) ^ value. For {1}:
            // 5381 * 33 = 177573, then XOR 1 gives 177572. An empty sequence returns 5381.
            hash = (hash << 5) + hash ^ value;
        }

        return hash;
    }

    public static int HashOf(int[] values)
    {
        int hash = 5381;
        foreach (int value in values)
        {
            hash = (hash << 5) + hash ^ value;
        }

        return hash;
    }

    public static int HashOf(Stream stream, int? seed)
    {
        // A null seed falls back to 5381, so an unseeded stream hash continues the same scheme the
        // integer overloads use.
        int hash = seed.HasValue ? seed.Value : 5381;
        int read = 0;
        byte[] buffer = new byte[4096];
        while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
        {
            for (int i = 0; i < read; i++)
            {
                // byte.GetHashCode returns the byte's own value, so each byte enters as 0 to 255.
                // The stream is read from its current position to its end and is not rewound.
                hash = (hash << 5) + hash ^ buffer[i].GetHashCode();
            }
        }

        return hash;
    }
}
