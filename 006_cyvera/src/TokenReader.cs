/*
 * Reads identifier-like tokens and simple values from a StringSource. ReadIdentifier and
 * ReadIdentifierRest do the character work, decoding backslash escapes through EscapeDecoder, and
 * the public readers build on ReadToken. ReadMappedValue, ConsumeCall, ConsumeLiteral and
 * ReadReservedWord save the value of source.jtk() and hand it to CharLookup.jji on a miss. The
 * other readers make no such call.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal static class TokenReader
{
    /// <summary>
    /// Compared with OrdinalIgnoreCase; a repeated entry in the initializer is ignored, because
    /// HashSet.Add returns false instead of throwing.
    /// </summary>
    private static readonly HashSet<string> ReservedWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        ResourceStringDecoder.GetString(508195310), ResourceStringDecoder.GetString(508195268), ResourceStringDecoder.GetString(508195285), ResourceStringDecoder.GetString(508195244), ResourceStringDecoder.GetString(508195206), ResourceStringDecoder.GetString(508195228), ResourceStringDecoder.GetString(508194921), ResourceStringDecoder.GetString(508194941), ResourceStringDecoder.GetString(508194903), ResourceStringDecoder.GetString(508194871),
        ResourceStringDecoder.GetString(508194840), ResourceStringDecoder.GetString(508195058), ResourceStringDecoder.GetString(508195013), ResourceStringDecoder.GetString(508195031), ResourceStringDecoder.GetString(508194991), ResourceStringDecoder.GetString(508194951), ResourceStringDecoder.GetString(508194971), ResourceStringDecoder.GetString(508195694), ResourceStringDecoder.GetString(508195655), ResourceStringDecoder.GetString(508195616),
        ResourceStringDecoder.GetString(508195633), ResourceStringDecoder.GetString(508195592), ResourceStringDecoder.GetString(508195813), ResourceStringDecoder.GetString(508195779), ResourceStringDecoder.GetString(508195802), ResourceStringDecoder.GetString(508184274), ResourceStringDecoder.GetString(508195757), ResourceStringDecoder.GetString(508190604), ResourceStringDecoder.GetString(508195774), ResourceStringDecoder.GetString(508186427),
        ResourceStringDecoder.GetString(508195726), ResourceStringDecoder.GetString(508195425), ResourceStringDecoder.GetString(508195442), ResourceStringDecoder.GetString(508195396), ResourceStringDecoder.GetString(508195420), ResourceStringDecoder.GetString(508195380), ResourceStringDecoder.GetString(508195335), ResourceStringDecoder.GetString(508195349), ResourceStringDecoder.GetString(508183847), ResourceStringDecoder.GetString(508195554),
        ResourceStringDecoder.GetString(508195571), ResourceStringDecoder.GetString(508195523), ResourceStringDecoder.GetString(508195541), ResourceStringDecoder.GetString(508195488), ResourceStringDecoder.GetString(508195504), ResourceStringDecoder.GetString(508195463), ResourceStringDecoder.GetString(508195482), ResourceStringDecoder.GetString(508198252), ResourceStringDecoder.GetString(508198210), ResourceStringDecoder.GetString(508198225),
        ResourceStringDecoder.GetString(508185341), ResourceStringDecoder.GetString(508188676), ResourceStringDecoder.GetString(508198180), ResourceStringDecoder.GetString(508198201), ResourceStringDecoder.GetString(508198155), ResourceStringDecoder.GetString(508198168), ResourceStringDecoder.GetString(508198380), ResourceStringDecoder.GetString(508198398), ResourceStringDecoder.GetString(508198353), ResourceStringDecoder.GetString(508198306),
        ResourceStringDecoder.GetString(508198317), ResourceStringDecoder.GetString(508198273), ResourceStringDecoder.GetString(508185517), ResourceStringDecoder.GetString(508185565), ResourceStringDecoder.GetString(508184729), ResourceStringDecoder.GetString(508184713), ResourceStringDecoder.GetString(508198289), ResourceStringDecoder.GetString(508197989), ResourceStringDecoder.GetString(508198011), ResourceStringDecoder.GetString(508197969),
        ResourceStringDecoder.GetString(508197983), ResourceStringDecoder.GetString(508197931), ResourceStringDecoder.GetString(508197945), ResourceStringDecoder.GetString(508197901), ResourceStringDecoder.GetString(508198114), ResourceStringDecoder.GetString(508198134), ResourceStringDecoder.GetString(508198084), ResourceStringDecoder.GetString(508198105), ResourceStringDecoder.GetString(508198060), ResourceStringDecoder.GetString(508198016),
        ResourceStringDecoder.GetString(508196390), ResourceStringDecoder.GetString(508198034), ResourceStringDecoder.GetString(508188687), ResourceStringDecoder.GetString(508198763), ResourceStringDecoder.GetString(508198728), ResourceStringDecoder.GetString(508198694), ResourceStringDecoder.GetString(508198658), ResourceStringDecoder.GetString(508198677), ResourceStringDecoder.GetString(508198889), ResourceStringDecoder.GetString(508198911),
        ResourceStringDecoder.GetString(508198875), ResourceStringDecoder.GetString(508198831), ResourceStringDecoder.GetString(508198793), ResourceStringDecoder.GetString(508198811), ResourceStringDecoder.GetString(508188629), ResourceStringDecoder.GetString(508198509), ResourceStringDecoder.GetString(508198525), ResourceStringDecoder.GetString(508198484), ResourceStringDecoder.GetString(508198441), ResourceStringDecoder.GetString(508185329), ResourceStringDecoder.GetString(508198458),
        ResourceStringDecoder.GetString(508198413)
    };

    public static string ReadLowerToken(this StringSource source)
    {
        // A null result (no token) passes through unchanged.
        string text = ReadToken(source);
        if (text == null)
        {
            return text;
        }
        return text.ToLowerInvariant();
    }

    public static string ReadSignedToken(this StringSource source)
    {
        char c = source.Z();
        StringBuilder stringBuilder = StringBuilderHelper.irm();
        // The leading '-' is kept in the builder, so if ReadIdentifier then accepts another '-',
        // the token starts with two dashes.
        if (c == '-')
        {
            stringBuilder.Append('-');
            c = source.u();
        }
        return ReadIdentifier(source, c, stringBuilder);
    }

    public static string ReadToken(this StringSource source)
    {
        char c = source.Z();
        StringBuilder stringBuilder = StringBuilderHelper.irm();
        return ReadIdentifier(source, c, stringBuilder);
    }

    public static INamed ReadMappedValue<T>(this StringSource source, IDictionary<string, T> map) where T : struct
    {
        int num = source.jtk();
        string text = ReadToken(source);
        // Whether the lookup ignores case depends on the map's comparer; the returned name is
        // lowercased either way.
        if (text != null && map.TryGetValue(text, out var value))
        {
            // If the boxed value itself implements INamed, it is returned as is; otherwise it is
            // wrapped in a Uy<T> with the lowercased token.
            return value as INamed ?? new Uy<T>(text.ToLowerInvariant(), value);
        }
        CharLookup.jji(source, num);
        return null;
    }

    public static Uy<T>? ReadMappedValueOrNull<T>(this StringSource source, IDictionary<string, T> map)
    {
        // No position is saved, so on a miss the token stays consumed.
        string text = ReadToken(source);
        if (text != null && map.TryGetValue(text, out var value))
        {
            return new Uy<T>(text.ToLowerInvariant(), value);
        }
        return null;
    }

    public static bool ConsumeCall(this StringSource source, string name)
    {
        // Requires jtl().Length - jtk() to be at least name.Length + 2, for example 5 for a
        // three-character name; below that nothing is read and false is returned.
        if (source.jtl().Length - source.jtk() >= name.Length + 2)
        {
            int num = 0;
            char c = source.Z();
            // Saved after the first character is taken, and handed to CharLookup.jji when the
            // match fails.
            int num2 = source.jtk();
            while (num < name.Length)
            {
                // An escape counts as one name character only if it decodes to exactly one char; a
                // longer decoding stops the match.
                if (c == '\\' && EscapeDecoder.itl(source))
                {
                    string text = EscapeDecoder.itk(source);
                    if (text.Length != 1)
                    {
                        break;
                    }
                    c = text[0];
                }
                // Each pair of characters is compared after ToLowerInvariant, so differences in
                // case do not matter.
                if (char.ToLowerInvariant(c) != char.ToLowerInvariant(name[num]))
                {
                    break;
                }
                num++;
                c = source.u();
            }
            // Success needs the whole name matched with '(' right after it. With name "rgb", input
            // "rgba(" fails because 'a' follows the name.
            if (num == name.Length && c == '(')
            {
                CharLookup.C(source);
                return true;
            }
            CharLookup.jji(source, num2);
        }
        return false;
    }

    public static bool ConsumeLiteral(this StringSource source, string literal)
    {
        int num = source.jtk();
        string text = ReadToken(source);
        // Whether the token is accepted is decided by IntConverter.u on the token and the literal.
        if (text != null && IntConverter.u(text, literal))
        {
            return true;
        }
        CharLookup.jji(source, num);
        return false;
    }

    public static INamed ReadValue(this StringSource source)
    {
        // A string literal is tried first; the rest is read as plain text only if that yields no
        // string.
        if (StringLiteralReader.ReadStringLiteral(source) is string text)
        {
            return new PR(text);
        }
        if (ReadRemainingText(source) is string text2)
        {
            return new TextValue(text2);
        }
        return null;
    }

    public static INamed[] ReadValueList(this StringSource source)
    {
        // The first value is mandatory: when none is read the result is null, not an empty array.
        if (ReadValue(source) is INamed item)
        {
            List<INamed> list = new List<INamed>();
            char c = CharLookup.u(source);
            list.Add(item);
            // Each further value must be preceded by ','; any other character, or a comma with no
            // value after it, makes the whole list null.
            while (!source.jtj())
            {
                if (c != ',')
                {
                    return null;
                }
                CharLookup.C(source);
                item = ReadValue(source);
                if (item == null)
                {
                    return null;
                }
                list.Add(item);
                c = CharLookup.u(source);
            }
            return list.ToArray();
        }
        return null;
    }

    public static string ReadRemainingText(this StringSource source)
    {
        StringBuilder stringBuilder = StringBuilderHelper.irm();
        while (!source.jtj())
        {
            // The char returned by CharLookup.u is not used here; the loop ends at jtj() or when
            // no token can be read.
            CharLookup.u(source);
            string text = ReadToken(source);
            if (text == null)
            {
                break;
            }
            // Tokens are joined by single spaces, so tokens x and y give "x y".
            if (stringBuilder.Length > 0)
            {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append(text);
        }
        string text2 = StringBuilderHelper.Z(stringBuilder);
        // An empty result becomes null, so ReadValue returns null instead of an empty TextValue.
        if (text2.Length <= 0)
        {
            return null;
        }
        return text2;
    }

    public static string ReadReservedWord(this StringSource source)
    {
        int num = source.jtk();
        string text = ReadLowerToken(source);
        // The lowercased token is accepted if IntConverter.u matches it against wA.zg or
        // ReservedWords contains it; otherwise null is returned after the jji call.
        if (text != null && (IntConverter.u(text, wA.zg) || ReservedWords.Contains(text)))
        {
            return text;
        }
        CharLookup.jji(source, num);
        return null;
    }

    private static string ReadIdentifier(StringSource source, char current, StringBuilder builder)
    {
        // A '-' starts a token only when the next char passes CharClass.m or EscapeDecoder.itl
        // accepts an escape; otherwise source.C() is called and null is returned.
        if (current == '-')
        {
            current = source.u();
            if (CharClass.m(current) || EscapeDecoder.itl(source))
            {
                builder.Append('-');
                return ReadIdentifierRest(source, current, builder);
            }
            source.C();
        }
        else
        {
            // A first char passing CharClass.m, or a backslash that EscapeDecoder.itl accepts,
            // starts the token; anything else yields null.
            if (CharClass.m(current))
            {
                builder.Append(current);
                return ReadIdentifierRest(source, source.u(), builder);
            }
            if (current == '\\' && EscapeDecoder.itl(source))
            {
                builder.Append(EscapeDecoder.itk(source));
                return ReadIdentifierRest(source, source.u(), builder);
            }
        }
        // On failure the builder still goes to StringBuilderHelper.Z, but the string it returns is
        // discarded.
        StringBuilderHelper.Z(builder);
        return null;
    }

    private static string ReadIdentifierRest(StringSource source, char current, StringBuilder builder)
    {
        while (true)
        {
            // Chars passing CharClass.e are appended; otherwise an escape accepted by
            // EscapeDecoder.itl is decoded and appended. The first char meeting neither test ends
            // the token and is not appended.
            if (CharClass.e(current))
            {
                builder.Append(current);
            }
            else
            {
                if (!EscapeDecoder.itl(source))
                {
                    break;
                }
                builder.Append(EscapeDecoder.itk(source));
            }
            current = source.u();
        }
        return StringBuilderHelper.Z(builder);
    }
}
