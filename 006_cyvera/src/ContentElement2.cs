/// <summary>
/// Element type with no members of its own; its constructor fixes the name to Defaults2.ElementName
/// and the flags to ElementFlags.Special, and passes the owner and optional prefix to the base.
/// </summary>
internal sealed class ContentElement2 : BaseRequest, IStyledElement, IHtmlElement, IElement, Container, Settings, INode, IParentNode, IChildNode, INonDocumentTypeChildNode, IEventTarget
{
    public ContentElement2(ContainerHandle owner, string prefix = null) : base(owner, Defaults2.ElementName, prefix, ElementFlags.Special)
    {
    }
}
