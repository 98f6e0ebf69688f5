/// <summary>
/// Compares rule.rTFgt() with a value resolved from Catalog.x. When axFgu() is set the check is
/// less-or-equal, when axFgZ() is set it is greater-or-equal, and otherwise it is exact equality.
/// When no value resolves, the rule fails.
/// </summary>
internal sealed class SizeMatchRule : IRenderer
{
    public SizeMatchRule()
    {
    }

    public bool Render(ComparisonKind comparison, Rule2 rule)
    {
        ColorValue2 defaultValue = new ColorValue2(1.0, ColorValue2.ColorSpace.None);
        INamed value = CollectionHelper.Z(comparison.axFgZ() || comparison.axFgu() ? Catalog.x : CollectionHelper.Z(Catalog.x, defaultValue), comparison.axFgu());
        if (value != null)
        {
            int expected = CurveMath.hsu(value);
            int actual = rule.rTFgt();
            if (comparison.axFgu())
            {
                return actual <= expected;
            }

            if (comparison.axFgZ())
            {
                return actual >= expected;
            }

            return expected == actual;
        }

        return false;
    }
}
