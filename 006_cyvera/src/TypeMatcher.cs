/// <summary>
/// Finds the catalog entry named by the comparison kind and succeeds when CurveMath.IsPresent for
/// it equals the rule's expected value. An unknown name always fails.
/// </summary>
internal sealed class TypeMatcher : IRenderer
{
    public bool Render(ComparisonKind kind, Rule2 rule)
    {
        INamed entry = CollectionHelper.Find(Catalog.Entries, kind.GetName());
        if (entry != null)
        {
            bool actual = CurveMath.IsPresent(entry);
            bool expected = rule.GetExpected();
            return actual == expected;
        }
        return false;
    }
}
