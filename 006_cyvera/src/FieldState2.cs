internal sealed partial class FieldState2
{
    /// <summary>
    /// The constructor and Clone both give this object StreamOptions returned by Clone(), not the
    /// definitions' own objects.
    /// </summary>
    PageSetup pageSetup;
    StreamOptions primary;
    StreamOptions secondary;
    public FieldState2(DocumentModel document)
    {
        this.pageSetup = new PageSetup();
        this.items = new TW(document);
        // jdh() supplies the primary options and jdc() the secondary ones, both taken from the
        // document's numbering definitions at construction time.
        this.primary = document.GetNumberingDefinitions().jdh().Clone();
        this.secondary = document.GetNumberingDefinitions().jdc().Clone();
    }
    public PageSetup GetStore()
    {
        return this.pageSetup;
    }
    public TW GetItems()
    {
        return this.items;
    }
    public StreamOptions GetPrimary()
    {
        return this.primary;
    }
    public StreamOptions GetSecondary()
    {
        return this.secondary;
    }
    public FieldState2 Clone()
    {
        // The new state is built from the document that items.Z() returns, so its constructor
        // fills in default values. Clone then replaces the page setup and both stream options with
        // clones of this state's values, and adds a Clone(true) copy of each part.
        FieldState2 copy = new FieldState2(this.items.Z());
        copy.pageSetup = this.pageSetup.CloneSetup();
        copy.primary = this.primary.Clone();
        copy.secondary = this.secondary.Clone();
        foreach (PartContainer part in this.items)
        {
            copy.items.Add(part.Clone(true));
        }
        return copy;
    }
}
