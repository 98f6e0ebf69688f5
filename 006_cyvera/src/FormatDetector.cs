/*
 * Classifies license keys and checks them against the running assembly. ParseStatus finds the
 * key's kind. It is Dated when the first eight characters are an upcoming date, an edition code
 * from the decoded body otherwise, or, for short digit-led keys, a value from ComputeCode mapped
 * through MapCodeToStatus. ValidateLicense then requires the edition to match the product string
 * from GetAssemblyInfo, repeats the two-character checksum test, and checks either the expiry date
 * or the issue date encoded in the key. Exceptions end in Invalid or None.
 */
using System;
using System.Reflection;

internal sealed partial class FormatDetector
{
    public FormatDetector()
    {
    }
    /// <summary>
    /// Maps member to member; any Code value without a case, such as an arbitrary result of
    /// ComputeCode's arithmetic, falls to None.
    /// </summary>
    public static FormatCode MapCodeToStatus(Code code)
    {
        switch (code)
        {
            case Code.None: return FormatCode.None;
            case Code.Dated: return FormatCode.Dated;
            case Code.EditionA: return FormatCode.EditionA;
            case Code.EditionB: return FormatCode.EditionB;
            case Code.EditionC: return FormatCode.EditionC;
            case Code.EditionD: return FormatCode.EditionD;
            case Code.EditionE: return FormatCode.EditionE;
            case Code.EditionF: return FormatCode.EditionF;
            case Code.EditionG: return FormatCode.EditionG;
            case Code.EditionH: return FormatCode.EditionH;
            case Code.EditionI: return FormatCode.EditionI;
            case Code.EditionJ: return FormatCode.EditionJ;
            case Code.EditionK: return FormatCode.EditionK;
            case Code.EditionL: return FormatCode.EditionL;
            default: return FormatCode.None;
        }
    }
    /// <summary>
    /// Gives Invalid for unknown, wrong-edition or malformed keys, Expired for well-formed keys out
    /// of date, and Valid otherwise. The edition switch runs before the checksum, so a wrong
    /// edition is rejected without decoding.
    /// </summary>
    public static DocumentFormat ValidateLicense(string key)
    {
        FormatDetector.GetAssemblyInfo(out string product, out string version, out string details);
        FormatCode status = ParseStatus(key);
        switch (status)
        {
            // An edition validates only when GetAssemblyInfo mapped the assembly name to that
            // edition's product string. EditionC and EditionD share one product, as do EditionE
            // through EditionH, while Dated and Universal skip this comparison.
            case FormatCode.EditionA: if (product != ResourceStringDecoder.GetString(508111078)) { return DocumentFormat.Invalid; } break;
            case FormatCode.EditionB: if (product != ResourceStringDecoder.GetString(508111041)) { return DocumentFormat.Invalid; } break;
            case FormatCode.EditionC:
            case FormatCode.EditionD: if (product != ResourceStringDecoder.GetString(508111068)) { return DocumentFormat.Invalid; } break;
            case FormatCode.EditionE:
            case FormatCode.EditionF:
            case FormatCode.EditionG:
            case FormatCode.EditionH: if (product != ResourceStringDecoder.GetString(508111030)) { return DocumentFormat.Invalid; } break;
            case FormatCode.EditionI: if (product != ResourceStringDecoder.GetString(508110992)) { return DocumentFormat.Invalid; } break;
            case FormatCode.EditionJ: if (product != ResourceStringDecoder.GetString(508111723)) { return DocumentFormat.Invalid; } break;
            case FormatCode.EditionK: if (product != ResourceStringDecoder.GetString(508111687)) { return DocumentFormat.Invalid; } break;
            case FormatCode.EditionL: if (product != ResourceStringDecoder.GetString(508111657)) { return DocumentFormat.Invalid; } break;
            case FormatCode.EditionM:
                if (product != ResourceStringDecoder.GetString(508111620)) { return DocumentFormat.Invalid; } break;
            case FormatCode.EditionN:
                if (product != ResourceStringDecoder.GetString(508111641)) { return DocumentFormat.Invalid; } break;
            case FormatCode.None: return DocumentFormat.Invalid;
            default: return DocumentFormat.Invalid;
            case FormatCode.Dated:
            case FormatCode.Universal:
                break;
        }
        int major = Assembly.GetExecutingAssembly().GetName().Version.Major;
        int minor = Assembly.GetExecutingAssembly().GetName().Version.Minor;
        int build = Assembly.GetExecutingAssembly().GetName().Version.Build;
        // Digit-led keys of 6 to 14 characters that pass the edition check are always reported as
        // Expired. A 5-character digit-led key is not caught here and goes on to the checksum.
        if (!string.IsNullOrEmpty(key) && key.Length > 5 && key.Length < 15 && key[0] >= '0' && key[0] <= '9')
        {
            return DocumentFormat.Expired;
        }
        string text = key ?? string.Empty;
        try
        {
            // Starts at 50, XORs in every character but the last two, keeps the low byte, formats
            // it and compares it with the key's last two characters. For a body "ABC": 50^65=115,
            // 115^66=49, 49^67=114.
            int checksum = 50;
            for (int i = 0; i < text.Length - 2; i++)
            {
                checksum ^= (int)text[i];
            }
            checksum %= 256;
            if (checksum.ToString(ResourceStringDecoder.GetString(508259612)) != text.Substring(text.Length - 2, 2))
            {
                return DocumentFormat.Invalid;
            }
            string decoded = string.Empty;
            // The middle part, between the date prefix and the checksum, is decoded and must begin
            // with the same eight characters, so the visible date and the encoded body agree. Such
            // a key stays Valid until local time passes the date.
            if (status == FormatCode.Dated)
            {
                var cultureName = ResourceStringDecoder.GetString(508111856);
                if (!DateTime.TryParse(text.Substring(0, 8), System.Globalization.CultureInfo.GetCultureInfo(cultureName), System.Globalization.DateTimeStyles.None, out DateTime expiry))
                {
                    return DocumentFormat.Invalid;
                }
                decoded = mX.u(text.Substring(8, text.Length - 10), ResourceStringDecoder.GetString(508111865), ResourceStringDecoder.GetString(508111813), ResourceStringDecoder.GetString(508111831), 2, ResourceStringDecoder.GetString(508111778), 256);
                if (text.Substring(0, 8) == decoded.Substring(0, 8) && expiry >= DateTime.Now)
                {
                    return DocumentFormat.Valid;
                }
                return DocumentFormat.Expired;
            }
            // Other keys decode everything but the checksum. Decoded characters 5, 6 and 7 are
            // month, day and year offset from 2000, each a single base-90 digit. A result shorter
            // than eight characters, or an impossible date, throws and ends in Invalid.
            decoded = mX.u(text.Substring(0, text.Length - 2), ResourceStringDecoder.GetString(508111865), ResourceStringDecoder.GetString(508111813), ResourceStringDecoder.GetString(508111831), 2, ResourceStringDecoder.GetString(508111778), 256);
            char symbol = decoded[7];
            int year = DecodeBase90(symbol.ToString()) + 2000;
            symbol = decoded[5];
            int month = DecodeBase90(symbol.ToString());
            symbol = decoded[6];
            DateTime issued = new DateTime(year, month, DecodeBase90(symbol.ToString()));
            // Reads the version as a date, with major as year, minor as month and build as day.
            // The key is Valid only if that date is at most one year after issue; a version that
            // forms no valid date throws and gives Invalid.
            if (new DateTime(major, minor, build) <= issued.AddYears(1))
            {
                return DocumentFormat.Valid;
            }
            return DocumentFormat.Expired;
        }
        catch
        {
            return DocumentFormat.Invalid;
        }
    }
    /// <summary>
    /// The lowercase assembly name is tested against a fixed series of substrings in order. The
    /// first match replaces productName with an edition's product string and sets details, so
    /// earlier entries win. With no match, the raw assembly name stays and details is empty.
    /// </summary>
    internal static void GetAssemblyInfo(out string productName, out string versionText, out string details)
    {
        productName = Assembly.GetExecutingAssembly().GetName().Name.ToString();
        Version assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;
        versionText = string.Format(ResourceStringDecoder.GetString(508111801), assemblyVersion.Major, assemblyVersion.Minor, assemblyVersion.Build);
        details = string.Empty;
        if (productName.ToLower().IndexOf(ResourceStringDecoder.GetString(508111755)) != -1)
        {
            productName = ResourceStringDecoder.GetString(508111723);
            details = ResourceStringDecoder.GetString(508111772);
            return;
        }
        if (productName.ToLower().IndexOf(ResourceStringDecoder.GetString(508121345)) != -1)
        {
            productName = ResourceStringDecoder.GetString(508111068);
            details = ResourceStringDecoder.GetString(508111449);
            return;
        }
        if (productName.ToLower().IndexOf(ResourceStringDecoder.GetString(508121572)) != -1)
        {
            productName = ResourceStringDecoder.GetString(508111687);
            details = ResourceStringDecoder.GetString(508111382);
            return;
        }
        if (productName.ToLower().IndexOf(ResourceStringDecoder.GetString(508194720)) != -1)
        {
            productName = ResourceStringDecoder.GetString(508111030);
            details = ResourceStringDecoder.GetString(508111580);
            return;
        }
        if (productName.ToLower().IndexOf(ResourceStringDecoder.GetString(508111514)) != -1)
        {
            productName = ResourceStringDecoder.GetString(508111657);
            details = ResourceStringDecoder.GetString(508155239);
            return;
        }
        if (productName.ToLower().IndexOf(ResourceStringDecoder.GetString(508045925)) != -1)
        {
            productName = ResourceStringDecoder.GetString(508111641);
            details = ResourceStringDecoder.GetString(508155170);
            return;
        }
        if (productName.ToLower().IndexOf(ResourceStringDecoder.GetString(508155136)) != -1)
        {
            productName = ResourceStringDecoder.GetString(508111620);
            details = ResourceStringDecoder.GetString(508155146);
            return;
        }
        if (productName.ToLower().IndexOf(ResourceStringDecoder.GetString(508046256)) != -1)
        {
            productName = ResourceStringDecoder.GetString(508111078);
            details = ResourceStringDecoder.GetString(508155390);
            return;
        }
        if (productName.ToLower().IndexOf(ResourceStringDecoder.GetString(508046331)) != -1)
        {
            productName = ResourceStringDecoder.GetString(508111041);
            details = ResourceStringDecoder.GetString(508155322);
            return;
        }
        if (productName.ToLower().IndexOf(ResourceStringDecoder.GetString(508154998)) != -1)
        {
            productName = ResourceStringDecoder.GetString(508110992);
            details = ResourceStringDecoder.GetString(508154944);
        }
    }
    public static FormatCode ParseStatus(string key)
    {
        if (string.IsNullOrEmpty(key) || key.Length < 5)
        {
            return FormatCode.None;
        }
        // Short keys starting with a digit skip the checksum and are classified by ComputeCode
        // alone.
        if (key.Length < 15 && key[0] >= '0' && key[0] <= '9')
        {
            return MapCodeToStatus(ComputeCode(key));
        }
        try
        {
            int checksum = 50;
            for (int i = 0; i < key.Length - 2; i++)
            {
                checksum ^= (int)key[i];
            }
            checksum %= 256;
            if (checksum.ToString(ResourceStringDecoder.GetString(508259612)) != key.Substring(key.Length - 2, 2))
            {
                return FormatCode.None;
            }
            string decoded = string.Empty;
            FormatCode code;
            var cultureName = ResourceStringDecoder.GetString(508111856);
            // A date prefix counts only if it is not past and less than 60 months ahead. A prefix
            // outside that range, or a key under 10 characters, drops through to the edition path
            // instead of failing.
            if (DateTime.TryParse(key.Substring(0, 8), System.Globalization.CultureInfo.GetCultureInfo(cultureName), System.Globalization.DateTimeStyles.None, out DateTime expiry)
                && expiry >= DateTime.Now)
            {
                if (expiry < DateTime.Now.AddMonths(60))
                {
                    if (key.Length >= 10)
                    {
                        decoded = mX.u(key.Substring(8, key.Length - 10), ResourceStringDecoder.GetString(508111865), ResourceStringDecoder.GetString(508111813), ResourceStringDecoder.GetString(508111831), 2, ResourceStringDecoder.GetString(508111778), 256);
                        if (key.Substring(0, 8) == decoded.Substring(0, 8))
                        {
                            return FormatCode.Dated;
                        }
                        // A date prefix not echoed by the decoded middle gives None rather than
                        // being retried as an edition key.
                        return FormatCode.None;
                    }
                }
            }
            // Edition keys need length 8n + 2, the body plus two checksum characters; 18 passes,
            // 17 gives None.
            if (key.Length % 8 != 2)
            {
                return FormatCode.None;
            }
            decoded = mX.u(key.Substring(0, key.Length - 2), ResourceStringDecoder.GetString(508111865), ResourceStringDecoder.GetString(508111813), ResourceStringDecoder.GetString(508111831), 2, ResourceStringDecoder.GetString(508111778), 256);
            // The character code at decoded index 9 becomes the FormatCode value. A shorter body
            // throws and gives None, and Dated is refused here so it can only come from a valid
            // date prefix.
            code = (FormatCode)decoded[9];
            if (code == FormatCode.Dated)
            {
                return FormatCode.None;
            }
            return code;
        }
        catch
        {
        }
        return FormatCode.None;
    }
    /// <summary>
    /// Reads base-90 with the first character least significant, each digit being the character
    /// code minus 32. "$" (code 36) gives 4; "!$" gives 4*90 + 1 = 361.
    /// </summary>
    internal static Int32 DecodeBase90(string text)
    {
        Int32 result = 0;
        for (int i = text.Length - 1; i >= 0; i -= 1)
        {
            result = result * 90 + text[i] - 32;
        }
        return result;
    }
    /// <summary>
    /// One weighted sum of characters 0 to 10 is divided by an alternating weighted sum using
    /// integer division; by precedence, key[10]*13/(key[1]*11+1) is its own term. Keys of 5 to 10
    /// characters index past the end and a zero divisor throws; both give None.
    /// </summary>
    public static Code ComputeCode(string key)
    {
        if (string.IsNullOrEmpty(key) || key.Length < 5)
        {
            return Code.None;
        }
        try
        {
            return (Code)((key[0] * 7 + key[10] * 13 / (key[1] * 11 + 1) + key[2] * 95 + key[5] * 88 + key[4] * 84 + key[3] * 69 + key[6] * 44 + key[9] * 87 + key[7] * 21 + key[8] * 87) / (key[0] * 85 - key[1] * 89 + key[2] * 45 - key[3] * 85 - key[4] * 56 + key[5] * 129 - key[6] * 75 + key[7] * 94 - key[8] * 88 + key[9] * 110 - key[10] * 78));
        }
        catch
        {
        }
        return Code.None;
    }
}
