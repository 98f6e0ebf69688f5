/// <summary>
/// Base for nodes whose dictionary may hold an Items array. The constructor gives a HandlerSet
/// three callbacks: read Items checked as an array, create and store a new empty array, and remove
/// the entry. GetContext exposes that set. Create reads the Subtype as a name and builds a Shape,
/// ShapeAnnotation or ObjectNodeVariant for the three recognised names; any other subtype raises an
/// unexpected-value error.
/// </summary>
internal abstract class ObjectNodeBase : OwnedObject
{
    private readonly HandlerSet handlers;

    private protected ObjectNodeBase(ObjectOwner owner) : base(owner)
    {
        handlers = new HandlerSet(GetItems, CreateItems, RemoveItems);
    }

    public HandlerSet GetContext()
    {
        return handlers;
    }

    /// <summary>
    /// Creates the node matching the subtype of the given content.
    /// </summary>
    /// <param name="content">the content to wrap</param>
    /// <returns>the node instance</returns>
    internal static ObjectNodeBase Create(XmlBinaryContent content)
    {
        PdfName subtype = (PdfName)DictionaryAccess.GetChecked(content.Owner(), PdfName.Subtype, new[] { ObjectKind.Name });
        if (PdfName.ShapeType.Equals(subtype))
        {
            return Shape.Create(content);
        }
        if (PdfName.AnnotationType.Equals(subtype))
        {
            return ShapeAnnotation.Create(content);
        }
        if (PdfName.VariantType.Equals(subtype))
        {
            return ObjectNodeVariant.Create(content);
        }
        throw ErrorFactory.UnexpectedValue(content.Owner(), PdfName.Subtype, subtype, new[] { ObjectKind.Name });
    }

    private PdfArray GetItems()
    {
        return (PdfArray)DictionaryAccess.GetChecked(NodeExtensions.ToKa(this), PdfName.Items, true, new[] { ObjectKind.Array });
    }

    private ObjectOwner CreateItems()
    {
        PdfArray items = PdfArray.Create();
        NodeExtensions.ToKa(this)[PdfName.Items] = items;
        return items;
    }

    private void RemoveItems()
    {
        NodeExtensions.ToKa(this).Remove(PdfName.Items);
    }
}
