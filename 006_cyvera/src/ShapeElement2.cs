/*
 * Wraps a PDF dictionary node and reads and writes its rotation and two box entries. Lookups
 * search the sequence of dictionaries that DictionaryAccess.Z yields for the node. A missing
 * rotation falls back to the parent, and a missing bg box falls back to e2. FromDictionary picks
 * the concrete subclass, ColorSpace or DestinationObject, from the dictionary's IU name, and
 * GetParent uses it to wrap the parent node.
 */
using System.Linq;

internal abstract class ShapeElement2 : ObjectBase
{
    private PdfDictionary node;

    internal abstract ShapeElement2 WithParent(Document2 document, bool deep);

    private protected ShapeElement2(PdfDictionary node)
    {
        // Registers this wrapper on the node through ObjectOwner.Z as the last construction step.
        this.node = node;
        ((ObjectOwner)this.node).Z(this);
    }

    internal override ObjectOwner HqFgZ() => node;

    public ColorSpace GetParent()
    {
        PdfDictionary parent = DictionaryAccess.Z(node, PdfName.My, true, new ObjectKind[] { ObjectKind.Dictionary }) as PdfDictionary;
        if (parent == null)
        {
            return null;
        }
        return (ColorSpace)FromDictionary(parent);
    }

    public int GetRotation()
    {
        PdfNumber rotation = DictionaryAccess.C(node, PdfName.kS, true, new ObjectKind[] { ObjectKind.Number }) as PdfNumber;
        // The node's own kS number wins. Otherwise the value comes recursively from the parent
        // chain, and it is 0 when no ancestor has one.
        if (rotation != null) return rotation.Z();
        if (this.GetParent() != null) return this.GetParent().GetRotation();
        return 0;
    }

    public void SetRotation(int rotation)
    {
        // Accepts any multiple of 90, including negatives and values past 360: 270 and -90 are
        // stored, while 45 throws.
        if (rotation % 90 != 0) throw ExceptionFactory.InvalidArgumentFormattedAlternate(new object[] { ResourceStringDecoder.GetString(508172735) });
        this.node[PdfName.kS] = PdfNumber.Z(rotation);
    }

    public Box GetFallbackBounds()
    {
        PdfArray box;
        // Both paths take the first e2 array in the node's dictionary sequence. A
        // DestinationObject without one throws, and any other kind returns null.
        if (this is DestinationObject)
        {
            box = DictionaryAccess.Z(node, true)
                .Select(dictionary => (PdfArray)DictionaryAccess.C(dictionary, PdfName.e2, true, new ObjectKind[] { ObjectKind.Array }))
                .FirstOrDefault(array => array != null);
            if (box == null)
            {
                throw ErrorFactory.Z(node, PdfName.e2, new ObjectKind[] { ObjectKind.Array });
            }
            return Box.Z(box);
        }
        box = DictionaryAccess.Z(node, true)
            .Select(dictionary => (PdfArray)DictionaryAccess.C(dictionary, PdfName.e2, true, new ObjectKind[] { ObjectKind.Array }))
            .FirstOrDefault(array => array != null);
        if (box == null)
        {
            return null;
        }
        return Box.Z(box);
    }

    public void SetFrame(Box box)
    {
        // Null removes e2 from this node only, not from the other dictionaries GetFallbackBounds
        // searches, so a value found there can still be returned.
        if (box == null)
        {
            this.node.Remove(PdfName.e2);
            return;
        }
        NodeExtensions.ToKa(this)[PdfName.e2] = ScopeExtensions.ApplyScope((ChangeTracker)((ObjectBase)box).HqFgZ(), ((ChangeTracker)this.HqFgZ()).yaFgZ()).yaFgZ(false);
    }

    public Box GetBounds()
    {
        PdfArray box = DictionaryAccess.Z(node, true)
            .Select(dictionary => (PdfArray)DictionaryAccess.C(dictionary, PdfName.bg, true, new ObjectKind[] { ObjectKind.Array }))
            .FirstOrDefault(array => array != null);
        // A found bg array wins. Without one the e2 lookup runs, so a DestinationObject lacking
        // both makes this throw.
        if (box != null) return Box.Z(box);
        return this.GetFallbackBounds();
    }

    public void SetBounds(Box box)
    {
        if (box == null)
        {
            // As with SetFrame, null clears bg only on this node.
            this.node.Remove(PdfName.bg);
            return;
        }
        NodeExtensions.ToKa(this)[PdfName.bg] = ScopeExtensions.ApplyScope((ChangeTracker)((ObjectBase)box).HqFgZ(), ((ChangeTracker)this.HqFgZ()).yaFgZ()).yaFgZ(false);
    }

    public void SetBoundsFromRect(double x, double y, double width, double height) => this.SetBounds(Box.Z(x, y, width, height));

    public void SetSize(double width, double height) => this.SetBounds(Box.Z(new Dimensions(width, height)));

    public void SetFrameFromRect(double x, double y, double width, double height) => this.SetFrame(Box.Z(x, y, width, height));

    /// <summary>
    /// Like SetSize does for bg, this sets e2 from a width and a height alone through
    /// Box.Z(Dimensions).
    /// </summary>
    public void SetPosition(double width, double height) => this.SetFrame(Box.Z(new Dimensions(width, height)));

    internal static ShapeElement2 FromDictionary(PdfDictionary dictionary)
    {
        // Any IU name other than Cy or zL throws through ErrorFactory.y.
        PdfName type = (PdfName)DictionaryAccess.C(dictionary, PdfName.IU, new ObjectKind[] { ObjectKind.Name });
        if (type.Equals(PdfName.Cy)) return ColorSpace.Z(dictionary);
        if (type.Equals(PdfName.zL))
            return DestinationObject.Z(dictionary);
        else
            throw ErrorFactory.y(dictionary, PdfName.IU, type, new ObjectKind[] { ObjectKind.Name });
    }
}
