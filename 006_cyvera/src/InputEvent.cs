/// <summary>
/// Adds a string Data to the base event fields set through Z. The argument constructor routes
/// through InitializeEvent, turning null data into an empty string. The parameterless one leaves
/// Data null, and only InitializeEvent can set it later.
/// </summary>
[TagAttribute("InputEvent")]
internal sealed class InputEvent : ElementNode
{
    private string data_;
    public InputEvent()
    {
    }
    [ConstructorOnlyAttribute]
    [VersionAttribute(1, true)]
    public InputEvent(string typeArg, bool bubblesArg = false, bool cancelableArg = false, string dataArg = null)
    {
        this.InitializeEvent(typeArg, bubblesArg, cancelableArg, dataArg ?? string.Empty);
    }
    [TagAttribute("data")]
    public string Data
    {
        get
        {
            return data_;
        }
        private set
        {
            data_ = value;
        }
    }
    [TagAttribute("initInputEvent")]
    public void InitializeEvent(string typeArg, bool bubblesArg, bool cancelableArg, string dataArg)
    {
        Z(typeArg, bubblesArg, cancelableArg);
        Data = dataArg;
    }
}
