/*
 * Several PDF helpers built over dictionary entries. ItemCollection presents the vT entry, either
 * a single name or an array of names, as a mutable list, and keeps the parallel Ng (or eB)
 * parameter entry aligned as items are inserted and removed. ExponentialFunction computes start +
 * x^N · (end − start) for each output from its Fh, Vh and G2 entries. PredictorFilter runs a
 * wrapped pixel transform first and then rewrites each pixel's bits in place, using a shift it
 * looks up per index. RectangleAnnotation fills a new dictionary in a fixed order and appends a
 * filter through ItemCollection.CreateFilter. EnumerateBindings hands its arguments to an
 * enumerator object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

    [ComVisible(false)]
    internal abstract partial class ItemCollection : IList<ObjectItem>, ICollection<ObjectItem>, IEnumerable<ObjectItem>, IEnumerable {
        /// <summary>
        /// Incremented after every successful Clear, InsertCore and array-form RemoveAt, so it
        /// counts changes made to the filter entries.
        /// </summary>
        private int version;
        protected ItemCollection() {
        }
        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
        /// <summary>
        /// Enumerates the whole sequence on every read, so Count costs time linear in the number of
        /// filters.
        /// </summary>
        public int Count {
            get {
                return EnumerateItems().Count();
            }
        }
        bool ICollection<ObjectItem>.IsReadOnly {
            get {
                return false;
            }
        }
        /// <summary>
        /// The getter walks the items and counts index down to zero, so index 2 returns the third
        /// item. A negative index, or one past the end, falls through to
        /// ArgumentOutOfRangeException.
        /// </summary>
        public ObjectItem this[int index] {
            get {
                if (index >= 0) {
                    foreach (var item in this.EnumerateItems()) {
                        if (index-- == 0) {
                            return item;
                        }
                    }
                }
                throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508152171));
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException(ResourceStringDecoder.GetString(508152182));
                }
                // The new item's parameters are read before RemoveAt and are then passed to
                // InsertCore at the same position. The index must name an existing filter, because
                // RemoveAt throws otherwise.
                var parameters = value.Z(false);
                RemoveAt(index);
                this.InsertCore(index, value, parameters);
            }
        }
        public void Add(ObjectItem item) {
            // Inserting at Count appends. It goes through Insert, so the null check and the
            // parameter copy apply.
            Insert(Count, item);
        }
        /// <summary>
        /// Maps each FilterLevel to one ObjectItem subtype and appends the new item at the current
        /// end. Count is read once, before creation, and the same value is used both to build the
        /// item and as the insert position. An unmapped level throws NotSupported.
        /// </summary>
        public ObjectItem CreateFilter(FilterLevel level) {
            ObjectItem filter;
            int count = Count;
            switch (level) {
                case FilterLevel.Group:
                filter = ObjectItem.Z<Ascii85Codec>(this.bxg, count);
                break;
                case FilterLevel.Image:
                filter = ObjectItem.Z<Ascii85Filter>(this.bxg, count);
                break;
                case FilterLevel.Inline:
                filter = ObjectItem.Z<CcittDecodeParameters>(this.bxg, count);
                break;
                case FilterLevel.Marked:
                filter = ObjectItem.Z<Filter>(this.bxg, count);
                break;
                case FilterLevel.OffsetContent:
                filter = ObjectItem.Z<RunLengthFilter>(this.bxg, count);
                break;
                case FilterLevel.Optional:
                filter = ObjectItem.Z<CcittFilter>(this.bxg, count);
                break;
                case FilterLevel.PageComponent:
                filter = ObjectItem.Z<DctFilter>(this.bxg, count);
                break;
                case FilterLevel.PostScript:
                filter = ObjectItem.Z<Jbig2Filter>(this.bxg, count);
                break;
                case FilterLevel.Shading:
                filter = ObjectItem.Z<JpxFilter>(this.bxg, count);
                break;
                case FilterLevel.Tiling:
                filter = ObjectItem.Z<CryptFilter>(this.bxg, count);
                break;
                default:
                throw ExceptionFactory.NotSupportedFormatted(new object[] {
                    ResourceStringDecoder.GetString(508297139), ResourceStringDecoder.GetString(508152129)});
            }
            Insert(count, filter);
            return filter;
        }
        /// <summary>
        /// Reverse of the switch in CreateFilter(FilterLevel): each type resolves to the level that
        /// builds it. The two mappings must stay in step, or the cast on return fails.
        /// </summary>
        public TPdfFilter CreateFilter<TPdfFilter>() where TPdfFilter : ObjectItem {
            if (typeof(TPdfFilter) == typeof(Ascii85Codec)) {
                return (TPdfFilter) (object) this.CreateFilter(FilterLevel.Group);
            }
            if (typeof(TPdfFilter) == typeof(Ascii85Filter)) {
                return (TPdfFilter) (object) this.CreateFilter(FilterLevel.Image);
            }
            if (typeof(TPdfFilter) == typeof(CcittDecodeParameters)) {
                return (TPdfFilter) (object) this.CreateFilter(FilterLevel.Inline);
            }
            if (typeof(TPdfFilter) == typeof(Filter)) {
                return (TPdfFilter) (object) this.CreateFilter(FilterLevel.Marked);
            }
            if (typeof(TPdfFilter) == typeof(RunLengthFilter)) {
                return (TPdfFilter) (object) this.CreateFilter(FilterLevel.OffsetContent);
            }
            if (typeof(TPdfFilter) == typeof(CcittFilter)) {
                return (TPdfFilter) (object) this.CreateFilter(FilterLevel.Optional);
            }
            if (typeof(TPdfFilter) == typeof(DctFilter)) {
                return (TPdfFilter) (object) this.CreateFilter(FilterLevel.PageComponent);
            }
            if (typeof(TPdfFilter) == typeof(Jbig2Filter)) {
                return (TPdfFilter) (object) this.CreateFilter(FilterLevel.PostScript);
            }
            if (typeof(TPdfFilter) == typeof(JpxFilter)) {
                return (TPdfFilter) (object) this.CreateFilter(FilterLevel.Shading);
            }
            if (typeof(TPdfFilter) == typeof(CryptFilter)) {
                return (TPdfFilter) (object) this.CreateFilter(FilterLevel.Tiling);
            }
            throw ExceptionFactory.NotSupportedFormatted(new object[] {
                ResourceStringDecoder.GetString(508297139), ResourceStringDecoder.GetString(508152129)});
        }
        public void Clear() {
            // Removes the filter entry together with both parameter keys, so no orphaned
            // parameters remain.
            this.bxg.Remove(PdfName.vT);
            this.bxg.Remove(PdfName.Ng);
            this.bxg.Remove(PdfName.eB);
            version++;
        }
        public bool Contains(ObjectItem item) {
            return !(IndexOf(item) == -1);
        }
        /// <summary>
        /// Copies in enumeration order starting at arrayIndex. Only a null array is checked up
        /// front.
        /// </summary>
        public void CopyTo(ObjectItem[] array, int arrayIndex) {
            if (array == null) {
                throw new ArgumentNullException(ResourceStringDecoder.GetString(508152149));
            }
            foreach (var item in this.EnumerateItems()) {
                array[arrayIndex++] = item;
            }
        }
        IEnumerable<ObjectItem> EnumerateItems() {
            // Builds an enumerator bound to this collection; every read operation here goes
            // through it.
            var iterator = new ItemEnumerator( - 2);
            iterator.y = this;
            return iterator;
        }
        public IEnumerator<ObjectItem> GetEnumerator() {
            return EnumerateItems().GetEnumerator();
        }
        /// <summary>
        /// Returns the position of the first item for which Equals holds, or -1 when none does.
        /// Contains and Remove rely on that -1.
        /// </summary>
        public int IndexOf(ObjectItem item) {
            var position = 0;
            foreach (var current in this.EnumerateItems()) {
                if (current.Equals(item)) {
                    return position;
                }
                position++;
            }
            return -1;
        }
        /// <summary>
        /// Writes the filter name into vT, keeps the Ng/eB parameter layout aligned, copies the
        /// item's parameters into the slot at index, then bumps version. The position checks happen
        /// before anything is written.
        /// </summary>
        void InsertCore(int index, ObjectItem item, PdfDictionary parameters) {
            if (index < 0) {
                throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508152096));
            }
            IEnumerator<NamedReference2> enumerator;
            var filterName = item.HJFgZ();
            var filters = DictionaryAccess.GetIndirectValue(this.bxg, PdfName.vT, true, new ObjectKind[] {
                ObjectKind.Name,
                    ObjectKind.Array
            }
                );
            // A lone name counts as a one-element list, so index may be 0 or 1. The name is
            // wrapped in an array first; for example, vT = /A with index 1 becomes [/A, new].
            if (filters is PdfName) {
                if (index > 1) {
                    throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508152107));
                }
                var array = PdfArray.u < PdfObject > (new [] {
                    filters});
                array.Insert(index, filterName);
                this.bxg[PdfName.vT] = array;
            } else
            if (filters is PdfArray) {
                var filterArray = (PdfArray) filters;
                // Index equal to Count is allowed and appends.
                if (index > filterArray.Count) {
                    throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508152118));
                }
                filterArray.Insert(index, filterName);
            } else {
                // With no vT entry the list is empty, so only index 0 is accepted, and the name is
                // stored bare rather than in an array.
                if (index > 0) {
                    throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508152065));
                }
                this.bxg[PdfName.vT] = filterName;
            }
            var parmsKey = PdfName.Ng;
            var parms = DictionaryAccess.GetIndirectValue(this.bxg, parmsKey, true, new ObjectKind[] {
                ObjectKind.Dictionary,
                    ObjectKind.Array
            }
                );
            // Parameters are looked up under Ng first and under eB only when Ng is absent.
            // Whichever key is found is the one rewritten below.
            if (parms == null) {
                parmsKey = PdfName.eB;
                parms = DictionaryAccess.GetIndirectValue(this.bxg, parmsKey, true, new ObjectKind[] {
                    ObjectKind.Dictionary,
                        ObjectKind.Array
                }
                    );
            }
            if (parms is PdfDictionary) {
                // Inserting in front of a lone parameter dictionary turns it into an array of
                // [value from PdfObject.Z(), copy of the old dictionary], so the old parameters
                // stay with the filter that shifted to position 1.
                if (index == 0) {
                    var parmsArray = PdfArray.u < PdfDictionary > (new [] {
                        ((PdfDictionary) parms).Z(true)});
                    parmsArray.Insert(index, PdfObject.Z());
                    this.bxg[parmsKey] = parmsArray;
                }
            } else
            if (parms is PdfArray) {
                var parmsArray = (PdfArray) parms;
                // A placeholder goes into an existing parameter array only when index falls inside
                // it. Appending past its end leaves the array shorter than the filter list.
                if (index < parmsArray.Count) {
                    parmsArray.Insert(index, PdfObject.Z());
                }
            }
            if (parameters.Count > 0) {
                ChangeTracker tracker;
                // Reads back the item just placed at index through the indexer, so the filter
                // entry must already be updated at this point.
                var target = this[index].Z(true);
                enumerator = parameters.u();
                try {
                    while (enumerator.MoveNext()) {
                        var entry = enumerator.Current;
                        // ChangeTracker values are stored as snapshots, and all other values are
                        // stored as they are. The enumerator is disposed in finally even if an
                        // assignment throws.
                        target[entry.GetName()] = ((tracker = entry.GetOptions()as ChangeTracker) != null) ? tracker.Snapshot(true) : entry.GetOptions();
                    }
                } finally {
                    if (enumerator != null) {
                        enumerator.Dispose();
                    }
                }
            }
            version++;
        }
        public void Insert(int index, ObjectItem item) {
            if (item == null) {
                throw new ArgumentNullException(ResourceStringDecoder.GetString(508152076));
            }
            // The parameters passed to InsertCore come from the item itself through Z(false).
            this.InsertCore(index, item, item.Z(false));
        }
        /// <summary>
        /// Removes only the first equal item, and returns false when none is found.
        /// </summary>
        public bool Remove(ObjectItem item) {
            var index = IndexOf(item);
            if (index > -1) {
                RemoveAt(index);
                return true;
            }
            return false;
        }
        public void RemoveAt(int index) {
            if (index < 0) {
                throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508152087));
            }
            PdfName parmsKey;
            PdfArray parmsArray;
            var filters = DictionaryAccess.GetIndirectValue(this.bxg, PdfName.vT, true, new ObjectKind[] {
                ObjectKind.Name,
                    ObjectKind.Array
            }
                );
            // With a single name, index 0 is the only valid position, and removing it means
            // clearing vT, Ng and eB together.
            if (filters is PdfName) {
                if (index != 0) {
                    throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508152290));
                }
                Clear();
            } else
            if (filters is PdfArray) {
                var filterArray = (PdfArray) filters;
                if (index < filterArray.Count) {
                    parmsKey = PdfName.Ng;
                    var parms = DictionaryAccess.GetIndirectValue(this.bxg, parmsKey, true, new ObjectKind[] {
                        ObjectKind.Dictionary,
                            ObjectKind.Array
                    }
                        );
                    // The same Ng-then-eB lookup as InsertCore, so the parameter key that was
                    // written is the one that gets trimmed.
                    if (parms == null) {
                        parmsKey = PdfName.eB;
                        parms = DictionaryAccess.GetIndirectValue(this.bxg, parmsKey, false, new ObjectKind[] {
                            ObjectKind.Dictionary,
                                ObjectKind.Array
                        }
                            );
                    }
                    if (parms is PdfDictionary) {
                        // A lone parameter dictionary belongs to filter 0, so it is dropped only
                        // when that filter is removed.
                        if (index == 0) {
                            this.bxg.Remove(parmsKey);
                        }
                    } else
                    if (parms is PdfArray) {
                        parmsArray = (PdfArray) parms;
                        if (index < parmsArray.Count) {
                            parmsArray.RemoveAt(index);
                            // When one parameter entry remains, it collapses back to a single
                            // dictionary, or the key is removed if that entry is not a dictionary.
                            // For example, removing index 0 from [x, D] leaves D under the same
                            // key.
                            if (parmsArray.Count == 1) {
                                var remaining = parmsArray[0] as PdfDictionary;
                                if (remaining != null) {
                                    this.bxg[parmsKey] = remaining.Z(true);
                                } else {
                                    this.bxg.Remove(parmsKey);
                                }
                            } else
                            if (parmsArray.Count == 0) {
                                this.bxg.Remove(parmsKey);
                            }
                        }
                    }
                    // The filter array itself is not collapsed to a bare name when one entry
                    // remains.
                    filterArray.RemoveAt(index);
                    version++;
                } else {
                    throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508152301));
                }
            } else {
                throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508152312));
            }
        }
        /// <summary>
        /// The given dictionary becomes bxg, the backing object that every member reads and writes.
        /// </summary>
        internal static ItemCollection Wrap(PdfDictionary dictionary) {
            var view = new FilterListView();
            view.bxg = dictionary;
            return view;
        }
        /// <summary>
        /// A concrete subclass with nothing added, so Wrap can build an instance of the abstract
        /// collection.
        /// </summary>
        sealed class FilterListView : ItemCollection {
            public FilterListView() {
            }
        }
    }
    internal sealed class ExponentialFunction : ColorTransform {
        ExponentialFunction(PdfDictionary dictionary) : base(dictionary) {
        }
        public override PK GetKind() {
            return PK.Hl;
        }
        /// <summary>
        /// The output count is the length of Fh if present, otherwise the length of Vh, otherwise
        /// 1. This matches the one-element defaults returned by GetStartValues and GetEndValues.
        /// </summary>
        public override int GetOutputCount() {
            PdfArray values = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.Fh, true, new ObjectKind[] {
                ObjectKind.Array
            }
                )as PdfArray;
            if (values != null) {
                return values.Count;
            }
            values = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.Vh, true, new ObjectKind[] {
                ObjectKind.Array
            }
                )as PdfArray;
            if (values != null) {
                return values.Count;
            }
            return 1;
        }
        public double GetExponent() {
            return((LiteralParser) DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.G2, new ObjectKind[] {
                ObjectKind.Number
            }
                )).Z();
        }
        public double[] GetStartValues() {
            var values = (PdfArray) DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.Fh, true, new ObjectKind[] {
                ObjectKind.Array
            }
                );
            if (values != null) {
                return values.Select(value => ((LiteralParser) value).Z()).ToArray();
            } else {
                // When Fh is absent the start is {0}, a one-element array of default 0.
                return new double[1];
            }
        }
        public double[] GetEndValues() {
            var values = (PdfArray) DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.Vh, true, new ObjectKind[] {
                ObjectKind.Array
            }
                );
            if (values != null) {
                return values.Select(value => ((LiteralParser) value).Z()).ToArray();
            } else {
                // When Vh is absent the end is {1}.
                return new[] {
                    1d
                };
            }
        }
        /// <summary>
        /// x comes from input[0] and the first two values of izo() through ColorTransform.Z. Each
        /// output is then start + x^N · (end − start). For example, start 0, end 1, N = 2 and x =
        /// 0.5 give 0.25. Only input[0] is read.
        /// </summary>
        public override double[] Interpolate(double[] input) {
            var result = new double[GetOutputCount()];
            var x = ColorTransform.Z(input[0], izo() [0], izo() [1]);
            var range = base.u();
            var start = 0d;
            var startValues = this.GetStartValues();
            var endValues = this.GetEndValues();
            var factor = Math.Pow(x, this.GetExponent());
            for (var i = 0; i < result.Length; i++) {
                start = startValues[i];
                var end = endValues[i];
                result[i] = start + factor * (end - start);
                // When base.u() returns an array, output i is passed through ColorTransform.Z
                // together with the pair at positions 2i and 2i+1.
                if (range != null) {
                    result[i] = ColorTransform.Z(result[i], range[i * 2], range[i * 2 + 1]);
                }
            }
            return result;
        }
        public static ExponentialFunction Create(PdfDictionary dictionary) {
            // The private constructor is supplied as the factory to NodeExtensions.GetOrCreate.
            return NodeExtensions.GetOrCreate < ExponentialFunction > (dictionary, () => new ExponentialFunction(dictionary));
        }
    }
    internal sealed class NamedFlag : NamedContext {
        /// <summary>
        /// Fixed at construction, and false unless the caller passes true.
        /// </summary>
        readonly bool flag;
        public NamedFlag(string name, bool flag = false) : base(ContentKind.Hl, name) {
            this.flag = flag;
        }
        public bool GetContext() {
            return this.flag;
        }
    }
    /// <summary>
    /// Decorates another IPixelTransform. Range, size and the first transform pass all go to the
    /// wrapped source, and the bit rewrite is applied afterwards.
    /// </summary>
    internal sealed class PredictorFilter : ForwardingFo, IPixelTransform, IIndexedMetrics, IMetricSet {
        PredictorParams predictorParams;
        IPixelTransform inner;
        public PredictorFilter(IPixelTransform source, PredictorParams parameters) : base(source) {
            this.inner = source;
            this.predictorParams = parameters;
        }
        /// <summary>
        /// One row of four entries; CheckUnknownKeys in Create receives the first column of this
        /// table.
        /// </summary>
        private static readonly string[][] nameTable = new[] {
            new[] {
                ResourceStringDecoder.GetString(508036471), null, ResourceStringDecoder.GetString(508036421), null
            }
        }
        ;
        public int GetFirst() {
            return this.inner.GetFirst();
        }
        public int GetLast() {
            return this.inner.GetLast();
        }
        public static string[][] GetNameTable() {
            return nameTable;
        }
        public override Cell2 ApplySize(int x, int y) {
            return ((IIndexedMetrics) this.inner).ApplySize(x, y);
        }
        public ImageBuffer Transform(int index, int row, int column, Cell2 cell, ImageBuffer buffer) {
            return TransformInPlace(index, row, column, cell, buffer);
        }
        /// <summary>
        /// The wrapped transform always runs first. The buffer it returns is returned unchanged
        /// when there are no predictor parameters, when the lookup gives null for this index, or
        /// when the buffer is null.
        /// </summary>
        public ImageBuffer TransformInPlace(int index, int row, int column, Cell2 cell, ImageBuffer buffer) {
            buffer = this.inner.TransformInPlace(index, row, column, cell, buffer);
            var skip = false;
            if (this.predictorParams == null || ((GridBase) this.predictorParams).SetColumnValue(GetStatus(), index) == null) {
                skip = true;
            }
            if (skip || buffer == null) {
                return buffer;
            }
            var pixels = ((int[]) buffer.RzFgZ());
            var columns = buffer.Columns;
            var rows = buffer.Offset;
            // The same lookup that decided whether to skip also supplies the left-shift amount.
            var shift = ((int) ((GridBase) this.predictorParams).SetColumnValue(GetStatus(), index));
            // Shifts bind more loosely than subtraction, so this is ((1 << t) − 1) << (31 − t): a
            // band of t bits directly below the sign bit. For t = 3 that is 0x70000000, and rest
            // is every bit under the band, 0x0FFFFFFF.
            var mask = (1 << cell.t) - 1 << 31 - cell.t;
            var rest = ~mask & int.MaxValue;
            var gap = buffer.Length - columns;
            // Starts at the last pixel of the last row and walks backwards, where Length is the
            // row pitch. For example, with Stride 0, Length 10, columns 8 and rows 2, it visits
            // 17..10, steps to 9, subtracts gap 2 to reach 7, then visits 7..0.
            var position = buffer.Stride + buffer.Length *(rows - 1) + columns - 1;
            for (var i = rows; i > 0; i--) {
                var remaining = columns;
                while (remaining > 0) {
                    var value = pixels[position];
                    if ((value & mask) == 0) {
                        // When no band bit is set, the original sign bit is kept and the value
                        // shifted left by shift is ORed in. For example, with t = 3 and shift 2,
                        // 0x00000005 becomes 0x00000014.
                        pixels[position] = value & int.MinValue | (value << shift);
                    } else
                    if ((value & rest) != 0) {
                        // When band bits are set and some lower bit is set, the low bits are
                        // replaced by the single bit 30 − t (bit 27 for t = 3), while the sign and
                        // band bits are kept. A value with band bits set and no low bits is left
                        // untouched.
                        pixels[position] = value & ~rest |
                            (1 << (30 - cell.t));
                    }
                    remaining--;
                    position--;
                }
                position -= gap;
            }
            return buffer;
        }
        /// <summary>
        /// Unknown keys are checked against the first column of the name table. If the option under
        /// the first table name is present, or parameters.Secondary is null, the filter is built
        /// without predictor parameters and so passes pixels through unchanged.
        /// </summary>
        public static PredictorFilter Create(IPixelTransform source, ConfigCollection options, DecodeParams parameters) {
            options.CheckUnknownKeys('R', ConfigCollection.FirstColumn(PredictorFilter.GetNameTable()));
            if (options.ParseOptions(ResourceStringDecoder.GetString(508036471)) != null || parameters.Secondary == null) {
                return new PredictorFilter(source, null);
            } else {
                return new PredictorFilter(source, parameters.Secondary);
            }
        }
    }
    internal sealed class RectangleAnnotation : PageMarginsBase {
        LayerElement layer;
        RectangleAnnotation(PdfDictionary dictionary) : base(dictionary) {
        }
        /// <summary>
        /// Checks run after the base dictionary has been built. Both dimensions must be non-zero.
        /// Then it attaches the document, appends the filter that FilterLevel.Optional maps to,
        /// sets Iy and hw to 1, adds an empty VR dictionary, and writes the locked flag, rectangle
        /// and size.
        /// </summary>
        public RectangleAnnotation(Document2 document, Dimensions size) : this(((XmlBinaryContent)(object)((PdfObject) ContentStream.jnm((PdfObject) XmlBinaryContent.CreateEmpty())).CaFgZ()).Owner()) {
            if (document == null) {
                throw new ArgumentNullException(ResourceStringDecoder.GetString(508154202));
            }
            if (size.Width() == 0d || size.Height() == 0d) {
                throw new ArgumentException(ResourceStringDecoder.GetString(508167185));
            }
            var dictionary = NodeExtensions.ToKa(this);
            ((ChangeTracker) dictionary.Z()).GetData().Accept(document);
            dictionary.Z().Filters().CreateFilter(FilterLevel.Optional);
            dictionary[PdfName.Iy] = PdfNumber.Z(1);
            dictionary[PdfName.hw] = PdfNumber.Z(1);
            dictionary[PdfName.VR] = PdfDictionary.kbu();
            this.SetLocked(true);
            // SetRectangle and SetBorder both write eh, so whichever runs last decides that entry.
            this.SetRectangle(0d, 0d, size.Width(), size.Height());
            this.SetWidth(size.Width());
            this.SetHeight(size.Height());
        }
        public override SubtypeKind CreateHandler() {
            return SubtypeKind.Hl;
        }
        /// <summary>
        /// The cached layer is reused only while its jzj() is the same object, by reference, as the
        /// store just obtained. Otherwise a new layer is built. Without a VR dictionary,
        /// ObjectStore.Shared is used.
        /// </summary>
        public LayerElement GetContext() {
            ObjectStore store;
            var resources = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.VR, true, new ObjectKind[] {
                ObjectKind.Dictionary
            }
                )as PdfDictionary;
            store = resources != null ? ObjectStore.Create(resources) : ObjectStore.Shared;
            if (this.layer == null || (object) this.layer.jzj() != (object) store) {
                this.layer = LayerElement.Z(this, store);
            }
            return this.layer;
        }
        /// <summary>
        /// Only an Uy value of exactly 1 counts as locked; SetLocked writes 2 for unlocked.
        /// </summary>
        public bool IsLocked() {
            return((PdfNumber) DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.Uy, new ObjectKind[] {
                ObjectKind.Number
            }
                )).Z() == 1;
        }
        public void SetLocked(bool locked) {
            NodeExtensions.ToKa(this) [PdfName.Uy] = locked ? PdfNumber.Z(1) :
                PdfNumber.Z(2);
        }
        /// <summary>
        /// Reads the same eh array that SetRectangle writes.
        /// </summary>
        public Box GetBorder() {
            return Box.FromGeometry((PdfArray) DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.eh, new ObjectKind[] {
                ObjectKind.Array
            }
                ));
        }
        public void SetBorder(Box box) {
            if (box == null) {
                throw new ArgumentNullException(ResourceStringDecoder.GetString(508154149));
            }
            NodeExtensions.ToKa(this) [PdfName.eh] = ScopeExtensions.ApplyScope((ChangeTracker) box.Source(), ((ChangeTracker) this.HqFgZ()).EnsureWritable()).CopyWithFlag(false);
        }
        public void SetRectangle(double left, double bottom, double right, double top) {
            NodeExtensions.ToKa(this) [PdfName.eh] = PdfArray.u < LiteralParser > (new LiteralParser[] {
                LiteralParser.hml(left),
                LiteralParser.hml(bottom),
                LiteralParser.hml(right),
                LiteralParser.hml(top)});
        }
        public double GetWidth() {
            return((LiteralParser) DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.nd, new ObjectKind[] {
                ObjectKind.Number
            }
                )).Z();
        }
        /// <summary>
        /// Rejects only exactly zero, so negative widths are stored as given. SetHeight applies the
        /// same rule to rd.
        /// </summary>
        public void SetWidth(double width) {
            if (width == 0d) {
                throw new ArgumentException(ResourceStringDecoder.GetString(508172735));
            }
            NodeExtensions.ToKa(this) [PdfName.nd] = LiteralParser.hml(width);
        }
        public double GetHeight() {
            return((LiteralParser) DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.rd, new ObjectKind[] {
                ObjectKind.Number
            }
                )).Z();
        }
        public void SetHeight(double height) {
            if (height == 0d) {
                throw new ArgumentException(ResourceStringDecoder.GetString(508172735));
            }
            NodeExtensions.ToKa(this) [PdfName.rd] = LiteralParser.hml(height);
        }
        internal static RectangleAnnotation Create(PdfDictionary dictionary) {
            return NodeExtensions.GetOrCreate < RectangleAnnotation > (dictionary, () => new RectangleAnnotation(dictionary));
        }
    }
    static partial class ResultSequences {
        /// <summary>
        /// Stores the source, transform and handler on a new ResultEnumerator and returns that
        /// object as the sequence. None of the arguments is checked here.
        /// </summary>
        public static IEnumerable<SourceToken> EnumerateBindings(this TextSource source, IStringTransform transform, EventHandler < ResourceReference > handler) {
            var iterator = new ResultEnumerator( - 2);
            iterator.D = source;
            iterator.U = transform;
            iterator.M = handler;
            return iterator;
        }
    }
