using System;
using System.Collections.Generic;
using System.Runtime;
using System.Linq;

internal sealed class ItemGroup2 : ShapeElement4
{
    /// <summary>
    /// Both accessors work on one bit of the field flags through HasFlag and SetFlag.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override LayerKind2 GetLayerKind() => LayerKind2.Optional;
    public bool IsFlagged()
    => HasFlag(2097152);

    public void SetFlagged(bool value)
    => SetFlag(value, 2097152);

    /// <summary>
    /// Private, so wrappers come only from Create, which keeps one wrapper per dictionary.
    /// </summary>
    private ItemGroup2(PdfDictionary dictionary)
    : base(dictionary)
    {
        indexView = new IndexCollection(this);
        itemView = new ItemCollection(this);
    }

    /// <summary>
    /// The views hold only a reference back to this field, so they carry no selection state of
    /// their own.
    /// </summary>
    private readonly IndexCollection indexView;
    private readonly ItemCollection itemView;

    public ICollection<int> GetIndexes() => indexView;

    public ICollection<HeaderField> GetItems() => itemView;

    /// <summary>
    /// Returns 0 when TI is absent or not a number, so drawing then starts at the first option.
    /// </summary>
    public int GetSelectedIndex()
    {
        if (DictionaryAccess.GetIndirectValue(Dictionary, PdfName.TI, true, new[] { ObjectKind.Number }) is PdfNumber value)
            return value.ToInt32();
        return 0;
    }

    public void SetSelectedIndex(int value)
    {
        // With an empty option list every value throws.
        if (value < 0 || value >= GetOptions().Count)
            throw new ArgumentOutOfRangeException("value");

        Dictionary[PdfName.TI] = PdfNumber.FromInt32(value);
    }

    /// <summary>
    /// The stored value may be a single name, an array of names, or something else; the views
    /// handle each case differently.
    /// </summary>
    public object GetRawValue() => ReadSecondaryValue();

    public void SetRawValue(object value) => WriteSecondaryValue(value);

    /// <summary>
    /// The clone starts as a fresh default widget, with its own dictionary and a new random T, and
    /// is bound to the target document before this field's content is copied over it.
    /// </summary>
    internal override Element3 CreateClone(Document2 document)
    {
        Layer.Detach();
        ItemGroup2 clone = CreateDefault();
        ((ChangeTracker)NodeExtensions.ToKa(clone)).GetData().Accept(document);
        clone.CopyFrom(this);
        return clone;
    }

    internal override void Render()
    {
        // The appearance is sized to the width and height of the field's points, and its content
        // is cleared so that nothing from an earlier render survives.
        var appearance = new ShapeAnnotation(((ChangeTracker)GetTracker()).GetDocument(), new Dimensions(GetPoints().Width(), GetPoints().Height()));
        LayerElement content = appearance.GetContent();
        content.Clear();
        var layer = GetLayer();
        QuadBounds bounds = QuadBounds.FromRect(appearance.GetContext());
        // The background is filled before the border is drawn, so the border is painted over it.
        DrawingExtensions.FillRectangle((LayoutNode2)content, bounds, layer.GetOwner());
        double borderWidth = layer.GetBorderWidth();
        DrawingExtensions.DrawBracket((LayoutNode2)content, bounds, layer.GetBorderStyle(), layer.GetBorder(), layer.Detach(), borderWidth, false, layer.GetOwner());
        // With no options, only the background and border are drawn.
        if (GetOptions().Count > 0)
        {
            // InsetRect gives the area inside the border, plus a padding that is used as the left
            // offset of the text.
            QuadBounds inner = layer.InsetRect(bounds, out double padding);
            // Skips the text when the border leaves no area to draw in.
            if (inner.Width() > 0d && inner.Height() > 0d)
            {
                // Options go into a group clipped to the inner rectangle, so long names and a last
                // row that only partly fits do not spill over the border.
                LayoutNode2 group = content.GetChildren().AddGroup((Element2)null);
                ClipRegion clip = group.GetChildren().AddClip((Element2)null);
                clip.GetGeometry().GetFigure().SetClosed(true);
                clip.AddRectangle(inner.MinX(), inner.MinY(), inner.Width(), inner.Height());
                // Takes one snapshot of the selection and the options, because every call on a
                // view re-reads the dictionary.
                int[] selected = GetIndexes().ToArray();
                HeaderField[] options = GetOptions().ToArray();
                using (var shaper = new TextShaper())
                {
                    shaper.SetEngineKind(DefaultTextStyle.Default);
                    shaper.SetFontSpec(layer.GetFont());
                    shaper.SetLineBreaker(layer.GetTextColor());
                    double top = inner.MaxY();
                    ColorEntry highlight = ColorEntry.FromRgb(0.600006, 0.756866, 0.854904);
                    // Starts at the top visible row. For example, with TI 2 and five options, rows
                    // 2, 3 and 4 are drawn until the space runs out.
                    for (int index = GetSelectedIndex(); index < options.Length; index++)
                    {
                        // The loop stops only once a previous row has reached the bottom edge, so
                        // a row that partly fits is still drawn and then clipped.
                        if (top <= inner.MinY())
                            break;

                        shaper.AppendText(options[index].GetName());
                        TextLine line = shaper.GetShapedGlyph(0, 0d);
                        // After the subtraction, the row fills the band from top to top plus
                        // Limit, and the highlight covers that band across the full inner width.
                        top -= line.Limit();
                        if (selected.Contains(index))
                            DrawingExtensions.FillRectangle(group, QuadBounds.FromCoordinates(inner.MinX(), top, inner.Width(), line.Limit()), highlight);
                        group.RenderLine(line, new Mode(inner.MinX() + padding, top));
                        // The shaper is emptied so that the next option is shaped on its own line.
                        shaper.ClearGlyphs();
                    }
                }
            }
        }
        // The new appearance replaces the normal entries and becomes the default entry.
        content.Commit(false);
        ((AppearanceSet)layer).SetEntries(Owner.Normal, null);
        ((AppearanceSet)layer).SetDefaultEntry(appearance);
    }

    /// <summary>
    /// Returns the wrapper already tied to this dictionary, or makes a new one.
    /// </summary>
    internal static ItemGroup2 Create(PdfDictionary dictionary)
    => NodeExtensions.GetOrCreate<ItemGroup2>(dictionary, () => new ItemGroup2(dictionary));

    internal static ItemGroup2 CreateDefault()
    {
        PdfDictionary dictionary = PdfDictionary.CreateNew();
        dictionary.ResolveData();
        dictionary[PdfName.Type] = PdfName.Annot;
        dictionary[PdfName.Subtype] = PdfName.Widget;
        // A random GUID gives each new field a distinct T.
        dictionary[PdfName.T] = PdfString.FromText(Guid.NewGuid().ToString());
        dictionary[PdfName.MK] = PdfDictionary.CreateNew();
        return Create(dictionary);
    }

    class IndexCollection : ICollection<int>
    {
        public IndexCollection(ItemGroup2 owner)
        { this.owner = owner; }

        private int FindIndex(string name)
        => NodeExtensions.FindFirstIndex(owner.GetOptions(), i => string.Equals(i.GetName(), name));

        /// <summary>
        /// Counting walks the full enumeration on every call.
        /// </summary>
        public Int32 Count
        => Enumerate().Count();

        public void Add(int x)
        {
            int Length = owner.GetOptions().Count;

            if (x < 0 || x >= Length)
                throw new ArgumentOutOfRangeException("x");

            owner.WriteSecondaryValue(Enumerate().Where(i => i >= 0 && i < Length).Concat(new[] { x }).Distinct().Select(i => owner.GetOptions()[i].GetName()).ToArray());
        }

        /// <summary>
        /// Writing null drops the stored selection value.
        /// </summary>
        public void Clear()
        => owner.WriteSecondaryValue(null);

        public bool Contains(int x)
        => Enumerate().Any(i => i == x);

        public void CopyTo(int[] array, int arrayIndex)
        {
            if (array == null)
                throw new ArgumentNullException("array");

            // Positions are written in enumeration order, starting at arrayIndex.
            foreach (var index in Enumerate())
                array[arrayIndex++] = index;
        }

        private IEnumerable<int> Enumerate()
        {
            object value = owner.ReadSecondaryValue();
            if (value is string[] encodings)
            {
                // A name that matches no option maps to -1 and is dropped. The positions come back
                // sorted, and a name listed twice yields its position twice.
                IEnumerable<int> j = encodings.Select(FindIndex).Where(index => index > -1);
                j = j.OrderBy(i => i);

                foreach (var elem in j)
                    yield return elem;
            }
            else if (value is string name)
            {
                // A single name yields at most one position: the first option with that name.
                int index = NodeExtensions.FindFirstIndex(owner.GetOptions(), i => string.Equals(i.GetName(), name));
                if (index > -1)
                    yield return index;
            }
            else
            {
                var repr = DictionaryAccess.EnumerateChain(NodeExtensions.ToKa(owner), true)
                    .Select(d => DictionaryAccess.GetIndirectValue(d, PdfName.I, true, new[] { ObjectKind.Array }))
                    .OfType<PdfArray>()
                    .FirstOrDefault();
                if (repr != null)
                {
                    var count = owner.GetOptions().Count;
                    var j = repr.OfType<PdfNumber>().Select(v => v.ToInt32()).Where(i => i >= 0 && i < count);

                    foreach (var elem in j)
                        yield return elem;
                }
            }
        }

        public IEnumerator<int> GetEnumerator() => Enumerate().GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => Enumerate().GetEnumerator();

        Boolean ICollection<int>.IsReadOnly => false;

        /// <summary>
        /// Returns false without writing anything when x is not selected. Otherwise it writes the
        /// remaining positions back as names.
        /// </summary>
        public Boolean Remove(int x)
        {
            if (Contains(x))
            {
                int Length = owner.GetOptions().Count;
                owner.WriteSecondaryValue(Enumerate().Where(i => i >= 0 && i < Length && i != x).Distinct().Select(i => owner.GetOptions()[i].GetName()).ToArray());
                return true;
            }
            return false;
        }
        private ItemGroup2 owner;
    }

    /// <summary>
    /// Applies the same three reading rules as the index view, but maps each position to its option
    /// object.
    /// </summary>
    class ItemCollection : ICollection<HeaderField>
    {
        public ItemCollection(ItemGroup2 owner)
        { this.owner = owner; }

        public int Count
        => Enumerate().Count();

        /// <summary>
        /// Finds the option's position and hands off to the index view's Add, so range checks and
        /// name writing are shared. An option not in the list throws.
        /// </summary>
        public void Add(HeaderField ocg)
        {
            int index = owner.GetOptions().IndexOf(ocg);
            if (index == -1)
                throw new ArgumentException("ocg");

            owner.GetIndexes().Add(index);
        }

        public void Clear()
        => owner.WriteSecondaryValue(null);

        /// <summary>
        /// Matches by Equals on the option objects.
        /// </summary>
        public bool Contains(HeaderField ocg)
        => Enumerate().Any(x => x.Equals(ocg));

        public void CopyTo(HeaderField[] array, int arrayIndex)
        {
            foreach (var ocg in Enumerate())
                array[arrayIndex++] = ocg;
        }

        private IEnumerable<HeaderField> Enumerate()
        {
            object value = owner.ReadSecondaryValue();
            if (value is string[] encodings)
            {
                foreach (var elem in encodings.Select(FindIndex).Where(x => x > -1).OrderBy(x => x).Select(GetItem))
                    yield return elem;
            }
            else if (value is string name)
            {
                int index = NodeExtensions.FindFirstIndex(owner.GetOptions(), ocg => string.Equals(ocg.GetName(), name));
                if (index > -1)
                    yield return owner.GetOptions()[index];
            }
            else
            {
                var repr = DictionaryAccess.EnumerateChain(NodeExtensions.ToKa(owner), true)
                    .Select(d => DictionaryAccess.GetIndirectValue(d, PdfName.I, true, new[] { ObjectKind.Array }))
                    .OfType<PdfArray>()
                    .FirstOrDefault();
                if (repr != null)
                {
                    var count = owner.GetOptions().Count;
                    var j = repr.OfType<PdfNumber>().Select(v => v.ToInt32()).Where(x => x >= 0 && x < count).Select(x => this[x]);

                    foreach (var elem in j)
                        yield return elem;
                }
            }
        }

        public IEnumerator<HeaderField> GetEnumerator() => Enumerate().GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => Enumerate().GetEnumerator();

        Boolean ICollection<HeaderField>.IsReadOnly => false;

        public Boolean Remove(HeaderField value)
        {
            // Matches the first option with the same key, not the same reference, then removes
            // that position through the index view.
            int index = NodeExtensions.FindFirstIndex(owner.GetOptions(), ocg => string.Equals(ocg.GetKey(), value.GetKey()));
            return (index >= 0) && owner.GetIndexes().Remove(index);
        }

        private HeaderField GetItem(int index)
        => owner.GetOptions()[index];

        private HeaderField this[int index] => owner.GetOptions()[index];

        private int FindIndex(string name)
        => NodeExtensions.FindFirstIndex(owner.GetOptions(), ocg => string.Equals(ocg.GetName(), name));

        private ItemGroup2 owner;
    }
}
