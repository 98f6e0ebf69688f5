/// <summary>
/// Holds eight independent rendering switches, each with a getter and a setter. Kerning, ligatures,
/// subpixel, antialias and outline default to on, and hinting, underline and strikethrough default
/// to off. Clone copies all eight flags into a fresh instance.
/// </summary>
internal sealed class FormatFlags
{
    private bool kerning;
    private bool ligatures;
    private bool hinting;
    private bool subpixel;
    private bool antialias;
    private bool outline;
    private bool underline;
    private bool strikethrough;
    public FormatFlags()
    {
        // The constructor mixes direct field writes with setter calls; the setters only assign, so
        // both forms set the same defaults.
        this.kerning = true;
        this.Ligatures(true);
        this.hinting = false;
        this.subpixel = true;
        this.antialias = true;
        this.Outline(true);
        this.Underline(false);
        this.Strikethrough(false);
    }
    public bool Kerning()
    {
        return this.kerning;
    }
    public void Kerning(bool value)
    {
        this.kerning = value;
    }
    public bool Ligatures()
    {
        return this.ligatures;
    }
    public void Ligatures(bool value)
    {
        this.ligatures = value;
    }
    public bool Hinting()
    {
        return this.hinting;
    }
    public void Hinting(bool value)
    {
        this.hinting = value;
    }
    public bool Subpixel()
    {
        return this.subpixel;
    }
    public void Subpixel(bool value)
    {
        this.subpixel = value;
    }
    public bool Antialias()
    {
        return this.antialias;
    }
    public void Antialias(bool value)
    {
        this.antialias = value;
    }
    public bool Outline()
    {
        return this.outline;
    }
    public void Outline(bool value)
    {
        this.outline = value;
    }
    internal bool Underline()
    {
        return this.underline;
    }
    internal void Underline(bool value)
    {
        this.underline = value;
    }
    internal bool Strikethrough()
    {
        return this.strikethrough;
    }
    internal void Strikethrough(bool value)
    {
        this.strikethrough = value;
    }
    internal FormatFlags Clone()
    {
        // The copy starts with the constructor defaults and then has every flag overwritten, so
        // any new flag must also be copied here or its clone keeps the default.
        FormatFlags copy = new FormatFlags();
        copy.Kerning(this.Kerning());
        copy.Ligatures(this.Ligatures());
        copy.Hinting(this.Hinting());
        copy.Subpixel(this.Subpixel());
        copy.Antialias(this.Antialias());
        copy.Outline(this.Outline());
        copy.Underline(this.Underline());
        copy.Strikethrough(this.Strikethrough());
        return copy;
    }
}
