/// <summary>
/// Requests a readable and writable buffer element on a container, with an optional name.
/// </summary>
[Registered]
internal sealed class NamedBuffer : BaseRequest {
    public NamedBuffer(ContainerHandle handle, string name = null) : base(handle, Defaults2.Buffer, name, ElementFlags.Readable | ElementFlags.Writable) {}
}
