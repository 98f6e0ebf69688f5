/*
 * Part of an abstract buffer description that holds public position and size fields and an enabled
 * flag, and leaves ApplyValue to subclasses.
 */
using System;

internal abstract partial class ImageBuffer
{
    public int Index;

    public int Rows;

    public int Columns;

    public int Offset;

    public int Stride;

    public int Length;

    public bool IsEnabled;

    public abstract void ApplyValue(object value);

    protected ImageBuffer()
    {
    }

    /// <summary>
    /// Maps a format code to bits per value: 0 gives 8, 1 gives 16, and 3 and 4 give 32. Code 2 and
    /// every other code throw ArgumentException.
    /// </summary>
    public static int GetBitCount(int format)
    {
        switch (format) {
            case 0:
                return 8;
            case 1:
                return 16;
            case 3:
            case 4:
                return 32;
            default:
                throw new System.ArgumentException();
        }
    }

    public override string ToString()
    {
        string formatName = string.Empty;
        // The format name is chosen from RzFgZ() using the same codes as GetBitCount, but any
        // other value leaves it empty instead of throwing.
        switch (RzFgZ()) {
            case 0:
                formatName = ResourceStringDecoder.GetString(508063329);
                break;
            case 1:
                formatName = ResourceStringDecoder.GetString(508063349);
                break;
            case 3:
                formatName = ResourceStringDecoder.GetString(508063297);
                break;
            case 4:
                formatName = ResourceStringDecoder.GetString(508063311);
                break;
        }

        // Lists Index, Rows, Columns, Offset, IsEnabled, Stride and Length in that order, each
        // after its own label, and ends with the format name.
        return ResourceStringDecoder.GetString(508063323) + Index + ResourceStringDecoder.GetString(508195159) + this.Rows + ResourceStringDecoder.GetString(508063286) + this.Columns + ResourceStringDecoder.GetString(508063238) + this.Offset + ResourceStringDecoder.GetString(508063254) + this.IsEnabled + ResourceStringDecoder.GetString(508063467) + this.Stride + ResourceStringDecoder.GetString(508063483) + this.Length + ResourceStringDecoder.GetString(508063434) + formatName;
    }
}
