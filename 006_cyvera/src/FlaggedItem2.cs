/// <summary>
/// Request passing Defaults2.vh and ElementFlags.Special to its base, prefix optional.
/// </summary>
internal sealed class FlaggedItem2 : BaseRequest
{
    public FlaggedItem2(ContainerHandle handle, string prefix = null) : base(handle, Defaults2.vh, prefix, ElementFlags.Special)
    {
    }
}
