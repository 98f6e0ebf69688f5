/// <summary>
/// A BaseRequest made with Defaults2.D and ElementFlags.TextRun that exposes one text value.
/// </summary>
sealed class LabelElement : BaseRequest, Bt, nw, IElement, Container, Settings, q0, IParentNode, IChildNode, P0, yS
{
    public LabelElement(ContainerHandle parent, string name = null) : base(parent, Defaults2.D, name, ElementFlags.TextRun)
    {
    }

    public string GetLabelText()
    {
        return c0Fgy();
    }

    /// <summary>
    /// Writes through iR's c0Fgu, while reads use c0Fgy.
    /// </summary>
    public void SetLabelText(string value)
    {
        ((iR)this).c0Fgu(value);
    }
}
