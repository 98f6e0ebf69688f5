/*
 * A compound selector that matches a rule only when every part matches, and writes its parts in
 * order with a decoded separator between them. The parts are copied into an array when the node is
 * built.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal sealed class SequenceNode : ISelector, ICssNode
{
    private readonly ISelector[] selectors;

    public SequenceNode(IEnumerable<ISelector> selectors)
    {
        // ToArray takes a snapshot, so later changes to the source sequence are not seen; a null
        // source throws ArgumentNullException.
        this.selectors = selectors.ToArray();
    }

    public bool Matches(Rule2 rule)
    {
        // Stops at the first part that fails; with no parts at all, every rule matches.
        foreach (ISelector selector in selectors)
        {
            if (!selector.Matches(rule))
            {
                return false;
            }
        }
        return true;
    }

    public void WriteCss(TextWriter writer, ITextJoiner joiner)
    {
        bool first = true;
        foreach (ISelector selector in selectors)
        {
            // The separator goes only between parts: three parts give two separators, and one or
            // zero parts give none.
            if (first)
            {
                first = false;
            }
            else
            {
                writer.Write(ResourceStringDecoder.GetString(508184669));
            }
            selector.WriteCss(writer, joiner);
        }
    }
}
