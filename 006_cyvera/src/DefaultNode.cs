/// <summary>
/// Element created in the default namespace with the special flag; all behaviour comes from its
/// base class.
/// </summary>
internal sealed class DefaultNode : BaseRequest, IHtmlElement, IGlobalEventHandlers, IElement, Container, Settings, INode, IParentNode, IChildNode, ISiblingElements, IStyle
{
    public DefaultNode(
        ContainerHandle parent,
        string name = null
        )
        : base(parent, Defaults2.DefaultNamespace, name, ElementFlags.Special)
    {
    }
}
