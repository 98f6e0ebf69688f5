/*
 * Represents a style rule element made of a target filter and a declaration block built by
 * StyleSetBuilder. The target comes either from parsing text through Lookup or from another style
 * rule in OnBind. WriteCss then joins the target's display text with the formatted block.
 */
using System.Collections.Generic;

internal sealed class BoundValue : ElementBase, ICssStyleRule, ICssRule, ICssNode {
    private readonly StyleSetBuilder style;
    private IFilter filter;

    internal BoundValue(Container3 container) : base(container, NodeKind5.Style) {
        style = new StyleSetBuilder(this);
    }

    public IFilter Target() {
        return this.filter;
    }

    public string TargetText() {
        // Yields null while no target has been resolved or bound, and WriteCss passes that null
        // straight to the joiner.
        return this.filter?.DisplayText();
    }

    public void ResolveTarget(string text) {
        this.filter = Lookup(text);
    }

    ICssStyleDeclaration ICssStyleRule.Style {
        get {
            return style;
        }
    }

    public StyleSetBuilder GetRoot() {
        return style;
    }

    protected override void OnBind(ICssRule rule) {
        ICssStyleRule styleRule = (ICssStyleRule)rule;
        this.filter = styleRule.Target();
        // The other rule's Style must also be enumerable as StyleValue items, or this cast throws.
        style.Assign((IEnumerable<StyleValue>)styleRule.Style);
    }

    public override void WriteCss(System.IO.TextWriter writer, ITextJoiner joiner) {
        string block = style.Format(joiner);
        writer.Write(joiner.JoinWithSeparator(TargetText(), null, block));
    }
}
