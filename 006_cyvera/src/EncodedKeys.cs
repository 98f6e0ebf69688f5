/// <summary>
/// Forty read-only strings, each produced by one ResourceStringDecoder call. All of them are
/// decoded in declaration order the first time the class is touched, and being readonly, none
/// changes afterwards. The number in each field name follows declaration order only. The ids are
/// not ascending (LookupText27, LookupText31 and LookupText39 break the order), so the names say
/// nothing about the ids.
/// </summary>
internal static class EncodedKeys
{
    public static readonly string LookupText01 = ResourceStringDecoder.GetString(508184713);

    public static readonly string LookupText02 = ResourceStringDecoder.GetString(508184729);

    public static readonly string LookupText03 = ResourceStringDecoder.GetString(508185450);

    public static readonly string LookupText04 = ResourceStringDecoder.GetString(508185409);

    public static readonly string LookupText05 = ResourceStringDecoder.GetString(508185433);

    public static readonly string LookupText06 = ResourceStringDecoder.GetString(508185392);

    public static readonly string LookupText07 = ResourceStringDecoder.GetString(508185349);

    public static readonly string LookupText08 = ResourceStringDecoder.GetString(508185365);

    public static readonly string LookupText09 = ResourceStringDecoder.GetString(508185579);

    public static readonly string LookupText10 = ResourceStringDecoder.GetString(508185536);

    public static readonly string LookupText11 = ResourceStringDecoder.GetString(508185565);

    public static readonly string LookupText12 = ResourceStringDecoder.GetString(508185517);

    public static readonly string LookupText13 = ResourceStringDecoder.GetString(508185534);

    public static readonly string LookupText14 = ResourceStringDecoder.GetString(508185493);

    public static readonly string LookupText15 = ResourceStringDecoder.GetString(508185197);

    public static readonly string LookupText16 = ResourceStringDecoder.GetString(508185156);

    public static readonly string LookupText17 = ResourceStringDecoder.GetString(508185177);

    public static readonly string LookupText18 = ResourceStringDecoder.GetString(508185129);

    public static readonly string LookupText19 = ResourceStringDecoder.GetString(508185151);

    public static readonly string LookupText20 = ResourceStringDecoder.GetString(508185108);

    public static readonly string LookupText21 = ResourceStringDecoder.GetString(508185329);

    public static readonly string LookupText22 = ResourceStringDecoder.GetString(508185341);

    public static readonly string LookupText23 = ResourceStringDecoder.GetString(508185290);

    public static readonly string LookupText24 = ResourceStringDecoder.GetString(508185309);

    public static readonly string LookupText25 = ResourceStringDecoder.GetString(508185265);

    public static readonly string LookupText26 = ResourceStringDecoder.GetString(508185220);

    public static readonly string LookupText27 = ResourceStringDecoder.GetString(508186427);

    public static readonly string LookupText28 = ResourceStringDecoder.GetString(508185237);

    public static readonly string LookupText29 = ResourceStringDecoder.GetString(508196199);

    public static readonly string LookupText30 = ResourceStringDecoder.GetString(508196216);

    public static readonly string LookupText31 = ResourceStringDecoder.GetString(508183812);

    public static readonly string LookupText32 = ResourceStringDecoder.GetString(508196170);

    public static readonly string LookupText33 = ResourceStringDecoder.GetString(508196181);

    public static readonly string LookupText34 = ResourceStringDecoder.GetString(508196142);

    public static readonly string LookupText35 = ResourceStringDecoder.GetString(508196108);

    public static readonly string LookupText36 = ResourceStringDecoder.GetString(508196330);

    public static readonly string LookupText37 = ResourceStringDecoder.GetString(508196292);

    public static readonly string LookupText38 = ResourceStringDecoder.GetString(508196315);

    public static readonly string LookupText39 = ResourceStringDecoder.GetString(508183020);

    public static readonly string LookupText40 = ResourceStringDecoder.GetString(508184939);
}
