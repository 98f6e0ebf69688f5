/// <summary>
/// Pairs an RgbColor with an optional INamed. HasSecondary and IsStandalone are exact opposites,
/// both testing secondary for null.
/// </summary>
internal sealed class CompositeName2 : KeyBase, INamed
{
    private readonly RgbColor primary;

    private readonly INamed secondary;

    public CompositeName2(RgbColor primary, INamed secondary = null)
    {
        this.primary = primary;
        this.secondary = secondary;
    }

    public RgbColor Primary()
    {
        return this.primary;
    }

    public bool HasSecondary()
    {
        return this.secondary != null;
    }

    public bool IsStandalone()
    {
        return this.secondary == null;
    }

    public INamed Secondary()
    {
        return this.secondary;
    }

    /// <summary>
    /// Without a secondary this returns only the primary label; otherwise both labels are joined by
    /// a separator string.
    /// </summary>
    public string GetLabel()
    {
        if (!HasSecondary())
        {
            return this.primary.GetLabel();
        }

        return (this.primary.GetLabel() + (ResourceStringDecoder.GetString(508186923)) + this.secondary.GetLabel());
    }
}
