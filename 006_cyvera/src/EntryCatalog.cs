/*
 * Builds a font catalog keyed by family name, once and thread-safely, from up to three sources.
 * From it, two lookup tables map numeric codes and normalized names to family entries. All three
 * load on first use through Lazy with ExecutionAndPublication. Both tables resolve names through
 * GetDefaultCatalog, so the catalog is always built before them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

internal static class EntryCatalog
{
	public static SectionPropertyCollection GetDefaultCatalog()
	{
		return EntryCatalog.catalog.Value;
	}

	/// <summary>
	/// The code is first normalized by O8.Z. A rejected or unknown code yields an empty array,
	/// never null.
	/// </summary>
	public static bool TryGetByCode(int code, out ChoiceSet[] entries)
	{
		int normalizedCode;
		if (O8.Z(code, out normalizedCode) && EntryCatalog.entriesByCode.Value.TryGetValue(normalizedCode, out entries))
		{
			return true;
		}
		entries = Array.Empty<ChoiceSet>();
		return false;
	}

	public static bool TryGetByName(string name, out ChoiceSet entry)
	{
		// Removes characters matched by CharClass2.D or CharClass2.k and lowercases the rest
		// before lookup. A null name throws from Where.
		name = new string(name.Where((char c) => !CharClass2.D(c) && !CharClass2.k(c)).Select((char c) => char.ToLower(c)).ToArray<char>());
		if (EntryCatalog.entriesByName.Value.TryGetValue(name, out entry))
		{
			return true;
		}
		entry = null;
		return false;
	}

	/// <summary>
	/// Loads families from the ItemCatalog.GetTitle directory, then from the files given by
	/// ItemCatalog.GetLabel, then from ResourceCatalog. Later sources are assigned after earlier
	/// ones under the same indexer key.
	/// </summary>
	private static readonly Lazy<SectionPropertyCollection> catalog = new Lazy<SectionPropertyCollection>(delegate()
	{
		SectionPropertyCollection collection = new SectionPropertyCollection();
		if (!string.IsNullOrEmpty(ItemCatalog.GetTitle()))
		{
			foreach (IGrouping<string, FontFile2> group in FontFile2.LoadDirectory(ItemCatalog.GetTitle(), false).GroupBy((FontFile2 font) => font.GetFamilyName().ToLowerInvariant()))
			{
				FontFile2[] fonts = group.ToArray<FontFile2>();
				collection[fonts[0].GetFamilyName()] = new ChoiceSet(fonts[0].GetFamilyName(), fonts);
			}
		}
		if (!string.IsNullOrEmpty(ItemCatalog.GetLabel()))
		{
			string directory = null;
			string path = ItemCatalog.GetLabel();
			int separatorIndex = path.IndexOf(ResourceStringDecoder.GetString(508124982));
			// When the separator is found, the text before it, with slashes trimmed, becomes the
			// directory. The path resumes 10 characters after the separator's start. Otherwise the
			// directory stays null.
			if (separatorIndex != -1)
			{
				directory = path.Substring(0, separatorIndex).Trim(new char[] { '/' });
				path = path.Substring(separatorIndex + 10);
			}
			foreach (IGrouping<string, FontFile2> group in FontFile2.LoadFiles(directory, path).GroupBy((FontFile2 font) => font.GetFamilyName().ToLowerInvariant()))
			{
				FontFile2[] fonts = group.ToArray<FontFile2>();
				collection[fonts[0].GetFamilyName()] = new ChoiceSet(fonts[0].GetFamilyName(), fonts);
			}
		}
		foreach (IGrouping<string, FontFile2> group in ResourceCatalog.GetResources().GroupBy((FontFile2 font) => font.GetFamilyName().ToLowerInvariant()))
		{
			FontFile2[] fonts = group.ToArray<FontFile2>();
			collection[fonts[0].GetFamilyName()] = new ChoiceSet(fonts[0].GetFamilyName(), fonts);
		}
		return collection;
	}, LazyThreadSafetyMode.ExecutionAndPublication);

	private static readonly Lazy<Dictionary<int, ChoiceSet[]>> entriesByCode = new Lazy<Dictionary<int, ChoiceSet[]>>(delegate()
	{
		Dictionary<int, ChoiceSet[]> dictionary = new Dictionary<int, ChoiceSet[]>();
		foreach (KeyValuePair<int, string[]> keyValuePair in NameIndex.GetAll())
		{
			// OfType drops names the catalog indexer does not resolve, and codes with no resolved
			// family are left out.
			ChoiceSet[] array = keyValuePair.Value.Select((string name) => EntryCatalog.GetDefaultCatalog()[name]).OfType<ChoiceSet>().ToArray<ChoiceSet>();
			if (array.Length != 0)
			{
				dictionary.Add(keyValuePair.Key, array);
			}
		}
		return dictionary;
	}, LazyThreadSafetyMode.ExecutionAndPublication);

	private static readonly Lazy<Dictionary<string, ChoiceSet>> entriesByName = new Lazy<Dictionary<string, ChoiceSet>>(delegate()
	{
		Dictionary<string, ChoiceSet> dictionary = new Dictionary<string, ChoiceSet>();
		foreach (KeyValuePair<string, string[]> keyValuePair in FontNameParser.Z())
		{
			// Keeps only the first name per key that resolves in the catalog. Add throws if
			// FontNameParser.Z yields the same key twice.
			ChoiceSet entry = keyValuePair.Value.Select((string name) => EntryCatalog.GetDefaultCatalog()[name]).OfType<ChoiceSet>().FirstOrDefault<ChoiceSet>();
			if (entry != null)
			{
				dictionary.Add(keyValuePair.Key, entry);
			}
		}
		return dictionary;
	}, LazyThreadSafetyMode.ExecutionAndPublication);
}
