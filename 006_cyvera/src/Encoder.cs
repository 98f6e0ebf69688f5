/*
 * Keyframe rule holding a selector and a style set. The name is read from and written to the
 * selector, OnBind copies both from another keyframe rule, and WriteCss emits the name with the
 * serialized styles through the joiner.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class Encoder : ElementBase, ICssKeyframeRule, ICssRule, ICssNode
{
    private readonly StyleSetBuilder styles;

    private Sx selector;

    internal Encoder(ex container) : base(container, yx.KeyframeRule)
    {
        this.styles = new StyleSetBuilder((ICssRule)this);
    }

    public string GetName()
    {
        Sx sx = this.selector;
        if (sx == null)
        {
            return null;
        }
        // With no selector set, the name is null.
        return Mw.Z((ICssNode)sx);
    }

    public void SetName(string name)
    {
        // The whole selector is replaced by the parse of name.
        this.selector = IL.Z(name);
    }

    public Sx GetSelector()
    {
        return this.selector;
    }

    ICssStyleDeclaration ICssKeyframeRule.Style
    {
        get
        {
            return this.styles;
        }
    }

    public StyleSetBuilder GetRoot()
    {
        return this.styles;
    }

    protected override void OnBind(ICssRule rule)
    {
        // The cast throws InvalidCastException for any rule that is not a keyframe rule.
        ICssKeyframeRule keyframeRule = (ICssKeyframeRule)rule;
        this.styles.Z((IEnumerable<StyleValue>)keyframeRule.Style);
        this.selector = keyframeRule.GetSelector();
    }

    public override void WriteCss(TextWriter writer, ITextJoiner joiner)
    {
        // Styles are serialized first; a null name is passed on to the joiner as it is.
        string str = this.styles.Z(joiner);
        writer.Write(joiner.JoinWithSeparator(this.GetName(), null, str));
    }
}
