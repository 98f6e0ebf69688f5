/*
 * Stores a PDF string as raw bytes plus a PdfEncoding kind, with kind 0 written in hex form and
 * other kinds written as escaped literals. Factories build instances from text, bytes or dates,
 * and ToString decodes the bytes back to text. Equality compares the kind and the bytes. The hash
 * is computed once and cached. ParseDate reads the date layout that FromDate writes and returns
 * null on any failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

internal abstract class PdfString : ValueBase, IEnumerable<byte>, IEnumerable
{
    /// <summary>
    /// Built once, at type load, from an empty text.
    /// </summary>
    internal static readonly PdfString EmptyString;

    private byte[] data;

    private PdfEncoding kind;

    /// <summary>
    /// Filled on the first GetHashCode call and reused after that.
    /// </summary>
    private int? hashCode;

    protected PdfString()
    {
    }

    static PdfString()
    {
        PdfString.EmptyString = PdfString.FromText(string.Empty);
    }

    public sealed override ObjectKind GetOwner()
    {
        return ObjectKind.String;
    }

    public byte this[int index]
    {
        get
        {
            return this.data[index];
        }
    }

    public PdfEncoding GetKind()
    {
        return this.kind;
    }

    internal void SetKind(PdfEncoding value)
    {
        this.kind = value;
    }

    public int ByteLength()
    {
        return this.data.Length;
    }

    public override bool Equals(object obj)
    {
        // Two strings with identical bytes but different kinds are not equal.
        return obj is PdfString && (this == obj || (this.GetKind() == ((PdfString)obj).GetKind() && NameComparer.Z(this.data, ((PdfString)obj).data)));
    }

    public override int GetHashCode()
    {
        // Starts from the kind's hash and folds in each byte in order through HashCombiner, so
        // byte order matters.
        if (this.hashCode == null)
        {
            IEnumerable<byte> bytes = this.data;
            int seed = this.GetKind().GetHashCode();
            this.hashCode = new int?(bytes.Aggregate(seed, (hash, value) => HashCombiner.Z(new int[] { hash, (int)value })));
        }
        return this.hashCode.Value;
    }

    public sealed override string ToString()
    {
        return PdfString.DecodeBytes(this.data);
    }

    internal byte[] ToBytes()
    {
        // Returns the stored array itself, not a copy.
        return this.data;
    }

    internal static string DecodeBytes(byte[] bytes)
    {
        string result;
        // A leading 254,255 pair is the UTF-16 big-endian byte order mark and selects
        // ColorFactory.t() for decoding.
        if (bytes.Length > 1 && bytes[0] == 254 && bytes[1] == 255)
        {
            result = ObjectResolver.Z(ColorFactory.t(), bytes);
        }
        else
        {
            string text = ObjectResolver.Z(ColorFactory.C(), bytes);
            // If decoding with C() yields a different number of characters than bytes, the text is
            // decoded again with u().
            result = ((text.Length == bytes.Length) ? text : ObjectResolver.Z(ColorFactory.u(), bytes));
        }
        return result;
    }

    internal DateTimeOffset? ParseDate()
    {
        DateTimeOffset? result;
        try
        {
            string text = this.ToString();
            // A two-character prefix is dropped before the fixed-position fields are read.
            if (text.StartsWith(ResourceStringDecoder.GetString(508144252)))
            {
                text = text.Substring(2);
            }
            int month = 1;
            int day = 1;
            int hour = 0;
            int minute = 0;
            int second = 0;
            int offsetHours = 0;
            int offsetMinutes = 0;
            char zone = '\0';
            // Fields are read at fixed offsets: year 0-3, then two digits each for month, day,
            // hour, minute and second. Each field is read only if the text is long enough, so a
            // 6-character text gives year and month with day 1 and time 00:00:00.
            int year = int.Parse(text.Substring(0, 4));
            if (text.Length >= 6)
            {
                month = int.Parse(text.Substring(4, 2));
                if (text.Length >= 8)
                {
                    day = int.Parse(text.Substring(6, 2));
                    if (text.Length >= 10)
                    {
                        hour = int.Parse(text.Substring(8, 2));
                        if (text.Length >= 12)
                        {
                            minute = int.Parse(text.Substring(10, 2));
                            if (text.Length >= 14)
                            {
                                second = int.Parse(text.Substring(12, 2));
                            }
                        }
                    }
                }
            }
            DateTime dateTime = new DateTime(year, month, day, hour, minute, second);
            if (text.Length > 14)
            {
                // Character 14 is the zone marker. 'Z' is treated as UTC, while any other
                // character is followed by hours at 15-16 and minutes at 18-19, with position 17
                // as a separator.
                zone = text[14];
                if (zone == 'Z')
                {
                    result = new DateTimeOffset?(dateTime.ToLocalTime());
                }
                else
                {
                    if (text.Length >= 17)
                    {
                        offsetHours = int.Parse(text.Substring(15, 2));
                        if (text.Length >= 20)
                        {
                            offsetMinutes = int.Parse(text.Substring(18, 2));
                        }
                    }
                    TimeSpan value = new TimeSpan(offsetHours, offsetMinutes, 0);
                    // The offset is applied in reverse to reach UTC: a '+' with 05 and 30
                    // subtracts 5h30, and '-' adds it.
                    if (zone == '-')
                    {
                        dateTime += value;
                    }
                    else
                    {
                        dateTime -= value;
                    }
                    result = new DateTimeOffset?(new DateTimeOffset(DateTime.SpecifyKind(dateTime, DateTimeKind.Utc)));
                }
            }
            else
            {
                // With no zone marker the result uses the unspecified DateTime as parsed.
                result = new DateTimeOffset?(dateTime);
            }
        }
        catch
        {
            // Any malformed field, such as a non-digit, a short year or an out-of-range month,
            // ends here with null instead of an exception.
            result = null;
        }
        return result;
    }

    public string ToTextWithEncoding(IHasher hasher)
    {
        return ObjectResolver.Z(hasher, this.data);
    }

    IEnumerator<byte> IEnumerable<byte>.GetEnumerator()
    {
        return ((IEnumerable<byte>)this.data).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.data.GetEnumerator();
    }

    internal override void WriteTo(ContentWriter writer)
    {
        byte[] bytes = this.data;
        StandardEncryption encryption = writer.hKFgZ() as StandardEncryption;
        // Bytes are encrypted only when the writer's encryption is StandardEncryption with option
        // flag 1 set; otherwise they are written as stored.
        if (encryption != null && (encryption.Options() & (DecryptFlags)1) == (DecryptFlags)1)
        {
            bytes = writer.hKFgZ().EncryptBytes(bytes);
        }
        // Kind 0 is written between '<' and '>' with each byte passed to writer.C; no escaping
        // applies.
        if (this.GetKind() == (PdfEncoding)0)
        {
            writer.u(60);
            foreach (byte hexByte in bytes)
            {
                writer.C((int)hexByte);
            }
            writer.u(62);
            return;
        }
        writer.u(40);
        int openCount = 0;
        for (int j = 0; j < bytes.Length; j++)
        {
            int value = (int)bytes[j];
            switch (value)
            {
                case 8:
                    writer.u(92);
                    writer.u(98);
                    continue;
                case 9:
                    writer.u(92);
                    writer.u(116);
                    continue;
                case 10:
                    writer.u(92);
                    writer.u(110);
                    continue;
                case 12:
                    writer.u(92);
                    writer.u(102);
                    continue;
                case 13:
                    writer.u(92);
                    writer.u(114);
                    continue;
                case 40:
                    {
                        // Scans ahead for a matching ')'. An unmatched '(' is escaped, while a
                        // matched one is left bare and counted so its closer is also left bare.
                        // For "a(b" the '(' is written as \(; for "(x)" both parentheses stay
                        // bare.
                        int depth = 1;
                        int position = j;
                        while (++position < bytes.Length && depth > 0)
                        {
                            if (bytes[position] == 40)
                            {
                                depth++;
                            }
                            else if (bytes[position] == 41)
                            {
                                depth--;
                            }
                        }
                        if (depth != 0)
                        {
                            writer.u(92);
                        }
                        else
                        {
                            openCount++;
                        }
                        writer.u(40);
                        continue;
                    }
                case 41:
                    // A ')' with no counted bare '(' before it is escaped.
                    if (openCount == 0)
                    {
                        writer.u(92);
                    }
                    else
                    {
                        openCount--;
                    }
                    writer.u(41);
                    continue;
                case 92:
                    writer.u(92);
                    writer.u(92);
                    continue;
            }
            writer.u(value);
        }
        writer.u(41);
    }

    internal static PdfString FromBytes(byte[] bytes, PdfEncoding encoding)
    {
        // The input array is cloned, so later changes by the caller do not reach the string.
        PdfString.PlainString result = new PdfString.PlainString
        {
            data = (byte[])bytes.Clone()
        };
        result.SetKind(encoding);
        return result;
    }

    public static PdfString FromText(string text)
    {
        // Text whose characters all fit in one byte is first tried with ColorFactory.C(). That
        // result is kept only if it produced one byte per character; otherwise the text is encoded
        // with t(). Both results get kind 1.
        if (text.ToCharArray().All(character => character <= '\u00FF'))
        {
            byte[] array = ObjectResolver.Z(ColorFactory.C(), text);
            if (array.Length == text.Length)
            {
                PdfString.PlainString latin = new PdfString.PlainString
                {
                    data = array
                };
                latin.SetKind((PdfEncoding)1);
                return latin;
            }
        }
        PdfString.PlainString unicode = new PdfString.PlainString
        {
            data = ObjectResolver.Z(ColorFactory.t(), text)
        };
        unicode.SetKind((PdfEncoding)1);
        return unicode;
    }

    public static PdfString FromTextWithEncoding(string text, IHasher hasher, PdfEncoding encoding)
    {
        PdfString.PlainString result = new PdfString.PlainString
        {
            data = ObjectResolver.Z(hasher, text)
        };
        result.SetKind(encoding);
        return result;
    }

    public static PdfString FromDate(DateTimeOffset date)
    {
        // The string is the first format followed by the second, with ':' in the second part
        // turned into an apostrophe and a fixed suffix appended.
        string value = date.ToString(ResourceStringDecoder.GetString(508144197), DateTimeFormatInfo.InvariantInfo);
        string text = date.ToString(ResourceStringDecoder.GetString(508144222), DateTimeFormatInfo.InvariantInfo);
        text = string.Concat(new string[]
        {
            text.Replace(':', '\''),
            ResourceStringDecoder.GetString(508054615)
        });
        return PdfString.FromText(string.Concat(new string[]
        {
            value,
            text
        }));
    }

    /// <summary>
    /// Concrete type created by the factory methods; it adds nothing to PdfString.
    /// </summary>
    private sealed class PlainString : PdfString
    {
        public PlainString()
        {
        }
    }
}
