/// <summary>
/// Element type created with the Labeled name and the Foreign flag, passing an optional prefix on
/// to BaseRequest.
/// </summary>
internal sealed class LabeledNode : BaseRequest {
    public LabeledNode(ContainerHandle owner, string prefix = null) : base(owner, Defaults2.Labeled, prefix, ElementFlags.Foreign) {
    }
}
