/// <summary>
/// Computes column flags for the target's path, treating null as empty. Starting from the query's
/// base flags, it toggles PatternMatch when the target's pattern matches. It toggles Location when
/// a non-empty path parses as an absolute or rooted locator; XOR clears a flag the base already
/// set.
/// </summary>
internal sealed class PathAttributeFilter : ColumnConverterBase {
	public PathAttributeFilter(ColumnContext context, string name)
		: base(context, name, true) {
	}

	public override ColumnValue GetFlags(Query query) {
		string path = GetTarget().Path ?? string.Empty;
		ColumnValue flags = ColumnConverterBase.GetBaseFlags(query);
		if (ColumnConverterBase.Matches(GetTarget().Pattern, path)) {
			flags ^= ColumnValue.PatternMatch;
		}
		if (PathAttributeFilter.IsLocation(path) && !string.IsNullOrEmpty(path)) {
			flags ^= ColumnValue.Location;
		}
		return flags;
	}

	private static bool IsLocation(string value) {
		if (!string.IsNullOrEmpty(value)) {
			LocatorValue locator = new LocatorValue(value);
			return locator.IsAbsolute() || locator.IsRooted();
		}
		return false;
	}
}
