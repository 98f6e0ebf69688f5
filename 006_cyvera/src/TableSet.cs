/// <summary>
/// Holds a font and its substitution, positioning and IChecksumVerifier tables. The font is fixed
/// at construction, while the three tables start null and are set later, so readers must allow for
/// null.
/// </summary>
internal sealed class TableSet
{
    private readonly FontFile font;
    private SubstitutionTable substitution;
    private PositioningTable positioning;
    private IChecksumVerifier definitions;
    public TableSet(FontFile font)
    {
        this.font = font;
    }
    public FontFile GetFont()
    {
        return this.font;
    }
    public SubstitutionTable GetSubstitution()
    {
        return this.substitution;
    }
    public void SetSubstitution(SubstitutionTable substitution)
    {
        this.substitution = substitution;
    }
    public PositioningTable GetPositioning()
    {
        return this.positioning;
    }
    public void SetPositioning(PositioningTable positioning)
    {
        this.positioning = positioning;
    }
    public IChecksumVerifier GetDefinitions()
    {
        return this.definitions;
    }
    public void SetDefinitions(IChecksumVerifier definitions)
    {
        this.definitions = definitions;
    }
}
