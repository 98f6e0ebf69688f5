/*
 * Reads and writes an element's border, colour, field name and appearance entries, all held in the
 * owner's root dictionary. Every border and colour setter first calls Attach, which makes this set
 * the document's only pending editor and detaches any other. The border setters keep two places in
 * step: the Wh dictionary and the older Jh array, whose index 2 holds the width and index 3 the
 * dash list. Readers prefer Wh and use Jh only when Wh is absent. Appearance streams are grouped
 * by Owner kind under the nA dictionary, either as one stream or as a dictionary of named states.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The root dictionary is fetched from the owner on every call rather than cached, so each read
/// sees the owner's current dictionary.
/// </summary>
internal abstract class AppearanceSet
{
    private readonly Element3 element;

    private protected AppearanceSet(Element3 element)
    {
        this.element = element;
    }

    internal Element3 GetOwner()
    {
        return element;
    }

    internal PdfDictionary GetRootDictionary()
    {
        return (PdfDictionary)GetOwner().HqFgZ();
    }

    /// <summary>
    /// With create false a missing nA entry returns null and nothing is added, which keeps read
    /// paths from changing the document. With create true an empty dictionary is stored under nA
    /// and returned.
    /// </summary>
    private protected PdfDictionary GetOrCreateDictionary(bool create)
    {
        PdfDictionary dictionary = (PdfDictionary)DictionaryAccess.GetIndirectValue(GetRootDictionary(), PdfName.nA, true, ObjectKind.Dictionary);

        if (dictionary == null && create)
        {
            dictionary = PdfDictionary.kbu();
            GetRootDictionary()[PdfName.nA] = dictionary;
        }

        return dictionary;
    }

    /// <summary>
    /// Precedence is Wh first, then element 3 of Jh, then ProjectionInfo.eoi. When Wh exists, Jh is
    /// not consulted at all.
    /// </summary>
    private protected ProjectionInfo GetBorder()
    {
        PdfDictionary borderStyle = DictionaryAccess.GetIndirectValue(GetRootDictionary(), PdfName.Wh, true, ObjectKind.Dictionary) as PdfDictionary;

        if (object.ReferenceEquals(borderStyle, null))
        {
            PdfArray border = DictionaryAccess.GetIndirectValue(GetRootDictionary(), PdfName.Jh, true, ObjectKind.Array) as PdfArray;

            if (!object.ReferenceEquals(border, null))
            {
                // Jh element 3 is used only when it is itself an array; a number or a missing
                // fourth element falls through to eoi.
                PdfArray dashes = ArrayAccess.C(border, 3, true, ObjectKind.Array) as PdfArray;
                if (!object.ReferenceEquals(dashes, null))
                {
                    return ProjectionInfo.Z(dashes, 0.0);
                }
            }

            return ProjectionInfo.eoi;
        }

        PdfArray dashArray = DictionaryAccess.GetIndirectValue(borderStyle, PdfName.eg, true, ObjectKind.Array) as PdfArray;

        // A Wh dictionary without eg reads as a single dash of 3.0 rather than as no dashes.
        if (object.ReferenceEquals(dashArray, null))
        {
            return ProjectionInfo.Z(PdfArray.u<LiteralParser>(new LiteralParser[] { LiteralParser.hml(3.0) }), 0.0);
        }

        return ProjectionInfo.Z(dashArray, 0.0);
    }

    /// <summary>
    /// Writes the dash list to Wh under eg, then mirrors it into Jh. Starting from no entries,
    /// dashes [2, 1] produce Wh.eg = [2, 1] and Jh = [0, 0, 1, [2, 1]].
    /// </summary>
    private protected void SetBorder(ProjectionInfo border)
    {
        Attach();

        PdfDictionary borderStyle = DictionaryAccess.GetIndirectValue(GetRootDictionary(), PdfName.Wh, true, ObjectKind.Dictionary) as PdfDictionary;

        if (borderStyle == null)
        {
            // Jh is dropped before Wh is created, so width and dashes from an older Jh are not
            // carried into the new Wh.
            GetRootDictionary().Remove(PdfName.Jh);
            borderStyle = PdfDictionary.kbu();
            GetRootDictionary()[PdfName.Wh] = borderStyle;
        }

        borderStyle[PdfName.eg] = PdfArray.Z<LiteralParser>(border.Z().Select(value => LiteralParser.hml(value)));
        PdfArray legacyBorder = DictionaryAccess.GetIndirectValue(GetRootDictionary(), PdfName.Jh, true, ObjectKind.Array) as PdfArray;
        if (object.ReferenceEquals(legacyBorder, null))
        {
            legacyBorder = PdfArray.Z();
            GetRootDictionary()[PdfName.Jh] = legacyBorder;
        }

        // Indices 0 and 1 are padded with zeros so that the width can sit at index 2 and the dash
        // list at index 3.
        while (legacyBorder.Count < 2)
        {
            legacyBorder.Add(LiteralParser.hml(0.0));
        }

        // A missing width defaults to 1.0, matching what GetBorderWidth reports when no width is
        // stored.
        if (legacyBorder.Count < 3)
        {
            legacyBorder.Add(LiteralParser.hml(1.0));
        }

        // An empty dash list removes the fourth element, but only when Jh has exactly four items;
        // longer arrays are left as they are.
        if (border.Z().Count > 0)
        {
            PdfArray dashes = PdfArray.Z<LiteralParser>(border.Z().Select(value => LiteralParser.hml(value)));

            if (legacyBorder.Count < 4)
            {
                legacyBorder.Add(dashes);
            }
            else
            {
                legacyBorder[3] = dashes;
            }
        }
        else if (legacyBorder.Count == 4)
        {
            legacyBorder.RemoveAt(3);
        }
    }

    /// <summary>
    /// Missing Wh, a missing style name or an unrecognised name all read as Solid, so this method
    /// never returns None.
    /// </summary>
    private protected Behavior GetBorderStyle()
    {
        PdfDictionary borderStyle = DictionaryAccess.GetIndirectValue(GetRootDictionary(), PdfName.Wh, true, ObjectKind.Dictionary) as PdfDictionary;

        if (borderStyle != null)
        {
            PdfName name = DictionaryAccess.GetIndirectValue(borderStyle, PdfName.GS, true, ObjectKind.Name) as PdfName;

            if (name != null)
            {
                if (PdfName.eg.Equals(name))
                {
                    return Behavior.Dashed;
                }

                if (PdfName.oA.Equals(name))
                {
                    return Behavior.Beveled;
                }

                if (PdfName.Mx.Equals(name))
                {
                    return Behavior.Inset;
                }

                if (PdfName.vU.Equals(name))
                {
                    return Behavior.Underline;
                }
            }
        }

        return Behavior.Solid;
    }

    private protected void SetBorderStyle(Behavior style)
    {
        // None is rejected before Attach, so a failed call leaves the pending editor unchanged.
        if (style == Behavior.None)
        {
            throw ExceptionFactory.NotSupportedFormatted(new object[]
            {
            ResourceStringDecoder.GetString(508297139),
            ResourceStringDecoder.GetString(508155707)
            });
        }

        Attach();

        PdfDictionary borderStyle = DictionaryAccess.GetIndirectValue(GetRootDictionary(), PdfName.Wh, true, ObjectKind.Dictionary) as PdfDictionary;

        if (borderStyle == null)
        {
            GetRootDictionary().Remove(PdfName.Jh);
            borderStyle = PdfDictionary.kbu();
            GetRootDictionary()[PdfName.Wh] = borderStyle;
        }

        // Solid, and any value not listed, stores the GS name itself as the style value.
        // GetBorderStyle maps that value back to Solid.
        switch (style)
        {
            case Behavior.Dashed:
                borderStyle[PdfName.GS] = PdfName.eg;
                return;
            case Behavior.Beveled:
                borderStyle[PdfName.GS] = PdfName.oA;
                return;
            case Behavior.Inset:
                borderStyle[PdfName.GS] = PdfName.Mx;
                return;
            case Behavior.Underline:
                borderStyle[PdfName.GS] = PdfName.vU;
                return;
            default:
                borderStyle[PdfName.GS] = PdfName.GS;
                return;
        }
    }

    /// <summary>
    /// Width comes from Wh.Md (1.0 if missing), else Jh[2] (1.0 if short), else 1.0. A Wh
    /// dictionary without Md still reports 1.0 and does not fall back to Jh.
    /// </summary>
    private protected double GetBorderWidth()
    {
        PdfDictionary borderStyle = DictionaryAccess.GetIndirectValue(GetRootDictionary(), PdfName.Wh, true, ObjectKind.Dictionary) as PdfDictionary;

        if (borderStyle != null)
        {
            return DictionaryAccess.GetValueOrDefault<LiteralParser>(borderStyle, PdfName.Md, LiteralParser.hml(1.0)).Z();
        }

        PdfArray border = DictionaryAccess.GetIndirectValue(GetRootDictionary(), PdfName.Jh, true, ObjectKind.Array) as PdfArray;

        if (!object.ReferenceEquals(border, null))
        {
            return ArrayAccess.Z<LiteralParser>(border, 2, LiteralParser.hml(1.0)).Z();
        }

        return 1.0;
    }

    private protected void SetBorderWidth(double width)
    {
        LiteralParser.Z(width);

        // Zero is accepted; only negative widths throw, and they throw before Attach so nothing is
        // registered or written.
        if (width < 0.0)
        {
            throw ExceptionFactory.OutOfRangeWithIndex(new object[]
            {
            ResourceStringDecoder.GetString(508172735),
            width,
            0
            });
        }

        Attach();

        PdfDictionary borderStyle = DictionaryAccess.GetIndirectValue(GetRootDictionary(), PdfName.Wh, true, ObjectKind.Dictionary) as PdfDictionary;

        if (borderStyle == null)
        {
            GetRootDictionary().Remove(PdfName.Jh);
            borderStyle = PdfDictionary.kbu();
            GetRootDictionary()[PdfName.Wh] = borderStyle;
        }

        borderStyle[PdfName.Md] = LiteralParser.hml(width);
        PdfArray border = DictionaryAccess.GetIndirectValue(GetRootDictionary(), PdfName.Jh, true, ObjectKind.Array) as PdfArray;
        if (object.ReferenceEquals(border, null))
        {
            border = PdfArray.Z();
            GetRootDictionary()[PdfName.Jh] = border;
        }

        // Jh is padded so the width can be stored at index 2; an existing width there is
        // overwritten.
        while (border.Count < 2)
        {
            border.Add(LiteralParser.hml(0.0));
        }

        if (border.Count < 3)
        {
            border.Add(LiteralParser.hml(width));
        }
        else
        {
            border[2] = LiteralParser.hml(width);
        }
    }

    /// <summary>
    /// The array length selects the ColorEntry overload: 1, 3 or 4 components. Any other length,
    /// including 0 or 2, reads as no colour. An item that is not a number reads as
    /// LiteralParser.bii.
    /// </summary>
    private protected virtual ColorEntry? GetColor()
    {
        PdfArray components = DictionaryAccess.GetIndirectValue(GetRootDictionary(), PdfName.Rh, true, ObjectKind.Array) as PdfArray;

        if (components == null)
        {
            return default(ColorEntry?);
        }

        switch (components.Count)
        {
            case 1:
                return new ColorEntry?(ColorEntry.Z(ArrayAccess.Z<LiteralParser>(components, 0, LiteralParser.bii).Z()));
            case 3:
                return new ColorEntry?(ColorEntry.Z(ArrayAccess.Z<LiteralParser>(components, 0, LiteralParser.bii).Z(), ArrayAccess.Z<LiteralParser>(components, 1, LiteralParser.bii).Z(), ArrayAccess.Z<LiteralParser>(components, 2, LiteralParser.bii).Z()));
            case 4:
                return new ColorEntry?(ColorEntry.Z(ArrayAccess.Z<LiteralParser>(components, 0, LiteralParser.bii).Z(), ArrayAccess.Z<LiteralParser>(components, 1, LiteralParser.bii).Z(), ArrayAccess.Z<LiteralParser>(components, 2, LiteralParser.bii).Z(), ArrayAccess.Z<LiteralParser>(components, 3, LiteralParser.bii).Z()));
            default:
                return default(ColorEntry?);
        }
    }

    /// <summary>
    /// The colour space is checked before Attach, so a rejected colour registers no edit. Null
    /// removes Rh. Otherwise Rh is written only when u yields three components; if u returns false,
    /// any existing Rh stays as it was.
    /// </summary>
    private protected virtual void SetColor(ColorEntry? color)
    {
        if (color.HasValue)
        {
            if (!(color.Value.Z() is GrayColorSpace) && !(color.Value.Z() is mO) && !(color.Value.Z() is tO))
            {
                throw ExceptionFactory.InvalidArgument();
            }
        }

        Attach();
        if (!color.HasValue)
        {
            GetRootDictionary().Remove(PdfName.Rh);
            return;
        }

        double red;
        double green;
        double blue;

        if (color.Value.u(out red, out green, out blue))
        {
            GetRootDictionary()[PdfName.Rh] = PdfArray.u<LiteralParser>(new LiteralParser[]
            {
                LiteralParser.hml(red),
                LiteralParser.hml(green),
                LiteralParser.hml(blue)
            });
        }
    }

    /// <summary>
    /// Virtual pass-throughs that subclasses can override to change how colour is read and written
    /// without touching GetColor or SetColor.
    /// </summary>
    private protected virtual ColorEntry? ReadColor()
    {
        return GetColor();
    }

    private protected virtual void WriteColor(ColorEntry? color)
    {
        SetColor(color);
    }

    /// <summary>
    /// Shrinks the bounds by the border width on every side; Beveled and Inset borders count
    /// double. For example, width 2 with Beveled gives inset 4, and 100×50 bounds at (10, 10)
    /// become (14, 14, 92, 42). When twice the inset is not smaller than both sides, the result
    /// keeps the shifted corner but has zero size. A zero width returns the bounds unchanged, and
    /// the style is never read.
    /// </summary>
    internal QuadBounds InsetRect(QuadBounds bounds, out double inset)
    {
        inset = GetBorderWidth();

        if (inset == 0.0)
        {
            return bounds;
        }

        Behavior style = GetBorderStyle();

        inset = ((style == Behavior.Beveled || style == Behavior.Inset) ? (inset * 2.0) : inset);

        if (inset * 2.0 < bounds.Width() && inset * 2.0 < bounds.Height())
        {
            bounds = QuadBounds.FromCoordinates(bounds.MinX() + inset, bounds.MinY() + inset, bounds.Width() - inset * 2.0, bounds.Height() - inset * 2.0);
        }
        else
        {
            bounds = QuadBounds.FromCoordinates(bounds.MinX() + inset, bounds.MinY() + inset, 0.0, 0.0);
        }

        return bounds;
    }

    /// <summary>
    /// The RA entry is cast and wrapped without a presence check, so the key is built from whatever
    /// RA holds, including nothing.
    /// </summary>
    public ElementKey GetFieldName()
    {
        return new ElementKey((PdfName)DictionaryAccess.GetIndirectValue(GetRootDictionary(), PdfName.RA, true, ObjectKind.Name));
    }

    public void SetFieldName(ElementKey name)
    {
        // A null or empty name removes RA instead of storing an empty name.
        if (string.IsNullOrEmpty(name.Z()))
        {
            GetRootDictionary().Remove(PdfName.RA);
            return;
        }

        GetRootDictionary()[PdfName.RA] = PdfName.Z(name.Z());
    }

    /// <summary>
    /// Returns the Normal appearance whose state key equals the current RA name.
    /// </summary>
    public ShapeAnnotation GetFirstEntry()
    {
        return GetEntry(Owner.Normal, GetFieldName());
    }

    /// <summary>
    /// Owner kinds map to G2, ER and eg; any other kind looks up PdfName.Empty. A single stream
    /// becomes one entry with a default key. A state dictionary becomes one entry for each value
    /// that is a stream, and other values are skipped. If the entry is absent the result is an
    /// empty collection. Results are read-only arrays, and nA is never created here.
    /// </summary>
    public ICollection<KeyValuePair<ElementKey, ShapeAnnotation>> GetEntries(Owner kind)
    {
        PdfName key = PdfName.Empty;

        switch (kind)
        {
            case Owner.Normal:
                key = PdfName.G2;
                break;
            case Owner.Rollover:
                key = PdfName.ER;
                break;
            case Owner.Down:
                key = PdfName.eg;
                break;
        }

        PdfDictionary appearances = GetOrCreateDictionary(false);

        PdfObject appearance = (appearances != null) ? DictionaryAccess.GetIndirectValue(appearances, key, true, new ObjectKind[]
        {
        ObjectKind.Dictionary,
        ObjectKind.Stream
        }) : null;

        XmlBinaryContent stream = appearance as XmlBinaryContent;

        if (stream != null)
        {
            return Array.AsReadOnly<KeyValuePair<ElementKey, ShapeAnnotation>>(new KeyValuePair<ElementKey, ShapeAnnotation>[]
            {
                new KeyValuePair<ElementKey, ShapeAnnotation>(default(ElementKey), ShapeAnnotation.Create(stream))
            });
        }

        PdfDictionary states = appearance as PdfDictionary;

        if (states != null)
        {
            return Array.AsReadOnly<KeyValuePair<ElementKey, ShapeAnnotation>>(states
                .Where<NamedReference2>(entry => entry.GetOptions().GetOwner() is XmlBinaryContent)
                .Select(entry => new KeyValuePair<ElementKey, ShapeAnnotation>(new ElementKey(entry.GetName()), ShapeAnnotation.Create((XmlBinaryContent)entry.GetOptions().GetOwner())))
                .ToArray<KeyValuePair<ElementKey, ShapeAnnotation>>());
        }

        return Array.AsReadOnly<KeyValuePair<ElementKey, ShapeAnnotation>>(Array.Empty<KeyValuePair<ElementKey, ShapeAnnotation>>());
    }

    /// <summary>
    /// Returns the first entry whose key equals state; with no match the result is the default
    /// value.
    /// </summary>
    public ShapeAnnotation GetEntry(Owner kind, ElementKey state)
    {
        return (from entry in GetEntries(kind)
                where entry.Key == state
                select entry).Select(entry => entry.Value).FirstOrDefault<ShapeAnnotation>();
    }

    /// <summary>
    /// A null or empty collection clears the whole entry for that kind. Otherwise each pair is
    /// applied through SetEntry, so states that are not in the collection are kept.
    /// </summary>
    public void SetEntries(Owner kind, ICollection<KeyValuePair<ElementKey, ShapeAnnotation>> entries)
    {
        if (entries == null || entries.Count == 0)
        {
            SetEntry(kind, default(ElementKey), null);
            return;
        }

        foreach (KeyValuePair<ElementKey, ShapeAnnotation> keyValuePair in entries)
        {
            SetEntry(kind, keyValuePair.Key, keyValuePair.Value);
        }
    }

    /// <summary>
    /// Creates nA even when the call only removes something. An empty state works on the whole kind
    /// entry: null removes it, and a value replaces it with a single stream, discarding any state
    /// dictionary. A named state with null removes that state from the dictionary; if the entry is
    /// a single stream, the whole entry is removed. A named state with a value turns a single
    /// stream into a new state dictionary, so the stream is lost.
    /// </summary>
    public void SetEntry(Owner kind, ElementKey state, ShapeAnnotation appearance)
    {
        PdfDictionary appearances = GetOrCreateDictionary(true);

        PdfName key;

        switch (kind)
        {
            case Owner.Rollover:
                key = PdfName.ER;
                break;
            case Owner.Down:
                key = PdfName.eg;
                break;
            default:
                key = PdfName.G2;
                break;
        }

        if (string.IsNullOrEmpty(state.Z()))
        {
            if (object.ReferenceEquals(appearance, null))
            {
                appearances.Remove(key);
                return;
            }

            appearances[key] = NodeExtensions.ToKa(appearance).Z().CopyWithFlag(true);
            return;
        }
        else
        {
            PdfObject existing = DictionaryAccess.GetIndirectValue(appearances, key, true, new ObjectKind[0]);

            if (object.ReferenceEquals(appearance, null))
            {
                if (object.ReferenceEquals(existing, null))
                {
                    return;
                }

                PdfDictionary states = existing as PdfDictionary;

                if (states != null)
                {
                    states.Remove(PdfName.Z(state.Z()));
                    return;
                }

                appearances.Remove(key);
                return;
            }

            PdfDictionary stateDictionary = existing as PdfDictionary;

            if (object.ReferenceEquals(stateDictionary, null))
            {
                stateDictionary = PdfDictionary.kbu();
                appearances[key] = stateDictionary;
            }

            stateDictionary[PdfName.Z(state.Z())] = NodeExtensions.ToKa(appearance).Z().CopyWithFlag(true);
        }
    }

    /// <summary>
    /// Stores the Normal appearance under the current RA name; with no name this writes the single
    /// Normal stream.
    /// </summary>
    public void SetDefaultEntry(ShapeAnnotation appearance)
    {
        SetEntry(Owner.Normal, GetFieldName(), appearance);
    }

    /// <summary>
    /// A document holds at most one pending AppearanceSet. If EnsureWritable gives no document,
    /// nothing happens. Repeat calls from the same set return early, which keeps the setters' calls
    /// cheap. Otherwise the previous set is detached, which resets its owner, before this set is
    /// registered.
    /// </summary>
    public void Attach()
    {
        Document2 document = ((ChangeTracker)GetOwner().HqFgZ()).EnsureWritable();

        if (object.ReferenceEquals(document, null))
        {
            return;
        }

        if (object.ReferenceEquals(document.PendingEdits(), this))
        {
            return;
        }

        document.PendingEdits()?.Detach();
        document.SetPendingEdits(this);
    }

    /// <summary>
    /// Does nothing unless this set is the pending one; in that case it clears the slot and resets
    /// the owner.
    /// </summary>
    public void Detach()
    {
        Document2 document = ((ChangeTracker)GetOwner().HqFgZ()).EnsureWritable();

        if (!object.ReferenceEquals(document.PendingEdits(), this))
        {
            return;
        }

        document.SetPendingEdits(null);
        GetOwner().Reset();
    }

    /// <summary>
    /// Always resets the owner, but clears the pending slot only when it holds this set.
    /// </summary>
    public void Release()
    {
        Document2 document = ((ChangeTracker)GetOwner().HqFgZ()).EnsureWritable();

        if (!object.ReferenceEquals(document, null) && object.ReferenceEquals(document.PendingEdits(), this))
        {
            document.SetPendingEdits(null);
        }

        GetOwner().Reset();
    }
}
