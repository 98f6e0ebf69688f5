/*
 * Wraps a double percentage with implicit conversions to and from double, int and string, so it
 * can stand in wherever those types are expected; converting to int truncates toward zero, so 12.9
 * gives 12.
 */
using System;

internal struct Percentage
{

    private double value;
    public Percentage(double value)
    {
        this.value = value;
    }

    public static implicit operator double(Percentage percentage) { return percentage.value; }
    public static implicit operator int(Percentage percentage) { return (int)percentage.value; }
    public static implicit operator string(Percentage percentage) { return percentage.ToString(); }


    public static implicit operator Percentage(double value) { return new Percentage(value); }
    public static implicit operator Percentage(int value) { return new Percentage(value); }
    /// <summary>
    /// Strips spaces and percent signs from both ends and parses with the current culture; null,
    /// empty or unparsable text gives 0, and " 45 %" gives 45.
    /// </summary>
    public static implicit operator Percentage(string text)
    {
        if (!string.IsNullOrEmpty(text))
        {
            text = text.Trim(
                new char[] {' ','%',});
            double v = 0;
            if (double.TryParse(text, out v))
            {
                return new Percentage(v);
            }
        }

        return new Percentage(0);
    }

    public override string ToString()
    {
        return this.value.ToString() + ResourceStringDecoder.GetString(508195112);
    }

}
