/// <summary>
/// Options object stored under the tag names ScrollToOptions, left and top. It holds two double
/// coordinates that default to 0. The setters store any value unchanged, including negatives and
/// NaN.
/// </summary>
[TagAttribute("ScrollToOptions")]
internal sealed class ScrollToOptions : OptionsBase
{
    private double left;

    private double top;

    public ScrollToOptions()
    {
    }

    [TagAttribute("left")]
    public double Left
    {
        get
        {
            return left;
        }

        set
        {
            left = value;
        }
    }

    [TagAttribute("top")]
    public double Top
    {
        get
        {
            return top;
        }

        set
        {
            top = value;
        }
    }
}
