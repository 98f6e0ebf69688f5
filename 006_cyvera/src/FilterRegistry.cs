/*
 * Maps rule names to element filters so that a filter can be found by name. The table is filled
 * when the registry is built, and callers can add or remove entries afterwards. Name comparison
 * ignores case, so names differing only in case share one entry. Locate tries the table first and
 * otherwise falls back to a lookup that returns null here.
 */
using System;

internal sealed class FilterRegistry : IResourceLocator
{
    /// <summary>
    /// Each FilterRule pairs a predicate over an element with the same name it is stored under. One
    /// name maps to NoopHandler. The casts to Container or IParentNode throw InvalidCastException
    /// for elements of other types. The e entry is true when either the m or the k predicate is
    /// true. In the two last entries, &amp;&amp; evaluates C[0] only when O is true, and the final
    /// entry also needs C[0].p to be non-empty.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<string, IFilter> filters =
        new System.Collections.Generic.Dictionary<string, IFilter>(StringComparer.OrdinalIgnoreCase)
        {
            { RuleKind.Z, new FilterRule(element => ((Container)element).y.k == element, RuleKind.Z) },
            { RuleKind.u, NoopHandler.Instance },
            { RuleKind.C, new FilterRule(element => PropertyAccessor.u(element), RuleKind.C) },
            { RuleKind.y, new FilterRule(element => PropertyAccessor.C(element), RuleKind.y) },
            { RuleKind.U, new FilterRule(element => PropertyAccessor.y(element), RuleKind.U) },
            { RuleKind.b, new FilterRule(element => PropertyAccessor.X(element), RuleKind.b) },
            { RuleKind.D, new FilterRule(element => PropertyAccessor.P(element), RuleKind.D) },
            { RuleKind.t, new FilterRule(element => PropertyAccessor.G(element), RuleKind.t) },
            { RuleKind.M, new FilterRule(element => ((IParentNode)element).y == 0 && IntConverter.Z(((Container)element).p, string.Empty), RuleKind.M) },
            { RuleKind.e, new FilterRule(element => PropertyAccessor.I(element) || PropertyAccessor.O(element), RuleKind.e) },
            { RuleKind.m, new FilterRule(element => PropertyAccessor.I(element), RuleKind.m) },
            { RuleKind.k, new FilterRule(element => PropertyAccessor.O(element), RuleKind.k) },
            { RuleKind.p, new FilterRule(element => PropertyAccessor.p(element), RuleKind.p) },
            { RuleKind.O, new FilterRule(element => PropertyAccessor.jwl(element), RuleKind.O) },
            { RuleKind.I, new FilterRule(element => element.G0FgZ(), RuleKind.I) },
            { RuleKind.d, new FilterRule(element => PropertyAccessor.U(element), RuleKind.d) },
            { RuleKind.x, new FilterRule(element => PropertyAccessor.b(element), RuleKind.x) },
            { RuleKind.E, new FilterRule(element => PropertyAccessor.D(element), RuleKind.E) },
            { RuleKind.c, new FilterRule(element => PropertyAccessor.t(element), RuleKind.c) },
            { RuleKind.v, new FilterRule(element => PropertyAccessor.M(element), RuleKind.v) },
            { RuleKind.H, new FilterRule(element => PropertyAccessor.e(element), RuleKind.H) },
            { RuleKind.q, new FilterRule(element => PropertyAccessor.m(element), RuleKind.q) },
            { RuleKind.N, new FilterRule(element => PropertyAccessor.k(element), RuleKind.N) },
            { RuleKind.A, new FilterRule(element => PropertyAccessor.N(element), RuleKind.A) },
            { RuleKind.X, new FilterRule(element => PropertyAccessor.v(element), RuleKind.X) },
            { RuleKind.P, new FilterRule(element => PropertyAccessor.E(element), RuleKind.P) },
            { RuleKind.J, new FilterRule(element => PropertyAccessor.H(element), RuleKind.J) },
            { RuleKind.g, new FilterRule(element => PropertyAccessor.q(element), RuleKind.g) },
            { RuleKind.G, new FilterRule(element => PropertyAccessor.A(element), RuleKind.G) },
            { RuleKind.K, new FilterRule(element => PropertyAccessor.c(element), RuleKind.K) },
            { RuleKind.T, new FilterRule(element => PropertyAccessor.x(element), RuleKind.T) },
            { RuleKind.n, new FilterRule(element => PropertyAccessor.d(element), RuleKind.n) },
            { iL.Z, new FilterRule(element => PropertyAccessor.jwk(element, iL.Z), iL.Z) },
            { iL.u, new FilterRule(element => PropertyAccessor.jwk(element, iL.u), iL.u) },
            { iL.U, new FilterRule(element => ((Container)element).O && ((Container)element).C[0].m == NodeKind4.jwi, iL.U) },
            {
                iL.b, new FilterRule(element => ((Container)element).O && ((Container)element).C[0].m == NodeKind4.jwi && ((Container)element).C[0].p.Length > 0, iL.b)
            },
        };

    /// <summary>
    /// Uses Dictionary.Add, so a name already present, ignoring case, throws ArgumentException
    /// instead of replacing the filter.
    /// </summary>
    public void Register(string name, IFilter filter) => filters.Add(name, filter);

    /// <summary>
    /// Returns the removed filter, or null when no entry has that name.
    /// </summary>
    public IFilter Remove(string name)
    {
        if (filters.TryGetValue(name, out var filter))
        {
            filters.Remove(name);
        }
        return filter;
    }

    protected IFilter FallbackLookup(string name) => null;

    /// <summary>
    /// An unknown name gives null, because FallbackLookup always returns null in this class.
    /// </summary>
    public IFilter Locate(string name) => filters.TryGetValue(name, out var filter)
        ? filter
        : FallbackLookup(name);
}
