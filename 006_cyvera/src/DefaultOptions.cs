/// <summary>
/// Passes a fixed value and element flag, plus an optional name, to the BaseRequest constructor.
/// </summary>
internal sealed class DefaultOptions : BaseRequest
{
	public DefaultOptions(ContainerHandle container, string name = null)
		: base(container, Defaults2.m, name, ElementFlags.wv)
	{
	}
}
