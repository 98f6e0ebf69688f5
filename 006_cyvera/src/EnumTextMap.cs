/*
 * Maps color names to ArgbColor values in both directions, using two dictionaries filled once by
 * the static constructor. Text keys compare case-sensitively.
 */
using System.Collections.Generic;

internal static class EnumTextMap
{
    private static System.Collections.Generic.Dictionary<string, ArgbColor> textToValue;
    private static System.Collections.Generic.Dictionary<ArgbColor, string> valueToText;

    static EnumTextMap()
    {
        textToValue = new Dictionary<string, ArgbColor>();
        valueToText = new Dictionary<ArgbColor, string>();

        Add(ResourceStringDecoder.GetString(508193511), ArgbColor.gmz);
        Add(ResourceStringDecoder.GetString(508193480), ArgbColor.gna);
        Add(ResourceStringDecoder.GetString(508171567), ArgbColor.gnc);

        Add(ResourceStringDecoder.GetString(508172050), ArgbColor.p);
        Add(ResourceStringDecoder.GetString(508170513), ArgbColor.I);
        Add(ResourceStringDecoder.GetString(508171228), ArgbColor.v);
        Add(ResourceStringDecoder.GetString(508173647), ArgbColor.H);
        Add(ResourceStringDecoder.GetString(508173682), ArgbColor.N);

        Add(ResourceStringDecoder.GetString(508078231), ArgbColor.U);
        Add(ResourceStringDecoder.GetString(508078950), ArgbColor.b);
        Add(ResourceStringDecoder.GetString(508078965), ArgbColor.t);
        Add(ResourceStringDecoder.GetString(508078917), ArgbColor.M);
        Add(ResourceStringDecoder.GetString(508078935), ArgbColor.e);
        Add(ResourceStringDecoder.GetString(508078885), ArgbColor.m);
        Add(ResourceStringDecoder.GetString(508078902), ArgbColor.D);
        Add(ResourceStringDecoder.GetString(508078853), ArgbColor.O);
    }

    /// <summary>
    /// An unknown name gives ArgbColor.Default2; a null name throws ArgumentNullException from the
    /// dictionary.
    /// </summary>
    public static ArgbColor ParseValue(string text) => textToValue.TryGetValue(text, out var value) ? value : ArgbColor.Default2;

    /// <summary>
    /// An unmapped value gives a fixed fallback text.
    /// </summary>
    public static string ToText(ArgbColor value) => valueToText.TryGetValue(value, out var text) ? text : ResourceStringDecoder.GetString(508189127);

    public static bool ContainsText(string text) => textToValue.ContainsKey(text);

    public static bool ContainsValue(ArgbColor value) => valueToText.ContainsKey(value);

    /// <summary>
    /// Both dictionaries use Add, so a repeated text or a repeated value throws during static
    /// initialization. That makes the type unusable, so every name and every value must be unique.
    /// </summary>
    private static void Add(string text, ArgbColor value)
    {
        textToValue.Add(text, value);
        valueToText.Add(value, text);
    }
}
