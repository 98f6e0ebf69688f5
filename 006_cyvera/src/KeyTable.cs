/// <summary>
/// Twelve string fields, each decoded once from ResourceStringDecoder by a numeric id when the
/// class is first initialized, then shared read-only. The fields differ only in the id they decode,
/// so changing an id changes the text that every user of that field sees.
/// </summary>
internal static class KeyTable
{
    public static readonly string Key01 = ResourceStringDecoder.GetString(508186464);

    public static readonly string Key02 = ResourceStringDecoder.GetString(508212764);

    public static readonly string Key03 = ResourceStringDecoder.GetString(508212969);

    public static readonly string Key04 = ResourceStringDecoder.GetString(508212982);

    public static readonly string Key05 = ResourceStringDecoder.GetString(508183642);

    public static readonly string Key06 = ResourceStringDecoder.GetString(508212933);

    public static readonly string Key07 = ResourceStringDecoder.GetString(508212944);

    public static readonly string Key08 = ResourceStringDecoder.GetString(508212955);

    public static readonly string Key09 = ResourceStringDecoder.GetString(508188575);

    public static readonly string Key10 = ResourceStringDecoder.GetString(508212274);

    public static readonly string Key11 = ResourceStringDecoder.GetString(508212905);

    public static readonly string Key12 = ResourceStringDecoder.GetString(508212920);
}
