/// <summary>
/// Answers ICssPseudoElement with the path and style given at construction, and passes each
/// Settings call on to the wrapped pseudo-element.
/// </summary>
sealed class ForwardingHandler : ICssPseudoElement, Settings
{
    private readonly IPseudoElement __item;
    private readonly string __path;
    private readonly ICssStyleDeclaration style;

    public ForwardingHandler(IPseudoElement _item, string path, ICssStyleDeclaration style)
    {
        this.__item = _item;
        this.__path = path;
        this.style = style;
    }

    string ICssPseudoElement.Type
    {
        get
        {
            return this.__path;
        }
    }

    ICssStyleDeclaration ICssPseudoElement.Style
    {
        get
        {
            return this.style;
        }
    }

    /// <summary>
    /// Three Settings members cast the item to Settings before calling, so the item must implement
    /// that interface; SerializeTo calls the item's own member directly.
    /// </summary>
    void Settings.Serialize(string path, xS writer, bool append)
    {
        ((Settings)this.__item).Serialize(path, writer, append);
    }

    bool Settings.Matches(ElementNode node)
    {
        return ((Settings)this.__item).Matches(node);
    }

    void Settings.Apply(ElementNode node)
    {
        ((Settings)this.__item).Apply(node);
    }

    void Settings.SerializeTo(string path, xS writer, bool append)
    {
        this.__item.SerializeTo(path, writer, append);
    }
}
