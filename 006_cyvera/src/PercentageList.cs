/*
 * Holds a list of fractions and writes them as CSS percentages. Each value is scaled by 100 and
 * truncated toward zero, with a decoded separator between items. GetText produces the same text
 * through SerializationExtensions.ToText.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class PercentageList : Sx, ICssNode
{
    private readonly System.Collections.Generic.List<double> values;

    public PercentageList(System.Collections.Generic.List<double> values)
    {
        // Keeps the caller's list, not a copy, so later changes to that list show in Items and in
        // the written text.
        this.values = values;
    }

    [SpecialName]
    public System.Collections.Generic.IEnumerable<double> Items()
    {
        return values;
    }

    [SpecialName]
    public string GetText()
    {
        return SerializationExtensions.ToText((ICssNode)this);
    }

    public void WriteCss(TextWriter writer, ITextJoiner joiner)
    {
        // An empty list writes nothing; the separator goes only between values.
        if (values.Count > 0)
        {
            WritePercentage(writer, values[0]);
            for (int i = 1; i < values.Count; i++)
            {
                writer.Write(ResourceStringDecoder.GetString(508184828));
                WritePercentage(writer, values[i]);
            }
        }
    }

    private static void WritePercentage(TextWriter writer, double value)
    {
        // Truncation, not rounding: 0.456 becomes 45.6 then 45, written as 45%, and -0.129 becomes
        // -12%. The invariant culture keeps the text independent of the thread's culture.
        double d = System.Math.Truncate(100.0 * value);
        string text = d.ToString(CultureInfo.InvariantCulture);
        writer.Write(text);
        writer.Write('%');
    }
}
