/// <summary>
/// A BaseRequest created with Defaults2.mA and ElementFlags.Heading, adding no members.
/// </summary>
sealed class HeaderElement : BaseRequest, Bd, nw, IElement, Container, Settings, q0, IParentNode, IChildNode, P0, yS
{
    public HeaderElement(ContainerHandle parent, string name = null) : base(parent, Defaults2.mA, name, ElementFlags.Heading)
    {
    }
}
