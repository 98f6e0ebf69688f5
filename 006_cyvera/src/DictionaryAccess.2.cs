/*
 * Lazily yields the dictionaries in a chain: the start first when includeSelf is set, then each
 * value walker returns, until it returns null.
 */
using System;
using System.Collections.Generic;

internal static partial class DictionaryAccess
{
	public static IEnumerable<PdfDictionary> WalkChain(PdfDictionary start, bool includeSelf, Func<PdfDictionary, PdfDictionary> walker)
	{
		if (start == null)
		{
			yield break;
		}
		if (includeSelf)
		{
			yield return start;
		}
		PdfDictionary current = walker(start);
		// If walker never returns null, the sequence never ends.
		while (current != null)
		{
			yield return current;
			current = walker(current);
		}
	}
}
