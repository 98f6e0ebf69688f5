/// <summary>
/// Maps charset names to cached System.Text.Encoding objects and reads the charset parameter out of
/// a content-type string. The static fields are built once, in the order they are declared, when
/// the type first initializes: three fixed encodings, a series of encodings resolved by name
/// through GetEncodingOrFallback, and then CharsetMap, a case-insensitive alias table that reuses
/// those fields and resolves more encodings inside CreateCharsetMap. ParseCharsetEncoding finds the
/// charset keyword, extracts a quoted or bare value, and asks ContainsCharset and
/// GetCharsetEncoding about it. It returns null for names the table lacks. Every encoding name that
/// fails to resolve at load time ends up as UTF-8 without a byte order mark.
/// </summary>
internal static class EncodingLookup
{
    /// <summary>
    /// UTF-8 whose GetPreamble is empty, so text written with it gets no byte order mark. It is
    /// also the fallback for every failed name lookup in this class and the default result of
    /// GetCharsetEncoding. It uses the library defaults otherwise, so invalid bytes are replaced
    /// rather than raising an exception.
    /// </summary>
    public static readonly global::System.Text.Encoding Utf8NoBom = new global::System.Text.UTF8Encoding(encoderShouldEmitUTF8Identifier: false);

    /// <summary>
    /// Big-endian UTF-16 without a preamble. IsUtf16 compares against this exact instance, so
    /// callers should pass this field rather than a new UnicodeEncoding if they want it recognised.
    /// </summary>
    public static readonly global::System.Text.Encoding BigEndianUnicode = new global::System.Text.UnicodeEncoding(bigEndian: true, byteOrderMark: false);

    /// <summary>
    /// Little-endian UTF-16 without a preamble, the second of the two instances IsUtf16 accepts.
    /// </summary>
    public static readonly global::System.Text.Encoding LittleEndianUnicode = new global::System.Text.UnicodeEncoding(bigEndian: false, byteOrderMark: false);

    /// <summary>
    /// Each NamedEncoding field is resolved once, at type initialization, from the name returned by
    /// ResourceStringDecoder.GetString. A name the runtime cannot supply yields Utf8NoBom instead
    /// of an exception, so none of these fields is null. Encodings that come from a registered
    /// EncodingProvider must be registered before this type is first touched, because the results
    /// are cached here for the life of the process.
    /// </summary>
    public static readonly global::System.Text.Encoding NamedEncoding01 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508259813), null);

    public static readonly global::System.Text.Encoding NamedEncoding02 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508259828), null);

    public static readonly global::System.Text.Encoding NamedEncoding03 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508259779), null);

    public static readonly global::System.Text.Encoding NamedEncoding04 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508259793), null);

    public static readonly global::System.Text.Encoding NamedEncoding05 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508259804), null);

    public static readonly global::System.Text.Encoding NamedEncoding06 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508259758), null);

    public static readonly global::System.Text.Encoding NamedEncoding07 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508259713), null);

    public static readonly global::System.Text.Encoding NamedEncoding08 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508259732), null);

    public static readonly global::System.Text.Encoding NamedEncoding09 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508259431), null);

    public static readonly global::System.Text.Encoding NamedEncoding10 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508259450), null);

    public static readonly global::System.Text.Encoding NamedEncoding11 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508259405), null);

    public static readonly global::System.Text.Encoding NamedEncoding12 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508259360), null);

    public static readonly global::System.Text.Encoding NamedEncoding13 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508259379), null);

    public static readonly global::System.Text.Encoding NamedEncoding14 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508259334), null);

    public static readonly global::System.Text.Encoding NamedEncoding15 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508259353), null);

    public static readonly global::System.Text.Encoding NamedEncoding16 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508259562), null);

    public static readonly global::System.Text.Encoding NamedEncoding17 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508259579), null);

    public static readonly global::System.Text.Encoding NamedEncoding18 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508259532), null);

    public static readonly global::System.Text.Encoding NamedEncoding19 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508259549), null);

    public static readonly global::System.Text.Encoding NamedEncoding20 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508259503), null);

    public static readonly global::System.Text.Encoding NamedEncoding21 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508259518), null);

    /// <summary>
    /// Declared after all the encoding fields on purpose. Static initializers run in textual order,
    /// so CreateCharsetMap reads fields that are already set. If this line moved above them, the
    /// map would store null values for those entries.
    /// </summary>
    private static readonly global::System.Collections.Generic.Dictionary<string, global::System.Text.Encoding> CharsetMap = CreateCharsetMap();

    /// <summary>
    /// The == operator here is the default reference comparison between Encoding objects, so the
    /// result is true only for the two UTF-16 fields of this class. Another UnicodeEncoding
    /// instance with the same settings returns false.
    /// </summary>
    public static bool IsUtf16(this global::System.Text.Encoding encoding)
    {
        if (encoding != BigEndianUnicode)
        {
            return encoding == LittleEndianUnicode;
        }

        return true;
    }

    /// <summary>
    /// Returns the encoding named by the charset parameter of a content-type value, or null if no
    /// parameter is found or its value is not a key of CharsetMap. A null contentType throws as
    /// soon as Length is read. Matching of both the keyword and the value ignores case.
    /// </summary>
    public static global::System.Text.Encoding ParseCharsetEncoding(string contentType)
    {
        // A position of 0 means the keyword was not found. A match at index 0 still works, because
        // position is then at least 7.
        int position = 0;
        string charset = string.Empty;
        // The bound keeps at least eight characters in each tested substring, so a match always
        // has one character after the seven skipped.
        for (int i = 0; i < contentType.Length - 7; i++)
        {
            // Substring(i) allocates a new string on every step, so the scan costs time quadratic
            // in the input length.
            if (contentType.Substring(i).StartsWith(CharsetKeywords.Charset, global::System.StringComparison.OrdinalIgnoreCase))
            {
                // The value is assumed to start seven characters after the match start. For
                // example, in a string whose keyword starts at index 11, position becomes 18.
                position = i + 7;
                break;
            }
        }

        // If nothing matched, charset stays empty and goes straight to the lookup at the end of
        // the method.
        if (position > 0 && position < contentType.Length)
        {
            // Skips whitespace between the keyword and the '='. The bound Length - 1 stops
            // position at the last index at most, so the read that follows stays in range.
            for (int j = position; j < contentType.Length - 1; j++)
            {
                if (!CharClass.IsWhiteSpace(contentType[j]))
                {
                    break;
                }

                position++;
            }

            // Text such as "charsetx=..." or a keyword that appears inside some other word is not
            // a parameter here.
            if (contentType[position] != '=')
            {
                // Restarts the search on the remaining text, so a later occurrence can still
                // match. Each call drops at least seven characters, which guarantees that the
                // recursion ends. Its result, an encoding or null, is returned unchanged.
                return ParseCharsetEncoding(contentType.Substring(position));
            }

            // Steps over the '=' and then skips any whitespace before the value. This can leave
            // position equal to Length for input that ends in '=', which is why the next check
            // exists.
            position++;
            for (int k = position; k < contentType.Length; k++)
            {
                if (!CharClass.IsWhiteSpace(contentType[k]))
                {
                    break;
                }

                position++;
            }

            // With nothing after the '=', charset stays empty and the method returns whatever the
            // lookup gives for that key.
            if (position < contentType.Length)
            {
                // A value in double quotes runs to the next double quote. Without a closing quote,
                // charset stays empty rather than taking the rest of the string.
                if (contentType[position] == '"')
                {
                    contentType = contentType.Substring(position + 1);
                    int end = contentType.IndexOf('"');
                    if (end != -1)
                    {
                        charset = contentType.Substring(0, end);
                    }
                }
                else if (contentType[position] == '\'')
                {
                    // Single quotes are handled the same way as double quotes: the value is the
                    // text up to the next single quote, and an unterminated value leaves charset
                    // empty.
                    contentType = contentType.Substring(position + 1);
                    int end = contentType.IndexOf('\'');
                    if (end != -1)
                    {
                        charset = contentType.Substring(0, end);
                    }
                }
                else
                {
                    // A bare value ends at the first whitespace, at ';', or at the end of the
                    // string. For example, "x; y" yields "x".
                    contentType = contentType.Substring(position);
                    int length = 0;
                    // Only the text after the '=' and its leading whitespace is searched, so the
                    // length counted here is also the end index for Substring.
                    for (int l = 0; l < contentType.Length && !CharClass.IsWhiteSpace(contentType[l]) && contentType[l] != ';'; l++)
                    {
                        length++;
                    }

                    charset = contentType.Substring(0, length);
                }
            }
        }

        // The membership test comes first because GetCharsetEncoding would turn an unknown name
        // into Utf8NoBom. This method reports such a name as null instead.
        if (!ContainsCharset(charset))
        {
            return null;
        }

        // By this point the key is known to exist, so this returns the mapped encoding.
        return GetCharsetEncoding(charset);
    }

    /// <summary>
    /// Case-insensitive test against the alias table. A null argument is passed straight to
    /// Dictionary.ContainsKey, which throws ArgumentNullException.
    /// </summary>
    public static bool ContainsCharset(string charset)
    {
        return CharsetMap.ContainsKey(charset);
    }

    /// <summary>
    /// Unlike ParseCharsetEncoding, this never returns null. A null or unknown name gives
    /// Utf8NoBom, so callers cannot tell a miss from a real UTF-8 mapping.
    /// </summary>
    public static global::System.Text.Encoding GetCharsetEncoding(string charset)
    {
        // The null check comes first because TryGetValue throws on a null key.
        if (charset != null && CharsetMap.TryGetValue(charset, out var value))
        {
            return value;
        }

        // This default is also what ParseCharsetEncoding avoids by calling ContainsCharset first.
        return Utf8NoBom;
    }

    /// <summary>
    /// Resolves an encoding by name and never throws. A name the runtime rejects, whether unknown
    /// or unsupported, gives fallback, or Utf8NoBom if fallback is null. Callers can chain calls,
    /// passing one call's result as the next call's fallback, to try several names in order.
    /// </summary>
    private static global::System.Text.Encoding GetEncodingOrFallback(string name, global::System.Text.Encoding fallback)
    {
        try
        {
            // Encoding.GetEncoding returns an object or throws; it does not return null, so the
            // try block never yields null.
            return global::System.Text.Encoding.GetEncoding(name);
        }
        catch (global::System.Exception)
        {
            // Every exception is caught, so the reason a name failed is lost. A failed entry
            // cannot be told apart from a real UTF-8 one afterwards.
            return fallback ?? Utf8NoBom;
        }
    }

    /// <summary>
    /// Builds the alias table that CharsetMap holds. Several names, looked up through
    /// ResourceStringDecoder.GetString, map to one shared encoding object. Entries either reuse the
    /// NamedEncoding fields or use a local that is resolved once and then added under each alias.
    /// </summary>
    private static global::System.Collections.Generic.Dictionary<string, global::System.Text.Encoding> CreateCharsetMap()
    {
        // The OrdinalIgnoreCase comparer makes every lookup case-insensitive. This also means two
        // keys that differ only in case count as duplicates. Both the collection initializer and
        // the Add calls below throw on a duplicate key, which would fail the whole type
        // initialization, so each new alias must be unique ignoring case.
        global::System.Collections.Generic.Dictionary<string, global::System.Text.Encoding> map = new global::System.Collections.Generic.Dictionary<string, global::System.Text.Encoding>(global::System.StringComparer.OrdinalIgnoreCase)
        {
            { ResourceStringDecoder.GetString(508259475), Utf8NoBom },
            { ResourceStringDecoder.GetString(508260203), Utf8NoBom },
            { ResourceStringDecoder.GetString(508260215), Utf8NoBom },
            { ResourceStringDecoder.GetString(508260162), BigEndianUnicode },
            { ResourceStringDecoder.GetString(508260177), LittleEndianUnicode },
            { ResourceStringDecoder.GetString(508260190), LittleEndianUnicode },
            { ResourceStringDecoder.GetString(508260141), NamedEncoding05 },
            { ResourceStringDecoder.GetString(508260155), NamedEncoding05 },
            { ResourceStringDecoder.GetString(508260109), NamedEncoding05 },
            { ResourceStringDecoder.GetString(508260126), NamedEncoding05 },
            { ResourceStringDecoder.GetString(508260334), NamedEncoding05 },
            { ResourceStringDecoder.GetString(508259804), NamedEncoding05 },
            { ResourceStringDecoder.GetString(508260348), NamedEncoding06 },
            { ResourceStringDecoder.GetString(508259758), NamedEncoding06 },
            { ResourceStringDecoder.GetString(508260297), NamedEncoding06 },
            { ResourceStringDecoder.GetString(508260312), NamedEncoding07 },
            { ResourceStringDecoder.GetString(508259713), NamedEncoding07 },
            { ResourceStringDecoder.GetString(508260261), NamedEncoding07 },
            { ResourceStringDecoder.GetString(508260276), NamedEncoding08 },
            { ResourceStringDecoder.GetString(508260233), NamedEncoding08 },
            { ResourceStringDecoder.GetString(508260254), NamedEncoding08 },
            { ResourceStringDecoder.GetString(508259946), NamedEncoding08 },
            { ResourceStringDecoder.GetString(508259959), NamedEncoding08 },
            { ResourceStringDecoder.GetString(508259907), NamedEncoding08 },
            { ResourceStringDecoder.GetString(508259925), NamedEncoding08 },
            { ResourceStringDecoder.GetString(508259874), NamedEncoding08 },
            { ResourceStringDecoder.GetString(508259891), NamedEncoding08 },
            { ResourceStringDecoder.GetString(508259844), NamedEncoding08 },
            { ResourceStringDecoder.GetString(508259860), NamedEncoding08 },
            { ResourceStringDecoder.GetString(508260067), NamedEncoding08 },
            { ResourceStringDecoder.GetString(508260084), NamedEncoding08 },
            { ResourceStringDecoder.GetString(508260042), NamedEncoding08 },
            { ResourceStringDecoder.GetString(508260051), NamedEncoding08 },
            { ResourceStringDecoder.GetString(508259503), NamedEncoding08 },
            { ResourceStringDecoder.GetString(508259732), NamedEncoding08 },
            { ResourceStringDecoder.GetString(508260000), NamedEncoding08 },
            { ResourceStringDecoder.GetString(508260015), NamedEncoding09 },
            { ResourceStringDecoder.GetString(508259431), NamedEncoding09 },
            { ResourceStringDecoder.GetString(508260028), NamedEncoding09 },
            { ResourceStringDecoder.GetString(508259979), NamedEncoding10 },
            { ResourceStringDecoder.GetString(508259992), NamedEncoding10 },
            { ResourceStringDecoder.GetString(508258666), NamedEncoding10 },
            { ResourceStringDecoder.GetString(508258683), NamedEncoding10 },
            { ResourceStringDecoder.GetString(508258636), NamedEncoding10 },
            { ResourceStringDecoder.GetString(508258652), NamedEncoding10 },
            { ResourceStringDecoder.GetString(508258603), NamedEncoding10 },
            { ResourceStringDecoder.GetString(508258620), NamedEncoding10 },
            { ResourceStringDecoder.GetString(508258578), NamedEncoding10 },
            { ResourceStringDecoder.GetString(508258587), NamedEncoding10 },
            { ResourceStringDecoder.GetString(508259450), NamedEncoding10 },
            { ResourceStringDecoder.GetString(508258792), NamedEncoding10 },
            { ResourceStringDecoder.GetString(508258807), NamedEncoding11 },
            { ResourceStringDecoder.GetString(508259405), NamedEncoding11 },
            { ResourceStringDecoder.GetString(508258756), NamedEncoding11 },
            { ResourceStringDecoder.GetString(508258771), NamedEncoding12 },
            { ResourceStringDecoder.GetString(508259360), NamedEncoding12 },
            { ResourceStringDecoder.GetString(508258720), NamedEncoding12 },
            { ResourceStringDecoder.GetString(508258735), NamedEncoding13 },
            { ResourceStringDecoder.GetString(508259379), NamedEncoding13 },
            { ResourceStringDecoder.GetString(508258748), NamedEncoding13 },
            { ResourceStringDecoder.GetString(508258699), NamedEncoding14 },
            { ResourceStringDecoder.GetString(508259334), NamedEncoding14 },
            { ResourceStringDecoder.GetString(508258712), NamedEncoding14 }
        };
        // From here, each groupEncoding local is resolved once and shared by the aliases added
        // after it. Usually the name used to resolve the group is itself one of its keys. Adding a
        // key for an existing group only needs another Add with the same local.
        global::System.Text.Encoding groupEncoding1 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508258407), null);
        map.Add(ResourceStringDecoder.GetString(508258423), groupEncoding1);
        map.Add(ResourceStringDecoder.GetString(508258377), groupEncoding1);
        map.Add(ResourceStringDecoder.GetString(508258407), groupEncoding1);
        map.Add(ResourceStringDecoder.GetString(508258387), groupEncoding1);
        global::System.Text.Encoding groupEncoding2 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508258341), null);
        map.Add(ResourceStringDecoder.GetString(508258341), groupEncoding2);
        map.Add(ResourceStringDecoder.GetString(508258362), groupEncoding2);
        global::System.Text.Encoding groupEncoding3 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508258320), null);
        map.Add(ResourceStringDecoder.GetString(508258332), groupEncoding3);
        map.Add(ResourceStringDecoder.GetString(508258320), groupEncoding3);
        map.Add(ResourceStringDecoder.GetString(508258534), groupEncoding3);
        map.Add(ResourceStringDecoder.GetString(508258549), groupEncoding3);
        // These keys reuse encoding fields already resolved at the top of the class rather than
        // resolving the name again.
        map.Add(ResourceStringDecoder.GetString(508258498), NamedEncoding15);
        map.Add(ResourceStringDecoder.GetString(508259353), NamedEncoding15);
        map.Add(ResourceStringDecoder.GetString(508258516), NamedEncoding15);
        map.Add(ResourceStringDecoder.GetString(508258469), NamedEncoding15);
        map.Add(ResourceStringDecoder.GetString(508258485), NamedEncoding15);
        map.Add(ResourceStringDecoder.GetString(508258436), NamedEncoding15);
        map.Add(ResourceStringDecoder.GetString(508258453), NamedEncoding15);
        map.Add(ResourceStringDecoder.GetString(508259179), NamedEncoding15);
        map.Add(ResourceStringDecoder.GetString(508259188), NamedEncoding15);
        map.Add(ResourceStringDecoder.GetString(508259137), NamedEncoding16);
        map.Add(ResourceStringDecoder.GetString(508259562), NamedEncoding16);
        map.Add(ResourceStringDecoder.GetString(508259155), NamedEncoding16);
        map.Add(ResourceStringDecoder.GetString(508259108), NamedEncoding16);
        map.Add(ResourceStringDecoder.GetString(508259124), NamedEncoding16);
        map.Add(ResourceStringDecoder.GetString(508259075), NamedEncoding16);
        map.Add(ResourceStringDecoder.GetString(508259092), NamedEncoding16);
        map.Add(ResourceStringDecoder.GetString(508259306), NamedEncoding16);
        map.Add(ResourceStringDecoder.GetString(508259315), NamedEncoding16);
        map.Add(ResourceStringDecoder.GetString(508259264), NamedEncoding17);
        map.Add(ResourceStringDecoder.GetString(508259579), NamedEncoding17);
        map.Add(ResourceStringDecoder.GetString(508259282), NamedEncoding17);
        map.Add(ResourceStringDecoder.GetString(508259235), NamedEncoding17);
        map.Add(ResourceStringDecoder.GetString(508259251), NamedEncoding17);
        map.Add(ResourceStringDecoder.GetString(508259202), NamedEncoding17);
        map.Add(ResourceStringDecoder.GetString(508259219), NamedEncoding17);
        map.Add(ResourceStringDecoder.GetString(508258921), NamedEncoding17);
        map.Add(ResourceStringDecoder.GetString(508258930), NamedEncoding17);
        map.Add(ResourceStringDecoder.GetString(508258943), NamedEncoding18);
        map.Add(ResourceStringDecoder.GetString(508258904), NamedEncoding18);
        map.Add(ResourceStringDecoder.GetString(508259532), NamedEncoding18);
        map.Add(ResourceStringDecoder.GetString(508258855), NamedEncoding18);
        map.Add(ResourceStringDecoder.GetString(508258872), NamedEncoding18);
        map.Add(ResourceStringDecoder.GetString(508258824), NamedEncoding18);
        map.Add(ResourceStringDecoder.GetString(508258839), NamedEncoding18);
        map.Add(ResourceStringDecoder.GetString(508259048), NamedEncoding18);
        // This group has the most aliases. A failed resolution here turns every one of them into
        // Utf8NoBom, while ContainsCharset still reports them as known.
        global::System.Text.Encoding groupEncoding4 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508259070), null);
        map.Add(ResourceStringDecoder.GetString(508259023), groupEncoding4);
        map.Add(ResourceStringDecoder.GetString(508259036), groupEncoding4);
        map.Add(ResourceStringDecoder.GetString(508258987), groupEncoding4);
        map.Add(ResourceStringDecoder.GetString(508259005), groupEncoding4);
        map.Add(ResourceStringDecoder.GetString(508258959), groupEncoding4);
        map.Add(ResourceStringDecoder.GetString(508237158), groupEncoding4);
        map.Add(ResourceStringDecoder.GetString(508259070), groupEncoding4);
        map.Add(ResourceStringDecoder.GetString(508237173), groupEncoding4);
        map.Add(ResourceStringDecoder.GetString(508237128), groupEncoding4);
        map.Add(ResourceStringDecoder.GetString(508237147), groupEncoding4);
        map.Add(ResourceStringDecoder.GetString(508237100), groupEncoding4);
        map.Add(ResourceStringDecoder.GetString(508237116), groupEncoding4);
        map.Add(ResourceStringDecoder.GetString(508237067), groupEncoding4);
        map.Add(ResourceStringDecoder.GetString(508237084), groupEncoding4);
        global::System.Text.Encoding groupEncoding5 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508237298), null);
        map.Add(ResourceStringDecoder.GetString(508237251), groupEncoding5);
        map.Add(ResourceStringDecoder.GetString(508237273), groupEncoding5);
        map.Add(ResourceStringDecoder.GetString(508237224), groupEncoding5);
        map.Add(ResourceStringDecoder.GetString(508237239), groupEncoding5);
        map.Add(ResourceStringDecoder.GetString(508237187), groupEncoding5);
        map.Add(ResourceStringDecoder.GetString(508237298), groupEncoding5);
        map.Add(ResourceStringDecoder.GetString(508237200), groupEncoding5);
        map.Add(ResourceStringDecoder.GetString(508236897), groupEncoding5);
        map.Add(ResourceStringDecoder.GetString(508236913), groupEncoding5);
        map.Add(ResourceStringDecoder.GetString(508236864), groupEncoding5);
        map.Add(ResourceStringDecoder.GetString(508236881), groupEncoding5);
        map.Add(ResourceStringDecoder.GetString(508236839), groupEncoding5);
        global::System.Text.Encoding groupEncoding6 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508236858), null);
        map.Add(ResourceStringDecoder.GetString(508236811), groupEncoding6);
        map.Add(ResourceStringDecoder.GetString(508236829), groupEncoding6);
        map.Add(ResourceStringDecoder.GetString(508237044), groupEncoding6);
        map.Add(ResourceStringDecoder.GetString(508236858), groupEncoding6);
        map.Add(ResourceStringDecoder.GetString(508236993), groupEncoding6);
        map.Add(ResourceStringDecoder.GetString(508237012), groupEncoding6);
        map.Add(ResourceStringDecoder.GetString(508236965), groupEncoding6);
        map.Add(ResourceStringDecoder.GetString(508236981), groupEncoding6);
        map.Add(ResourceStringDecoder.GetString(508236932), groupEncoding6);
        map.Add(ResourceStringDecoder.GetString(508236949), groupEncoding6);
        map.Add(ResourceStringDecoder.GetString(508237675), groupEncoding6);
        global::System.Text.Encoding groupEncoding7 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508237688), null);
        map.Add(ResourceStringDecoder.GetString(508237643), groupEncoding7);
        map.Add(ResourceStringDecoder.GetString(508237688), groupEncoding7);
        map.Add(ResourceStringDecoder.GetString(508237661), groupEncoding7);
        global::System.Text.Encoding groupEncoding8 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508259549), null);
        map.Add(ResourceStringDecoder.GetString(508259549), groupEncoding8);
        map.Add(ResourceStringDecoder.GetString(508237611), groupEncoding8);
        map.Add(ResourceStringDecoder.GetString(508237628), groupEncoding8);
        global::System.Text.Encoding groupEncoding9 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508237580), null);
        map.Add(ResourceStringDecoder.GetString(508237598), groupEncoding9);
        map.Add(ResourceStringDecoder.GetString(508237580), groupEncoding9);
        map.Add(ResourceStringDecoder.GetString(508237808), groupEncoding9);
        map.Add(ResourceStringDecoder.GetString(508237761), groupEncoding9);
        map.Add(ResourceStringDecoder.GetString(508237777), groupEncoding9);
        map.Add(ResourceStringDecoder.GetString(508237731), groupEncoding9);
        global::System.Text.Encoding groupEncoding10 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508237740), null);
        map.Add(ResourceStringDecoder.GetString(508237753), groupEncoding10);
        map.Add(ResourceStringDecoder.GetString(508237703), groupEncoding10);
        map.Add(ResourceStringDecoder.GetString(508237713), groupEncoding10);
        map.Add(ResourceStringDecoder.GetString(508237740), groupEncoding10);
        map.Add(ResourceStringDecoder.GetString(508237724), groupEncoding10);
        // A single-alias entry resolved inline, so the key and the name passed for resolution are
        // the same string.
        map.Add(ResourceStringDecoder.GetString(508237417), GetEncodingOrFallback(ResourceStringDecoder.GetString(508237417), null));
        // Two names are tried in order. If the first fails, the second is used, and if both fail,
        // the inner call has already returned Utf8NoBom, so the outer fallback is never null. The
        // first name is resolved here on its own, not taken from the field initialized with the
        // same number.
        global::System.Text.Encoding groupEncoding11 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508259779), GetEncodingOrFallback(ResourceStringDecoder.GetString(508237430), null));
        map.Add(ResourceStringDecoder.GetString(508237382), groupEncoding11);
        map.Add(ResourceStringDecoder.GetString(508237396), groupEncoding11);
        map.Add(ResourceStringDecoder.GetString(508237347), groupEncoding11);
        map.Add(ResourceStringDecoder.GetString(508237369), groupEncoding11);
        map.Add(ResourceStringDecoder.GetString(508237318), groupEncoding11);
        map.Add(ResourceStringDecoder.GetString(508237332), groupEncoding11);
        map.Add(ResourceStringDecoder.GetString(508237541), groupEncoding11);
        map.Add(ResourceStringDecoder.GetString(508237551), groupEncoding11);
        map.Add(ResourceStringDecoder.GetString(508237567), groupEncoding11);
        // Another single-alias entry resolved inline, like the one above.
        map.Add(ResourceStringDecoder.GetString(508237515), GetEncodingOrFallback(ResourceStringDecoder.GetString(508237515), null));
        // This key reuses NamedEncoding03 directly instead of the group built just above, so the
        // two can differ when the fallback path is taken.
        map.Add(ResourceStringDecoder.GetString(508237532), NamedEncoding03);
        global::System.Text.Encoding groupEncoding12 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508237482), null);
        map.Add(ResourceStringDecoder.GetString(508237482), groupEncoding12);
        map.Add(ResourceStringDecoder.GetString(508237498), groupEncoding12);
        map.Add(ResourceStringDecoder.GetString(508259793), NamedEncoding04);
        map.Add(ResourceStringDecoder.GetString(508237450), NamedEncoding04);
        map.Add(ResourceStringDecoder.GetString(508237467), NamedEncoding04);
        map.Add(ResourceStringDecoder.GetString(508236137), NamedEncoding04);
        map.Add(ResourceStringDecoder.GetString(508236150), NamedEncoding04);
        global::System.Text.Encoding groupEncoding13 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508236101), null);
        map.Add(ResourceStringDecoder.GetString(508236119), groupEncoding13);
        map.Add(ResourceStringDecoder.GetString(508236101), groupEncoding13);
        global::System.Text.Encoding groupEncoding14 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508236073), null);
        map.Add(ResourceStringDecoder.GetString(508236091), groupEncoding14);
        map.Add(ResourceStringDecoder.GetString(508236073), groupEncoding14);
        global::System.Text.Encoding groupEncoding15 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508236045), null);
        map.Add(ResourceStringDecoder.GetString(508236045), groupEncoding15);
        map.Add(ResourceStringDecoder.GetString(508236063), groupEncoding15);
        map.Add(ResourceStringDecoder.GetString(508236277), GetEncodingOrFallback(ResourceStringDecoder.GetString(508236277), null));
        global::System.Text.Encoding groupEncoding16 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508236229), null);
        map.Add(ResourceStringDecoder.GetString(508236229), groupEncoding16);
        global::System.Text.Encoding groupEncoding17 = GetEncodingOrFallback(ResourceStringDecoder.GetString(508236242), null);
        map.Add(ResourceStringDecoder.GetString(508236242), groupEncoding17);
        // The returned map is only read after this point, by ContainsCharset and
        // GetCharsetEncoding. Those lookups do not change it, so concurrent reads are permitted by
        // Dictionary.
        return map;
    }
}
