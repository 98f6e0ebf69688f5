/*
 * Wraps a double with implicit conversions to and from double, int and string. Converting to int
 * truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
 */
using System;

internal struct Proportion
{
    private double value;

    public Proportion(double value) => this.value = value;

    public static implicit operator double(Proportion proportion) => proportion.value;

    public static implicit operator int(Proportion proportion) => (int)proportion.value;

    public static implicit operator string(Proportion proportion) => proportion.ToString();

    public static implicit operator Proportion(double value) => new Proportion(value);

    public static implicit operator Proportion(int value) => new Proportion(value);

    /// <summary>
    /// Null or empty text gives 0. Text ending in the decoded suffix has its '%' characters trimmed
    /// and is parsed as it is. Other text has 'f' trimmed and is divided by 1000, so "750f" gives
    /// 0.75. Parsing uses the current culture, and unparseable text gives 0.
    /// </summary>
    public static implicit operator Proportion(string text)
    {
        if (string.IsNullOrEmpty(text))
            return new Proportion(0.0);

        text = text.Trim(new char[] { ' ' });

        if (text.EndsWith(ResourceStringDecoder.GetString(508195112)))
        {
            text = text.Trim(new char[] { '%' });

            double ZDouble = 0.0;

            if (double.TryParse(text, out ZDouble))
                return new Proportion(ZDouble);
        }
        else
        {
            text = text.Trim(new char[] { 'f' });

            double ZDouble = 0;

            if (double.TryParse(text, out ZDouble))
                return new Proportion(ZDouble / 1000.0);
        }

        return new Proportion(0.0);
    }

    /// <summary>
    /// Appends the same decoded suffix that the string conversion tests for.
    /// </summary>
    public override string ToString() => this.value.ToString() + ResourceStringDecoder.GetString(508195112);
}
