/*
 * Maps each codepoint to the typographic family names of catalogue fonts with embedding kind 0
 * that cover it, and builds this map once on first use. Names are deduplicated case-insensitively
 * per codepoint. They are ordered with the preferred names first, in their listed order, then the
 * rest by string comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

internal static class NameIndex
{
    private static readonly string[] preferredNames = new string[6] { ResourceStringDecoder.GetString(508046618), ResourceStringDecoder.GetString(508196509), ResourceStringDecoder.GetString(508046825), ResourceStringDecoder.GetString(508196376), ResourceStringDecoder.GetString(508046839), ResourceStringDecoder.GetString(508046793) };

    /// <summary>
    /// ExecutionAndPublication runs BuildIndex at most once, and all threads share the resulting
    /// dictionary.
    /// </summary>
    private static readonly Lazy<Dictionary<int, string[]>> lazyIndex = new Lazy<Dictionary<int, string[]>>(BuildIndex, LazyThreadSafetyMode.ExecutionAndPublication);

    public static bool TryGetNames(int codepoint, out string[] names)
    {
        return lazyIndex.Value.TryGetValue(codepoint, out names);
    }

    public static IEnumerable<string> GetNames(int codepoint)
    {
        if (lazyIndex.Value.TryGetValue(codepoint, out var value))
        {
            return value;
        }

        // Uncovered codepoints give an empty sequence rather than null.
        return Array.Empty<string>();
    }

    public static IEnumerable<KeyValuePair<int, string[]>> GetAll()
    {
        return lazyIndex.Value;
    }

    private static Dictionary<int, string[]> BuildIndex()
    {
        Dictionary<int, string[]> result = new Dictionary<int, string[]>();
        // The largest Item1 from O8.Z() sets the bucket count; larger codepoints are dropped, and
        // an empty sequence makes Max throw.
        int maxSize = (from entry in O8.Z()
                       select entry.Item1).Max();
        List<string>[] buckets = new List<string>[maxSize + 1];
        IEnumerator<FontFile2> enumerator = (from font in ResourceCatalog.GetResources()
                                             where font.GetEmbeddingKind() == 0
                                             select font).GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                FontFile2 current = enumerator.Current;
                // Each font adds its name to the bucket of every codepoint it enumerates below the
                // bucket count.
                foreach (int item in from codepoint in current.EnumerateCodepoints()
                                     where codepoint < buckets.Length
                                     select codepoint)
                {
                    if (buckets[item] == null)
                    {
                        buckets[item] = new List<string>();
                    }

                    // The case-insensitive check keeps the first spelling seen for each family.
                    if (!buckets[item].Any(name => name.Equals(current.GetTypographicFamilyName(), StringComparison.InvariantCultureIgnoreCase)))
                    {
                        buckets[item].Add(current.GetTypographicFamilyName());
                    }
                }
            }
        }
        finally
        {
            if (enumerator != null)
            {
                enumerator.Dispose();
            }
        }

        Comparer<string> comparer = Comparer<string>.Create(delegate (string left, string right)
        {
            int num = Array.FindIndex(preferredNames, name => name.Equals(left, StringComparison.InvariantCultureIgnoreCase));
            int num2 = Array.FindIndex(preferredNames, name => name.Equals(right, StringComparison.InvariantCultureIgnoreCase));
            // Two unlisted names fall back to culture-sensitive CompareTo.
            if (num == -1 && num2 == -1)
            {
                return left.CompareTo(right);
            }

            // Listed names sort before unlisted ones, lower list index first; indices 1 and 4 put
            // the index-1 name first.
            if (num == -1)
            {
                return 1;
            }

            if (num2 == -1)
            {
                return -1;
            }

            return num.CompareTo(num2);
        });
        for (int i = 0; i < buckets.Length; i++)
        {
            // Only codepoints with at least one family get a key, so TryGetNames returns false for
            // the rest.
            if (buckets[i] != null && buckets[i].Count > 0)
            {
                buckets[i].Sort(comparer);
                result[i] = buckets[i].ToArray();
            }
        }

        return result;
    }
}
