/// <summary>
/// Request that passes a handle, a name and an optional value to its base, always flagged
/// ElementFlags.Named.
/// </summary>
internal sealed class NamedReference3 : BaseRequest
{
    public NamedReference3(ContainerHandle handle, string name, string value = null)
        : base(handle, name, value, ElementFlags.Named)
    {
    }
}
