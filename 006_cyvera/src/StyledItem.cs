/// <summary>
/// Element passing Defaults2.a and an optional prefix to its base; adds no members.
/// </summary>
internal sealed class StyledItem : Tt, Qt, Kt, nw, IElement, Container, Settings, q0, IParentNode, IChildNode, P0, yS
{
    public StyledItem(ContainerHandle handle, string prefix = null) : base(handle, Defaults2.a, prefix)
    {
    }
}
