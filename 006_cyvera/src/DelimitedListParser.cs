using System.Collections.Generic;

internal sealed partial class DelimitedListParser {

	/** Get the names of a comma separated name/value list */
	internal static IEnumerable<string> EnumerateNames(string text) {
		// Null or empty input gives no names instead of throwing.
		if (string.IsNullOrEmpty(text)) {
			yield break;
		}
		foreach (SplitItem item in wlr(text)) {
			yield return item.wmk();
		}
	}

	/** Split a list into name/value items; a name ending in a comma has an empty value */
	internal static IEnumerable<SplitItem> SplitCommaPairs(string text) {
		string[] parts = StringSplitter.aoss(text.Trim());
		for (int index = 0; index < parts.Length; index++) {
			string name = parts[index];
			string value = null;
			// Empty parts, as from repeated separators, are skipped.
			if (name.Length == 0) {
				continue;
			}
			if (name[name.Length - 1] == ',') {
				name = name.Remove(name.Length - 1);
				value = string.Empty;
			} else {
				// A name without a trailing comma takes the next part as its value; a name in the
				// last part has a null value.
				index++;
				if (index < parts.Length) {
					value = parts[index];
					int comma = value.IndexOf(',');
					// When the value runs into the next name, e.g. "b,c", the value becomes "b",
					// the part becomes "c", and the index is stepped back so "c" is read as the
					// next name.
					if (comma != -1) {
						parts[index] = value.Substring(comma + 1);
						value = value.Substring(0, comma);
						index--;
					}
				}
			}
			SplitItem item = new SplitItem();
			item.wmk(name);
			item.wml(value);
			yield return item;
		}
	}
}
