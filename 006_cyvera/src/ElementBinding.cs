/// <summary>
/// Node pairing an ElementModel with an optional ElementStyle. The base key is
/// StringConstants.TextKey84 when a style is given and TextKey83 when it is not. Both references
/// are set only at construction and can only be read afterwards.
/// </summary>
internal sealed class ElementBinding : ElementNode
{
    public ElementBinding(
        ElementModel props,
        ElementStyle owner
        ) : base(owner != null ? StringConstants.TextKey84 : StringConstants.TextKey83, false, false)
    {
        SetTarget(owner);
        SetOwner(props);
    }

    public ElementModel GetOwner()
    {
        return dwy;
    }

    private void SetOwner(ElementModel value)
    {
        dwy = value;
    }

    private ElementModel dwy;

    public ElementStyle GetTarget()
    {
        return this.u;
    }

    private void SetTarget(ElementStyle value)
    {
        this.u = value;
    }

    private ElementStyle u;
}
