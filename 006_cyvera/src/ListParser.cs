/*
 * Parses comma-separated lists of items into MatchItems through a TokenFactory. Each item is
 * either a URL token or a name followed by a string literal in parentheses. Any syntax error, or
 * any item the factory rejects, makes the whole result null. The string overload also requires the
 * parser to consume all of the text. Empty input gives an empty list, not null.
 */
using System.Collections.Generic;

internal static class ListParser
{
    public static IEnumerable<MatchItem> ParseList(string text, TokenFactory factory)
    {
        StringSource source = new StringSource(text);
        IEnumerable<MatchItem> items = ParseList(source, factory);
        if (!source.IsAtEnd())
            return null;
        return items;
    }

    public static IEnumerable<MatchItem> ParseList(this StringSource source, TokenFactory factory)
    {
        List<MatchItem> items = new List<MatchItem>();
        while (!source.IsAtEnd())
        {
            char next = CharLookup.PeekNonSpace(source);
            // Every item after the first must begin with a comma, which is consumed before the
            // item is read.
            if (items.Count > 0)
            {
                if (next != ',')
                    return null;
                CharLookup.Skip(source);
            }
            int start = source.GetPosition();
            ParseResult url = UrlTokenParser.ParseToken(source);
            string name = Keywords2.Url;
            string value = url?.GetValue();
            if (url == null)
            {
                // A failed URL parse may have moved the position, so the parser rewinds to the
                // item start before trying the name(literal) form.
                CharLookup.Reset(source, start);
                name = TokenReader.ReadToken(source);
                // The opening parenthesis is checked with Current, while the closing one is
                // checked after PeekNonSpace.
                char open = source.Current();
                if (name == null || open != '(')
                    return null;
                CharLookup.Skip(source);
                value = StringLiteralReader.ReadStringLiteral(source);
                if (CharLookup.PeekNonSpace(source) != ')')
                    return null;
                CharLookup.Skip(source);
            }
            MatchItem item = factory.Create(name, value);
            if (item == null)
                return null;
            items.Add(item);
        }
        return items;
    }
}
