internal sealed partial class ItemCollection6 : Node, System.Collections.IList, System.Collections.ICollection, System.Collections.IEnumerable, System.Collections.Generic.IList<FieldProvider>, System.Collections.Generic.ICollection<FieldProvider>, System.Collections.Generic.IEnumerable<FieldProvider> {
    public Node First() {
        return this.firstPart;
    }

    public Node Second() {
        return this.secondPart;
    }

    public Node Third() {
        return this.thirdPart;
    }

    public Node Fourth() {
        return this.fourthPart;
    }

    public Node Fifth() {
        return this.fifthPart;
    }

    private sealed partial class KeyAccessors {
        /// <summary>
        /// The constructor sets nothing; every method below works through this.owner, so none of
        /// them can be used until owner refers to a node whose dictionary NodeExtensions.ToKa can
        /// return.
        /// </summary>
        public KeyAccessors() {
        }

        /// <summary>
        /// Looks in two places: first the x entry directly on the owner's dictionary, then the vU
        /// entry inside the q sub-dictionary. For example, an owner with no x but with q holding vU
        /// yields that vU dictionary, and an owner with neither yields null.
        /// </summary>
        internal PdfDictionary Primary() {
            // The as cast makes any x value that is not a dictionary count as absent, so the
            // lookup falls through to q.
            PdfDictionary value = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.x, true, new ObjectKind[1] { ObjectKind.Dictionary }) as PdfDictionary;
            if (value != null) {
                return value;
            }

            PdfDictionary value2 = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.q, true, new ObjectKind[1] { ObjectKind.Dictionary }) as PdfDictionary;
            if (value2 == null) {
                return null;
            }

            // This is a hard cast rather than as, so the result depends on GetIndirectValue giving
            // back either a dictionary or null for vU.
            return (PdfDictionary)DictionaryAccess.GetIndirectValue(value2, PdfName.vU, true, new ObjectKind[1] { ObjectKind.Dictionary });
        }

        internal void Primary(PdfDictionary action) {
            // Writes only x and leaves any vU inside q untouched. The getter still returns the new
            // value, because it checks x before it ever reaches q.
            NodeExtensions.ToKa(this.owner)[PdfName.x] = action.CopyWithFlag(true);
        }

        /// <summary>
        /// Clears both places the getter reads, so Primary returns null afterwards even if the
        /// action had been stored as q/vU.
        /// </summary>
        internal void RemovePrimary() {
            NodeExtensions.ToKa(this.owner).Remove(PdfName.x);
            PdfDictionary value = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.q, true, new ObjectKind[1] { ObjectKind.Dictionary }) as PdfDictionary;
            if (value != null) {
                value.Remove(PdfName.vU);
                // An emptied q is removed rather than left behind as an empty dictionary; any
                // remaining entry (eg, cB, Ad, Hh, LT) keeps it in place.
                if (value.Count == 0) {
                    NodeExtensions.ToKa(this.owner).Remove(PdfName.q);
                }
            }
        }

        /// <summary>
        /// Unlike Primary, the eg slot lives only inside q, so a missing q means there is no
        /// action.
        /// </summary>
        internal PdfDictionary Secondary() {
            PdfDictionary value = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.q, true, new ObjectKind[1] { ObjectKind.Dictionary }) as PdfDictionary;
            if (value == null) {
                return null;
            }

            return (PdfDictionary)DictionaryAccess.GetIndirectValue(value, PdfName.eg, true, new ObjectKind[1] { ObjectKind.Dictionary });
        }

        /// <summary>
        /// The q sub-dictionary is created on the first write to any of its slots, so reading a
        /// slot before any write returns null instead of failing.
        /// </summary>
        internal void Secondary(PdfDictionary action) {
            PdfDictionary value = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.q, true, new ObjectKind[1] { ObjectKind.Dictionary }) as PdfDictionary;
            if (value == null) {
                value = PdfDictionary.kbu();
                NodeExtensions.ToKa(this.owner)[PdfName.q] = value.CopyWithFlag(true);
            }
            value[PdfName.eg] = action.CopyWithFlag(true);
        }

        /// <summary>
        /// Removes only eg; the other actions stored in q survive, and q itself goes only when
        /// nothing is left in it.
        /// </summary>
        internal void RemoveSecondary() {
            PdfDictionary value = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.q, true, new ObjectKind[1] { ObjectKind.Dictionary }) as PdfDictionary;
            if (value != null) {
                value.Remove(PdfName.eg);
                if (value.Count == 0) {
                    NodeExtensions.ToKa(this.owner).Remove(PdfName.q);
                }
            }
        }

        /// <summary>
        /// Same shape as Secondary, with key cB. The getter, setter and remover of each slot must
        /// name the same key, or a stored action becomes unreachable.
        /// </summary>
        internal PdfDictionary Tertiary() {
            PdfDictionary value = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.q, true, new ObjectKind[1] { ObjectKind.Dictionary }) as PdfDictionary;
            if (value == null) {
                return null;
            }

            return (PdfDictionary)DictionaryAccess.GetIndirectValue(value, PdfName.cB, true, new ObjectKind[1] { ObjectKind.Dictionary });
        }

        /// <summary>
        /// Like Secondary(action), this creates q when it is missing and then stores the copy under
        /// cB.
        /// </summary>
        internal void Tertiary(PdfDictionary action) {
            PdfDictionary value = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.q, true, new ObjectKind[1] { ObjectKind.Dictionary }) as PdfDictionary;
            if (value == null) {
                value = PdfDictionary.kbu();
                NodeExtensions.ToKa(this.owner)[PdfName.q] = value.CopyWithFlag(true);
            }
            value[PdfName.cB] = action.CopyWithFlag(true);
        }

        /// <summary>
        /// Removing the last entry also drops q. For example, with only cB and Ad present, removing
        /// cB keeps q, and a later RemoveQuaternary deletes it.
        /// </summary>
        internal void RemoveTertiary() {
            PdfDictionary value = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.q, true, new ObjectKind[1] { ObjectKind.Dictionary }) as PdfDictionary;
            if (value != null) {
                value.Remove(PdfName.cB);
                if (value.Count == 0) {
                    NodeExtensions.ToKa(this.owner).Remove(PdfName.q);
                }
            }
        }

        /// <summary>
        /// Reads the Ad slot inside q; null when q is missing.
        /// </summary>
        internal PdfDictionary Quaternary() {
            PdfDictionary value = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.q, true, new ObjectKind[1] { ObjectKind.Dictionary }) as PdfDictionary;
            if (value == null) {
                return null;
            }

            return (PdfDictionary)DictionaryAccess.GetIndirectValue(value, PdfName.Ad, true, new ObjectKind[1] { ObjectKind.Dictionary });
        }

        /// <summary>
        /// Creates q if needed and stores the copy under Ad.
        /// </summary>
        internal void Quaternary(PdfDictionary action) {
            PdfDictionary value = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.q, true, new ObjectKind[1] { ObjectKind.Dictionary }) as PdfDictionary;
            if (value == null) {
                value = PdfDictionary.kbu();
                NodeExtensions.ToKa(this.owner)[PdfName.q] = value.CopyWithFlag(true);
            }
            value[PdfName.Ad] = action.CopyWithFlag(true);
        }

        internal void RemoveQuaternary() {
            PdfDictionary value = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.q, true, new ObjectKind[1] { ObjectKind.Dictionary }) as PdfDictionary;
            if (value != null) {
                value.Remove(PdfName.Ad);
                if (value.Count == 0) {
                    NodeExtensions.ToKa(this.owner).Remove(PdfName.q);
                }
            }
        }

        /// <summary>
        /// Reads the Hh slot inside q; null when q is missing.
        /// </summary>
        internal PdfDictionary Quinary() {
            PdfDictionary value = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.q, true, new ObjectKind[1] { ObjectKind.Dictionary }) as PdfDictionary;
            if (value == null) {
                return null;
            }

            return (PdfDictionary)DictionaryAccess.GetIndirectValue(value, PdfName.Hh, true, new ObjectKind[1] { ObjectKind.Dictionary });
        }

        /// <summary>
        /// Creates q if needed and stores the copy under Hh.
        /// </summary>
        internal void Quinary(PdfDictionary action) {
            PdfDictionary value = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.q, true, new ObjectKind[1] { ObjectKind.Dictionary }) as PdfDictionary;
            if (value == null) {
                value = PdfDictionary.kbu();
                NodeExtensions.ToKa(this.owner)[PdfName.q] = value.CopyWithFlag(true);
            }
            value[PdfName.Hh] = action.CopyWithFlag(true);
        }

        internal void RemoveQuinary() {
            PdfDictionary value = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.q, true, new ObjectKind[1] { ObjectKind.Dictionary }) as PdfDictionary;
            if (value != null) {
                value.Remove(PdfName.Hh);
                if (value.Count == 0) {
                    NodeExtensions.ToKa(this.owner).Remove(PdfName.q);
                }
            }
        }

        /// <summary>
        /// Reads the LT slot inside q, the last of the five slots kept in q besides vU.
        /// </summary>
        internal PdfDictionary Senary() {
            PdfDictionary value = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.q, true, new ObjectKind[1] { ObjectKind.Dictionary }) as PdfDictionary;
            if (value == null) {
                return null;
            }

            return (PdfDictionary)DictionaryAccess.GetIndirectValue(value, PdfName.LT, true, new ObjectKind[1] { ObjectKind.Dictionary });
        }

        /// <summary>
        /// Creates q if needed and stores the copy under LT.
        /// </summary>
        internal void Senary(PdfDictionary action) {
            PdfDictionary value = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.q, true, new ObjectKind[1] { ObjectKind.Dictionary }) as PdfDictionary;
            if (value == null) {
                value = PdfDictionary.kbu();
                NodeExtensions.ToKa(this.owner)[PdfName.q] = value.CopyWithFlag(true);
            }
            value[PdfName.LT] = action.CopyWithFlag(true);
        }

        /// <summary>
        /// Removes LT, then removes q only if that left it with no entries.
        /// </summary>
        internal void RemoveSenary() {
            PdfDictionary value = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.q, true, new ObjectKind[1] { ObjectKind.Dictionary }) as PdfDictionary;
            if (value != null) {
                value.Remove(PdfName.LT);
                if (value.Count == 0) {
                    NodeExtensions.ToKa(this.owner).Remove(PdfName.q);
                }
            }
        }
    }
}

internal sealed partial class CallExpression : Expression, System.Runtime.Serialization.ISerializable {
    /// <summary>
    /// Besides the message, offending value and expected kinds held by the base, this keeps the
    /// array that was searched and the index that was looked up. It is private, so instances come
    /// only from the factory methods below.
    /// </summary>
    private CallExpression(string message, PdfObject value, System.Collections.Generic.IEnumerable<ObjectKind> expected, PdfArray array, int index)
        : base(message, value, expected) {
        this.operands = array;
        this.position = index;
    }

    public PdfArray Operands() {
        return this.operands;
    }

    public int Position() {
        return this.position;
    }

    /// <summary>
    /// The factories differ only in which resource message they pass. Each one records the same
    /// array, index, value and expected kinds.
    /// </summary>
    internal static CallExpression Create(PdfArray array, int index, PdfObject value, ObjectKind[] expected) {
        return new CallExpression(ResourceStringDecoder.GetString(508140593), value, expected, array, index);
    }

    internal static CallExpression CreateUnnamed(PdfArray array, int index, PdfObject value, ObjectKind[] expected) {
        return new CallExpression(ResourceStringDecoder.GetString(508140567), value, expected, array, index);
    }

    internal static CallExpression CreateIndexed(PdfArray array, int index, PdfObject value, ObjectKind[] expected) {
        return new CallExpression(ResourceStringDecoder.GetString(508140746), value, expected, array, index);
    }

    /// <summary>
    /// This factory takes no value parameter and passes PdfObject.Z() to the base in its place.
    /// </summary>
    internal static CallExpression CreateEmpty(PdfArray array, int index, ObjectKind[] expected) {
        return new CallExpression(ResourceStringDecoder.GetString(508140721), PdfObject.Z(), expected, array, index);
    }

    internal static CallExpression CreateFixed(PdfArray array, int index, PdfObject value, ObjectKind[] expected) {
        return new CallExpression(ResourceStringDecoder.GetString(508140686), value, expected, array, index);
    }
}

/// <summary>
/// A simple font that is either wrapped around an existing font dictionary or built from a
/// CacheEntry source. Construction always runs the overridden GetBaseFontName below.
/// </summary>
internal sealed class StyleRule : FontSpecial {
    private StyleRule(PdfDictionary dictionary, CacheEntry source)
        : base(dictionary, source) {
        // This virtual call runs the override below, so the base font name, the width adjustments
        // and the loaded widths are all in place once the constructor returns.
        GetBaseFontName();
    }

    /// <summary>
    /// Walks the differences array: a number sets the current code, and each name after it applies
    /// to that code and then moves it up by one. For example, [32 /a /b] touches codes 32 and 33.
    /// </summary>
    private protected override void zVFgZ(PdfArray differences) {
        int code = 0;
        for (int i = 0; i < differences.Count; i++) {
            // Each element is requested as either a Number or a Name, the only two forms the
            // branches below handle.
            PdfObject item = ArrayAccess.C(differences, i, new ObjectKind[2] { ObjectKind.Number, ObjectKind.Name });
            if (item is PdfNumber number) {
                code = number.Z();
            } else if (0 != CharacterNameTable.GetCodeByName(((PdfName)item).GetText())) {
                // Only codes that already have a glyphTable entry are updated; no new entries are
                // ever added here.
                if (glyphTable.TryGetValue(code, out var value)) {
                    // Keeps Item1, Item3 and Item4 of the existing entry and replaces only the
                    // second item with the single character the name maps to.
                    glyphTable[code] = ((value.Item1, new char[1] { (char)CharacterNameTable.GetCodeByName(((PdfName)item).GetText()) }, value.Item3, value.Item4));
                }
                code++;
            } else {
                // An unknown name still uses up a code, so the names after it stay aligned with
                // their positions.
                code++;
            }
        }
    }

    /// <summary>
    /// Runs the base step, then ApplyWidthAdjustments, then LoadWidths. Because the constructor
    /// calls this method, every StyleRule goes through all three once when it is created.
    /// </summary>
    internal override void GetBaseFontName() {
        base.GetBaseFontName();
        ApplyWidthAdjustments();
        LoadWidths();
    }

    /// <summary>
    /// Joins the characters into one string and encodes it with the hasher from ColorFactory.y() as
    /// a hexadecimal PdfString.
    /// </summary>
    internal override PdfString RVFgZ(params char[] characters) {
        return PdfString.FromTextWithEncoding(new string(characters), (IHasher)ColorFactory.y(), PdfEncoding.Hexadecimal);
    }

    /// <summary>
    /// The delegate, which builds a StyleRule with a null source, is handed to
    /// NodeExtensions.GetOrCreate, so whether a new instance is made is decided by that call.
    /// </summary>
    public static StyleRule FromDictionary(PdfDictionary dictionary) {
        return NodeExtensions.GetOrCreate(dictionary, delegate {
            return new StyleRule(dictionary, null);
        });
    }

    /// <summary>
    /// Builds a fresh font dictionary from fixed entries plus values taken from the source: a name
    /// from the source font's fVFgy, zero for GT and y0, an empty dd array, and BT from the
    /// source's writer.
    /// </summary>
    public static StyleRule FromSource(CacheEntry source) {
        PdfDictionary dictionary = PdfDictionary.kbu();
        // ResolveData is called on the new dictionary before any entry is set.
        dictionary.ResolveData();
        dictionary[PdfName.IU] = PdfName.aT;
        dictionary[PdfName.bw] = PdfName.tU;
        dictionary[PdfName.yh] = PdfName.Z(source.SourceFont().fVFgy());
        dictionary[PdfName.GT] = PdfNumber.Z(0);
        dictionary[PdfName.y0] = PdfNumber.Z(0);
        dictionary[PdfName.dd] = PdfArray.Z().CopyWithFlag(true);
        dictionary[PdfName.BT] = NodeExtensions.ToKa((ObjectBase)source.GetWriter()).CopyWithFlag(true);
        dictionary[PdfName.QB] = PdfName.vd;
        return new StyleRule(dictionary, source);
    }
}

internal sealed partial class ShapeElement5 : Element3 {
    /// <summary>
    /// Always reports the Link subtype, whatever the dictionary contains.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override AnnotationSubtype Reset() {
        return AnnotationSubtype.Link;
    }

    public LayoutSizes GetLayer() {
        return (LayoutSizes)this.Layer;
    }

    /// <summary>
    /// Reads ng as an array and wraps it in a PageDestination; a missing value or one of another
    /// type gives null.
    /// </summary>
    public PageDestination GetTransform() {
        PdfArray value = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.ng, true, System.Array.Empty<ObjectKind>()) as PdfArray;
        if (value == null) {
            return null;
        }

        return PageDestination.Wrap(value);
    }

    /// <summary>
    /// Passing null removes ng, so GetTransform returns null afterwards.
    /// </summary>
    public void SetTransform(PageDestination destination) {
        if (destination == null) {
            NodeExtensions.ToKa(this).Remove(PdfName.ng);
        } else {
            // Stores the destination's source through CopyWithFlag(false), whereas the action
            // setters in this document pass true.
            NodeExtensions.ToKa(this)[PdfName.ng] = ((ObjectBase)destination).Source().CopyWithFlag(false);
        }
    }

    /// <summary>
    /// Reads the same ng entry as GetTransform, accepting a string or a name; an array value, or
    /// any other type, gives null.
    /// </summary>
    public string GetLabel() {
        PdfObject item = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.ng, true, System.Array.Empty<ObjectKind>());
        if (item is PdfString value) {
            return value.ToString();
        }

        if (item is PdfName value2) {
            return value2.GetText();
        }

        return null;
    }

    /// <summary>
    /// Null and empty labels both remove ng. Because ng is shared, setting a label replaces a
    /// stored destination array, and SetTransform replaces a label.
    /// </summary>
    public void SetLabel(string label) {
        if (string.IsNullOrEmpty(label)) {
            NodeExtensions.ToKa(this).Remove(PdfName.ng);
        } else {
            NodeExtensions.ToKa(this)[PdfName.ng] = PdfString.FromText(label);
        }
    }

    public Node Segments() {
        return this.segments;
    }

    /// <summary>
    /// A missing Wn entry and the name Mx both read as MiterJoin. G2, UL and fL map to the other
    /// three values, and any other name gives Undefined.
    /// </summary>
    public FillRule2 GetFillRule() {
        // This is a hard cast, so it relies on the lookup returning a name or null for Wn.
        PdfName name = (PdfName)DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.Wn, true, new ObjectKind[1] { ObjectKind.Name });
        if (name == null) {
            return FillRule2.MiterJoin;
        }

        if (PdfName.Mx.Equals(name)) {
            return FillRule2.MiterJoin;
        }

        if (PdfName.G2.Equals(name)) {
            return FillRule2.RoundJoin;
        }

        if (PdfName.UL.Equals(name)) {
            return FillRule2.BevelJoin;
        }

        if (PdfName.fL.Equals(name)) {
            return FillRule2.MiterClipJoin;
        }

        return FillRule2.Undefined;
    }

    /// <summary>
    /// Undefined is refused with a NotSupported error. MiterJoin is stored by removing Wn, which
    /// GetFillRule reads back as MiterJoin, so every accepted value round-trips.
    /// </summary>
    public void SetFillRule(FillRule2 rule) {
        if (rule == FillRule2.Undefined) {
            throw ExceptionFactory.NotSupportedFormatted(new object[] { ResourceStringDecoder.GetString(508297139), ResourceStringDecoder.GetString(508155591) });
        }

        switch (rule) {
        case FillRule2.MiterJoin:
            NodeExtensions.ToKa(this).Remove(PdfName.Wn);
            break;
        case FillRule2.RoundJoin:
            NodeExtensions.ToKa(this)[PdfName.Wn] = PdfName.G2;
            break;
        case FillRule2.BevelJoin:
            NodeExtensions.ToKa(this)[PdfName.Wn] = PdfName.UL;
            break;
        // Every value not matched above, in practice MiterClipJoin, is written as fL.
        default:
            NodeExtensions.ToKa(this)[PdfName.Wn] = PdfName.fL;
            break;
        }
    }

    public ListBase3<QuadBounds> GetPoints2() {
        return this.points;
    }

    /// <summary>
    /// Builds a default destination, sets its target and its fit type with values, stores it in ng
    /// through SetTransform (replacing any label), and returns the destination it stored.
    /// </summary>
    public PageDestination Configure(DestinationObject target, FitType fit, System.Nullable<double>[] values) {
        PageDestination destination = PageDestination.CreateDefault();
        destination.SetDestinationObject(target);
        destination.SetFitTypeAndValues(fit, values);
        this.SetTransform(destination);
        return destination;
    }

    /// <summary>
    /// The base copy runs first. Then the action or the segments, the string label, the Wn mode,
    /// the SL dictionary and the dR quad points are copied from source, each only when the source
    /// has that entry.
    /// </summary>
    private protected override void CopyFrom(Element3 source) {
        base.CopyFrom(source);
        // The copy path is chosen by comparing the writable documents of the two annotations.
        Document2 document = NodeExtensions.ToKa(this).EnsureWritable();
        // When both share a document, only the x action is copied; the segments are left as they
        // are.
        if (document == NodeExtensions.ToKa(source).EnsureWritable()) {
            PdfDictionary action = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(source), PdfName.x, true, new ObjectKind[1] { ObjectKind.Dictionary }) as PdfDictionary;
            if (action != null) {
                NodeExtensions.ToKa(this)[PdfName.x] = action.CopyWithFlag(true);
            }
        } else {
            // When the documents differ, segments are rebuilt entry by entry. Name entries with an
            // empty name are replaced by a resource string, Real and Text entries are appended
            // through jai and jaj, and other kinds are skipped.
            foreach (FieldProvider item in ((ShapeElement5)source).Segments()) {
                switch (item.ObjectKind()) {
                case ElementKind3.Name:
                    ObjectEntry entry = (ObjectEntry)item;
                    if (string.IsNullOrEmpty(entry.ReadName())) {
                        Segments().Z(ResourceStringDecoder.GetString(508155614));
                    } else {
                        Segments().Z(entry.ReadName());
                    }

                    break;
                case ElementKind3.Real:
                    Segments().jai(((Tq)item).Z());
                    break;
                case ElementKind3.Text:
                    Segments().jaj(((TextEntry)item).ReadText());
                    break;
                }
            }
        }

        // Only a string value under ng is copied here; a name label or a destination array in the
        // source is not.
        PdfString label = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(source), PdfName.ng, true, System.Array.Empty<ObjectKind>()) as PdfString;
        if (label != null) {
            NodeExtensions.ToKa(this)[PdfName.ng] = label;
        }

        PdfName mode = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(source), PdfName.Wn, true, new ObjectKind[1] { ObjectKind.Name }) as PdfName;
        if (mode != null) {
            NodeExtensions.ToKa(this)[PdfName.Wn] = mode;
        }

        PdfDictionary style = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(source), PdfName.SL, true, new ObjectKind[1] { ObjectKind.Dictionary }) as PdfDictionary;
        if (style != null) {
            // SL and dR are passed through ApplyScope for the target document before being stored,
            // unlike the label and mode, which are assigned directly.
            NodeExtensions.ToKa(this)[PdfName.SL] = ScopeExtensions.ApplyScope((ChangeTracker)style, document).CopyWithFlag(false);
        }

        PdfArray quadPoints = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(source), PdfName.dR, true, new ObjectKind[1] { ObjectKind.Array }) as PdfArray;
        if (quadPoints != null) {
            NodeExtensions.ToKa(this)[PdfName.dR] = ScopeExtensions.ApplyScope((ChangeTracker)quadPoints, document).CopyWithFlag(false);
        }
    }

    /// <summary>
    /// Layer.u() is called first. Then a default annotation is made and attached to the target
    /// document through Accept. CopyFrom runs afterwards; it reads the new annotation's document
    /// through EnsureWritable to pick its copy path, and its values overwrite the defaults.
    /// </summary>
    internal override Element3 CreateChild(Document2 document) {
        Layer.u();
        ShapeElement5 annotation = CreateDefault();
        NodeExtensions.ToKa(annotation).GetData().Accept(document);
        annotation.CopyFrom(this);
        return annotation;
    }

    internal static ShapeElement5 CreateFrom(PdfDictionary dictionary) {
        return NodeExtensions.GetOrCreate(dictionary, delegate {
            return new ShapeElement5(dictionary);
        });
    }

    /// <summary>
    /// Starts from a new dictionary with IU set to qA and bw set to X0. It then applies defaults:
    /// the RoundJoin fill rule (stored as G2), anchor ColorDefaults.b, a solid border style, border
    /// xV.Z and a zero border width.
    /// </summary>
    internal static ShapeElement5 CreateDefault() {
        PdfDictionary dictionary = PdfDictionary.kbu();
        dictionary.ResolveData();
        dictionary[PdfName.IU] = PdfName.qA;
        dictionary[PdfName.bw] = PdfName.X0;
        ShapeElement5 annotation = CreateFrom(dictionary);
        annotation.SetFillRule(FillRule2.RoundJoin);
        annotation.GetLayer().SetAnchor(new ColorEntry?(ColorDefaults.b));
        annotation.GetLayer().SetBorderStyle(Behavior.Solid);
        annotation.GetLayer().SetBorder(xV.Z);
        annotation.GetLayer().SetBorderWidth(0.0);
        return annotation;
    }

    private sealed partial class PointList : ListBase3<QuadBounds> {
        /// <summary>
        /// Each quadrilateral takes eight numbers, so trailing numbers that do not fill a group are
        /// ignored. For example, 17 numbers count as 2 items, and a missing array counts as 0.
        /// </summary>
        private protected override int GetCount() {
            PdfArray value = ((ObjectBase)this).Source() as PdfArray;
            if (value == null) {
                return 0;
            }

            return value.Count / 8;
        }

        /// <summary>
        /// Yields one QuadBounds per complete group of eight numbers, read in the order x1 y1 x2 y2
        /// x3 y3 x4 y4.
        /// </summary>
        private protected override System.Collections.Generic.IEnumerable<QuadBounds> AqFgt() {
            PdfArray array = ((ObjectBase)this).Source() as PdfArray;
            if (array == null) {
                yield break;
            }

            int expectedVersion = this.enm;
            int expectedCount = array.Count;
            // Rounds down to whole groups; with 17 numbers the limit is 16, so i takes only the
            // values 0 and 8.
            int limit = expectedCount / 8 * 8;
            for (int i = 0; i < limit; i += 8) {
                // The version and array length are checked before each item, so a change made
                // during enumeration throws InvalidOperation instead of returning mixed data.
                if (expectedVersion != this.enm || expectedCount != array.Count) {
                    throw ExceptionFactory.InvalidOperation();
                }

                double x1 = ArrayAccess.Z<LiteralParser>(array, i, LiteralParser.bii).Z();
                double y1 = ArrayAccess.Z<LiteralParser>(array, i + 1, LiteralParser.bii).Z();
                double x2 = ArrayAccess.Z<LiteralParser>(array, i + 2, LiteralParser.bii).Z();
                double y2 = ArrayAccess.Z<LiteralParser>(array, i + 3, LiteralParser.bii).Z();
                double x3 = ArrayAccess.Z<LiteralParser>(array, i + 4, LiteralParser.bii).Z();
                double y3 = ArrayAccess.Z<LiteralParser>(array, i + 5, LiteralParser.bii).Z();
                double x4 = ArrayAccess.Z<LiteralParser>(array, i + 6, LiteralParser.bii).Z();
                double y4 = ArrayAccess.Z<LiteralParser>(array, i + 7, LiteralParser.bii).Z();
                yield return new QuadBounds(new Mode(x1, y1), new Mode(x2, y2), new Mode(x3, y3), new Mode(x4, y4));
            }
        }

        /// <summary>
        /// With no array yet, only index 0 is accepted, and the array comes from GetFallback; any
        /// other index throws ArgumentOutOfRangeException.
        /// </summary>
        private protected override void AqFgb(int index, QuadBounds item) {
            PdfArray array = ((ObjectBase)this).Source() as PdfArray;
            if (array == null) {
                if (index != 0) {
                    throw new System.ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508155633));
                }

                array = (PdfArray)GetFallback();
            }

            // The item index is scaled to a number position. For example, inserting at item 2
            // writes positions 16 to 23 and shifts the later groups right by eight.
            index *= 8;
            // Each corner is written as Z then u, the same order in which the enumerator reads the
            // two numbers back into a Mode.
            array.Insert(index, LiteralParser.hml(item.FirstCorner().Z()));
            array.Insert(index + 1, LiteralParser.hml(item.FirstCorner().u()));
            array.Insert(index + 2, LiteralParser.hml(item.SecondCorner().Z()));
            array.Insert(index + 3, LiteralParser.hml(item.SecondCorner().u()));
            array.Insert(index + 4, LiteralParser.hml(item.ThirdCorner().Z()));
            array.Insert(index + 5, LiteralParser.hml(item.ThirdCorner().u()));
            array.Insert(index + 6, LiteralParser.hml(item.FourthCorner().Z()));
            array.Insert(index + 7, LiteralParser.hml(item.FourthCorner().u()));
        }

        private protected override void RemoveAtIndex(int index) {
            // The bounds are checked against Count in whole items, not in numbers.
            if (index < 0 || index >= Count) {
                throw new System.ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508155644));
            }

            index *= 8;
            PdfArray array = (PdfArray)((ObjectBase)this).Source();
            int remaining = 8;
            // The removal always happens at the same position because each RemoveAt shifts the
            // rest left; eight removals drop exactly one group.
            while (remaining-- > 0) {
                array.RemoveAt(index);
            }

            // Once the last group is gone, dR is removed from this.Z's dictionary instead of being
            // kept as an empty array.
            if (array.Count == 0) {
                NodeExtensions.ToKa(this.Z).Remove(PdfName.dR);
            }
        }

        /// <summary>
        /// Clearing removes the whole dR entry rather than emptying the array.
        /// </summary>
        private protected override void cqFgZ() {
            NodeExtensions.ToKa(this.Z).Remove(PdfName.dR);
        }

        private sealed partial class ArrayAccessor {
            public ArrayAccessor() {
            }

            /// <summary>
            /// Reads dR with a hard cast, so a missing entry comes back as null rather than an
            /// empty array.
            /// </summary>
            internal ObjectOwner GetArray() {
                return (PdfArray)DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.dR, true, new ObjectKind[1] { ObjectKind.Array });
            }

            /// <summary>
            /// Stores a new empty array under dR, replacing any previous value, and returns that
            /// same array.
            /// </summary>
            internal ObjectOwner CreateArray() {
                PdfArray array = PdfArray.Z();
                NodeExtensions.ToKa(this.owner)[PdfName.dR] = array;
                return array;
            }
        }
    }

    private sealed partial class DictionaryAccessor {
        public DictionaryAccessor() {
        }

        /// <summary>
        /// Unlike KeyAccessors.Primary, this reads x only and has no fallback to q.
        /// </summary>
        internal PdfDictionary GetValue() {
            return (PdfDictionary)DictionaryAccess.GetIndirectValue(this.dictionary, PdfName.x, true, new ObjectKind[1] { ObjectKind.Dictionary });
        }

        internal void SetValue(PdfDictionary action) {
            this.dictionary[PdfName.x] = action.CopyWithFlag(true);
        }

        /// <summary>
        /// Removes only x; it does not touch any q entry.
        /// </summary>
        internal void RemoveValue() {
            this.dictionary.Remove(PdfName.x);
        }
    }
}
