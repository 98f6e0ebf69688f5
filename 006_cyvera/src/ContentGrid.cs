/// <summary>
/// Logic-free holder of a header, two bounds and rows of points as a jagged array, all public
/// fields set by callers.
/// </summary>
internal sealed class ContentGrid
{
    public GridHeader Header;

    public Bounds Primary;

    public Bounds Secondary;

    public Point2D[][] Rows;

    public ContentGrid()
    {
    }
}
