/// <summary>
/// Creates a BaseRequest with the Defaults2.GA default and flag value 2048.
/// </summary>
internal sealed class DefaultSession : BaseRequest
{
	public DefaultSession(ContainerHandle handle, string name = null)
		: base(handle, Defaults2.GA, name, (ElementFlags)2048u)
	{
	}
}
