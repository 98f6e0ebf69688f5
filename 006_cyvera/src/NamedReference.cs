/// <summary>
/// Element with an explicit prefix, tag name and URI, whose WRFgZ lookup by name delegates to
/// PropertyAccessor.jws.
/// </summary>
internal sealed class NamedReference : ElementBase2
{
    public NamedReference(
        ContainerHandle root,
        string prefix,
        string tagName,
        string uri,
        ElementFlags options = ElementFlags.None
        ) : base(root, prefix, tagName, uri, options)
    {
    }

    public override IElement WRFgZ(string name)
    {
        return PropertyAccessor.jws(this, name);
    }
}
