/// <summary>
/// Holds four 64-bit edge values that are set through a constructor or written directly; the
/// parameterless constructor starts them all at zero.
/// </summary>
internal sealed class LongRectangle
{
    public long Left;

    public long Top;

    public long Right;

    public long Bottom;

    public LongRectangle(long left, long top, long right, long bottom)
    {
        this.Left = left;
        this.Top = top;
        this.Right = right;
        this.Bottom = bottom;
    }

    public LongRectangle()
    {
        this.Left = 0L;
        this.Top = 0L;
        this.Right = 0L;
        this.Bottom = 0L;
    }
}
