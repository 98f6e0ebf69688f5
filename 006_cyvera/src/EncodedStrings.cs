/// <summary>
/// Ten strings fetched from ResourceStringDecoder by numeric key during type initialization, before
/// any field is first read. They are then shared as static read-only fields, so each string is
/// fetched once rather than at every use.
/// </summary>
internal static class EncodedStrings
{
    public static readonly string Text01 = ResourceStringDecoder.GetString(508192786);

    public static readonly string Text02 = ResourceStringDecoder.GetString(508192994);

    public static readonly string Text03 = ResourceStringDecoder.GetString(508193009);

    public static readonly string Text04 = ResourceStringDecoder.GetString(508192961);

    public static readonly string Text05 = ResourceStringDecoder.GetString(508192978);

    public static readonly string Text06 = ResourceStringDecoder.GetString(508192930);

    public static readonly string Text07 = ResourceStringDecoder.GetString(508192944);

    public static readonly string Text08 = ResourceStringDecoder.GetString(508192897);

    public static readonly string Text09 = ResourceStringDecoder.GetString(508192910);

    public static readonly string Text10 = ResourceStringDecoder.GetString(508192927);
}
