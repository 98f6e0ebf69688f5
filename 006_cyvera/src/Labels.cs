/// <summary>
/// Holds three label strings, decoded once when the class is first used.
/// </summary>
internal static class Labels
{
    public static readonly string FirstText = ResourceStringDecoder.GetString(508179388);
    public static readonly string SecondText = ResourceStringDecoder.GetString(508179334);
    public static readonly string ThirdText = ResourceStringDecoder.GetString(508180342);
}
