/*
 * Leaf node reporting Keyword.n as both name and label, with no children; GetChildren returns the
 * shared empty array.
 */
using System.Runtime.CompilerServices;

internal sealed class EmptyElement : IPrefix, ExpressionBase, INamed
{
    [SpecialName]
    public string GetName()
    {
        return Keyword.n;
    }

    [SpecialName]
    public INamed[] GetChildren()
    {
        return System.Array.Empty<INamed>();
    }

    [SpecialName]
    public string GetLabel()
    {
        return Keyword.n;
    }
}
