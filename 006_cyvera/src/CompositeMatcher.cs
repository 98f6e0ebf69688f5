/*
 * Combines child filters so that an element matches only when every item matches it in the same
 * scope, and renders as the items' texts placed back to back.
 */
using System.Collections.Generic;

internal sealed class CompositeMatcher : ItemCollection5, IFilter
{
    /// <summary>
    /// Stops at the first failing item; with no items it always matches.
    /// </summary>
    public bool IsMatch(IElement element, IElement scope)
    {
        for (int index = 0; index < Items.Count; index++)
        {
            if (!Items[index].IsMatch(element, scope))
            {
                return false;
            }
        }
        return true;
    }

    public void Accept(IWriter2 writer)
    {
        writer.VisitFilters((IEnumerable<IFilter>)Items);
    }

    /// <summary>
    /// Texts are joined in item order with no separator.
    /// </summary>
    protected override string BuildText()
    {
        string[] parts = new string[Items.Count];
        for (int index = 0; index < Items.Count; index++)
        {
            parts[index] = Items[index].GetText();
        }
        return string.Concat(parts);
    }
}
