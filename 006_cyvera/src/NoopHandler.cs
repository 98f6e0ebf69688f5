/// <summary>
/// Singleton scope pseudo-class filter. Its text is a colon plus the scope keyword. AreSame matches
/// only the scope element, or the owner's document element when scope is null.
/// </summary>
sealed class NoopHandler : IFilter
{
    NoopHandler()
    {
    }
    public static readonly IFilter Instance = new NoopHandler();
    
    public NodeKind Kind()
    {
        return NodeKind.PseudoClass;
    }
    
    public string GetText()
    {
        return RuleKind.Colon + RuleKind.Scope;
    }
    
    public void WriteTo(IWriter2 writer)
    {
        writer.WritePseudoClass(RuleKind.Scope);
    }
    
    public bool AreSame(IElement element, IElement scope)
    {
        IElement root = scope != null ? scope : ((Container) element).Owner.DocumentElement;
        return element == root;
    }
}
