/*
 * Serialises CSS nodes to text by handing itself to each node's WriteCss, so nested nodes call
 * back into the same joiner and its flags. The methods that build blocks return an empty string
 * when nothing has content, unless debug is set. HasContent walks grouping rules recursively to
 * make that decision. The compact flag only governs Escape.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

internal sealed class PlainTextFormatter : ITextJoiner
{
    private bool compact;

    private bool debug;

    public bool IsCompact()
    {
        return compact;
    }

    public void IsCompact(bool value)
    {
        compact = value;
    }

    public bool IsDebug()
    {
        return debug;
    }

    public void IsDebug(bool value)
    {
        debug = value;
    }

    string ITextJoiner.JoinRules(IEnumerable<ICssNode> nodes)
    {
        // Nodes are concatenated with no separator and no braces.
        if (IsDebug() || HasContent(nodes))
        {
            StringBuilder stringBuilder = StringBuilderHelper.irm();
            using (StringWriter stringWriter = new StringWriter(stringBuilder))
            {
                foreach (ICssNode item in nodes)
                {
                    item.WriteCss(stringWriter, this);
                }
            }

            return StringBuilderHelper.Z(stringBuilder);
        }

        return string.Empty;
    }

    string ITextJoiner.JoinLines(IEnumerable<ICssNode> nodes)
    {
        if (IsDebug() || HasContent(nodes))
        {
            // Works like JoinRules but wraps the output in braces, so rules a and b give {ab}.
            StringBuilder stringBuilder = StringBuilderHelper.irm().Append('{');
            using (StringWriter stringWriter = new StringWriter(stringBuilder))
            {
                foreach (ICssNode item in nodes)
                {
                    item.WriteCss(stringWriter, this);
                }
            }

            return StringBuilderHelper.Z(stringBuilder.Append('}'));
        }

        return string.Empty;
    }

    string ITextJoiner.JoinWithFlag(string name, string value, bool important)
    {
        // Appends the decoded important marker only when important is true.
        return name + ResourceStringDecoder.GetString(508184633) + value + (important ? ResourceStringDecoder.GetString(508188942) : string.Empty);
    }

    string ITextJoiner.JoinAll(IEnumerable<ICssNode> nodes)
    {
        // Here content means at least one StyleValue among the nodes, not the HasContent test.
        if (IsDebug() || nodes.OfType<StyleValue>().Any())
        {
            StringBuilder stringBuilder = StringBuilderHelper.irm().Append('{');
            using (StringWriter stringWriter = new StringWriter(stringBuilder))
            {
                foreach (ICssNode item in nodes)
                {
                    item.WriteCss(stringWriter, this);
                    stringWriter.Write(';');
                }

                // Drops the trailing semicolon, and the length check keeps the opening brace when
                // nothing was written; two declarations a and b give {a;b}, and an empty debug
                // list gives {}.
                if (stringBuilder.Length > 1)
                {
                    stringBuilder.Remove(stringBuilder.Length - 1, 1);
                }
            }

            return StringBuilderHelper.Z(stringBuilder.Append('}'));
        }

        return string.Empty;
    }

    string ITextJoiner.JoinPair(string name, string value)
    {
        return FormatDefaults.Z.JoinPair(name, value);
    }

    string ITextJoiner.JoinWithSeparator(string name, string prefix, string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            // An empty value discards the name too; a non-empty prefix is joined by a decoded
            // separator, while an empty prefix gives name plus value.
            return name + (string.IsNullOrEmpty(prefix) ? string.Empty : (ResourceStringDecoder.GetString(508186923) + prefix)) + value;
        }

        return string.Empty;
    }

    string ITextJoiner.Escape(string text)
    {
        // Outside compact mode this returns an empty string instead of escaped text.
        if (!IsCompact())
        {
            return string.Empty;
        }

        return FormatDefaults.Z.Escape(text);
    }

    private static bool HasContent(IEnumerable<ICssNode> nodes)
    {
        // Only rule nodes are examined; other nodes never count as content.
        foreach (ICssRule item in nodes.OfType<ICssRule>())
        {
            switch (item.Z)
            {
                case (NodeKind5)4:
                case (NodeKind5)12:
                case (NodeKind5)13:
                    // Grouping kinds 4, 12 and 13 count only if some nested rule has content, so
                    // one holding just a style rule with an empty style gives false.
                    if (HasContent(((ICssGroupingRule)item).Z))
                    {
                        return true;
                    }

                    break;
                case (NodeKind5)7:
                    // Kind 7 recurses into its u list in the same way.
                    if (HasContent(((hn)item).u))
                    {
                        return true;
                    }

                    break;
                case (NodeKind5)5:
                    if (((ICssFontFaceRule)item).Style.Any())
                    {
                        return true;
                    }

                    break;
                case (NodeKind5)6:
                    if (((ICssPageRule)item).Style.Any())
                    {
                        return true;
                    }

                    break;
                case (NodeKind5)1:
                    if (((ICssStyleRule)item).Style.Any())
                    {
                        return true;
                    }

                    break;
                case (NodeKind5)8:
                    if (((ICssKeyframeRule)item).Style.Any())
                    {
                        return true;
                    }

                    break;
                default:
                    // Any kind not listed counts as content at once.
                    return true;
            }
        }

        return false;
    }
}
