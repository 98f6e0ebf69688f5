/// <summary>
/// Holds a CellBorders object, fill and stroke color modes that start at 0, and an integer width
/// that starts at 1. Styles has no setter, so the instance created in the constructor stays for the
/// object's life and every caller receives that same instance.
/// </summary>
internal sealed class TextState
{
    private CellBorders styles;
    private ColorMode fill;
    private ColorMode stroke;
    private int width;
    public TextState()
    {
        this.styles = new CellBorders();
        this.fill = (ColorMode)0;
        this.stroke = (ColorMode)0;
        this.width = 1;
    }
    public CellBorders Styles()
    {
        return this.styles;
    }
    public ColorMode Fill()
    {
        return this.fill;
    }
    public void Fill(ColorMode value)
    {
        this.fill = value;
    }
    public ColorMode Stroke()
    {
        return this.stroke;
    }
    public void Stroke(ColorMode value)
    {
        this.stroke = value;
    }
    public int Width()
    {
        return this.width;
    }
    public void Width(int value)
    {
        this.width = value;
    }
}
