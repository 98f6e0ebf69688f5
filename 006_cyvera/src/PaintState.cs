/// <summary>
/// Holds margin settings plus two optional overrides, a Measurement and an EndPoint, that remember
/// whether they were set. Getters return the default value for an unset override, HasOverrides
/// reports whether either one is set, and Reset restores margins of 9.0 and 0.0 with unit 0 and
/// clears both overrides. Copy is a shallow MemberwiseClone.
/// </summary>
internal sealed class PaintState
{
    private Margins settings;
    private Measurement? feature;
    private EndPoint? spacing;
    internal PaintState()
    {
        this.Reset();
    }
    public Margins Settings()
    {
        return this.settings;
    }
    public void Settings(Margins value)
    {
        this.settings = value;
    }
    public Measurement Feature()
    {
        return this.feature.GetValueOrDefault();
    }
    public void Feature(Measurement value)
    {
        this.feature = (Measurement?)value;
    }
    public EndPoint Spacing()
    {
        return this.spacing.GetValueOrDefault();
    }
    public void Spacing(EndPoint value)
    {
        this.spacing = (EndPoint?)value;
    }
    public bool HasOverrides()
    {
        return this.feature.HasValue || this.spacing.HasValue;
    }
    internal PaintState Copy()
    {
        return (PaintState)this.MemberwiseClone();
    }
    public void Reset()
    {
        this.settings = new Margins(9.0, 0.0, (LengthUnit)0);
        this.feature = default(Measurement?);
        this.spacing = default(EndPoint?);
    }
}
