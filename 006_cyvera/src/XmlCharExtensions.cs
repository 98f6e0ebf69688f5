/// <summary>
/// Character and string checks for XML-style names and allowed characters. IsNameChar builds on
/// IsNameStartChar. IsXmlName and IsQName test the first character with the start rule and the rest
/// with the name rule. IsQName splits at the first colon and rejects any colon in the local part.
/// Separate checks cover a single UTF-16 char and a full code point.
/// </summary>
internal static class XmlCharExtensions
{
    public static bool IsSpecialChar(this char c)
    {
        // True for ASCII letters and digits, the listed punctuation, and any character CharClass
        // counts as space.
        if (!CharClass.IsAlphanumericAscii(c) && c != '-' && c != '\'' && c != '+' && c != ',' && c != '.' && c != '/' && c != ':' && c != '?' && c != '=' && c != '!' && c != '*' && c != '#' && c != '@' && c != '$' && c != '_' && c != '(' && c != ')' && c != ';' && c != '%')
        {
            return CharClass.IsSpaceCharacter(c);
        }

        return true;
    }

    public static bool IsNameStartChar(this char c)
    {
        if (!CharClass.IsAsciiLetter(c) && c != ':' && c != '_' && !CharClass.IsInRange(c, 192, 214) && !CharClass.IsInRange(c, 216, 246) && !CharClass.IsInRange(c, 248, 767) && !CharClass.IsInRange(c, 880, 893) && !CharClass.IsInRange(c, 895, 8191) && !CharClass.IsInRange(c, 8204, 8205) && !CharClass.IsInRange(c, 8304, 8591) && !CharClass.IsInRange(c, 11264, 12271) && !CharClass.IsInRange(c, 12289, 55295) && !CharClass.IsInRange(c, 63744, 64975) && !CharClass.IsInRange(c, 65008, 65533))
        {
            return CharClass.IsInRange(c, 65536, 983039);
        }

        return true;
    }

    public static bool IsNameChar(this char c)
    {
        // Name characters add digits, '-', '.', the middle dot and the two listed ranges to the
        // start characters.
        if (!c.IsNameStartChar() && !CharClass.IsDigit(c) && c != '-' && c != '.' && c != '\u00b7' && !CharClass.IsInRange(c, 768, 879))
        {
            return CharClass.IsInRange(c, 8255, 8256);
        }

        return true;
    }

    public static bool IsXmlName(this string value)
    {
        // An empty string is not a name.
        if (value.Length > 0 && value[0].IsNameStartChar())
        {
            for (int i = 1; i < value.Length; i++)
            {
                if (!value[i].IsNameChar())
                {
                    return false;
                }
            }

            return true;
        }

        return false;
    }

    public static bool IsQName(this string value)
    {
        // Example "a:b": the colon is at 1, the prefix "a" passes, index moves to 2 and 'b' passes
        // the start rule, so the result is true. ":b" fails because the prefix is empty, "a:"
        // fails because nothing follows the colon, and "a:b:c" fails on the second colon.
        int index = value.IndexOf(':');
        if (index == -1)
        {
            return value.IsXmlName();
        }

        if (index > 0 && value[0].IsNameStartChar())
        {
            for (int i = 1; i < index; i++)
            {
                if (!value[i].IsNameChar())
                {
                    return false;
                }
            }

            index++;
        }
        else
        {
            return false;
        }

        // The post-increment checks the first local character with the start rule, and the loop
        // then starts just after it.
        if (value.Length > index && value[index++].IsNameStartChar())
        {
            for (int j = index; j < value.Length; j++)
            {
                if (value[j] == ':' || !value[j].IsNameChar())
                {
                    return false;
                }
            }

            return true;
        }

        return false;
    }

    public static bool IsValidXmlChar(this char c)
    {
        // Tab, newline and carriage return are allowed. Other characters below space are rejected,
        // as are the surrogate range and U+FFFE and U+FFFF.
        if (c != '\t' && c != '\n' && c != '\r')
        {
            if (c >= ' ' && c <= '\ud7ff')
            {
                return true;
            }

            return c >= '\ue000' && c <= '\ufffd';
        }

        return true;
    }

    public static bool IsValidXmlCodePoint(this int value)
    {
        if (value != 9 && value != 10 && value != 13)
        {
            if (value >= 32 && value <= 55295)
            {
                return true;
            }

            if (value >= 57344 && value <= 65533)
            {
                return true;
            }

            // Values 0xFFFE and 0xFFFF, and the surrogates, fall here and are rejected.
            // Supplementary code points up to 0x10FFFF are accepted.
            if (value < 65536)
            {
                return false;
            }

            return value <= 1114111;
        }

        return true;
    }
}
