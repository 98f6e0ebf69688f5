/// <summary>
/// Bounds2 with a Rect location, whose text ToString appends to the base text.
/// </summary>
internal sealed class LocatedItem : Bounds2
{
    public Rect Location;

    public LocatedItem()
    {
        this.Location = new Rect();
    }

    /// <summary>
    /// Parameters arrive as y, x, but Rect receives x, y.
    /// </summary>
    public LocatedItem(int y, int x)
    {
        this.Location = new Rect(x, y);
    }

    public override string ToString()
    {
        return base.ToString() + (ResourceStringDecoder.GetString(508279823)) + this.Location?.ToString();
    }
}
