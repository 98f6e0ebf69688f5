/*
 * Extension helpers that turn a node's HqFgZ owner into a PdfDictionary or PdfArray, with variants
 * that try HqFgu when HqFgZ gives null. They also cover a get-or-factory lookup and index searches
 * over sequences.
 */
using System;
using System.Collections.Generic;

internal static class NodeExtensions
{
    public static PdfDictionary ToKa(this ObjectBase node)
    {
        return node.HqFgZ() as PdfDictionary;
    }

    public static PdfArray ToBa(this ObjectBase node)
    {
        return node.HqFgZ() as PdfArray;
    }

    public static PdfArray CqToBa(this ListBase2 list)
    {
        return ((ObjectBase)list).HqFgZ() as PdfArray;
    }

    public static PdfArray CqToBaOrFallback(this ListBase2 list)
    {
        ObjectOwner owner = ((ObjectBase)list).HqFgZ();
        // The fallback runs only when HqFgZ returns null; a non-null owner of another type yields
        // null without trying HqFgu.
        if (owner != null)
        {
            return owner as PdfArray;
        }
        return list.HqFgu() as PdfArray;
    }

    public static PdfDictionary HqToKaOrFallback(this ObjectBase node)
    {
        ObjectOwner owner = node.HqFgZ();
        if (owner != null)
        {
            return owner as PdfDictionary;
        }
        return node.HqFgu() as PdfDictionary;
    }

    /// <summary>
    /// Returns owner.Z() when it is a T, otherwise whatever the factory produces.
    /// </summary>
    internal static T GetOrCreate<T>(this ObjectOwner owner, Func<T> factory) where T : ObjectBase
    {
        T value = owner.Z() as T;
        if (value == null)
        {
            return factory();
        }
        return value;
    }
    /// <summary>
    /// Zero-based index of the first match, or -1 for no match or an empty source; enumeration
    /// stops at that match.
    /// </summary>
    internal static int FindFirstIndex<T>(this IEnumerable<T> source, Predicate<T> predicate)
    {
        int num = 0;
        foreach (T item in source)
        {
            if (predicate(item))
            {
                return num;
            }
            num++;
        }
        return -1;
    }
    /// <summary>
    /// Walks the whole source and overwrites result on each match, so matches at 1 and 3 give 3; -1
    /// if none.
    /// </summary>
    internal static int FindLastIndex<T>(this IEnumerable<T> source, Predicate<T> predicate)
    {
        int num = 0;
        int result = -1;
        foreach (T item in source)
        {
            if (predicate(item))
            {
                result = num;
            }
            num++;
        }
        return result;
    }
}
