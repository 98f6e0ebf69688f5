/// <summary>
/// Request on the given container using Defaults2.XA and flag value 2048.
/// </summary>
internal sealed class TextBoxField : BaseRequest
{
    public TextBoxField(ContainerHandle container, string name = null) : base(container, Defaults2.XA, name, (ElementFlags)2048u)
    {
    }
}
