/// <summary>
/// Builds a request from a container handle and optional content ID, with fixed Defaults2.CA
/// settings and no element flags.
/// </summary>
internal sealed class SecureSession : BaseRequest, vt, LayoutRect, IElement, Container, Settings, Element4, IParentNode, IChildNode, ISiblingNavigation, yS
{
    public SecureSession(ContainerHandle data, string contentID = null)
        : base(data, Defaults2.CA, contentID, ElementFlags.None)
    {
    }
}
