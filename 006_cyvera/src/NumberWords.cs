/*
 * Turns an int into text: upper or lower Roman numerals by greedy subtraction, digits with an
 * ordinal suffix, cardinal words, and ordinal words. Every text piece comes from
 * ResourceStringDecoder lookups held in arrays that are read by index arithmetic, so each array's
 * order and length must match that arithmetic. ToCardinal drives the recursive AppendWords, and
 * ToOrdinalWords falls back to ToCardinal. No state changes after the arrays are built.
 */
using System;
using System.Text;

internal static class NumberWords
{
    /// <summary>
    /// Descending values that include the subtractive pairs. Both numeral arrays are read at the
    /// same index, so all three must keep this order and 13 entries. The final 1 lets every
    /// positive number reach zero.
    /// </summary>
    private static readonly int[] RomanValues = new[] { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };

    private static readonly string[] UpperRomanNumerals = new[] { (ResourceStringDecoder.GetString(508109913)), (ResourceStringDecoder.GetString(508109857)),
        (ResourceStringDecoder.GetString(508081742)), (ResourceStringDecoder.GetString(508109866)), (ResourceStringDecoder.GetString(508109875)), (ResourceStringDecoder.GetString(508109883)), (ResourceStringDecoder.GetString(508109828)),
        (ResourceStringDecoder.GetString(508109836)), (ResourceStringDecoder.GetString(508119742)), (ResourceStringDecoder.GetString(508109845)), (ResourceStringDecoder.GetString(508109854)), (ResourceStringDecoder.GetString(508110054)),
        (ResourceStringDecoder.GetString(508120000)) };

    private static readonly string[] LowerRomanNumerals = new[] { (ResourceStringDecoder.GetString(508097793)), (ResourceStringDecoder.GetString(508193547)), (ResourceStringDecoder.GetString(508113725)),
        (ResourceStringDecoder.GetString(508110063)), (ResourceStringDecoder.GetString(508280085)), (ResourceStringDecoder.GetString(508110072)), (ResourceStringDecoder.GetString(508109828)), (ResourceStringDecoder.GetString(508110017)),
        (ResourceStringDecoder.GetString(508256986)), (ResourceStringDecoder.GetString(508110026)), (ResourceStringDecoder.GetString(508269558)), (ResourceStringDecoder.GetString(508110035)), (ResourceStringDecoder.GetString(508195073)) };

    /// <summary>
    /// Index 0 is empty, and ToOrdinalWords reads indices up to 12 directly. Larger numbers use
    /// ToCardinal plus the suffix ToOrdinalNumber uses in its default case.
    /// </summary>
    private static readonly string[] OrdinalWords = new[] { string.Empty,
        (ResourceStringDecoder.GetString(508110044)), (ResourceStringDecoder.GetString(508109992)), (ResourceStringDecoder.GetString(508110005)), (ResourceStringDecoder.GetString(508109953)), (ResourceStringDecoder.GetString(508109966)),
        (ResourceStringDecoder.GetString(508109978)), (ResourceStringDecoder.GetString(508110694)), (ResourceStringDecoder.GetString(508110708)), (ResourceStringDecoder.GetString(508110657)), (ResourceStringDecoder.GetString(508110669)),
        (ResourceStringDecoder.GetString(508110681)), (ResourceStringDecoder.GetString(508110632)) };

    private static readonly string[] Units = new[] { string.Empty,
        (ResourceStringDecoder.GetString(508110646)), (ResourceStringDecoder.GetString(508110592)), (ResourceStringDecoder.GetString(508110602)),
        (ResourceStringDecoder.GetString(508110614)), (ResourceStringDecoder.GetString(508110817)), (ResourceStringDecoder.GetString(508110828)), (ResourceStringDecoder.GetString(508110838)), (ResourceStringDecoder.GetString(508110786)),
        (ResourceStringDecoder.GetString(508110798)) };

    private static readonly string[] Teens = new[] { (ResourceStringDecoder.GetString(508110809)), (ResourceStringDecoder.GetString(508110755)), (ResourceStringDecoder.GetString(508110768)),
        (ResourceStringDecoder.GetString(508110781)), (ResourceStringDecoder.GetString(508110732)), (ResourceStringDecoder.GetString(508110747)), (ResourceStringDecoder.GetString(508110441)), (ResourceStringDecoder.GetString(508110455)), (ResourceStringDecoder.GetString(508110407)),
        (ResourceStringDecoder.GetString(508110422)) };

    /// <summary>
    /// Read at number / 10 - 2, so entry 0 serves 20 to 29 and entry 7 serves 90 to 99.
    /// </summary>
    private static readonly string[] Tens = new[] { (ResourceStringDecoder.GetString(508110373)), (ResourceStringDecoder.GetString(508110386)), (ResourceStringDecoder.GetString(508110399)),
        (ResourceStringDecoder.GetString(508110347)), (ResourceStringDecoder.GetString(508110359)), (ResourceStringDecoder.GetString(508110563)), (ResourceStringDecoder.GetString(508110577)), (ResourceStringDecoder.GetString(508110590)) };

    private static readonly string[] Scales = new[] { string.Empty, (ResourceStringDecoder.GetString(508110539)), (ResourceStringDecoder.GetString(508110555)), (ResourceStringDecoder.GetString(508110506)) };

    /// <summary>
    /// While number is positive, this subtracts the largest RomanValues entry that fits and appends
    /// its numeral; otherwise it moves to the next smaller value. Example 1994: 1000 leaves 994,
    /// 900 leaves 94, 90 leaves 4 and 4 leaves 0, giving the numerals at indices 0, 1, 5 and 11.
    /// Zero or a negative number returns an empty string.
    /// </summary>
    public static string ToRoman(int number)
    {
        int index = 0; var result = string.Empty;
        while (number > 0)
        {
            if (RomanValues[index] <= number)
            {
                number -= RomanValues[index];
                result += UpperRomanNumerals[index];
            }
            else
            {
                index++;
            }
        }

        return result;
    }

    public static string ToLowerRoman(int number)
    {
        int index = 0; var result = string.Empty;
        while (number > 0)
        {
            if (RomanValues[index] <= number)
            {
                number -= RomanValues[index];
                result += LowerRomanNumerals[index];
            }
            else
            {
                index++;
            }
        }

        return result;
    }

    /// <summary>
    /// Keeps the full digit string, then picks the suffix from the last two digits. Endings 11, 12
    /// and 13 always take the default suffix; otherwise a last digit of 1, 2 or 3 picks its own
    /// suffix. Example: 112 leaves 12 and takes the default, while 22 ends in 2 and takes the
    /// second suffix.
    /// </summary>
    public static string ToOrdinalNumber(int number)
    {
        var ret = number.ToString(); number %= 100;
        if (number != 11 && number != 12 && number != 13)
        {
            switch (number % 10)
            {
                case 1: return ret + (ResourceStringDecoder.GetString(508110521));
                case 2: return ret + (ResourceStringDecoder.GetString(508110466));
                case 3: return ret + (ResourceStringDecoder.GetString(508110475));
            }
        }

        return ret + (ResourceStringDecoder.GetString(508187858));
    }

    /// <summary>
    /// prefix is the text built so far. A nonzero number adds a separator, then its words, then
    /// Scales[scale]; zero returns prefix unchanged, so an empty part adds no separator or scale
    /// word. Example 1234: the thousands call returns Units[1] + Scales[1], which becomes the
    /// prefix for 234. That adds Units[2] plus the hundred text, then 34 adds Tens[1] and finally
    /// Units[4], each step joined by the separator.
    /// </summary>
    private static string AppendWords(int number, string prefix, int scale)
    {
        if (number == 0) { return prefix; }; var words = prefix;
        if (words.Length > 0) { words += ResourceStringDecoder.GetString(508186923); }

        if (number < 10) { words += Units[number]; }
        else if (number < 20) { words += Teens[number - 10]; }
        else if (number < 100) { words += AppendWords(number % 10, Tens[number / 10 - 2], 0); }
        else if (number < 1000) { words += AppendWords(number % 100, Units[number / 100] + (ResourceStringDecoder.GetString(508110484)), 0); }
        else { return words + AppendWords(number % 1000, AppendWords(number / 1000, string.Empty, scale + 1), scale); }
        return words + Scales[scale];
    }

    /// <summary>
    /// Zero and negatives are handled here because AppendWords treats zero as empty. A negative
    /// number gets a prefix word before the words for its absolute value.
    /// </summary>
    public static string ToCardinal(int number)
    {
        if (number == 0)
        {
            return (ResourceStringDecoder.GetString(508109155));
        }

        if (number < 0)
        {
            return (ResourceStringDecoder.GetString(508109166)) + ToCardinal(-number);
        }

        return AppendWords(number, string.Empty, 0);
    }

    public static string ToOrdinalWords(int number)
    {
        if (number >= 0 && number < OrdinalWords.Length)
        {
            return OrdinalWords[number];
        }

        return ToCardinal(number) + ResourceStringDecoder.GetString(508187858);
    }
}
