/// <summary>
/// Immutable holder that pairs an integer id with a ChildElement, a NodeRange and a Bounds. The
/// constructor fixes all four values and each getter returns one of them unchanged. Nothing is
/// checked, so null arguments are stored and handed back exactly as given.
/// </summary>
internal sealed class ShapeContext
{
    private readonly int contextId;
    private readonly ChildElement shaperContext;
    private readonly NodeRange layoutOptions;
    private readonly Bounds fallbackChain;
    internal ShapeContext(int contextId, ChildElement shaperContext, NodeRange layoutOptions, Bounds fallbackChain)
    {
        this.contextId = contextId;
        this.shaperContext = shaperContext;
        this.layoutOptions = layoutOptions;
        this.fallbackChain = fallbackChain;
    }
    public int GetContextId()
    {
        return this.contextId;
    }
    public ChildElement GetShaperContext()
    {
        return this.shaperContext;
    }
    public NodeRange GetLayoutOptions()
    {
        return this.layoutOptions;
    }
    public Bounds GetFallbackChain()
    {
        return this.fallbackChain;
    }
}
