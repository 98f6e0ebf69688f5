/*
 * Abstract base that holds a short array of values plus a column count, with text output for
 * debugging. CreateBuffer picks the concrete subclass from the stream info's Kind. Both
 * constructors size Values to the same length they pass to the base.
 */
using System.Text;

internal abstract class NumericBuffer : BufferBase
{
    // Fields
    protected internal int Columns;
    protected internal short[] Values;

    // Methods
    protected internal NumericBuffer(int length, int columns) : base(null, length)
    {
        this.Values = new short[length];
        this.Columns = columns;
    }

    protected internal NumericBuffer(StreamInfo info, int length, int columns) : base(info, length)
    {
        this.Columns = columns;
        this.Values = new short[length];
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder(ResourceStringDecoder.GetString(508292045));
        builder.Append(ResourceStringDecoder.GetString(508292003) + this.Columns.ToString());
        builder.Append(ResourceStringDecoder.GetString(508292015) + this.Length.ToString());
        builder.Append(']');
        return builder.ToString();
    }

    public virtual string FormatValues()
    {
        StringBuilder builder = new StringBuilder(ResourceStringDecoder.GetString(508291970) + BufferBase.NewLine);
        builder.Append(ResourceStringDecoder.GetString(508291991) + this.Columns.ToString() + BufferBase.NewLine);
        int row = 0;
        // Values are printed ten per row, and each row is prefixed with the index of its first
        // value. The remaining Length % 10 values go on a final row. For Length 23, rows start at
        // 0 and 10, and the last row starts at 20 with three values. For Length 20, the last row
        // has a label but no values.
        while (row < this.Length / 10)
        {
            builder.Append(ResourceStringDecoder.GetString(508291691) + (10 * row).ToString() + ResourceStringDecoder.GetString(508291702));
            int column;
            for (column = 0; column < 10; column++)
            {
                builder.Append(this.Values[10 * row + column].ToString() + ' ');
            }
            builder.Append(BufferBase.NewLine);

            row++;
        }
        builder.Append(ResourceStringDecoder.GetString(508291691) + (10 * row).ToString() + ResourceStringDecoder.GetString(508291702));
        int rest;
        for (rest = 0; rest < this.Length % 10; rest++)
        {
            builder.Append(this.Values[10 * row + rest].ToString() + ResourceStringDecoder.GetString(508186923));
        }
        builder.Append(BufferBase.NewLine + BufferBase.NewLine);
        return builder.ToString();
    }

    public static NumericBuffer CreateBuffer(StreamInfo info, int length, int columns)
    {
        // Kind 1 selects NarrowNumericBuffer, and every other value gives WideNumericBuffer.
        if (info.Kind == 1)
        {
            return new NarrowNumericBuffer(info, length, columns);
        }

        return new WideNumericBuffer(info, length, columns);
    }

    public short ValueAt(int index) => this.Values[index];
}
