/// <summary>
/// Element type created with the Tagged name and the Foreign flag, passing an optional prefix on to
/// BaseRequest.
/// </summary>
internal sealed class TaggedNode : BaseRequest {
    public TaggedNode(ContainerHandle owner, string prefix = null) : base(owner, Defaults2.Tagged, prefix, ElementFlags.Foreign) {
    }
}
