/*
 * Picks the closest font among candidates for a requested family, pitch, slant, weight and
 * stretch. StripStyleKeywords reduces a font name to a bare family name and reports any slant or
 * weight keywords it found, and FindBestDescriptorMatch lets those override the descriptor's own
 * values. The match methods first filter candidates by name, then FindBestEntry makes one pass
 * keeping the best so far according to Compare. Compare tests coarse categories in a fixed order
 * and then breaks ties by distance on enum values, so the earlier candidate wins an exact tie.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal static class FontMatcher
{
	/// <summary>
	/// Trailing suffixes tried in array order after keyword removal; only the first one that ends
	/// the name is cut.
	/// </summary>
	private static readonly string[] styleSuffixes = new string[8]
	{
		ResourceStringDecoder.GetString(508454629),
		ResourceStringDecoder.GetString(508454641),
		ResourceStringDecoder.GetString(508454651),
		ResourceStringDecoder.GetString(508454597),
		ResourceStringDecoder.GetString(508454607),
		ResourceStringDecoder.GetString(508148483),
		ResourceStringDecoder.GetString(508454618),
		ResourceStringDecoder.GetString(508454563)
	};

	/// <summary>
	/// Returns an empty string for null. Otherwise it strips everything through the first '+', then
	/// removes style keywords one occurrence at a time, ignoring case.
	/// </summary>
	internal static string StripStyleKeywords(string name, out FontSlant? slant, out FontBoldKind? weight)
	{
		slant = null;
		weight = null;
		if (name == null)
		{
			return string.Empty;
		}
		int index = name.IndexOf('+');
		if (index >= 0)
		{
			name = name.Remove(0, index + 1);
		}
		// Every hit restarts the checks from the top, so the loop ends only when no listed keyword
		// remains anywhere in the name; slant and weight keep the value of the last hit, and the
		// final keyword is removed without setting either.
		while (true)
		{
			index = name.IndexOf(ResourceStringDecoder.GetString(508089598), StringComparison.OrdinalIgnoreCase);
			if (index >= 0)
			{
				// Each Remove uses a fixed count, which must stay equal to the length of the
				// keyword it pairs with, or neighbouring letters would be cut or left behind.
				name = name.Remove(index, 7);
				continue;
			}
			index = name.IndexOf(ResourceStringDecoder.GetString(508454572), StringComparison.OrdinalIgnoreCase);
			if (index >= 0)
			{
				name = name.Remove(index, 6);
				slant = FontSlant.Italic;
				continue;
			}
			index = name.IndexOf(ResourceStringDecoder.GetString(508454585), StringComparison.OrdinalIgnoreCase);
			if (index >= 0)
			{
				name = name.Remove(index, 7);
				slant = FontSlant.Oblique;
				continue;
			}
			index = name.IndexOf(ResourceStringDecoder.GetString(508454535), StringComparison.OrdinalIgnoreCase);
			if (index >= 0)
			{
				name = name.Remove(index, 4);
				weight = FontBoldKind.Thin;
				continue;
			}
			index = name.IndexOf(ResourceStringDecoder.GetString(508454546), StringComparison.OrdinalIgnoreCase);
			if (index >= 0)
			{
				name = name.Remove(index, 10);
				weight = FontBoldKind.ExtraLight;
				continue;
			}
			index = name.IndexOf(ResourceStringDecoder.GetString(508460991), StringComparison.OrdinalIgnoreCase);
			if (index >= 0)
			{
				name = name.Remove(index, 5);
				weight = FontBoldKind.Light;
				continue;
			}
			index = name.IndexOf(ResourceStringDecoder.GetString(508156814), StringComparison.OrdinalIgnoreCase);
			if (index >= 0)
			{
				name = name.Remove(index, 6);
				weight = FontBoldKind.Medium;
				continue;
			}
			index = name.IndexOf(ResourceStringDecoder.GetString(508453219), StringComparison.OrdinalIgnoreCase);
			if (index >= 0)
			{
				name = name.Remove(index, 8);
				weight = FontBoldKind.SemiBold;
				continue;
			}
			index = name.IndexOf(ResourceStringDecoder.GetString(508453234), StringComparison.OrdinalIgnoreCase);
			if (index >= 0)
			{
				name = name.Remove(index, 9);
				weight = FontBoldKind.ExtraBold;
				continue;
			}
			index = name.IndexOf(ResourceStringDecoder.GetString(508156803), StringComparison.OrdinalIgnoreCase);
			if (index >= 0)
			{
				name = name.Remove(index, 4);
				weight = FontBoldKind.Bold;
				continue;
			}
			index = name.IndexOf(ResourceStringDecoder.GetString(508153940), StringComparison.OrdinalIgnoreCase);
			if (index >= 0)
			{
				name = name.Remove(index, 5);
				weight = FontBoldKind.Black;
				continue;
			}
			index = name.IndexOf(ResourceStringDecoder.GetString(508104131), StringComparison.OrdinalIgnoreCase);
			if (index < 0)
			{
				break;
			}
			name = name.Remove(index, 6);
		}
		// Separators, punctuation and whitespace are removed only after the keyword loop, so that
		// loop sees the name with its spaces and hyphens still in place.
		name = new string(name.ToCharArray().Where(c => !char.IsSeparator(c) && !char.IsPunctuation(c) && !char.IsWhiteSpace(c)).ToArray());
		foreach (string suffix in styleSuffixes)
		{
			// EndsWith here is culture-sensitive and case-sensitive, unlike the keyword search
			// above; LastIndexOf finds the occurrence that ends the name, so only that one is cut.
			if (name.EndsWith(suffix))
			{
				name = name.Substring(0, name.LastIndexOf(suffix));
				break;
			}
		}
		return name.Trim();
	}

	/// <summary>
	/// Returns a negative value when second fits the request better, a positive one when first
	/// does, and 0 on a full tie.
	/// </summary>
	private static int Compare(bool? fixedPitch, FontSlant slant, FontBoldKind weight, DepthAlign stretch, FontDescriptor2 first, FontDescriptor2 second)
	{
		int firstScore = 0;
		int secondScore = 0;
		// Pitch counts only when requested; with fixedPitch null both scores stay 0 and the next
		// test decides. Example: fixedPitch true, first not fixed and second fixed give 0 and 1,
		// so the result is -1 and FindBestEntry switches to second.
		if (fixedPitch.HasValue)
		{
			firstScore = ((fixedPitch.Value == first.GetTypographicFace()) ? 1 : 0);
			secondScore = ((fixedPitch.Value == second.GetTypographicFace()) ? 1 : 0);
		}
		// Each later category is scored only while all earlier ones tie, so a pitch match outranks
		// any slant, weight or stretch match, and a slant match outranks weight and stretch.
		if (firstScore == secondScore)
		{
			if (slant > FontSlant.Normal)
			{
				firstScore = ((first.GetSlant() > FontSlant.Normal) ? 1 : 0);
				secondScore = ((second.GetSlant() > FontSlant.Normal) ? 1 : 0);
			}
			else
			{
				firstScore = ((first.GetSlant() == FontSlant.Normal) ? 1 : 0);
				secondScore = ((second.GetSlant() == FontSlant.Normal) ? 1 : 0);
			}
			if (firstScore == secondScore)
			{
				// Weight is sorted into three bands: below Normal, above Medium, or Normal through
				// Medium inclusive; a candidate scores 1 when it lies in the requested band.
				if (weight < FontBoldKind.Normal)
				{
					firstScore = ((first.GetWeight() < FontBoldKind.Normal) ? 1 : 0);
					secondScore = ((second.GetWeight() < FontBoldKind.Normal) ? 1 : 0);
				}
				else if (weight > FontBoldKind.Medium)
				{
					firstScore = ((first.GetWeight() > FontBoldKind.Medium) ? 1 : 0);
					secondScore = ((second.GetWeight() > FontBoldKind.Medium) ? 1 : 0);
				}
				else
				{
					firstScore = ((first.GetWeight() >= FontBoldKind.Normal && first.GetWeight() <= FontBoldKind.Medium) ? 1 : 0);
					secondScore = ((second.GetWeight() >= FontBoldKind.Normal && second.GetWeight() <= FontBoldKind.Medium) ? 1 : 0);
				}
				if (firstScore == secondScore)
				{
					if (stretch < DepthAlign.Normal)
					{
						firstScore = ((first.GetStretch() < DepthAlign.Normal) ? 1 : 0);
						secondScore = ((second.GetStretch() < DepthAlign.Normal) ? 1 : 0);
					}
					else if (stretch > DepthAlign.Normal)
					{
						firstScore = ((first.GetStretch() > DepthAlign.Normal) ? 1 : 0);
						secondScore = ((second.GetStretch() > DepthAlign.Normal) ? 1 : 0);
					}
					else
					{
						firstScore = ((first.GetStretch() == DepthAlign.Normal) ? 1 : 0);
						secondScore = ((second.GetStretch() == DepthAlign.Normal) ? 1 : 0);
					}
				}
			}
		}
		// Equal category scores fall through to distance tests, where the smaller gap favours that
		// font.
		if (firstScore < secondScore)
		{
			return -1;
		}
		if (firstScore > secondScore)
		{
			return 1;
		}
		// Distances use the enums' integer values: a requested slant of 2 against candidate values
		// 0 and 1 gives gaps 2 and 1, so second is nearer and -1 is returned.
		firstScore = Math.Abs((int)slant - (int)first.GetSlant());
		secondScore = Math.Abs((int)slant - (int)second.GetSlant());
		if (firstScore < secondScore)
		{
			return 1;
		}
		if (firstScore > secondScore)
		{
			return -1;
		}
		firstScore = Math.Abs((int)weight - (int)first.GetWeight());
		secondScore = Math.Abs((int)weight - (int)second.GetWeight());
		if (firstScore < secondScore)
		{
			return 1;
		}
		if (firstScore > secondScore)
		{
			return -1;
		}
		firstScore = Math.Abs((int)stretch - (int)first.GetStretch());
		secondScore = Math.Abs((int)stretch - (int)second.GetStretch());
		if (firstScore < secondScore)
		{
			return 1;
		}
		if (firstScore > secondScore)
		{
			return -1;
		}
		return 0;
	}

	/// <summary>
	/// One pass keeping the running best; a candidate replaces it only when Compare is strictly
	/// negative, so among equals the first in sequence stays. Empty input yields null.
	/// </summary>
	internal static FontDescriptor2 FindBestEntry(this IEnumerable<FontDescriptor2> candidates, bool? fixedPitch, FontSlant slant, FontBoldKind weight, DepthAlign stretch)
	{
		IEnumerator<FontDescriptor2> enumerator = candidates.GetEnumerator();
		if (!enumerator.MoveNext())
		{
			return null;
		}
		FontDescriptor2 best = enumerator.Current;
		while (enumerator.MoveNext())
		{
			if (Compare(fixedPitch, slant, weight, stretch, best, enumerator.Current) < 0)
			{
				best = enumerator.Current;
			}
		}
		return best;
	}

	/// <summary>
	/// Same scan over ColorValue items, comparing the descriptors returned by GetDescriptor.
	/// </summary>
	internal static ColorValue FindBestEntry(this IEnumerable<ColorValue> candidates, bool? fixedPitch, FontSlant slant, FontBoldKind weight, DepthAlign stretch)
	{
		IEnumerator<ColorValue> enumerator = candidates.GetEnumerator();
		if (!enumerator.MoveNext())
		{
			return null;
		}
		ColorValue best = enumerator.Current;
		while (enumerator.MoveNext())
		{
			if (Compare(fixedPitch, slant, weight, stretch, best.GetDescriptor(), enumerator.Current.GetDescriptor()) < 0)
			{
				best = enumerator.Current;
			}
		}
		return best;
	}

	/// <summary>
	/// Name match comes first: the decoded string is removed from the requested family and from
	/// each candidate's face and family names, which are then compared ignoring case. A null
	/// familyName throws from Replace.
	/// </summary>
	internal static ColorValue FindBestFamilyMatch(this IEnumerable<ColorValue> candidates, string familyName, bool? fixedPitch, FontSlant slant, FontBoldKind weight, DepthAlign stretch, bool useFallbacks)
	{
		string exactFace = familyName.Replace(ResourceStringDecoder.GetString(508186923), string.Empty);
		ColorValue match = candidates.Where(candidate => exactFace.Equals(candidate.GetDescriptor().GetFaceName().Replace(ResourceStringDecoder.GetString(508186923), string.Empty), StringComparison.InvariantCultureIgnoreCase) || exactFace.Equals(candidate.GetFamily().GetName().Replace(ResourceStringDecoder.GetString(508186923), string.Empty), StringComparison.InvariantCultureIgnoreCase)).FindBestEntry(fixedPitch, slant, weight, stretch);
		if (match != null)
		{
			return match;
		}
		// Only when nothing matched and useFallbacks is set, the name is split by
		// FontNameParser.TrySplitFamilies and candidates are matched by family name alone; a
		// failed split or no hit returns null.
		if (useFallbacks && FontNameParser.TrySplitFamilies(exactFace, out string[] array))
		{
			string[] familyNames = array.Select(name => name.Replace(ResourceStringDecoder.GetString(508186923), string.Empty)).ToArray();
			match = candidates.Where(candidate =>
			{
				string exactFamily = candidate.GetFamily().GetName().Replace(ResourceStringDecoder.GetString(508186923), string.Empty);
				return familyNames.Any(name => exactFamily.Equals(name, StringComparison.InvariantCultureIgnoreCase));
			}).FindBestEntry(fixedPitch, slant, weight, stretch);
		}
		return match;
	}

	/// <summary>
	/// Stripped keywords override the descriptor's Slant and Weight, while a non-empty StyleName
	/// replaces the face name entirely but keeps those overrides.
	/// </summary>
	internal static ColorValue FindBestDescriptorMatch(this IEnumerable<ColorValue> candidates, FontDescriptor descriptor, bool useFallbacks)
	{
		string targetFaceName = StripStyleKeywords(descriptor.FamilyName(), out FontSlant? slant, out FontBoldKind? weight);
		string text = descriptor.StyleName();
		if (!string.IsNullOrEmpty(text))
		{
			targetFaceName = text.Replace(ResourceStringDecoder.GetString(508186923), string.Empty);
		}
		// Pitch and stretch always come straight from the descriptor, here and in the fallback
		// below.
		ColorValue match = candidates.Where(candidate => targetFaceName.Equals(candidate.GetDescriptor().GetFaceName().Replace(ResourceStringDecoder.GetString(508186923), string.Empty), StringComparison.InvariantCultureIgnoreCase) || targetFaceName.Equals(candidate.GetFamily().GetName().Replace(ResourceStringDecoder.GetString(508186923), string.Empty), StringComparison.InvariantCultureIgnoreCase)).FindBestEntry(descriptor.IsFixedPitch(), slant ?? descriptor.Slant(), weight ?? descriptor.Weight(), descriptor.Stretch());
		if (match != null)
		{
			return match;
		}
		if (useFallbacks && FontNameParser.TrySplitFamilies(targetFaceName, out string[] array))
		{
			string[] familyList = array.Select(name => name.Replace(ResourceStringDecoder.GetString(508186923), string.Empty)).ToArray();
			match = candidates.Where(candidate =>
			{
				string exactName = candidate.GetFamily().GetName().Replace(ResourceStringDecoder.GetString(508186923), string.Empty);
				return familyList.Any(name => exactName.Equals(name, StringComparison.InvariantCultureIgnoreCase));
			}).FindBestEntry(descriptor.IsFixedPitch(), slant ?? descriptor.Slant(), weight ?? descriptor.Weight(), descriptor.Stretch());
		}
		return match;
	}
}
