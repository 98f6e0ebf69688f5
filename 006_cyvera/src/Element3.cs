/*
 * Wraps one PDF dictionary and reads or writes its entries in place through DictionaryAccess and
 * the indexer: a box array under JR, a bit field under eT, a resources dictionary under fL, and an
 * item array under yA that HandlerSet reaches through three private delegates. CreateFrom chooses
 * the concrete wrapper from the name under bw. CopyFrom transfers up to eight entries from another
 * element. Every box change made through SetPoints, SetPoint or SetRect ends with a call on Layer.
 */
using System;

internal abstract partial class Element3 : ObjectBase
{
    private protected AppearanceSet Layer;

    private protected Element3(PdfDictionary dictionary)
    {
        // The dictionary is stored before the owner call and before the delegates are built,
        // because all of them reach it through this element.
        this.gmg = dictionary;
        ((ObjectOwner)this.gmg).Z((ObjectBase)this);
        // HandlerSet gets three callbacks over the yA entry: read it as an array, create and store
        // an empty array, or remove it.
        this.C = new HandlerSet(new Func<PdfArray>(this.GetItemsArray), new Func<ObjectOwner>(this.CreateItemsArray), new Action(this.RemoveItemsArray));
    }

    internal override ObjectOwner HqFgZ()
    {
        return this.gmg;
    }

    public AppearanceSet GetLayer()
    {
        return this.Layer;
    }

    public HandlerSet GetBuilder()
    {
        return this.C;
    }

    public Box GetPoints()
    {
        PdfArray array = (PdfArray)DictionaryAccess.C(this.gmg, PdfName.JR, new ObjectKind[] { ObjectKind.Array });
        return Box.Z(array);
    }

    public void SetPoints(Box points)
    {
        if (points == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508155068));
        }
        // The box's underlying object is passed through ApplyScope with this element's document
        // before it is stored under JR. Layer is dereferenced afterwards, so it must be set before
        // any SetPoints call.
        this.gmg[PdfName.JR] = ScopeExtensions.ApplyScope((ChangeTracker)((ObjectBase)points).HqFgZ(), ((ChangeTracker)((ObjectBase)this).HqFgZ()).yaFgZ()).yaFgZ(false);
        this.Layer.izh();
    }

    public bool IsHidden()
    {
        // Bit 128 of the number under eT decides the result, and a missing entry falls back to
        // PdfNumber.u.
        return (DictionaryAccess.Z<PdfNumber>(this.gmg, PdfName.eT, PdfNumber.u).Z() & 128) != 0;
    }

    public void SetHidden(bool hidden)
    {
        // Only bit 128 changes: for a stored 4, hiding writes 132, and unhiding 132 writes 4 (132
        // & -129). Unlike SetFlag, the entry is written even when the result is 0.
        int num = DictionaryAccess.Z<PdfNumber>(this.gmg, PdfName.eT, PdfNumber.u).Z();
        this.gmg[PdfName.eT] = PdfNumber.Z(hidden ? num | 128 : num & -129);
    }

    public DestinationObject GetResources()
    {
        // The as cast turns a non-dictionary result into null, which is returned just like a
        // missing entry.
        PdfDictionary dictionary = DictionaryAccess.Z(this.gmg, PdfName.fL, true, new ObjectKind[] { ObjectKind.Dictionary }) as PdfDictionary;
        if (dictionary == null)
        {
            return null;
        }
        return DestinationObject.Z(dictionary);
    }

    internal bool HasFlag(int flag)
    {
        // This reads the same eT number as IsHidden. With a multi-bit mask it is true if any one
        // of those bits is set.
        return (DictionaryAccess.Z<PdfNumber>(this.gmg, PdfName.eT, PdfNumber.u).Z() & flag) != 0;
    }

    internal void SetFlag(bool value, int flag)
    {
        int num = DictionaryAccess.Z<PdfNumber>(this.gmg, PdfName.eT, PdfNumber.u).Z();
        // When the result is 0, the eT entry is removed instead of stored. For example, a stored 2
        // with value false and flag 2 drops the entry.
        num = (value ? num | flag : num & ~flag);
        if (num == 0)
        {
            this.gmg.Remove(PdfName.eT);
            return;
        }
        this.gmg[PdfName.eT] = PdfNumber.Z(num);
    }

    internal virtual void Reset()
    {
    }

    private protected virtual void CopyFrom(Element3 source)
    {
        // Each entry is copied only when the source holds it with the expected kind, and entries
        // the source lacks stay as they are here. Arrays and dictionaries are rebound to this
        // element's document, while names, strings and numbers are assigned as they are.
        Document2 document = ((ChangeTracker)NodeExtensions.ToKa(this)).yaFgZ();
        if (DictionaryAccess.C(NodeExtensions.ToKa(source), PdfName.bw, true, new ObjectKind[] { ObjectKind.Name }) is PdfName kindName)
        {
            NodeExtensions.ToKa(this)[PdfName.bw] = kindName;
        }
        if (DictionaryAccess.C(NodeExtensions.ToKa(source), PdfName.JR, true, new ObjectKind[] { ObjectKind.Array }) is PdfArray boundsArray)
        {
            NodeExtensions.ToKa(this)[PdfName.JR] = ScopeExtensions.ApplyScope((ChangeTracker)boundsArray, document).yaFgZ(false);
        }
        if (DictionaryAccess.C(NodeExtensions.ToKa(source), PdfName.z9, true, new ObjectKind[] { ObjectKind.String }) is PdfString textValue)
        {
            NodeExtensions.ToKa(this)[PdfName.z9] = textValue;
        }
        if (DictionaryAccess.C(NodeExtensions.ToKa(source), PdfName.eT, true, new ObjectKind[] { ObjectKind.Number }) is PdfNumber flagsValue)
        {
            NodeExtensions.ToKa(this)[PdfName.eT] = flagsValue;
        }
        if (DictionaryAccess.C(NodeExtensions.ToKa(source), PdfName.nA, true, new ObjectKind[] { ObjectKind.Dictionary }) is PdfDictionary dictionaryValue)
        {
            NodeExtensions.ToKa(this)[PdfName.nA] = ScopeExtensions.ApplyScope((ChangeTracker)dictionaryValue, document).yaFgZ(false);
        }
        if (DictionaryAccess.C(NodeExtensions.ToKa(source), PdfName.RA, true, new ObjectKind[] { ObjectKind.Name }) is PdfName stateName)
        {
            NodeExtensions.ToKa(this)[PdfName.RA] = stateName;
        }
        if (DictionaryAccess.C(NodeExtensions.ToKa(source), PdfName.Jh, true, new ObjectKind[] { ObjectKind.Array }) is PdfArray firstArray)
        {
            NodeExtensions.ToKa(this)[PdfName.Jh] = ScopeExtensions.ApplyScope((ChangeTracker)firstArray, document).yaFgZ(false);
        }
        if (DictionaryAccess.C(NodeExtensions.ToKa(source), PdfName.Rh, true, new ObjectKind[] { ObjectKind.Array }) is PdfArray secondArray)
        {
            NodeExtensions.ToKa(this)[PdfName.Rh] = ScopeExtensions.ApplyScope((ChangeTracker)secondArray, document).yaFgZ(false);
        }
    }

    /// <summary>
    /// The base version returns null, so callers must handle null from subclasses that do not
    /// override it.
    /// </summary>
    internal virtual Element3 CreateChild(Document2 document)
    {
        return null;
    }

    public void SetPoint(double x, double y)
    {
        // SetPoint and SetRect both go through SetPoints, so they share its null check and its
        // Layer call.
        this.SetPoints(Box.Z(new Dimensions(x, y)));
    }

    public void SetRect(double left, double top, double right, double bottom)
    {
        this.SetPoints(Box.Z(left, top, right, bottom));
    }

    internal static Element3 CreateFrom(PdfDictionary dictionary)
    {
        // The name under bw selects the wrapper. Three names map to fixed factories; any other
        // name is offered to fq.Z, and if that yields null, Lq.Z takes it.
        PdfName subtype = (PdfName)DictionaryAccess.C(dictionary, PdfName.bw, new ObjectKind[] { ObjectKind.Name });
        if (PdfName.xd.Equals(subtype))
        {
            return IStyleItem.Z(dictionary);
        }
        if (PdfName.X0.Equals(subtype))
        {
            return lq.Z(dictionary);
        }
        if (PdfName.xT.Equals(subtype))
        {
            return IconAnnotation.Create(dictionary);
        }
        fq element = fq.Z(dictionary);
        if (element != null)
        {
            return element;
        }
        return Lq.Z(dictionary);
    }

    private PdfArray GetItemsArray()
    {
        return (PdfArray)DictionaryAccess.C(NodeExtensions.ToKa(this), PdfName.yA, true, new ObjectKind[] { ObjectKind.Array });
    }

    private ObjectOwner CreateItemsArray()
    {
        // The new empty array is stored under yA, and the same instance is returned to HandlerSet.
        PdfArray array = PdfArray.Z();
        NodeExtensions.ToKa(this)[PdfName.yA] = array;
        return array;
    }

    private void RemoveItemsArray()
    {
        NodeExtensions.ToKa(this).Remove(PdfName.yA);
    }
}
