/// <summary>
/// A BaseRequest built from a handle and optional tag, with fixed default arguments.
/// </summary>
internal sealed class TaggedEntry : BaseRequest
{
    public TaggedEntry(ContainerHandle handle, string tag = null)
        : base(handle, Defaults2.Mh, tag, ElementFlags.C)
    {
    }
}
