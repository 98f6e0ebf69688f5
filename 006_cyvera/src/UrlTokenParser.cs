/*
 * Parses the argument of a call-like token once TokenReader.ConsumeCall accepts Keywords2.Z, and
 * returns null otherwise. The first character chooses the double-quoted, single-quoted or unquoted
 * reader, and each reader appends characters and decoded escapes to a StringBuilder. Input that
 * breaks the expected form goes to ReadRemainder. ReadRemainder keeps collecting until a ';', an
 * unmatched '}', the balancing ')' or the end of input, so malformed input still yields a result.
 */
using System.Text;

internal static class UrlTokenParser
{
    public static ParseResult ParseToken(this StringSource source)
    {
        if (TokenReader.ConsumeCall(source, Keywords2.Z))
        {
            switch (CharLookup.u(source))
            {
                case '"':
                    return ReadDoubleQuoted(source);
                case '\'':
                    return ReadSingleQuoted(source);
                case ')':
                    // An immediate ')' or end of input gives an empty string rather than null.
                    return new ParseResult(string.Empty);
                case '\uffff':
                    return new ParseResult(string.Empty);
                default:
                    return ReadUnquoted(source);
            }
        }
        return null;
    }

    private static ParseResult ReadDoubleQuoted(StringSource source)
    {
        StringBuilder text = StringBuilderHelper.irm();
        while (true)
        {
            char c = source.u();
            // A CharClass.k character inside the quotes leaves quoted reading and passes the text
            // so far to ReadRemainder.
            if (CharClass.k(c))
            {
                return ReadRemainder(source, text);
            }
            if ('\uffff' == c)
            {
                return new ParseResult(StringBuilderHelper.Z(text));
            }
            if (c == '"')
            {
                return FinishQuoted(source, text);
            }
            if (c != '\\')
            {
                text.Append(c);
                continue;
            }
            // After a backslash: end of input calls source.C() and returns; a CharClass.k
            // character appends a line break; anything else calls source.C() and lets
            // EscapeDecoder.itk decode the escape.
            c = source.u();
            if (c == '\uffff')
            {
                source.C();
                return new ParseResult(StringBuilderHelper.Z(text));
            }
            if (CharClass.k(c))
            {
                text.AppendLine();
            }
            else
            {
                source.C();
                text.Append(EscapeDecoder.itk(source));
            }
        }
    }

    /// <summary>
    /// Follows the same steps as ReadDoubleQuoted, with '\'' as the closing quote.
    /// </summary>
    private static ParseResult ReadSingleQuoted(StringSource source)
    {
        StringBuilder text = StringBuilderHelper.irm();
        while (true)
        {
            char c = source.u();
            if (CharClass.k(c))
            {
                return ReadRemainder(source, text);
            }
            if (c == '\uffff')
            {
                return new ParseResult(StringBuilderHelper.Z(text));
            }
            if (c == '\'')
            {
                return FinishQuoted(source, text);
            }
            if (c != '\\')
            {
                text.Append(c);
                continue;
            }
            c = source.u();
            if (c == '\uffff')
            {
                source.C();
                return new ParseResult(StringBuilderHelper.Z(text));
            }
            if (CharClass.k(c))
            {
                text.AppendLine();
            }
            else
            {
                source.C();
                text.Append(EscapeDecoder.itk(source));
            }
        }
    }

    private static ParseResult ReadUnquoted(StringSource source)
    {
        StringBuilder text = StringBuilderHelper.irm();
        char c = source.Z();
        while (true)
        {
            // A CharClass.p character ends the value cleanly only if FinishQuoted then finds a
            // ')'; otherwise the rest goes to ReadRemainder.
            if (CharClass.p(c))
            {
                return FinishQuoted(source, text);
            }
            if (CharClass.Z(c, ')', '\uffff'))
            {
                source.u();
                return new ParseResult(StringBuilderHelper.Z(text));
            }
            // A quote, a '(' or a CharClass.t character switches to ReadRemainder and keeps the
            // text so far.
            if (CharClass.Z(c, '"', '\'', '(') || CharClass.t(c))
            {
                return ReadRemainder(source, text);
            }
            if (c != '\\')
            {
                text.Append(c);
            }
            else if (EscapeDecoder.itl(source))
            {
                text.Append(EscapeDecoder.itk(source));
            }
            else
            {
                break;
            }
            c = source.u();
        }
        return ReadRemainder(source, text);
    }

    private static ParseResult FinishQuoted(StringSource source, StringBuilder text)
    {
        // Only a ')' reported by CharLookup.C completes the token here; anything else is gathered
        // by ReadRemainder.
        if (CharLookup.C(source) == ')')
        {
            source.u();
            return new ParseResult(StringBuilderHelper.Z(text));
        }
        return ReadRemainder(source, text);
    }

    private static ParseResult ReadRemainder(StringSource source, StringBuilder text)
    {
        char c = source.Z();
        var braceDepth = 0;
        // parenthesisDepth starts at 1 for the call's opening parenthesis, so only the ')' that
        // balances it ends the scan. For example, a(b)c) goes 2, 1, 0 and leaves the text a(b)c.
        var parenthesisDepth = 1;
        for (; c != '\uffff'; c = source.u())
        {
            if (c == ';')
            {
                return new ParseResult(StringBuilderHelper.Z(text));
            }
            // Because of the post-decrement, a '}' ends the scan only when no '{' is open; a
            // matched '}' just lowers braceDepth and is appended.
            if (c == '}' && braceDepth-- == 0)
            {
                return new ParseResult(StringBuilderHelper.Z(text));
            }
            if (c == ')' && --parenthesisDepth == 0)
            {
                // Only this exit calls source.u() once more; the ';' and '}' exits return without
                // it.
                source.u();
                return new ParseResult(StringBuilderHelper.Z(text));
            }
            if (EscapeDecoder.itl(source))
            {
                text.Append(EscapeDecoder.itk(source));
            }
            else
            {
                if (c == '(')
                {
                    parenthesisDepth++;
                }
                else if (c == '{')
                {
                    braceDepth++;
                }
                text.Append(c);
            }
        }
        return new ParseResult(StringBuilderHelper.Z(text));
    }
}
