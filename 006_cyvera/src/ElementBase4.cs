/// <summary>
/// Element base that creates a document loader for the owner's document when it is built and always
/// adds the NamespaceDeclaration flag. It offers string attribute accessors: GetEnabled and Caption
/// both work on the Caption attribute, and Target reads its value as a URL. When loaded, a present
/// Target attribute triggers ResolveTarget. That loads the resource through the loader when the
/// target is non-null and differs from the owner document's URL, or whenever a subclass's
/// GetFallbackName returns non-null, because &amp;&amp; binds tighter than ||. EnsureCollection
/// creates the session from the items collection on first call, registers it with the owner
/// document and returns that same instance afterwards.
/// </summary>
internal abstract class ElementBase4 : ElementBase3
{
    IDocumentSession session;
    DocumentLoader loader;

    public ElementBase4(ContainerHandle owner, string localName, string prefix, ElementFlags flags = 0) : base(owner, localName, prefix, flags | ElementFlags.NamespaceDeclaration )
    {
        loader = new DocumentLoader(owner.GetDocument(), this);
    }

    public TaskHandleBase GetSheet()
    {
        return loader?.Open();
    }

    public string Label()
    {
        return PropertyAccessor.GetAttribute(this, CharsetKeywords.Label);
    }

    public void Label(string value)
    {
        PropertyAccessor.SetAttribute(this, CharsetKeywords.Label, value, false);
    }

    public string Target()
    {
        return PropertyAccessor.GetUrlAttribute(this, CharsetKeywords.Target);
    }

    public void Target(string value)
    {
        PropertyAccessor.SetAttribute(this, CharsetKeywords.Target, value, false);
    }

    public string GetEnabled()
    {
        return PropertyAccessor.GetAttribute(this, CharsetKeywords.Caption);
    }

    public void Caption(string value)
    {
        PropertyAccessor.SetAttribute(this, CharsetKeywords.Caption, value, false);
    }

    public IHtmlDocument Import()
    {
        return loader?.GetDocument();
    }

    public string Summary()
    {
        return PropertyAccessor.GetAttribute(this, CharsetKeywords.Summary);
    }

    public void Summary(string value)
    {
        PropertyAccessor.SetAttribute(this, CharsetKeywords.Summary, value, false);
    }

    public string Tooltip()
    {
        return PropertyAccessor.GetAttribute(this, CharsetKeywords.Tooltip);
    }

    public void Tooltip(string value)
    {
        PropertyAccessor.SetAttribute(this, CharsetKeywords.Tooltip, value, false);
    }

    public IDocumentSession EnsureCollection()
    {
        return session ?? (session = CreateSession());
    }

    internal virtual string GetFallbackName()
    {
        return null;
    }

    internal override void OnLoaded()
    {
        base.OnLoaded();
        if (PropertyAccessor.GetAttribute(this, CharsetKeywords.Target) != null)
            ResolveTarget();
    }

    internal void ResolveTarget()
    {
        string fallbackName = GetFallbackName();
        string target = Target();
        if (target != null && target != OwnerDocument().GetUrl() || fallbackName != null)
            {
            LocatorValue locator = NodeFinder.Resolve(this, target);
            PropertyAccessor.LoadResource(this, (IStreamSource) loader, locator);
        }
    }

    IDocumentSession CreateSession()
    {
        IDocumentSession created = ((ElementBase2)this).GetItems().Create(null, default(SessionOptions));
        OwnerDocument().Register(created);
        return created;
    }
}
