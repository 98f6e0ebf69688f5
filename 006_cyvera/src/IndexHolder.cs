/// <summary>
/// Placed rectangle of shape type SvgA that carries a plain integer index, which starts at zero and
/// changes only through SetIndex.
/// </summary>
internal sealed class IndexHolder : PlacedRect
{
    private int index;

    /// <summary>
    /// Initializes a new instance of the <see cref="IndexHolder" /> class.
    /// </summary>
    public IndexHolder() : base(null, ShapeType3.SvgA)
    {
        this.SetIndex(0);
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }
}
