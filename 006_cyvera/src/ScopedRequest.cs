/// <summary>
/// Forwards a handle and optional name to BaseRequest with fixed Defaults2.k and ElementFlags.v.
/// </summary>
internal sealed class ScopedRequest : BaseRequest
{
    public ScopedRequest(ContainerHandle handle, string name = null) : base(handle, Defaults2.k, name, ElementFlags.v)
    {
    }
}
