/*
 * Adapts a string selector into a provider: a non-null selection becomes a TextValue, and null
 * stays null.
 */
using System;

internal sealed class KeyConverter : IContentProvider
{
    private readonly Func<StringSource, string> selector;

    public KeyConverter(Func<StringSource, string> selector)
    {
        this.selector = selector;
    }

    public INamed Provide(StringSource source)
    {
        string text = selector(source);
        if (text != null)
        {
            return new TextValue(text);
        }

        return null;
    }
}
