/// <summary>
/// Fixed indices 0, 1 and 2 for the X, Y and Depth axes, declared as static readonly fields rather
/// than constants.
/// </summary>
internal struct Axis {
    public static readonly int X = 0;

    public static readonly int Y = 1;

    public static readonly int Depth = 2;
}
