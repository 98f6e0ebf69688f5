/// <summary>
/// Abstract holder of four public integer edges that the four-argument constructor sets together
/// and the parameterless one leaves at zero; ToString joins Left, Top, Right and Bottom with
/// decoded labels between them.
/// </summary>
internal abstract class Bounds2
{
    public int Left;

    public int Top;

    public int Right;

    public int Bottom;

    public Bounds2(int left, int top, int right, int bottom)
    {
        this.Left = left;
        this.Top = top;
        this.Right = right;
        this.Bottom = bottom;
    }

    public Bounds2()
    {
    }

    public override string ToString()
    {
        return ResourceStringDecoder.GetString(508279835) + this.Left.ToString() + ResourceStringDecoder.GetString(508280038) + this.Top.ToString() + ResourceStringDecoder.GetString(508280050) + this.Right.ToString() + ResourceStringDecoder.GetString(508280060) + this.Bottom.ToString();
    }
}
