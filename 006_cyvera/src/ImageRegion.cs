/*
 * Holds a block of int samples in Data, sized Columns × Offset with a row step (Length) equal to
 * Columns and Stride 0, and reports itself as data type 3.
 */
using System;

internal sealed class ImageRegion : ImageBuffer
{
    public int[] Data;

    public ImageRegion()
    {
    }

    public ImageRegion(int index, int rows, int columns, int offset)
    {
        Index = index;
        Rows = rows;
        Columns = columns;
        Offset = offset;
        Stride = 0;
        Length = columns;
        Data = new int[columns * offset];
    }

    public ImageRegion(ImageRegion source)
    {
        Index = source.Index;
        Rows = source.Rows;
        Columns = source.Columns;
        Offset = source.Offset;
        Stride = 0;
        Length = Columns;
        Data = new int[Columns * Offset];
        // Copies Offset runs of Columns values, stepping by the source's Length; Columns 3, Length
        // 5 and Offset 2 copy source[0..2] and source[5..7] into Data[0..5].
        for (int i = 0; i < Offset; i++)
        {
            Array.Copy(source.Data, i * source.Length, Data, i * Length, Columns);
        }
    }

    public override int GetDataType()
    {
        return 3;
    }

    public override object GetValue()
    {
        return Data;
    }

    public override void ApplyValue(object value)
    {
        // Values that are not int[] throw InvalidCastException; the array is shared, not copied.
        Data = (int[])value;
    }

    public int[] GetData()
    {
        return Data;
    }

    public void SetData(int[] data)
    {
        Data = data;
    }

    public override string ToString()
    {
        string text = base.ToString();
        if (Data != null)
        {
            text = text + ResourceStringDecoder.GetString(508063448) + Data.Length.ToString() + ResourceStringDecoder.GetString(508063397);
        }

        return text;
    }
}
