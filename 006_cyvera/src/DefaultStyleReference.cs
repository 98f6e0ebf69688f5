/// <summary>
/// A BaseRequest preset with Defaults2.hh, default flags and an optional name.
/// </summary>
internal sealed class DefaultStyleReference : BaseRequest
{
	public DefaultStyleReference(ContainerHandle handle, string name = null) : base(handle, Defaults2.hh, name, default(ElementFlags))
	{
	}
}
