/*
 * Wraps a portfolio store dictionary and exposes its settings. The settings covered are the owner
 * field key, a split direction and position under NC, the view kind under lU and r2, and a schema
 * held in the ST sub-dictionary. Getters map stored names to small enum values and return null or
 * a default when entries are absent. Setters write names back, create NC or r2 only when needed,
 * and drop NC when it becomes empty. ST also holds a pool of free identifiers, stored as start/end
 * pairs in Nn, which AllocateIndex takes from and ReleaseIndex returns to. CreateTemplate builds a
 * store with a default eight-entry schema.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class ViewerPreferences : ObjectBase
{
    private readonly TransformBindings transformBindings;

    /// <summary>
    /// Private because callers go through Wrap, which asks NodeExtensions.GetOrCreate for the
    /// wrapper of a store. The two adapters given delegates only reach ST through GetBorderView and
    /// GetSpacingView, which can create ST on demand.
    /// </summary>
    private ViewerPreferences(PdfDictionary store)
    {
        gcm = store;
        gcm.Z(this);
        transformBindings = new TransformBindings(this);
        this.b = new LayoutAdapter(this);
        this.C = new PropertyCollection(this);
        this.U = new BorderStyleAdapter(GetBorderView);
        this.y = new EntryList(GetSpacingView);
    }

    internal override ObjectOwner GetStore()
    {
        return gcm;
    }

    public TransformBindings GetChainView()
    {
        return transformBindings;
    }

    public PropertyCollection GetChoiceMap()
    {
        return this.C;
    }

    public EntryList GetSpacing()
    {
        return this.y;
    }

    public BorderStyleAdapter GetBorderStyle()
    {
        return this.U;
    }

    /// <summary>
    /// The key stored under eg only resolves when EnsureWritable() returns an owner whose iye() is
    /// this instance. Otherwise, or when the key is missing from the ixv() map, the result is null.
    /// </summary>
    public RichTextValue GetOwnerField()
    {
        if (!(DictionaryAccess.GetIndirectValue(gcm, PdfName.eg, true, ObjectKind.String) is PdfString key) || ((ChangeTracker)gcm).EnsureWritable() == null || ((ChangeTracker)gcm).EnsureWritable().iye() != this)
        {
            return null;
        }

        if (((ChangeTracker)gcm).EnsureWritable().ixv().t(key, out var field))
        {
            return field;
        }

        return null;
    }

    public void SetOwnerField(RichTextValue field)
    {
        // Passing null clears the owner field by removing the key.
        if (field == null)
        {
            gcm.Remove(PdfName.eg);
            return;
        }

        // Searches the ixv() map for the entry whose value is this field and stores that entry's
        // key. The field itself is not stored.
        KeyValuePair<PdfString, RichTextValue> keyValuePair = ((((ChangeTracker)gcm).EnsureWritable() != null) ? Enumerable.FirstOrDefault(((ChangeTracker)gcm).EnsureWritable().ixv(), (KeyValuePair<PdfString, RichTextValue> m) => m.Value == field) : default(KeyValuePair<PdfString, RichTextValue>));
        // A field not found in the map leaves the default pair, so the method throws instead of
        // writing a key.
        if (keyValuePair.Equals(default(KeyValuePair<PdfString, RichTextValue>)))
        {
            throw new ArgumentException(ResourceStringDecoder.GetString(508448952));
        }

        gcm[PdfName.eg] = keyValuePair.Key;
    }

    public LayoutAdapter GetLayout()
    {
        return this.b;
    }

    /// <summary>
    /// Returns null when either NC or its zg name is missing. Any name other than the three
    /// recognised ones reads as value 2.
    /// </summary>
    public FieldFlag? GetFieldFlags()
    {
        if (!(DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.NC, true, ObjectKind.Dictionary) is PdfDictionary split) || !(DictionaryAccess.GetIndirectValue(split, PdfName.zg, true, ObjectKind.Name) is PdfName direction))
        {
            return null;
        }

        if (PdfName.Wn.Equals(direction))
        {
            return (FieldFlag)0;
        }

        if (PdfName.fU.Equals(direction))
        {
            return (FieldFlag)3;
        }

        if (PdfName.G2.Equals(direction))
        {
            return (FieldFlag)1;
        }

        return (FieldFlag)2;
    }

    /// <summary>
    /// NC is not created just to record null or value 2, since those mean that no direction is
    /// stored.
    /// </summary>
    public void SetFieldFlags(FieldFlag? value)
    {
        if (!(DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.NC, true, ObjectKind.Dictionary) is PdfDictionary split))
        {
            if (!value.HasValue || value == (FieldFlag)2)
            {
                return;
            }

            split = PdfDictionary.kbu();
            NodeExtensions.ToKa(this)[PdfName.NC] = split.CopyWithFlag(true);
        }

        // Clearing the direction removes NC as well when it holds no position (Wy), so no empty
        // dictionary is left behind.
        if (!value.HasValue || value == (FieldFlag)2)
        {
            split.Remove(PdfName.zg);
            if (!split.ContainsKey(PdfName.Wy))
            {
                NodeExtensions.ToKa(this).Remove(PdfName.NC);
            }

            return;
        }

        switch (value)
        {
            case (FieldFlag)0:
                split[PdfName.zg] = PdfName.Wn;
                break;
            case (FieldFlag)3:
                split[PdfName.zg] = PdfName.fU;
                break;
            // Value 1, and any value not matched above, is written as G2.
            default:
                split[PdfName.zg] = PdfName.G2;
                break;
        }
    }

    public double? GetNumericValue()
    {
        if (!(DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.NC, true, ObjectKind.Dictionary) is PdfDictionary split) || !(DictionaryAccess.GetIndirectValue(split, PdfName.Wy, true, ObjectKind.Number) is LiteralParser position))
        {
            return null;
        }

        return position.Z();
    }

    /// <summary>
    /// Position and direction share the NC dictionary, so each setter removes NC only when the
    /// other entry is also absent.
    /// </summary>
    public void SetNumericValue(double? value)
    {
        PdfDictionary split = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.NC, true, ObjectKind.Dictionary) as PdfDictionary;
        if (!value.HasValue)
        {
            if (split != null)
            {
                split.Remove(PdfName.Wy);
                if (!split.ContainsKey(PdfName.zg))
                {
                    NodeExtensions.ToKa(this).Remove(PdfName.NC);
                }
            }

            return;
        }

        // The range is inclusive: 0 and 100 are accepted, while 100.5 or -1 throws with the value
        // and both bounds.
        if (value < 0.0 || value > 100.0)
        {
            throw ExceptionFactory.OutOfRangeWithValue(new object[4]
            {
                ResourceStringDecoder.GetString(508172735),
                value,
                0,
                100
            });
        }

        if (split == null)
        {
            split = PdfDictionary.kbu();
            NodeExtensions.ToKa(this)[PdfName.NC] = split.CopyWithFlag(true);
        }

        split[PdfName.Wy] = LiteralParser.hml(value.Value);
    }

    /// <summary>
    /// A missing or unknown lU name gives kind 1. For Rh, the t0 entry under r2 refines the kind
    /// and may be a single name or an array whose first name is used.
    /// </summary>
    public FieldKind GetFieldKind()
    {
        PdfName name = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.lU, true, ObjectKind.Name) as PdfName;
        if (PdfName.pw.Equals(name))
        {
            return (FieldKind)6;
        }

        if (PdfName.Wn.Equals(name))
        {
            return (FieldKind)4;
        }

        if (PdfName.Rh.Equals(name))
        {
            if (DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.r2, true, ObjectKind.Dictionary) is PdfDictionary settings)
            {
                PdfObject value = DictionaryAccess.GetIndirectValue(settings, PdfName.t0, true, ObjectKind.Name, ObjectKind.Array);
                PdfName entry = value as PdfName;
                if (entry == null)
                {
                    PdfArray array = value as PdfArray;
                    entry = ((array != null) ? Enumerable.FirstOrDefault(Enumerable.OfType<PdfName>(array)) : null);
                }

                name = entry;
                if (PdfName.eg.Equals(name))
                {
                    return (FieldKind)1;
                }

                if (PdfName.pw.Equals(name))
                {
                    return (FieldKind)6;
                }

                if (PdfName.Wn.Equals(name))
                {
                    return (FieldKind)4;
                }

                if (PdfName.AT.Equals(name))
                {
                    return (FieldKind)2;
                }

                if (PdfName.Hn.Equals(name))
                {
                    return (FieldKind)3;
                }

                if (PdfName.N0.Equals(name))
                {
                    return (FieldKind)5;
                }

                if (PdfName.bU.Equals(name))
                {
                    return (FieldKind)7;
                }
            }

            // Rh without r2, or with a t0 name not listed above, gives kind 0.
            return (FieldKind)0;
        }

        return (FieldKind)1;
    }

    /// <summary>
    /// Kinds 1, 6 and 4 are stored in lU alone, and r2 is removed so that a stale t0 cannot change
    /// how the value reads back. Every other kind is stored as Rh plus t0.
    /// </summary>
    public void SetFieldKind(FieldKind kind)
    {
        if (kind == (FieldKind)1)
        {
            NodeExtensions.ToKa(this)[PdfName.lU] = PdfName.eg;
            NodeExtensions.ToKa(this).Remove(PdfName.r2);
        }
        else if (kind == (FieldKind)6)
        {
            NodeExtensions.ToKa(this)[PdfName.lU] = PdfName.pw;
            NodeExtensions.ToKa(this).Remove(PdfName.r2);
        }
        else if (kind == (FieldKind)4)
        {
            NodeExtensions.ToKa(this)[PdfName.lU] = PdfName.Wn;
            NodeExtensions.ToKa(this).Remove(PdfName.r2);
        }
        else
        {
            NodeExtensions.ToKa(this)[PdfName.lU] = PdfName.Rh;
            // Kind 0 is Rh without r2, which GetFieldKind reads back as 0.
            if (kind == (FieldKind)0)
            {
                NodeExtensions.ToKa(this).Remove(PdfName.r2);
                return;
            }

            if (!(DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.r2, true, ObjectKind.Dictionary) is PdfDictionary settings))
            {
                settings = PdfDictionary.kbu();
                NodeExtensions.ToKa(this)[PdfName.r2] = settings.CopyWithFlag(true);
            }

            switch (kind)
            {
                case (FieldKind)2:
                    settings[PdfName.t0] = PdfName.AT;
                    break;
                case (FieldKind)3:
                    settings[PdfName.t0] = PdfName.Hn;
                    break;
                case (FieldKind)5:
                    settings[PdfName.t0] = PdfName.N0;
                    break;
                case (FieldKind)7:
                    settings[PdfName.t0] = PdfName.bU;
                    break;
            }
        }
    }

    /// <summary>
    /// ST holds the schema and the identifier pool. The result is null when the store has no ST.
    /// </summary>
    internal PdfDictionary GetDictionary()
    {
        return DictionaryAccess.GetIndirectValue(gcm, PdfName.ST, true, ObjectKind.Dictionary) as PdfDictionary;
    }

    /// <summary>
    /// Nn lists free identifiers as inclusive start/end pairs, and the first pair's start is handed
    /// out. For example, [5,7,10,12] returns 5 and becomes [6,7,10,12], while [7,7,10,12] returns 7
    /// and drops its first pair, leaving [10,12].
    /// </summary>
    internal int AllocateIndex()
    {
        PdfDictionary dictionary = GetDictionary();
        // A missing Nn, or one with fewer than two numbers, is replaced by the full range 1 to
        // 2147483646 before allocating.
        if (!(DictionaryAccess.GetIndirectValue(dictionary, PdfName.Nn, true, ObjectKind.Array) is PdfArray ranges) || ranges.Count < 2)
        {
            ranges = PdfArray.u(PdfNumber.Z(1), PdfNumber.Z(2147483646));
            dictionary[PdfName.Nn] = ranges;
        }

        int index = ArrayAccess.Z(ranges, 0, PdfNumber.u).Z();
        if (index + 1 <= ArrayAccess.Z(ranges, 1, PdfNumber.u).Z())
        {
            ranges[0] = PdfNumber.Z(index + 1);
        }
        else
        {
            ranges.RemoveAt(0);
            ranges.RemoveAt(0);
        }

        return index;
    }

    /// <summary>
    /// Returns an identifier to the pool by widening an adjacent pair or inserting a new
    /// single-value pair. A missing or short Nn is reset to the full range, which already covers
    /// any valid index.
    /// </summary>
    internal void ReleaseIndex(int index)
    {
        PdfDictionary dictionary = GetDictionary();
        PdfArray ranges = DictionaryAccess.GetIndirectValue(dictionary, PdfName.Nn, true, ObjectKind.Array) as PdfArray;
        if (ranges == null || ranges.Count < 2)
        {
            ranges = PdfArray.u(PdfNumber.Z(1), PdfNumber.Z(2147483646));
            dictionary[PdfName.Nn] = ranges;
            return;
        }

        int insertAt = -1;
        // Rounds down to an even count, so a trailing unpaired number is ignored.
        int pairCount = ranges.Count / 2 * 2;
        for (int i = 0; i < pairCount; i += 2)
        {
            int start = ArrayAccess.Z(ranges, i, PdfNumber.u).Z();
            int end = ArrayAccess.Z(ranges, i + 1, PdfNumber.u).Z();
            // An identifier that is already free is left alone, so releasing it twice has no
            // effect.
            if (index >= start && index <= end)
            {
                return;
            }

            // Adjacent pairs are widened but never merged. For example, releasing 4 into [1,3,5,8]
            // gives [1,4,5,8].
            if (index + 1 == start)
            {
                ranges[i] = PdfNumber.Z(index);
                return;
            }

            if (index - 1 == end)
            {
                ranges[i + 1] = PdfNumber.Z(index);
                return;
            }

            // Remembers the first pair that starts above the index, which keeps the pairs ordered
            // when a new pair must be inserted.
            if (index < start && insertAt < 0)
            {
                insertAt = i;
            }
        }

        // With no later pair, the new pair goes at the end. For example, releasing 6 into
        // [1,3,10,12] inserts at position 2, giving [1,3,6,6,10,12], because both inserts use the
        // same position.
        insertAt = ((insertAt < 0) ? pairCount : insertAt);
        ranges.Insert(insertAt, PdfNumber.Z(index));
        ranges.Insert(insertAt, PdfNumber.Z(index));
    }

    internal static ViewerPreferences Wrap(PdfDictionary store)
    {
        return NodeExtensions.GetOrCreate(store, () => new ViewerPreferences(store));
    }

    /// <summary>
    /// New ST dictionaries start with the full identifier range 1 to 2147483646 in Nn, matching the
    /// reset value used by the allocator.
    /// </summary>
    private static PdfDictionary CreateStoreDictionary()
    {
        PdfDictionary dictionary = PdfDictionary.kbu();
        dictionary[PdfName.kx] = PdfNumber.u;
        dictionary[PdfName.T2] = PdfString.EmptyString;
        dictionary[PdfName.Nn] = PdfArray.u(PdfNumber.Z(1), PdfNumber.Z(2147483646));
        dictionary.ResolveData();
        return dictionary;
    }

    /// <summary>
    /// Builds a store with ST and then adds eight schema entries numbered 0 to 7 in display order.
    /// Only the first two are explicitly set visible, and every entry except number 3 is flagged.
    /// </summary>
    internal static ViewerPreferences CreateTemplate()
    {
        PdfDictionary store = PdfDictionary.kbu();
        store[PdfName.ST] = ((ChangeTracker)CreateStoreDictionary()).GetData();
        store.ResolveData();
        ViewerPreferences preferences = Wrap(store);
        KeyValuePair<PdfName, TypedValue> keyValuePair = preferences.GetChoiceMap().CreateEntry((FieldCode)6, ResourceStringDecoder.GetString(508449652));
        keyValuePair.Value.SetText(ResourceStringDecoder.GetString(508146333));
        keyValuePair.Value.SetNumber(0);
        keyValuePair.Value.SetHidden(false);
        keyValuePair.Value.SetFlagged(true);
        keyValuePair = preferences.GetChoiceMap().CreateEntry((FieldCode)4, ResourceStringDecoder.GetString(508449133));
        keyValuePair.Value.SetText(ResourceStringDecoder.GetString(508449133));
        keyValuePair.Value.SetNumber(1);
        keyValuePair.Value.SetHidden(false);
        keyValuePair.Value.SetFlagged(true);
        keyValuePair = preferences.GetChoiceMap().CreateEntry((FieldCode)5, ResourceStringDecoder.GetString(508146390));
        keyValuePair.Value.SetText(ResourceStringDecoder.GetString(508449603));
        keyValuePair.Value.SetNumber(2);
        keyValuePair.Value.SetFlagged(true);
        keyValuePair = preferences.GetChoiceMap().CreateEntry((FieldCode)8, ResourceStringDecoder.GetString(508143612));
        keyValuePair.Value.SetText(ResourceStringDecoder.GetString(508143612));
        keyValuePair.Value.SetNumber(3);
        keyValuePair = preferences.GetChoiceMap().CreateEntry((FieldCode)2, ResourceStringDecoder.GetString(508136811));
        keyValuePair.Value.SetText(ResourceStringDecoder.GetString(508449618));
        keyValuePair.Value.SetNumber(4);
        keyValuePair.Value.SetFlagged(true);
        keyValuePair = preferences.GetChoiceMap().CreateEntry((FieldCode)7, ResourceStringDecoder.GetString(508449568));
        keyValuePair.Value.SetText(ResourceStringDecoder.GetString(508149518));
        keyValuePair.Value.SetNumber(5);
        keyValuePair.Value.SetFlagged(true);
        keyValuePair = preferences.GetChoiceMap().CreateEntry((FieldCode)0, ResourceStringDecoder.GetString(508134679));
        keyValuePair.Value.SetText(ResourceStringDecoder.GetString(508449586));
        keyValuePair.Value.SetNumber(6);
        keyValuePair.Value.SetFlagged(true);
        keyValuePair = preferences.GetChoiceMap().CreateEntry((FieldCode)1, ResourceStringDecoder.GetString(508134127));
        keyValuePair.Value.SetText(ResourceStringDecoder.GetString(508449541));
        keyValuePair.Value.SetNumber(7);
        keyValuePair.Value.SetFlagged(true);
        return preferences;
    }

    /// <summary>
    /// With create false, a store without ST gives null. With create true, ST is added first, so
    /// the view always wraps the store's ST dictionary.
    /// </summary>
    private DocumentView GetBorderView(bool create)
    {
        PdfDictionary dictionary = GetDictionary();
        if (dictionary == null)
        {
            if (!create)
            {
                return null;
            }

            dictionary = CreateStoreDictionary();
            gcm[PdfName.ST] = ((ChangeTracker)dictionary).GetData();
        }

        return DocumentView.Wrap(dictionary);
    }

    /// <summary>
    /// Behaves the same as GetBorderView, serving the EntryList adapter.
    /// </summary>
    private DocumentView GetSpacingView(bool create)
    {
        PdfDictionary dictionary = GetDictionary();
        if (dictionary == null)
        {
            if (!create)
            {
                return null;
            }

            dictionary = CreateStoreDictionary();
            gcm[PdfName.ST] = ((ChangeTracker)dictionary).GetData();
        }

        return DocumentView.Wrap(dictionary);
    }
}
