/// <summary>
/// Looks up a value in Catalog.c for the comparison and, when one is found, checks rule.rTFgC()
/// against the number derived from it. The check is "at most" when axFgu is set, "at least" when
/// axFgZ is set, and exact equality otherwise. When no value is found the result is false.
/// </summary>
internal sealed class ThresholdChecker : IRenderer {
	public bool Render(ComparisonKind comparison, Rule2 rule) {
		INamed value = CollectionHelper.Z(Catalog.c, comparison.axFgu());
		if (value != null) {
			double expected = CurveMath.Z(value, (IMeasureSource) rule, (Precision) 1);
			double actual = rule.rTFgC();
			if (comparison.axFgu())
				return actual <= expected;
			if (comparison.axFgZ())
				return actual >= expected;
			return expected == actual;
		}
		return false;
	}
}
