/// <summary>
/// A page rule that keeps a selector and a style block built against itself. Setting Title resolves
/// the text through Lookup, and reading it gives the selector's text or null. OnBind copies another
/// page rule by sharing its selector and importing its style values. WriteCss joins the style lines
/// into one block and writes it with the title.
/// </summary>
internal sealed class CssPageRule : ElementBase, ICssPageRule, ICssRule, ICssNode {
    private readonly StyleSetBuilder style;

    private IFilter selector;

    internal CssPageRule(StyleSheetOwner owner) : base(owner, RuleKind.Page) {
        style = new StyleSetBuilder((ICssRule)this);
    }

    public string Title {
        get {
            return selector?.Text;
        }
        set {
            selector = Lookup(value);
        }
    }

    public IFilter Selector {
        get {
            return selector;
        }
    }

    ICssStyleDeclaration ICssPageRule.Style {
        get {
            return style;
        }
    }

    public StyleSetBuilder GetRoot() {
        return style;
    }

    protected override void OnBind(ICssRule rule) {
        // A rule that is not an ICssPageRule fails this cast with InvalidCastException.
        ICssPageRule source = (ICssPageRule)rule;
        selector = source.Selector;
        style.Import((global::System.Collections.Generic.IEnumerable<StyleValue>)source.Style);
    }

    public override void WriteCss(global::System.IO.TextWriter writer, ITextJoiner joiner) {
        string block = joiner.JoinLines(style);
        writer.Write(joiner.JoinWithSeparator(EncodedStrings.Text10, Title, block));
    }
}
