/*
 * Gives subclasses a sequence that holds the value once, or nothing when it is null.
 */
using System.Collections.Generic;

internal abstract class ValueHolder
{
    protected static IEnumerable<IElement> EnumerateSingle(IElement value)
    {
        if (value != null)
        {
            yield return value;
        }
    }
}
