/// <summary>
/// Mutable record of a height, width, row, column, an int array and a count. The constructor sets
/// only width and height, and ToString prints every field except Values, with decoded separators
/// between them.
/// </summary>
internal sealed class CellBounds
{
    public int Height;

    public int Width;

    public int Row;

    public int Column;

    public int[] Values;

    public int Count;

    public CellBounds(int width, int height)
    {
        this.Width = width;
        this.Height = height;
    }

    public override string ToString()
    {
        return ResourceStringDecoder.GetString(508057752) + Height + ResourceStringDecoder.GetString(508058470) + Width + ResourceStringDecoder.GetString(508058483) + Row + ResourceStringDecoder.GetString(508272916) + Column + ResourceStringDecoder.GetString(508058432) + Count + ResourceStringDecoder.GetString(508273934);
    }
}
