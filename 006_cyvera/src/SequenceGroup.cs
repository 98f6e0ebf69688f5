/*
 * Treats selector parts as alternatives. The items are copied to an array at construction, so
 * later changes to the source do not affect it. Matches succeeds when any part matches, and an
 * empty group never does. WriteCss writes each part with a fixed separator between parts but none
 * before the first.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class SequenceGroup : TypeSymbol, ICssNode
{
    private readonly TypeSymbol[] items;
    public SequenceGroup(IEnumerable<TypeSymbol> items)
    {
        this.items = items.ToArray();
    }
    public bool Matches(Rule2 rule)
    {
        foreach (TypeSymbol item in this.items)
        {
            if (item.Matches(rule))
            {
                return true;
            }
        }
        return false;
    }
    public void WriteCss(System.IO.TextWriter writer, ITextJoiner joiner)
    {
        bool flag = true;
        foreach (TypeSymbol item in this.items)
        {
            if (flag)
            {
                flag = false;
            }
            else
            {
                writer.Write(ResourceStringDecoder.GetString(508184766));
            }
            item.WriteCss(writer, joiner);
        }
    }
}
