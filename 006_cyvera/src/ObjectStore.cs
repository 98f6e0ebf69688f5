/*
 * Wraps a PdfDictionary and manages six typed caches, each backed by a sub-dictionary stored under
 * a fixed PdfName key in it. Each CacheSlot2 gets callbacks to find, create and remove its
 * sub-dictionary, plus a converter from a stored PdfObject to the cached type. Instances come from
 * Create, which hands the dictionary and a factory to NodeExtensions.GetOrCreate. The static
 * Shared instance is built the same way on a new dictionary. FindChild and LoadEntries use a
 * separate sub-dictionary under PdfName.MT.
 */
using System;

internal sealed partial class ObjectStore : ObjectBase
{
    /// <summary>
    /// Shared has no initializer, so it is assigned here after Z(true) is applied to its new
    /// dictionary.
    /// </summary>
    static ObjectStore()
    {
        PdfDictionary dictionary = PdfDictionary.kbu();

        dictionary.Z(true);
        ObjectStore.Shared = ObjectStore.Create(dictionary);
    }

    public static readonly ObjectStore Shared;

    private ObjectStore(PdfDictionary dictionary)
    {
        // Every Find, Create and Remove method below reads or writes keys on ctb.
        ctb = dictionary;
        ctb.Z(this);

        // A PdfName becomes a NumericValue through FromType; any other object is cast to PdfArray,
        // so another type throws InvalidCastException.
        ctc = new CacheSlot2<NumericValue>(new Func<ObjectOwner>(this.FindValueTable), new Func<ObjectOwner>(this.CreateValueTable), new Action(this.RemoveValueTable), (PdfObject ZObj) =>
        {
            if (ZObj is PdfName Zna)
                return NumericValue.FromType(Zna);
            else
                return NumericValue.FromNode((PdfArray)ZObj);
        });

        ctd = new CacheSlot2<PageMarginsBase>(this.FindMarginsTable, this.CreateMarginsTable, this.RemoveMarginsTable, (PdfObject ZObj) =>
        {
            // XmlBinaryContent is unwrapped through Owner(); any other object must be a
            // PdfDictionary.
            if (ZObj is XmlBinaryContent Zca)
                return PageMarginsBase.Create(Zca.Owner());
            else
                return PageMarginsBase.Create((PdfDictionary)ZObj);
        });

        cte = new CacheSlot2<ExtGStateKey>(this.FindExtGStateTable, this.CreateExtGStateTable, this.RemoveExtGStateTable, (PdfObject ZObj) =>
        {
            if (ZObj is XmlBinaryContent Zca)
                return ExtGStateKey.Z(Zca.Owner());
            else
                return ExtGStateKey.Z((PdfDictionary)ZObj);
        });

        // The node, font and content converters each accept one object type, and a different type
        // throws InvalidCastException.
        ctf = new CacheSlot2<ObjectNodeBase>(this.FindNodeTable, this.CreateNodeTable, this.RemoveNodeTable, (PdfObject ZObj) => ObjectNodeBase.Create((XmlBinaryContent)ZObj));

        ctg = new CacheSlot2<FontFace>(this.FindFontTable, this.CreateFontTable, this.RemoveFontTable, (PdfObject ZObj) => FontFace.Z((PdfDictionary)ZObj));

        cth = new CacheSlot2<ElementContent>(this.FindContentTable, this.CreateContentTable, this.RemoveContentTable, (PdfObject ZObj) => ElementContent.Z((ObjectOwner)ZObj));
    }

    internal override ObjectOwner GetTable() => ctb;

    public CacheSlot2<NumericValue> GetMaterialCache() => ctc;

    public CacheSlot2<PageMarginsBase> GetEffectCache() => ctd;

    public CacheSlot2<ExtGStateKey> GetMeshCache() => cte;

    public CacheSlot2<ObjectNodeBase> GetTextureCache() => ctf;

    public CacheSlot2<FontFace> GetShaderCache() => ctg;

    public CacheSlot2<ElementContent> GetRootCache() => cth;

    /// <summary>
    /// Two nested lookups, PdfName.MT in the wrapped dictionary and then name inside it; returns
    /// null if either entry is absent or is not a PdfDictionary.
    /// </summary>
    public PdfDictionary FindChild(PdfName name)
    {
        var ZobjPagesDic = DictionaryAccess.C(ctb, PdfName.MT, true, ObjectKind.Dictionary) as PdfDictionary;

        if (ZobjPagesDic != null)
        {
            var ZobjPageDic = DictionaryAccess.C(ZobjPagesDic, name, true, ObjectKind.Dictionary) as PdfDictionary;

            if (ZobjPageDic != null)
                return ZobjPageDic;
        }

        return null;
    }

    /// <summary>
    /// Replaces all entries: the MT dictionary is created if missing or cleared if present, then
    /// one dictionary per snapshot is added.
    /// </summary>
    public void LoadEntries(System.Collections.Generic.IEnumerable<GraphicsStateSnapshot> snapshots)
    {
        var ZobjPagesDic = DictionaryAccess.C(ctb, PdfName.MT, true, ObjectKind.Dictionary) as PdfDictionary;

        if (ZobjPagesDic == null)
        {
            ZobjPagesDic = PdfDictionary.kbu();
            ctb[PdfName.MT] = ZobjPagesDic;
        }
        else
            ZobjPagesDic.Clear();

        int Zi = 0;

        foreach (GraphicsStateSnapshot v in snapshots)
        {
            var ZobjPageDic = PdfDictionary.kbu();

            // Only keys in dgh that also have an accessor in dgi are written, in dgh's order; a
            // null value leaves its key out.
            foreach (PdfName ZcurKey in GraphicsStateSnapshot.dgh)
            {
                if (GraphicsStateSnapshot.dgi.TryGetValue(ZcurKey, out var ZgroupTuple))
                {
                    var ZobjVal = ZgroupTuple.Item1(v);

                    if (ZobjVal != null)
                        ZobjPageDic[ZcurKey] = ZobjVal;
                }
            }

            // Each key comes from a decoded format string filled with a running index from 0, so
            // the third snapshot gets index 2.
            ZobjPagesDic[PdfName.Z(string.Format(ResourceStringDecoder.GetString(508159030), Zi++))] = ZobjPageDic.yaFgZ(true);
        }
    }

    /// <summary>
    /// Clears the whole wrapped dictionary, including MT and every cache sub-dictionary, not only
    /// the snapshot entries.
    /// </summary>
    public void ClearEntries() => ctb.Clear();

    public static ObjectStore Create(PdfDictionary dictionary)
    {
        return NodeExtensions.GetOrCreate<ObjectStore>(dictionary, () => new ObjectStore(dictionary));
    }

    /// <summary>
    /// The direct cast throws if the lookup returns a non-null object that is not a PdfDictionary;
    /// a null result passes through.
    /// </summary>
    private ObjectOwner FindValueTable() =>
        (PdfDictionary)DictionaryAccess.C(ctb, PdfName.w9, true, ObjectKind.Dictionary);

    /// <summary>
    /// Stores a new empty dictionary under the key, replacing any existing entry, and returns it so
    /// the cache can use it at once.
    /// </summary>
    private ObjectOwner CreateValueTable()
    {
        var ZobjPagesDic = PdfDictionary.kbu();
        ctb[PdfName.w9] = ZobjPagesDic;

        return ZobjPagesDic;
    }

    private void RemoveValueTable() => ctb.Remove(PdfName.w9);

    private ObjectOwner FindMarginsTable() =>
        (PdfDictionary)DictionaryAccess.C(ctb, PdfName.Oy, true, ObjectKind.Dictionary);

    private ObjectOwner CreateMarginsTable()
    {
        var ZobjPagesDic = PdfDictionary.kbu();
        ctb[PdfName.Oy] = ZobjPagesDic;

        return ZobjPagesDic;
    }

    private void RemoveMarginsTable() => ctb.Remove(PdfName.Oy);

    private ObjectOwner FindExtGStateTable() =>
        (PdfDictionary)DictionaryAccess.C(ctb, PdfName.wS, true, ObjectKind.Dictionary);

    private ObjectOwner CreateExtGStateTable()
    {
        var ZobjPagesDic = PdfDictionary.kbu();
        ctb[PdfName.wS] = ZobjPagesDic;

        return ZobjPagesDic;
    }

    private void RemoveExtGStateTable() => ctb.Remove(PdfName.wS);

    private ObjectOwner FindNodeTable() =>
        (PdfDictionary)DictionaryAccess.C(ctb, PdfName.Kd, true, ObjectKind.Dictionary);

    private ObjectOwner CreateNodeTable()
    {
        var ZobjPagesDic = PdfDictionary.kbu();
        ctb[PdfName.Kd] = ZobjPagesDic;

        return ZobjPagesDic;
    }

    private void RemoveNodeTable() => ctb.Remove(PdfName.Kd);

    private ObjectOwner FindFontTable() =>
        (PdfDictionary)DictionaryAccess.C(ctb, PdfName.aT, true, ObjectKind.Dictionary);

    private ObjectOwner CreateFontTable()
    {
        var ZobjPagesDic = PdfDictionary.kbu();
        ctb[PdfName.aT] = ZobjPagesDic;

        return ZobjPagesDic;
    }

    private void RemoveFontTable() => ctb.Remove(PdfName.aT);

    /// <summary>
    /// Unlike the other finders this casts to ObjectOwner, so any ObjectOwner stored under
    /// PdfName.tR is accepted.
    /// </summary>
    private ObjectOwner FindContentTable() =>
        (ObjectOwner)DictionaryAccess.C(ctb, PdfName.tR, true, ObjectKind.Dictionary);

    private ObjectOwner CreateContentTable()
    {
        var ZobjPagesDic = PdfDictionary.kbu();
        ctb[PdfName.tR] = ZobjPagesDic;

        return ZobjPagesDic;
    }

    private void RemoveContentTable() => ctb.Remove(PdfName.tR);
}
