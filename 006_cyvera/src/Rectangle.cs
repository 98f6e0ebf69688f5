/*
 * Plain record of a kind code, size, offsets and depth, with a readable text form.
 */
using System;

internal sealed class Rectangle
{
    public int Kind;
    public int Width;
    public int Height;
    public int OffsetX;
    public int OffsetY;
    public int Depth;

    public Rectangle(int kind, int width, int height, int offsetX, int offsetY, int depth)
    {
        Kind = kind;
        Width = width;
        Height = height;
        OffsetX = offsetX;
        OffsetY = offsetY;
        Depth = depth;
    }

    /// <summary>
    /// Builds a decoded prefix, a label for the kind, then width and height, the two offsets and
    /// the depth, each with decoded separators. Kinds 3 and 4 share one label, and any kind outside
    /// 0 to 4 makes ToString throw a plain Exception.
    /// </summary>
    public override string ToString()
    {
        string text = ResourceStringDecoder.GetString(508054861);
        switch (Kind)
        {
            case 0:
                text += ResourceStringDecoder.GetString(508054874);
                break;
            case 1:
                text += ResourceStringDecoder.GetString(508054824);
                break;
            case 2:
                text += ResourceStringDecoder.GetString(508054836);
                break;
            case 3:
                text += ResourceStringDecoder.GetString(508054788);
                break;
            case 4:
                text += ResourceStringDecoder.GetString(508054788);
                break;
            default:
                throw new Exception(ResourceStringDecoder.GetString(508054805));
        }
        text = text + ResourceStringDecoder.GetString(508055028) + Width.ToString() + ResourceStringDecoder.GetString(508184577) + Height.ToString() + ResourceStringDecoder.GetString(508184828);
        text = text + ResourceStringDecoder.GetString(508054978) + OffsetX.ToString() + ResourceStringDecoder.GetString(508184577) + OffsetY.ToString() + ResourceStringDecoder.GetString(508184828);
        text = text + ResourceStringDecoder.GetString(508054991) + Depth.ToString();
        return text;
    }
}
