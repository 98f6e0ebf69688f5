/*
 * Adds three one-call checks: whether a provider or a media rule holds a given rule, and whether
 * any rule of a document rule matches a value.
 */
using System.Linq;

internal static class ProviderExtensions
{
    public static bool HasRule(this RuleProvider provider, Rule2 rule)
    {
        return provider.kxFgZ().sTFgZ(rule);
    }
    public static bool HasRuleIn(this ICssMediaRule mediaRule, Rule2 rule)
    {
        return RuleChecks.Z(mediaRule.Media, rule);
    }
    public static bool HasMatch(this ICssDocumentRule documentRule, LocatorValue value)
    {
        return documentRule.GetRules().Any((MatchItem item) => item.vxFgZ(value));
    }
}
