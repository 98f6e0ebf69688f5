/// <summary>
/// Wraps another INamed, builds its label by putting fixed text before and after the inner label,
/// and returns the wrapped object from Inner.
/// </summary>
internal sealed class Bracketed : KeyBase, INamed
{
    private readonly INamed inner;
    public Bracketed(INamed inner)
    {
        this.inner = inner;
    }
    public INamed Inner()
    {
        return inner;
    }
    public string GetLabel
    {
        get
        {
            return ResourceStringDecoder.GetString(508184773) + inner.GetLabel + ResourceStringDecoder.GetString(508184781);
        }
    }
}
