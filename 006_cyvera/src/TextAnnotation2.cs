/// <summary>
/// Adds only a constructor, which passes the owner, Defaults2.L and an optional prefix to the base.
/// </summary>
internal sealed class TextAnnotation2 : IBadge, it, Kt, LayoutRect, IElement, Container, Settings, Element4, IParentNode, IChildNode, ISiblingNavigation, yS
{
    public TextAnnotation2(ContainerHandle owner, string prefix = null) : base(owner, Defaults2.L, prefix)
    {
    }
}
