/*
 * Maps MatchOptions name keys to decoded strings. Translate returns the mapped text, or null for
 * keys not in the table.
 */
using System.Collections.Generic;

internal static class LocalizedLookup
{
    /// <summary>
    /// Built once by a collection initializer, which calls Add, so two MatchOptions fields with
    /// equal values would make type initialization throw. Several keys share a decoded id; for
    /// example, NameFirst and NameEighth use the same one.
    /// </summary>
    private static readonly Dictionary<string, string> translations = new Dictionary<string, string>
    {
        { MatchOptions.NameFirst, ResourceStringDecoder.GetString(508256865) },
        { MatchOptions.NameSecond, ResourceStringDecoder.GetString(508256874) },
        { MatchOptions.NameThird, ResourceStringDecoder.GetString(508256884) },
        { MatchOptions.NameSeventh, string.Empty },
        { MatchOptions.NameEighth, ResourceStringDecoder.GetString(508256865) },
        { MatchOptions.NameNinth, ResourceStringDecoder.GetString(508256874) },
        { MatchOptions.NameTwelfth, ResourceStringDecoder.GetString(508256893) },
        { MatchOptions.NameTenth, ResourceStringDecoder.GetString(508256838) },
        { MatchOptions.NameEleventh, ResourceStringDecoder.GetString(508256847) }
    };

    public static string Translate(string key)
    {
        // TryGetValue leaves value null on a miss, so an unknown key yields null while NameSeventh
        // yields an empty string. A null key throws ArgumentNullException.
        translations.TryGetValue(key, out var value);
        return value;
    }
}
