/*
 * String helpers for style values: turn a colour string into hex, split a leading number from its
 * unit suffix, and put escaped text into a fixed format.
 */
using System.Globalization;

internal static class StringExtensions {
	/// <summary>
	/// Text that does not parse as a colour is returned unchanged.
	/// </summary>
	public static string ResolveTag(this string value) {
		RgbColor color;
		color = default(RgbColor);
		if (RgbColor.TryParse(value, out color)) {
			return color.ToHexString();
		}

		return value;
	}

	/// <summary>
	/// Scans back past trailing non-digits, parses the rest as an invariant double and returns the
	/// suffix, so "12.5pt" gives 12.5 and "pt". When there is no digit or the parse fails, the
	/// result is 0 and null.
	/// </summary>
	public static string SplitTrailingNumber(this string value, out double number) {
		if (!string.IsNullOrEmpty(value)) {
			int end = value.Length;
			int previous;
			do {
				if (CharClass.IsDigit(value[end - 1])) {
					break;
				}

				previous = end - 1;
				end = previous;
			}
			while (previous > 0);
			if (end > 0 && double.TryParse(value.Substring(0, end), NumberStyles.Any, CultureInfo.InvariantCulture, out number)) {
				return value.Substring(end);
			}
		}

		number = 0d;
		return null;
	}

	public static string DecodeText(this string value) {
		// The text is escaped first and then placed into Defaults3.QuotedFormat.
		string escaped = IntConverter.Escape(value);
		return IntConverter.Format(Defaults3.QuotedFormat, escaped);
	}
}
