/// <summary>
/// A filter of kind NodeKind.M that matches when IntConverter.Z accepts the selection's D value
/// against the stored name, and renders that name through h2Fgu.
/// </summary>
sealed class TextMatchRule2 : IFilter
{
    private readonly string __name;

    public TextMatchRule2(string name)
    {
        this.__name = name;
    }

    public NodeKind Kind
    {
        get
        {
            return NodeKind.M;
        }
    }

    public string GetDescription()
    {
        return ResourceStringDecoder.GetString(508184789) + __name;
    }

    public void Render(IWriter2 writer)
    {
        writer.h2Fgu(this.__name);
    }

    public bool Matches(IElement selection, IElement node)
    {
        return IntConverter.Z(selection.D, this.__name);
    }
}
