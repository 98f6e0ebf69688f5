/// <summary>
/// Holds one set of line stroke settings beside a ContentBuilder that carries its color: dash type,
/// line join, line cap, a double Scale, and two SourceRef ends, each with OffsetValue settings. The
/// constructor gives every field a default, and Clone copies them into a new instance. Accessors
/// are plain field reads and writes with no checks.
/// </summary>
internal sealed class Rule : INodeOwner
{
    /// <summary>
    /// Created with this rule as owner; replaced through the INodeOwner callback or by Clone.
    /// </summary>
    private ContentBuilder tree;

    private DashType mode;

    private LineJoinType anchor;

    private LineCapType style;

    private double scale;

    private SourceRef source;

    private OffsetValue offset;

    private OffsetValue limit;

    private SourceRef target;

    private OffsetValue spacing;

    private OffsetValue padding;

    internal Rule(ArgbColor color)
    {
        tree = new ContentBuilder(this);
        // Defaults: solid dash, miter join, round cap, Scale 0.5, both SourceRef fields None and
        // all four OffsetValue fields Medium. The color goes to the builder, not to a field here.
        this.Tree().WithStyle(color); this.SetMode(DashType.Solid); this.SetAnchor(LineJoinType.Miter); this.SetStyle(LineCapType.Round);
        this.SetScale(0.5); this.SetSource(SourceRef.None); this.SetOffset(OffsetValue.Medium); this.SetLimit(OffsetValue.Medium);
        this.SetTarget(SourceRef.None); this.SetSpacing(OffsetValue.Medium); this.SetPadding(OffsetValue.Medium);
    }

    internal Rule()
        : this(ArgbColor.gmz)
    {
    }

    public ContentBuilder Tree()
    {
        return tree;
    }

    /// <summary>
    /// INodeOwner hook that swaps in a different builder; it only reassigns the field.
    /// </summary>
    void INodeOwner.xkFgZ(ContentBuilder builder) { tree = builder; }

    public DashType Mode()
    {
        return mode;
    }

    public void SetMode(DashType value)
    {
        mode = value;
    }

    public LineJoinType Anchor()
    {
        return anchor;
    }

    public void SetAnchor(LineJoinType value)
    {
        anchor = value;
    }

    public LineCapType Style()
    {
        return style;
    }

    public void SetStyle(LineCapType value)
    {
        style = value;
    }

    public double Scale()
    {
        return this.scale;
    }

    public void SetScale(double value)
    {
        this.scale = value;
    }

    public SourceRef Source()
    {
        return this.source;
    }

    public void SetSource(SourceRef value)
    {
        this.source = value;
    }

    public OffsetValue Offset()
    {
        return this.offset;
    }

    public void SetOffset(OffsetValue value)
    {
        this.offset = value;
    }

    public OffsetValue Limit()
    {
        return this.limit;
    }

    public void SetLimit(OffsetValue value)
    {
        this.limit = value;
    }

    public SourceRef Target()
    {
        return this.target;
    }

    public void SetTarget(SourceRef value)
    {
        this.target = value;
    }

    public OffsetValue Spacing()
    {
        return this.spacing;
    }

    public void SetSpacing(OffsetValue value)
    {
        this.spacing = value;
    }

    public OffsetValue Padding()
    {
        return this.padding;
    }

    public void SetPadding(OffsetValue value)
    {
        this.padding = value;
    }

    /// <summary>
    /// new Rule() first sets the defaults and a fresh builder. That builder is then replaced by
    /// this rule's builder wrapped for the copy, and each setting is copied over. A field added to
    /// the class must also be copied here, or clones keep its default.
    /// </summary>
    internal Rule Clone()
    {
        var copy = new Rule();
        copy.tree = this.Tree().Wrap(copy);
        copy.SetMode(Mode()); copy.SetAnchor(Anchor());
        copy.SetStyle(Style()); copy.SetScale(Scale()); copy.SetSource(Source());
        copy.SetOffset(Offset()); copy.SetLimit(Limit()); copy.SetTarget(Target());
        copy.SetSpacing(Spacing()); copy.SetPadding(Padding()); return copy;
    }
}
