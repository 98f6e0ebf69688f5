/// <summary>
/// Looks up an entry keyed by kind.axFgu(). It compares rule.rTFgZ() with CurveMath.Z's result as
/// at most, at least or exactly equal. It returns false when the lookup finds nothing.
/// </summary>
internal sealed class ThresholdCondition : IRenderer
{
	public ThresholdCondition()
	{
	}

	public bool Render(ComparisonKind kind, Rule2 rule)
	{
		INamed named = CollectionHelper.Z(Catalog.c, kind.axFgu());
		if (named != null)
		{
			double num = CurveMath.Z(named, (IMeasureSource)rule, (Precision)1);
			double num2 = rule.rTFgZ();
			if (kind.axFgu())
			{
				return num2 <= num;
			}
			if (kind.axFgZ())
			{
				return num2 >= num;
			}
			return num == num2;
		}
		return false;
	}
}
