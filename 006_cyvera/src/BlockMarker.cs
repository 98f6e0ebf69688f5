internal sealed partial class BlockMarker : BlockElement, ContainerNode2
{
    private string hyperlinkBase;

    private bool isFlagged;

    private string target;

    private string anchor;

    internal int sequence;

    internal BlockMarker(DocumentModel document, string hyperlinkBase) : base(document)
    {
        // A blank base falls back to the document's built-in HyperlinkBase property, then to a
        // resource string. SetHyperlinkBase throws on a blank value, so whichever value reaches it
        // must be non-blank.
        if (string.IsNullOrWhiteSpace(hyperlinkBase))
        {
            hyperlinkBase = document.GetDocumentProperties().Z()[PrivovanSoft.Document.BuiltInDocumentProperty.HyperlinkBase];
            if (string.IsNullOrWhiteSpace(hyperlinkBase))
            {
                hyperlinkBase = ResourceStringDecoder.GetString(508119631);
            }
        }

        SetHyperlinkBase(hyperlinkBase);
        // The kinds array includes 11, the same value GetNodeKind returns.
        this.children = new NodeList2(this, new ElementKind2[]
        {
            (ElementKind2)8,
            (ElementKind2)9,
            (ElementKind2)10,
            (ElementKind2)14,
            (ElementKind2)15,
            (ElementKind2)16,
            (ElementKind2)12,
            (ElementKind2)13,
            (ElementKind2)18,
            (ElementKind2)11,
            (ElementKind2)17
        });
    }

    public BlockMarker(DocumentModel document, string hyperlinkBase, params BlockElement[] elements) : this(document, hyperlinkBase)
    {
        // Elements are added in array order, so the child order matches the argument order.
        BlockElement[] items = elements;
        for (int i = 0; i < items.Length; i++)
        {
            BlockElement element = items[i];
            GetChildren().Add(element);
        }
    }

    public BlockMarker(DocumentModel document, string hyperlinkBase, System.Collections.Generic.IEnumerable<BlockElement> elements) : this(document, hyperlinkBase)
    {
        foreach (BlockElement element in elements)
        {
            GetChildren().Add(element);
        }
    }

    public BlockMarker(DocumentModel document, string hyperlinkBase, string text) : this(document, hyperlinkBase)
    {
        // The run belongs to this marker's document and gets its formatting set before being added
        // as the only child.
        TextElement2 run = new TextElement2(((ChildElement)this).Z(), text);
        run.iij().DefaultMode(ArgbColor.gna);
        run.iij().Layout((LayoutKind)1);
        run.iij().Fallback(ArgbColor.gna);
        GetChildren().Add(run);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ElementKind2 GetNodeKind()
    {
        return (ElementKind2)11;
    }

    public string GetHyperlinkBase()
    {
        return hyperlinkBase;
    }

    public void SetHyperlinkBase(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            throw new System.ArgumentException(ResourceStringDecoder.GetString(508131224));
        }

        hyperlinkBase = value;
    }

    public NodeList2 GetChildren()
    {
        return children;
    }

    public bool GetIsFlagged()
    {
        return isFlagged;
    }

    public void SetIsFlagged(bool value)
    {
        isFlagged = value;
    }

    public string GetTarget()
    {
        return target;
    }

    /// <summary>
    /// Null becomes an empty string. Target and anchor are never set by the constructors, so the
    /// getters return null until a setter runs.
    /// </summary>
    public void SetTarget(string value)
    {
        target = (string.IsNullOrEmpty(value) ? string.Empty : value);
    }

    public string GetAnchor()
    {
        return anchor;
    }

    public void SetAnchor(string value)
    {
        anchor = (string.IsNullOrEmpty(value) ? string.Empty : value);
    }

    /// <summary>
    /// The marker exposes one collection, its children, to code that walks the document tree.
    /// </summary>
    System.Collections.Generic.IEnumerable<ElementCollection> ContainerNode2.w8FgZ()
    {
        return new ElementCollection[]
        {
            children
        };
    }

    protected override ChildElement CloneNode(bool deep)
    {
        // A shallow clone copies the base, flag, target and anchor but starts with an empty child
        // list. Children are copied only when deep is true.
        BlockMarker clone = new BlockMarker(((ChildElement)this).Z(), GetHyperlinkBase());
        clone.Z(kzo()?.lee());
        clone.SetIsFlagged(GetIsFlagged());
        clone.SetTarget(GetTarget());
        clone.SetAnchor(GetAnchor());
        if (deep)
        {
            foreach (BlockElement child in GetChildren())
            {
                clone.GetChildren().Add(child.Z(true));
            }
        }

        return clone;
    }

    public BlockMarker CloneTyped(bool deep)
    {
        return (BlockMarker)CloneNode(deep);
    }

    /// <summary>
    /// Every child is visited and the last non-null result wins. For example, if the second and
    /// third children give results, the third child's result is returned. With no children, or none
    /// giving a result, the method returns null.
    /// </summary>
    internal override BodyResult FindLastResult()
    {
        BodyResult result = null;
        foreach (BlockElement child in children)
        {
            BodyResult candidate = child.FindLastResult();
            if (candidate != null)
            {
                result = candidate;
            }
        }

        return result;
    }

    internal override ChildElement CloneForContext(CloneContext context, bool deep)
    {
        // The clone is built in the context's target scope.
        BlockMarker clone = new BlockMarker(context.GetTargetScope(), GetHyperlinkBase());
        clone.SetIsFlagged(GetIsFlagged());
        // A flagged base is renamed only when the source document's styles return a non-null value
        // for it. Otherwise the clone keeps the source name as is.
        if (GetIsFlagged() && ((ChildElement)this).Z().GetStyles().Z(GetHyperlinkBase()) != null)
        {
            // The mapping from the target styles is worked out once per base name and stored in
            // the context. Later markers with the same base in the same pass reuse that name.
            if (!context.GetStringMap().TryGetValue(GetHyperlinkBase(), out string mapped))
            {
                mapped = context.GetTargetScope().GetStyles().hok(GetHyperlinkBase());
                context.GetStringMap()[GetHyperlinkBase()] = mapped;
            }

            clone.SetHyperlinkBase(mapped);
        }

        clone.SetTarget(GetTarget());
        clone.SetAnchor(GetAnchor());
        if (deep)
        {
            foreach (BlockElement child in GetChildren())
            {
                clone.GetChildren().Add((BlockElement)child.CloneForContext(context, true));
            }
        }

        return clone;
    }
}
