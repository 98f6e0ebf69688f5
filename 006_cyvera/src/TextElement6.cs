/*
 * Represents a CSS rule of kind 10 holding a text value and an optional suffix, both kept
 * non-null. Binding copies both from another rule, setters first check the container's rule list,
 * and WriteCss emits a single name/value pair.
 */
using System.IO;

internal sealed class TextElement6 : ElementBase, ITextValue, ICssRule, ICssNode
{
    private string text;

    private string suffix;

    internal TextElement6(Container3 container)
        : base(container, (NodeKind5)10)
    {
        text = string.Empty;
        suffix = string.Empty;
    }

    public string Text
    {
        get
        {
            return text;
        }
        set
        {
            // The check throws before assigning, so a rejected set leaves the old text in place;
            // null becomes empty.
            EnsureNoConflictingRules();
            text = value ?? string.Empty;
        }
    }

    public string Suffix
    {
        get
        {
            return suffix;
        }
        set
        {
            EnsureNoConflictingRules();
            suffix = value ?? string.Empty;
        }
    }

    protected override void OnBind(ICssRule rule)
    {
        ITextValue source = (ITextValue)rule;
        text = source.Text;
        suffix = source.Suffix;
    }

    public override void WriteCss(TextWriter writer, ITextJoiner joiner)
    {
        // The decoded separator appears only between a non-empty suffix and the text, so an empty
        // suffix writes just the decoded text.
        string separator = ((!string.IsNullOrEmpty(suffix)) ? ResourceStringDecoder.GetString(508186923) : string.Empty);
        string value = suffix + separator + StringExtensions.DecodeText(text);
        writer.Write(joiner.JoinPair(EncodedStrings.Text09, value));
    }

    private static bool IsConflictingKind(NodeKind5 kind)
    {
        // Kinds 2, 3 and 10 may coexist; any other kind in the container makes the setters throw
        // DomException code 11.
        return kind != (NodeKind5)2 && kind != (NodeKind5)3 && kind != (NodeKind5)10;
    }

    private void EnsureNoConflictingRules()
    {
        // With no container or no rule list there is nothing to check.
        ux rules = ((ElementBase)this).Container()?.u;
        if (rules == null)
        {
            return;
        }

        foreach (ICssRule rule in rules)
        {
            if (IsConflictingKind(rule.Z))
            {
                throw new DomException((ExceptionCode)11);
            }
        }
    }
}
