/*
 * Extension methods that read one dictionary entry and check its object kind, differing in how
 * indirection is treated. GetRequiredValue demands a ContentStream entry and returns what it
 * resolves to. GetDirectValue rejects ContentStream entries. GetIndirectValue accepts either and
 * resolves it. A wrong kind always throws through ErrorFactory. A missing entry, or one equal to
 * PdfObject.Z(), throws unless optional is set, in which case null is returned. An empty kinds
 * list accepts any kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal static partial class DictionaryAccess
{
	public static PdfObject GetRequiredValue(this PdfDictionary dictionary, PdfName key, bool optional, params ObjectKind[] kinds)
	{
		PdfObject resolved;
		if (dictionary.TryGetValue(key, out resolved) && resolved != PdfObject.Z())
		{
			if (!(resolved is ContentStream))
			{
				throw ErrorFactory.CreateWithTags(dictionary, key, resolved, new ObjectKind[]
				{
					ObjectKind.IndirectObject
				});
			}
			resolved = resolved.Resolve();
			if (resolved != PdfObject.Z())
			{
				// The kind is checked after resolving, so kinds describe the target object, not
				// the reference.
				if (kinds.Length != 0 && !kinds.Any((ObjectKind kind) => kind == resolved.GetKind()))
				{
					throw ErrorFactory.CreateWithValues(dictionary, key, resolved, kinds);
				}
				return resolved;
			}
		}
		// Also reached when the reference resolves to PdfObject.Z().
		if (!optional)
		{
			throw ErrorFactory.CreateDefault(dictionary, key, kinds);
		}
		return null;
	}

	public static PdfObject GetRequiredValue(this PdfDictionary dictionary, PdfName key, params ObjectKind[] kinds)
	{
		return dictionary.GetRequiredValue(key, false, kinds);
	}

	public static PdfObject GetDirectValue(this PdfDictionary dictionary, PdfName key, bool optional, params ObjectKind[] kinds)
	{
		PdfObject found;
		if (dictionary.TryGetValue(key, out found) && found != PdfObject.Z())
		{
			// A reference here is an error even when its target would match kinds.
			if (found is ContentStream)
			{
				throw ErrorFactory.CreateWithRange(dictionary, key, found, kinds);
			}
			if (kinds.Length != 0 && !kinds.Any((ObjectKind kind) => kind == found.GetKind()))
			{
				throw ErrorFactory.CreateWithValues(dictionary, key, found, kinds);
			}
			return found;
		}
		else
		{
			if (!optional)
			{
				throw ErrorFactory.CreateDefault(dictionary, key, kinds);
			}
			return null;
		}
	}

	public static PdfObject GetDirectValue(this PdfDictionary dictionary, PdfName key, params ObjectKind[] kinds)
	{
		return dictionary.GetDirectValue(key, false, kinds);
	}

	public static PdfObject GetIndirectValue(this PdfDictionary dictionary, PdfName key, bool optional, params ObjectKind[] kinds)
	{
		PdfObject indirectFound;
		if (dictionary.TryGetValue(key, out indirectFound))
		{
			indirectFound = indirectFound.Resolve();
			if (indirectFound != PdfObject.Z())
			{
				if (kinds.Length != 0 && !kinds.Any((ObjectKind kind) => kind == indirectFound.GetKind()))
				{
					throw ErrorFactory.CreateWithValues(dictionary, key, indirectFound, kinds);
				}
				return indirectFound;
			}
		}
		if (!optional)
		{
			throw ErrorFactory.CreateDefault(dictionary, key, kinds);
		}
		return null;
	}

	public static PdfObject GetIndirectValue(this PdfDictionary dictionary, PdfName key, params ObjectKind[] kinds)
	{
		return dictionary.GetIndirectValue(key, false, kinds);
	}

	/// <summary>
	/// Accepts only the default's own kind, so a present entry of another kind throws instead of
	/// falling back. A missing entry returns defaultValue; for example, a missing depth with
	/// PdfNumber.Z(8) yields that object. defaultValue must not be null, because its kind is read
	/// first.
	/// </summary>
	public static T GetValueOrDefault<T>(this PdfDictionary dictionary, PdfName key, T defaultValue) where T : PdfObject
	{
		T result;
		if ((result = (dictionary.GetIndirectValue(key, true, new ObjectKind[]
		{
			defaultValue.GetKind()
		}) as T)) == null)
		{
			return defaultValue;
		}
		return result;
	}

	/// <summary>
	/// Hands the start dictionary, includeSelf and next to WalkChain and returns its lazy sequence
	/// to the caller.
	/// </summary>
	public static IEnumerable<PdfDictionary> EnumerateChain(this PdfDictionary dictionary, bool includeSelf, Func<PdfDictionary, PdfDictionary> next)
	{
		return DictionaryAccess.WalkChain(dictionary, includeSelf, next);
	}

	public static IEnumerable<PdfDictionary> EnumerateChain(this PdfDictionary dictionary, bool includeSelf)
	{
		// next yields null for a dictionary without a PdfName.My entry and throws if that entry is
		// not a dictionary.
		return dictionary.EnumerateChain(includeSelf, (PdfDictionary current) => (PdfDictionary)current.GetIndirectValue(PdfName.My, true, new ObjectKind[]
		{
			ObjectKind.Dictionary
		}));
	}
}
