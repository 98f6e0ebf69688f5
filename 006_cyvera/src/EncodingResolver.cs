/*
 * Picks a text encoding for a name. A case-insensitive table keyed by two-character prefixes is
 * tried first, then two longer prefix checks. Anything else, including null, empty and
 * one-character names, gets NamedEncoding08. The table is static and built once when the type
 * loads; eleven of its 27 entries map to UTF-8 without a byte order mark.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class EncodingResolver : IEncodingProvider
{
	public EncodingResolver()
	{
	}

	/// <summary>
	/// Keys are compared with OrdinalIgnoreCase, so a prefix matches whatever the letter case of
	/// the name. Any duplicate key among these entries would make the initializer throw when the
	/// type loads, so each key added here must be unique.
	/// </summary>
	private static readonly Dictionary<string, Encoding> encodingsByPrefix = new Dictionary<string, Encoding>(StringComparer.OrdinalIgnoreCase)
	{
		{
			ResourceStringDecoder.GetString(508188072),
			EncodingLookup.Utf8NoBom
		},
		{
			ResourceStringDecoder.GetString(508188081),
			EncodingLookup.Utf8NoBom
		},
		{
			ResourceStringDecoder.GetString(508188090),
			EncodingLookup.Utf8NoBom
		},
		{
			ResourceStringDecoder.GetString(508188035),
			EncodingLookup.Utf8NoBom
		},
		{
			ResourceStringDecoder.GetString(508188044),
			EncodingLookup.Utf8NoBom
		},
		{
			ResourceStringDecoder.GetString(508188053),
			EncodingLookup.Utf8NoBom
		},
		{
			ResourceStringDecoder.GetString(508188062),
			EncodingLookup.Utf8NoBom
		},
		{
			ResourceStringDecoder.GetString(508187751),
			EncodingLookup.Utf8NoBom
		},
		{
			ResourceStringDecoder.GetString(508187760),
			EncodingLookup.Utf8NoBom
		},
		{
			ResourceStringDecoder.GetString(508187769),
			EncodingLookup.Utf8NoBom
		},
		{
			ResourceStringDecoder.GetString(508187714),
			EncodingLookup.NamedEncoding18
		},
		{
			ResourceStringDecoder.GetString(508187723),
			EncodingLookup.NamedEncoding07
		},
		{
			ResourceStringDecoder.GetString(508187732),
			EncodingLookup.NamedEncoding07
		},
		{
			ResourceStringDecoder.GetString(508187741),
			EncodingLookup.NamedEncoding07
		},
		{
			ResourceStringDecoder.GetString(508187686),
			EncodingLookup.NamedEncoding15
		},
		{
			ResourceStringDecoder.GetString(508187695),
			EncodingLookup.NamedEncoding15
		},
		{
			ResourceStringDecoder.GetString(508187704),
			EncodingLookup.NamedEncoding15
		},
		{
			ResourceStringDecoder.GetString(508187649),
			EncodingLookup.NamedEncoding15
		},
		{
			ResourceStringDecoder.GetString(508187658),
			EncodingLookup.NamedEncoding10
		},
		{
			ResourceStringDecoder.GetString(508187667),
			EncodingLookup.NamedEncoding10
		},
		{
			ResourceStringDecoder.GetString(508187676),
			EncodingLookup.NamedEncoding11
		},
		{
			ResourceStringDecoder.GetString(508187877),
			EncodingLookup.NamedEncoding19
		},
		{
			ResourceStringDecoder.GetString(508187886),
			EncodingLookup.Utf8NoBom
		},
		{
			ResourceStringDecoder.GetString(508187895),
			EncodingLookup.NamedEncoding21
		},
		{
			ResourceStringDecoder.GetString(508187840),
			EncodingLookup.NamedEncoding13
		},
		{
			ResourceStringDecoder.GetString(508187849),
			EncodingLookup.NamedEncoding06
		},
		{
			ResourceStringDecoder.GetString(508187858),
			EncodingLookup.NamedEncoding05
		}
	};

	public Encoding ResolveEncoding(string name)
	{
		// Names shorter than two characters cannot form a table key and go straight to the
		// fallback.
		if (!string.IsNullOrEmpty(name) && name.Length > 1)
		{
			// Only the first two characters are looked up; for example, a name "abXYZ" looks up
			// "ab", and "AB..." finds the same entry.
			string key = name.Substring(0, 2);
			if (EncodingResolver.encodingsByPrefix.TryGetValue(key, out var value))
			{
				return value;
			}
			// These checks run only when the table has no entry for the two-character key, so a
			// table entry always wins over them, and the first check is tried before the second.
			if (IntConverter.HasPrefix(name, ResourceStringDecoder.GetString(508187867)))
			{
				return EncodingLookup.NamedEncoding03;
			}
			if (IntConverter.HasPrefix(name, ResourceStringDecoder.GetString(508187815)))
			{
				return EncodingLookup.NamedEncoding04;
			}
		}
		// Null, empty and one-character names, and names that match nothing above, all end here.
		return EncodingLookup.NamedEncoding08;
	}
}
