/*
 * Grouping style rule of kind Supports that holds a parsed condition as its target. The target is
 * set by parsing text against the owning style sheet's session, or copied from another rule in
 * OnBind. WriteCss writes the condition and the joined child rules through the joiner.
 */
using System.IO;

internal sealed class NamedTypeNode : TypeNodeBase, RuleProvider, INamed2, ICssGroupingRule, ICssRule, ICssNode
{
    private TypeSymbol target;

    internal NamedTypeNode(Container3 container)
        : base(container, NodeKind5.Supports)
    {
    }

    public string GetTypeName()
    {
        return SerializationExtensions.ToText((ICssNode)target);
    }

    public void SetTypeName(string value)
    {
        ResolveTarget(value, true);
    }

    public TypeSymbol GetTarget()
    {
        return target;
    }

    /// <summary>
    /// Parses using the containing style sheet's session, or a null session when there is no
    /// container. On failure the old target is kept, and the call either throws a Syntax
    /// DomException or returns false.
    /// </summary>
    public bool ResolveTarget(string text, bool throwOnError)
    {
        IDocumentSession session = ((IStyleSheet)((ElementBase)this).Container())?.GetSession();
        TypeSymbol symbol = ConditionParser.Parse(text, session);
        if (symbol == null)
        {
            if (throwOnError)
            {
                throw new DomException(ExceptionCode.Syntax);
            }
            return false;
        }
        target = symbol;
        return true;
    }

    protected override void OnBind(ICssRule rule)
    {
        base.OnBind(rule);
        // The bound rule must implement RuleProvider; otherwise the cast throws
        // InvalidCastException.
        RuleProvider provider = (RuleProvider)rule;
        target = provider.GetTarget();
    }

    public override void WriteCss(TextWriter writer, ITextJoiner joiner)
    {
        string rules = joiner.JoinLines(GetRules());
        writer.Write(joiner.JoinWithSeparator(EncodedStrings.Text01, GetTypeName(), rules));
    }
}
