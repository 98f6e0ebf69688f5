/// <summary>
/// Forwards owner and prefix to BaseRequest with Defaults2.IA and the Special plus Scoped flags.
/// </summary>
internal sealed class DefaultPartHandler : BaseRequest, U3, nw, IElement, Container, Settings, q0, IParentNode, IChildNode, P0, yS {
    public DefaultPartHandler(ContainerHandle owner, string prefix = null) : base(owner, Defaults2.IA, prefix, ElementFlags.Special | ElementFlags.Scoped) {
    }
}
