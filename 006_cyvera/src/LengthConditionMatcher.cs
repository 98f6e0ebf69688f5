/// <summary>
/// Tests a length condition by dividing a rule's value by 96 (192 gives 2) and comparing it as
/// at-most, at-least or exact; a missing feature gives false.
/// </summary>
internal sealed class LengthConditionMatcher : IRenderer {
	public LengthConditionMatcher() {
	}

	public bool Render(ComparisonKind condition, Rule2 rule) {
		INamed feature = CollectionHelper.Z(Catalog.K, condition.axFgu());
		if (feature != null) {
			double expected = CurveMath.Z(feature);
			float actual = rule.rTFgU() / 96f;
			if (condition.axFgu()) {
				return actual <= expected;
			}
			if (condition.axFgZ()) {
				return actual >= expected;
			}
			return expected == actual;
		}
		return false;
	}
}
