/// <summary>
/// Declares two element node classes, a resampled lookup table, a class that picks per-tile
/// settings, and many interface, enum and delegate contracts. NamedNode and SimpleNode pass a tag
/// constant and element flags to BaseRequest, and NamedNode also exposes one attribute as a Label
/// property. ResampledLookup fills its inherited data array in its constructor by linearly
/// interpolating source entries onto a new length and scaling them to bytes. TagFilterReader does
/// all its work in its constructor: it sets a default value and per-tile values either from the
/// filter types it finds in a RuleMatrix or from a parsed option string, then, on the option path,
/// checks each tile's value against its filter type. The remaining declarations carry no logic,
/// only signatures, Tag names and explicit numeric values.
/// </summary>
internal sealed class NamedNode : BaseRequest, ILabeledElement, IHtmlElement, IElement, Container, Settings, INode, IParentNode, IChildNode, INonDocumentTypeChildNode, IGlobalEventHandlers {
    /// <summary>
    /// Tags the element with Defaults2.NamedNodeTag and only ElementFlags.Special; prefix is null
    /// when the caller omits it.
    /// </summary>
    public NamedNode(ContainerHandle owner, string prefix = null) : base(owner, Defaults2.NamedNodeTag, prefix, ElementFlags.Special) {
    }
    /// <summary>
    /// There is no backing field: each get and set goes straight to the element attribute keyed by
    /// CharsetKeywords.Label, so the property and the attribute cannot disagree.
    /// </summary>
    public string Label {
        get {
            return PropertyAccessor.GetAttribute(this, CharsetKeywords.Label);
        }
        set {
            PropertyAccessor.SetAttribute(this, CharsetKeywords.Label, value, false);
        }
    }
}
/// <summary>
/// Resamples a source table to size entries and stores each one as a byte. All the work happens
/// once, in the constructor, which writes into the data array inherited from LookupTable.
/// </summary>
internal sealed class ResampledLookup : LookupTable {
    public ResampledLookup(StreamInfo source, int size, byte scale) : base(source, size, scale) {
        int index, lower;
        double position;
        int upper;
        double floor, lowValue, value;
        // Spacing between output samples, measured in source entries. Count 5 and size 3 give a
        // step of 2.0, so the outputs read source positions 0, 2 and 4. Count 3 and size 5 give a
        // step of 0.5, so the outputs read positions 0, 0.5, 1, 1.5 and 2.
        double step = (double)(source.Count - 1) / (double)(size - 1);
        for (index = 0; index < size; index++) {
            position = index * step;
            floor = System.Math.Floor(position);
            lower = (int)floor;
            upper = (int)System.Math.Ceiling(position);
            // When position is a whole number, Floor and Ceiling agree and one entry is read
            // unchanged. With a step of 2.0, index 1 has position 2 and reads entry 2 alone.
            if (lower == upper) {
                value = StreamInfo.Normalize(source.GetEntry(lower));
            } else {
                lowValue = StreamInfo.Normalize(source.GetEntry(lower));
                double highValue = StreamInfo.Normalize(source.GetEntry(upper));
                // Linear blend weighted by the fractional part of position. Position 1.5 between
                // normalized values 0.2 and 0.6 gives 0.2 + 0.4 × 0.5 = 0.4.
                value = lowValue + (highValue - lowValue) * (position - floor);
            }
            // Adding 0.5 before Floor rounds halves upward. A value of 0.4 with scale 255 gives
            // 102.0, plus 0.5 is 102.5, which floors to 102. A value of 0.5 gives 127.5, plus 0.5
            // is 128.
            this.data[index] = (byte)System.Math.Floor(value * scale + 0.5);
        }
    }
}
/// <summary>
/// Marked Hidden and flagged SelfClosing as well as Special, whereas NamedNode has only Special. It
/// adds no members of its own.
/// </summary>
[Hidden]
internal sealed class SimpleNode : BaseRequest {
    public SimpleNode(ContainerHandle owner, string prefix = null) : base(owner, Defaults2.SimpleNodeTag, prefix, ElementFlags.SelfClosing | ElementFlags.Special) {
    }
}
/// <summary>
/// Chooses, for the whole image and for each tile, one of three resource strings (508189127,
/// 508040358 and 508040368) and stores it with SetDefault and SetTileDefault. The constructor is
/// the only entry point, and GetFilterType is its helper for reading a tile's common filter type.
/// </summary>
internal sealed class TagFilterReader : SizeCalculator, IComponentSpec {
    public TagFilterReader(int tiles, int components, byte specType, RuleMatrix filters, ConfigCollection options) : base(tiles, components, specType) {
        int tileIndex, tile;
        byte specKind;
        int t, i;
        bool[] tileSpec;
        int c, comp, j, k;
        string word;
        int ci, cj, ck;
        // Looks up the explicit setting string. Null selects the automatic path below; any other
        // value is tokenized further down.
        string optionValue = options.GetValue(ResourceStringDecoder.GetString(508062616));
        Cell[][] compFilters;
        int[] filterTypes;
        Cell[][] tileFilters;
        int[] tileTypes;
        Cell[][] specFilters;
        int[] specTypes;
        BitHelpers.HeaderTokenizer tokenizer;
        if (optionValue == null) {
            // With fewer than three components there is no three-way comparison to make. The
            // default becomes the 508189127 string, and no tile gets a value of its own.
            if (components < 3) {
                SetDefault(ResourceStringDecoder.GetString(508189127));
                return;
            }
            // When the option named by resource 508278053 is set, the default is fixed to the
            // 508040358 string and the filter types are never read.
            if (options.IsSet(ResourceStringDecoder.GetString(508278053))) {
                SetDefault(ResourceStringDecoder.GetString(508040358));
                return;
            }
            // Only the first three entries are filled and compared. The earlier return guarantees
            // that components is at least 3 at this point.
            filterTypes = new int[this.componentCount];
            // Each component's filter type is read from cell [0][0] of that component's default
            // matrix.
            for (c = 0; c < 3; c++) {
                compFilters = (Cell[][])filters.GetComponentDefault(c);
                filterTypes[c] = compFilters[0][0].GetFilterType();
            }
            bool mismatch = false;
            for (ci = 1; ci < 3; ci++) {
                if (filterTypes[ci] != filterTypes[0]) {
                    mismatch = true;
                }
            }
            // If the types differ across the three components, the default is the 508189127
            // string. If they all agree, type 0 gives 508040368 and any other type gives
            // 508040358. For example, {1,1,1} gives 508040358, {0,0,0} gives 508040368 and {0,1,0}
            // gives 508189127.
            if (mismatch) {
                SetDefault(ResourceStringDecoder.GetString(508189127));
            } else {
                compFilters = (Cell[][])filters.GetComponentDefault(0);
                if (compFilters[0][0].GetFilterType() == 0) {
                    SetDefault(ResourceStringDecoder.GetString(508040368));
                } else {
                    SetDefault(ResourceStringDecoder.GetString(508040358));
                }
            }
            // Applies the same rule to each tile using GetSpec(t, comp). A tile whose filters
            // differ from the component defaults therefore gets its own value.
            for (t = 0; t < tiles; t++) {
                tileTypes = new int[this.componentCount];
                for (comp = 0; comp < 3; comp++) {
                    tileFilters = (Cell[][])filters.GetSpec(t, comp);
                    tileTypes[comp] = tileFilters[0][0].GetFilterType();
                }
                bool tileMismatch = false;
                for (cj = 1; cj < 3; cj++) {
                    if (tileTypes[cj] != tileTypes[0]) {
                        tileMismatch = true;
                    }
                }
                if (tileMismatch) {
                    SetTileDefault(t, ResourceStringDecoder.GetString(508189127));
                } else {
                    tileFilters = (Cell[][])filters.GetSpec(t, 0);
                    if (tileFilters[0][0].GetFilterType() == 0) {
                        SetTileDefault(t, ResourceStringDecoder.GetString(508040368));
                    } else {
                        SetTileDefault(t, ResourceStringDecoder.GetString(508040358));
                    }
                }
            }
            // The automatic path returns here, so the checking pass at the end runs only when an
            // explicit option string was given.
            return;
        }
        // Explicit path. Tokens are read left to right, and a token starting with 't' names the
        // tiles that the next value word applies to.
        tokenizer = new BitHelpers.HeaderTokenizer(optionValue);
        // A specKind of 0 means the next value word sets the default. A specKind of 2 means it
        // sets the tiles marked in tileSpec. Both are reset after every value word.
        specKind = 0;
        tileSpec = null;
        while (tokenizer.HasMoreTokens()) {
            word = tokenizer.NextToken();
            // An empty token throws IndexOutOfRangeException here, before any other check.
            char first = word[0];
            if (first == 't') {
                // tileSpec holds one bool per tile, and only the entries set to true receive the
                // following value.
                tileSpec = GridBase.ParseIndices(word, this.tileCount);
                if (specKind == 1) {
                    specKind = 3;
                    continue;
                }
                specKind = 2;
                continue;
            }
            // Any token starting with 'c' is rejected with an ArgumentException, so per-component
            // values cannot be expressed in the option.
            if (first == 'c') {
                throw new System.ArgumentException(ResourceStringDecoder.GetString(508041064));
            }
            // First accepted value word. Without a tile selector it sets the 508189127 default;
            // with a selector it sets that string on each selected tile, walking from the last
            // tile to the first.
            if (word.Equals(ResourceStringDecoder.GetString(508188655))) {
                if (specKind == 0) {
                    SetDefault(ResourceStringDecoder.GetString(508189127));
                } else if (specKind == 2) {
                    for (j = tileSpec.Length - 1; j >= 0; j--) {
                        if (tileSpec[j]) {
                            SetTileDefault(j, ResourceStringDecoder.GetString(508189127));
                        }
                    }
                }
            } else if (word.Equals(ResourceStringDecoder.GetString(508188646))) {
                // Second accepted value word. It needs at least three components and throws
                // otherwise, before it looks at any tile.
                if (components < 3) {
                    throw new System.ArgumentException(ResourceStringDecoder.GetString(508041004));
                }
                // As the default, this word always sets 508040358. For selected tiles it asks
                // GetFilterType: type 1 gives 508040358 and any other type gives 508040368.
                // GetFilterType throws if that tile's components disagree.
                if (specKind == 0) {
                    SetDefault(ResourceStringDecoder.GetString(508040358));
                } else if (specKind == 2) {
                    for (i = tileSpec.Length - 1; i >= 0; i--) {
                        if (tileSpec[i]) {
                            if (GetFilterType(i, filters) == 1) {
                                SetTileDefault(i, ResourceStringDecoder.GetString(508040358));
                            } else {
                                SetTileDefault(i, ResourceStringDecoder.GetString(508040368));
                            }
                        }
                    }
                }
            } else {
                // Any other word throws, and the message carries the whole option string rather
                // than the failing token.
                throw new System.ArgumentException(string.Concat(ResourceStringDecoder.GetString(508041153), optionValue));
            }
            // Resetting here makes a tile selector apply to exactly one value word. A 't' token
            // followed by two value words applies the second word to the default.
            specKind = 0;
            tileSpec = null;
        }
        // If only tile-specific words were given, no default exists yet. It becomes the 508189127
        // string, and each tile for which IsTileSpecified is false gets the same per-tile
        // automatic choice used on the null-option path.
        if (GetDefault() == null) {
            SetDefault(ResourceStringDecoder.GetString(508189127));
            for (tile = 0; tile < tiles; tile++) {
                if (!IsTileSpecified(tile)) {
                    specTypes = new int[this.componentCount];
                    for (k = 0; k < 3; k++) {
                        specFilters = (Cell[][])filters.GetSpec(tile, k);
                        specTypes[k] = specFilters[0][0].GetFilterType();
                    }
                    bool specMismatch = false;
                    for (ck = 1; ck < 3; ck++) {
                        if (specTypes[ck] != specTypes[0]) {
                            specMismatch = true;
                        }
                    }
                    if (specMismatch) {
                        SetTileDefault(tile, ResourceStringDecoder.GetString(508189127));
                    } else {
                        specFilters = (Cell[][])filters.GetSpec(tile, 0);
                        if (specFilters[0][0].GetFilterType() == 0) {
                            SetTileDefault(tile, ResourceStringDecoder.GetString(508040368));
                        } else {
                            SetTileDefault(tile, ResourceStringDecoder.GetString(508040358));
                        }
                    }
                }
            }
        }
        // Checking pass, from the last tile to the first. Each tile's value must match its filter
        // types. A value the option did not name is corrected quietly, while a mismatched value it
        // did name throws. Tiles holding the 508189127 string are left alone.
        for (tileIndex = tiles - 1; tileIndex >= 0; tileIndex--) {
            if (!((string)GetTileDefault(tileIndex)).Equals(ResourceStringDecoder.GetString(508189127))) {
                if (((string)GetTileDefault(tileIndex)).Equals(ResourceStringDecoder.GetString(508040358))) {
                    // For a tile holding 508040358, type 1 is kept. Type 0 becomes 508040368,
                    // unless the tile was named explicitly, in which case the error message ends
                    // with the tile index. Any other type throws. GetFilterType itself throws if
                    // the components disagree.
                    switch (GetFilterType(tileIndex, filters)) {
                    case 1:
                        continue;
                    case 0:
                        if (IsTileSpecified(tileIndex)) {
                            throw new System.ArgumentException(string.Concat(ResourceStringDecoder.GetString(508041144), tileIndex.ToString()));
                        }
                        SetTileDefault(tileIndex, ResourceStringDecoder.GetString(508040368));
                        continue;
                    default:
                        throw new System.ArgumentException(ResourceStringDecoder.GetString(508040806));
                    }
                }
                // Reached for tiles holding neither of those two strings, such as 508040368. Type
                // 0 is kept, type 1 switches to 508040358 or throws if the tile was named, and
                // other types throw. For example, tile 4 set automatically with type 1 becomes
                // 508040358, while the same tile named by a 't' token throws with 4 in the
                // message.
                int filterType = GetFilterType(tileIndex, filters);
                if (filterType != 0) {
                    if (filterType == 1) {
                        if (IsTileSpecified(tileIndex)) {
                            throw new System.ArgumentException(string.Concat(ResourceStringDecoder.GetString(508040797), tileIndex.ToString()));
                        }
                        SetTileDefault(tileIndex, ResourceStringDecoder.GetString(508040358));
                    } else {
                        throw new System.ArgumentException(ResourceStringDecoder.GetString(508040806));
                    }
                }
            }
        }
    }
    /// <summary>
    /// Returns the filter type shared by every component of a tile, or by the component defaults
    /// when tile is -1. Unlike the constructor's inline checks, it compares all componentCount
    /// components rather than three, and it throws instead of falling back when they differ. Types
    /// {1,1,1} return 1; types {1,0,1} throw.
    /// </summary>
    private int GetFilterType(int tile, RuleMatrix filters) {
        int c;
        int[] types = new int[this.componentCount];
        int k;
        Cell[][] spec;
        for (c = 0; c < this.componentCount; c++) {
            if (tile == -1) {
                spec = (Cell[][])filters.GetComponentDefault(c);
            } else {
                spec = (Cell[][])filters.GetSpec(tile, c);
            }
            types[c] = spec[0][0].GetFilterType();
        }
        bool mismatch = false;
        for (k = 1; k < this.componentCount; k++) {
            if (types[k] != types[0]) {
                mismatch = true;
            }
        }
        if (mismatch) {
            throw new System.ArgumentException(ResourceStringDecoder.GetString(508040715));
        }
        return types[0];
    }
}
/// <summary>
/// Both members take an array of Container nodes, so one call can insert several nodes. IElement,
/// IHtmlDocument and the element interfaces in this file list this contract among their bases.
/// </summary>
[Tag("ParentNode")]
[NoInterfaceObject]
internal interface IParentNode {
    [Tag("append")]
    void Append(Container[] nodes);
    [Tag("prepend")]
    void Prepend(Container[] nodes);
}
/// <summary>
/// Both fetch methods take a DataBlock and also return one. Callers should use the returned block
/// rather than assume the argument was filled in place, because the contract allows either.
/// </summary>
internal interface IRowSource : IMatrixSource, PlaneView {
    DataBlock Fetch(int index, DataBlock block);
    DataBlock FetchRange(int index, DataBlock block);
}
/// <summary>
/// The stream is passed in rather than returned, so its lifetime stays with the caller.
/// </summary>
internal interface IDocumentWriter {
    void Write(DocumentModel document, System.IO.Stream stream, ExportOptions2 options);
}
[Tag("HTMLMetaElement")]
internal interface IHtmlMetaElement : IHtmlElement, IElement, Container, Settings, INode, IParentNode, IChildNode, INonDocumentTypeChildNode, IGlobalEventHandlers {
    string Content();
    void Content(string value);
}
/// <summary>
/// Handlers are DomEventHandler delegates, and removal takes a delegate. .NET delegate equality
/// compares target and method, so a separately created lambda does not match an earlier
/// registration.
/// </summary>
internal interface IEventRegistry : Settings {
    void AddListener(DomEventHandler handler);
    void RemoveListener(DomEventHandler handler);
    void AddCapture(DomEventHandler handler);
    void RemoveCapture(DomEventHandler handler);
    void AddOnce(DomEventHandler handler);
    void Dispatch(DomEventHandler handler);
}
[Tag("VideoTrackList")]
internal interface IVideoTrackList : Settings, System.Collections.Generic.IEnumerable<IVideoTrack>, System.Collections.IEnumerable {
    /// <summary>
    /// IndexerName("Item") keeps the indexer's metadata name as Item, which is also the C# default.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("Item")]
    [Accessor(AccessorKind.Getter)]
    IVideoTrack this[int index] {
        get;
    }
    [Tag("getTrackById")]
    IVideoTrack GetTrackById(string id);
    [Tag("onremovetrack")]
    event DomEventHandler OnRemoveTrack;
}
/// <summary>
/// Values are explicit and not contiguous: 7 has no member, and the last two jump to 32844 and
/// 32845. Do not size arrays by the largest member or loop over a numeric range of them.
/// </summary>
internal enum ImageColorSpace : int {
    MINISWHITE = 0,
    MINISBLACK = 1,
    RGB = 2,
    PALETTE = 3,
    MASK = 4,
    SEPARATED = 5,
    YCBCR = 6,
    CIELAB = 8,
    ICCLAB = 9,
    ITULAB = 10,
    LOGL = 32844,
    LOGLUV = 32845,
}
[Tag("FileList")]
internal interface IFileList : System.Collections.Generic.IEnumerable<AttachmentSource>, System.Collections.IEnumerable {
    [System.Runtime.CompilerServices.IndexerName("Item")]
    [Tag("item")]
    [Accessor(AccessorKind.Getter)]
    AttachmentSource this[int index] {
        get;
    }

}
internal interface IStringTransform {
    string Transform(string value);
}
[Tag("CSSPseudoElement")]
internal interface ICssPseudoElement : Settings {
    [Tag("type")]
    string Type {
        get;
    }
    [Tag("style")]
    ICssStyleDeclaration Style {
        get;
    }

}
internal interface ICssRuleList : System.Collections.Generic.IEnumerable<ICssStyleRule>, System.Collections.IEnumerable {
    Rule2 GetRules();
}
internal interface IRangeChecker : PlaneView {
    bool IsInRange(int first, int second);
    int Measure(int index);
}
/// <summary>
/// Numbering starts at 1, so default(DitherMode) is 0, which matches no named member. Handle that
/// value before switching on the mode.
/// </summary>
internal enum DitherMode : int {
    BILEVEL = 1,
    HALFTONE = 2,
    ERRORDIFFUSE = 3,
}
internal interface IChecksumVerifier {
    bool Verify(byte[] data, string checksum);
}
internal interface ISized : IService {
    int GetWidth();
    int GetHeight();
}
/// <summary>
/// Members run from 0 to 11 with no gaps, so (ColorFamily)n names a member only for n in that
/// range. Enum.IsDefined can check other input.
/// </summary>
internal enum ColorFamily : int {
    DeviceGray = 0,
    DeviceRGB = 1,
    DeviceCMYK = 2,
    CalGray = 3,
    CalRGB = 4,
    Lab = 5,
    ICCBased = 6,
    Indexed = 7,
    Pattern = 8,
    Separation = 9,
    DeviceN = 10,
    Pantone = 11,
}
[Tag("Document")]
internal interface IHtmlDocument : Container, Settings, INode, IParentNode, IGlobalEventHandlers, IDocumentStyle, INonElementParentNode, System.IDisposable {
    [Tag("load")]
    void Load(string url);
    [Tag("importNode")]
    Container ImportNode(Container node, bool deep);
    [Tag("adoptNode")]
    Container AdoptNode(Container node);
    [Tag("execCommand")]
    bool ExecCommand(string command, bool showUserInterface, string value);
}
internal interface ILayoutVisitor {
    void Visit(ImageInfo2 info);
}
[Tag("CSSStyleRule")]
internal interface ICssStyleRule : ICssRule, ICssNode {
    [Tag("style")]
    [PropertyName("cssText")]
    ICssStyleDeclaration Style {
        get;
    }

}
[Tag("WindowTimers")]
[NoInterfaceObject]
internal interface IWindowTimers {
    [Tag("setTimeout")]
    int SetTimeout(System.Action<StyleHost> handler, int timeout);
    [Tag("clearTimeout")]
    void ClearTimeout(int handle);
    [Tag("setInterval")]
    int SetInterval(System.Action<StyleHost> handler, int timeout);
    [Tag("clearInterval")]
    void ClearInterval(int handle);
}
/// <summary>
/// With no initializer and no static constructor here, Value holds int's default of 0.
/// </summary>
internal struct ConstantHolder {
    public static readonly int Value;
}
/// <summary>
/// Miter is 0, so it is the value of any LineJoin field that is never assigned.
/// </summary>
internal enum LineJoin : int {
    Miter = 0,
    Round = 1,
    Bevel = 2,
}
[Tag("HTMLMarqueeElement")]
internal interface IHtmlMarqueeElement : IHtmlElement, IElement, Container, Settings, INode, IParentNode, IChildNode, INonDocumentTypeChildNode, IGlobalEventHandlers {
    int GetScrollAmount();
}
internal interface INamedValue : ICssNode {
    string GetName();
}
[Tag("TouchList")]
internal interface ITouchList {
    [Tag("length")]
    int Length {
        get;
    }
    [System.Runtime.CompilerServices.IndexerName("Item")]
    [Accessor(AccessorKind.Getter)]
    [Tag("item")]
    ITouch this[int index] {
        get;
    }

}
internal interface IFileResolver {
    bool Exists(string path);
    IResolvedFile Open(ResolveMode mode, string path);
}
/// <summary>
/// A struct holding an array reference: copying a PixelBuffer copies Header and Width but shares
/// the same Data array, so writes through one copy show in the other.
/// </summary>
internal struct PixelBuffer {
    public PixelBufferHeader Header;
    public int Width;
    public byte[] Data;
}
internal enum ImageFormat2 : int {
    Bmp = 0,
    Gif = 1,
    Jpeg = 2,
    Png = 3,
    Tiff = 4,
    Wmp = 5,
}
[Tag("HTMLCollection")]
internal interface IHtmlCollection<TElement> : System.Collections.Generic.IEnumerable<TElement>, System.Collections.IEnumerable where TElement : IElement {
    [System.Runtime.CompilerServices.IndexerName("Item")]
    [Tag("item")]
    [Accessor(AccessorKind.Getter)]
    TElement this[int index] {
        get;
    }
    TElement NamedItem(string name);
}
/// <summary>
/// Builds an ElementItem from two int arguments; any method or lambda with that signature can be
/// passed.
/// </summary>
internal delegate ElementItem ColorPairFactory(int first, int second);
/// <summary>
/// All sizes come back as ints. Component methods take a component index, and the resolution-origin
/// methods add tile and level. GetTile and the first GetTileCount take and return a Rect, while the
/// parameterless GetTileCount returns a plain count.
/// </summary>
internal interface IMetricSet {
    int GetTileWidth();
    int GetTileHeight();
    int GetNominalTileWidth();
    int GetNominalTileHeight();
    int GetImageWidth();
    int GetComponentSubsamplingX(int component);
    int GetComponentSubsamplingY(int component);
    int GetComponentWidth(int component);
    int GetComponentHeight(int component);
    int GetComponentImageWidth(int component);
    int GetComponentImageHeight(int component);
    int GetResolutionOriginX(int tile, int component, int level);
    int GetResolutionOriginY(int tile, int component, int level);
    int SetTile(int x, int y);
    Rect GetTile(Rect area);
    int GetTileComponentWidth(int tile, int component);
    int GetTileComponentHeight(int tile, int component);
    int GetComponentOriginX(int component);
    int GetComponentOriginY(int component);
    Rect GetTileCount(Rect area);
    int GetTileCount();
}
[Tag("HTMLMediaElement")]
internal interface IHtmlMediaElement : IHtmlElement, IElement, Container, Settings, INode, IParentNode, IChildNode, INonDocumentTypeChildNode, IGlobalEventHandlers, IMediaController, IAsyncSource {
    [Tag("canPlayType")]
    string CanPlayType(string type);
    [Tag("addTextTrack")]
    ITextTrack AddTextTrack(string kind, string label, string language);
}
[Tag("CaretPosition")]
[NoInterfaceObject]
internal interface ICaretPosition {
    [Tag("offsetNode")]
    Container OffsetNode {
        get;
    }
    [Tag("offset")]
    int Offset {
        get;
    }

}
[Tag("Element")]
internal interface IElement : Container, Settings, INode, IParentNode, IChildNode, INonDocumentTypeChildNode {
    [Tag("insertAdjacentHTML")]
    void InsertAdjacentHtml(AdjacentPosition position, string html);
    [Tag("setAttributeNS")]
    void SetAttributeNs(string namespaceUri, string name, string value);
    [Tag("removeAttributeNS")]
    bool RemoveAttributeNs(string namespaceUri, string localName);
    [Tag("attachShadow")]
    [InitDictionary(0, false)]
    IShadowRoot AttachShadow(ShadowRootMode mode);
}
internal interface IStreamWritable : IWriter {
    void WriteTo(System.IO.StreamWriter writer);
}
internal interface IResourceLocator {
    IFilter Locate(string name);
}
/// <summary>
/// IsValid takes the same (row, column) argument order as GetCell, and GetRows and GetColumns give
/// the two dimensions.
/// </summary>
internal interface IMatrixSource : PlaneView {
    int GetRows();
    int GetColumns();
    bool IsValid(int row, int column);
    DataSource GetCell(int row, int column);
}
/// <summary>
/// Receives a ProgressItem array together with one ProgressState for the whole batch.
/// </summary>
internal delegate void ProgressCallback(ProgressItem[] items, ProgressState state);
internal enum PathPosition : int {
    Start = 0,
    End = 1,
    Point = 2,
}
internal interface IUrlResolver {
    ResourceUrl Resolve(string url);
}
internal interface IPointMapper : PlaneView {
    int MapIndex(int index);
    ImageBuffer MapPoint(ImageBuffer buffer, int index);
    ImageBuffer UnmapPoint(ImageBuffer buffer, int index);
}
internal interface ICssRuleSequence : System.Collections.Generic.IEnumerable<MatchItem>, System.Collections.IEnumerable, ICssNode {
    int GetCount();
    [System.Runtime.CompilerServices.IndexerName("Item")]
    MatchItem this[int index] {
        get;
    }

}
/// <summary>
/// Backed by byte, so every member fits in one byte. Void is 0 and is the default of an unassigned
/// field.
/// </summary>
internal enum BorderStyle : byte {
    Void = 0,
    Box = 1,
    Above = 2,
    Below = 3,
    HSides = 4,
    VSides = 5,
    LHS = 6,
    RHS = 7,
    Border = 8,
}
internal interface IObjectSource {
    System.Collections.Generic.IEnumerable<object> GetObjects();
}
[Tag("StyleSheetList")]
internal interface IStyleSheetList : System.Collections.Generic.IEnumerable<IStyleSheet>, System.Collections.IEnumerable {
    [System.Runtime.CompilerServices.IndexerName("Item")]
    [Tag("item")]
    [Accessor(AccessorKind.Getter)]
    IStyleSheet this[int index] {
        get;
    }

}
internal enum LineCap : int {
    Butt = 0,
    Round = 1,
    Square = 2,
}
/// <summary>
/// Read builds a new DocumentModel from a stream, while ReadEntries takes an existing model plus a
/// path and yields ChildElement items.
/// </summary>
internal interface IStreamReader {
    DocumentModel Read(System.IO.Stream stream, IProcessingOptions options);
    System.Collections.Generic.IEnumerable<ChildElement> ReadEntries(DocumentModel document, string path, IProcessingOptions options);
}
/// <summary>
/// TryGetValue2 follows the Try pattern, returning a bool and setting an out value. Get returns
/// another IPropertyBag, so bags can be nested by name.
/// </summary>
internal interface IPropertyBag {
    bool TryGetValue2(string name, out object value);
    IPropertyBag Get(string name);
}
[Tag("PseudoElement")]
[NoInterfaceObject]
internal interface IPseudoElement : IElement, Container, Settings, INode, IParentNode, IChildNode, INonDocumentTypeChildNode {
    string GetName();
}
internal interface INamed {
    string GetLabel();
}
internal interface IFontLoader {
    ElementNode Load(string name);
}
[Tag("CSSFontFaceRule")]
internal interface ICssFontFaceRule : ICssRule, ICssNode, IPropertyContainer, System.Collections.Generic.IEnumerable<StyleValue>, System.Collections.IEnumerable {
    [Tag("family")]
    string Family {
        get;
        set;
    }
    [Tag("src")]
    string Source {
        get;
        set;
    }
    [Tag("style")]
    string Style {
        get;
        set;
    }
    [Tag("weight")]
    string Weight {
        get;
        set;
    }
    [Tag("stretch")]
    string Stretch {
        get;
        set;
    }
    [Tag("unicodeRange")]
    string UnicodeRange {
        get;
        set;
    }
    [Tag("variant")]
    string Variant {
        get;
        set;
    }
    [Tag("featureSettings")]
    string FeatureSettings {
        get;
        set;
    }

}
/// <summary>
/// SetCell and AddCell take the same row, column and value arguments and both return an int.
/// HasCell asks about a single cell.
/// </summary>
internal interface IMatrixWriter : IMatrixSource, PlaneView {
    LinearPath GetRow(int row, LinearPath path);
    int SetCell(int row, int column, int value);
    int AddCell(int row, int column, int value);
    bool HasCell(int row, int column);
}
/// <summary>
/// Each of the four document methods takes the document and returns a bool. Only Handle adds a
/// force flag and an argument string.
/// </summary>
internal interface IDocumentHandler {
    string GetTitle();
    bool Handle(IHtmlDocument document, bool force, string argument);
    bool CanHandle(IHtmlDocument document);
    bool Prepare(IHtmlDocument document);
    bool Finish(IHtmlDocument document);
}
[Tag("TextTrackCueList")]
internal interface ITextTrackCueList : System.Collections.Generic.IEnumerable<ITextTrackCue>, System.Collections.IEnumerable {
    [Tag("length")]
    int Length {
        get;
    }
    [System.Runtime.CompilerServices.IndexerName("Item")]
    ITextTrackCue this[int index] {
        get;
    }
    [Tag("getCueById")]
    IVideoTrack GetCueById(string id);
}
/// <summary>
/// Unknown is 0, so an unassigned field reads as Unknown rather than as a real unit.
/// </summary>
internal enum ResolutionUnit : int {
    Unknown = 0,
    DotsInch = 1,
    DotsCm = 2,
}
internal interface IPrinter {
    void Print(int line, int column, string text);
    void PrintLine(int line, string text);
    void Flush();
}
[Tag("CSSPageRule")]
internal interface ICssPageRule : ICssRule, ICssNode {
    [Tag("style")]
    [PropertyName("cssText")]
    ICssStyleDeclaration Style {
        get;
    }

}
[Tag("HTMLTextAreaElement")]
internal interface IHtmlTextAreaElement : IHtmlElement, IElement, Container, Settings, INode, IParentNode, IChildNode, INonDocumentTypeChildNode, IGlobalEventHandlers, ITextInputElement {
    [Tag("select")]
    void Select();
    [Tag("setSelectionRange")]
    void SetSelectionRange(int start, int end, string direction);
}
[Tag("CSSMarginRule")]
internal interface ICssMarginRule : ICssRule, ICssNode {
    [Tag("name")]
    string Name {
        get;
    }
    [Tag("style")]
    [PropertyName("cssText")]
    ICssStyleDeclaration Style {
        get;
    }

}
[Tag("DOMTokenList")]
internal interface IDomTokenList : System.Collections.Generic.IEnumerable<string>, System.Collections.IEnumerable {
    [System.Runtime.CompilerServices.IndexerName("Item")]
    [Tag("item")]
    [Accessor(AccessorKind.Getter)]
    string this[int index] {
        get;
    }
    [Tag("contains")]
    bool Contains(string token);
    [Tag("add")]
    void Add(string[] tokens);
    [Tag("remove")]
    void Remove(string[] tokens);
    [Tag("toggle")]
    bool Toggle(string token, bool force);
}
[System.FlagsAttribute]
internal enum ImageFlags : int {
    REDUCEDIMAGE = 1,
    PAGE = 2,
    MASK = 4,
}
/// <summary>
/// TService is constrained to IService. FetchAsync takes a CancellationToken and returns
/// Task&lt;TService&gt;.
/// </summary>
internal interface ITaskSource<TService> where TService : IService {
    bool Matches(string type);
    System.Threading.Tasks.Task<TService> FetchAsync(ElementStyle style, System.Threading.CancellationToken cancellationToken);
}
internal interface IIntegerWriter {
    void WriteInt(int value);
    void WriteIndex(int value);
    void WriteCount(int value);
    void WriteLong(long value);
    void WriteFloat(float value);
    void WriteDouble(double value);
    void Reset();
}
[Tag("StyleSheet")]
internal interface IStyleSheet : ICssNode {
    void Apply(IElement element);
    string GetProperty(string name);
}
internal interface IContentProvider {
    INamed Provide(StringSource source);
}
/// <summary>
/// Unknown is 0, so a default value reads as Unknown.
/// </summary>
internal enum TaggedContentKind : int {
    Unknown = 0,
    OC = 1,
    Artifact = 2,
    TagSuspect = 3,
    ReversedChars = 4,
    Span = 5,
    Clip = 6,
    AF = 7,
}
/// <summary>
/// Offers synchronous and Task-returning loaders, and the async ones take a CancellationToken.
/// LoadInto parses against an IElement context and returns an INodeList instead of an IParseResult.
/// </summary>
internal interface IDocumentLoader : IEventRegistry, Settings {
    IParseResult LoadFromString(string source);
    IParseResult LoadFromStream(System.IO.Stream stream);
    IParseResult LoadFromStreamWithType(System.IO.Stream stream, string contentType);
    INodeList LoadInto(string source, IElement context);
    System.Threading.Tasks.Task<IParseResult> LoadFromStringAsync(string source, System.Threading.CancellationToken cancellationToken);
    System.Threading.Tasks.Task<IParseResult> LoadFromStreamAsync(System.IO.Stream stream, System.Threading.CancellationToken cancellationToken);
    System.Threading.Tasks.Task<IHtmlDocument> LoadDocumentAsync(IHtmlDocument document, System.Threading.CancellationToken cancellationToken);
}
[Tag("DOMImplementation")]
internal interface IDomImplementation {
    [Tag("createHTMLDocument")]
    IHtmlDocument CreateHtmlDocument(string title);
    [Tag("createDocumentType")]
    IDocumentType CreateDocumentType(string qualifiedName, string publicId, string systemId);
    [Tag("hasFeature")]
    bool HasFeature(string feature, string version);
}
[Tag("HTMLDialogElement")]
internal interface IHtmlDialogElement : IHtmlElement, IElement, Container, Settings, INode, IParentNode, IChildNode, INonDocumentTypeChildNode, IGlobalEventHandlers {
    [Tag("show")]
    void Show(IElement anchor);
    [Tag("showModal")]
    void ShowModal(IElement anchor);
    [Tag("close")]
    void Close(string returnValue);
}
/// <summary>
/// Unknown is 0, so an unset field never reads as MD5.
/// </summary>
internal enum HashAlgorithmKind : int {
    Unknown = 0,
    MD5 = 1,
    SHA1 = 2,
    RIPEMD160 = 3,
    SHA256 = 4,
    SHA384 = 5,
    SHA512 = 6,
}
[Tag("CSSGroupingRule")]
[NoInterfaceObject]
internal interface ICssGroupingRule : ICssRule, ICssNode {
    [Tag("insertRule")]
    int InsertRule(string rule, int index);
    [Tag("deleteRule")]
    void DeleteRule(int index);
}
/// <summary>
/// Transform and TransformInPlace take identical arguments, and both return an ImageBuffer, so
/// callers should keep the returned buffer.
/// </summary>
internal interface IPixelTransform : IIndexedMetrics, IMetricSet {
    ImageBuffer Transform(int tile, int component, int level, PixelTransformOptions options, ImageBuffer buffer);
    ImageBuffer TransformInPlace(int tile, int component, int level, PixelTransformOptions options, ImageBuffer buffer);
}
internal interface IRenderer {
    bool Render(ComparisonKind kind, Rule2 rule);
}
internal interface IStreamReaderSet : IMatrixSource, PlaneView {
    int GetSize(int index);
    int GetCount(int row, int column);
    DataBlock Fill(int index, DataBlock block);
    DataBlock Drain(int index, DataBlock block);
}
internal interface IStreamSource {
    TaskHandleBase Open();
    System.Threading.Tasks.Task OpenAsync(FontFile font);
}
[Tag("CSSRule")]
internal interface ICssRule : ICssNode {
    void Insert(ICssRule rule);
    void Append(StyleContext context);
}
internal enum VerticalAlign : byte {
    Bottom = 0,
    Middle = 1,
    Top = 2,
    Left = 3,
    Right = 4,
}
internal interface IWriter {
    void WriteText(FormSpec form, string text);
    void WriteElement(FormSpec form, string name, string value, AttachmentSource attachment);
}
[Tag("CSSDocumentRule")]
internal interface ICssDocumentRule : ICssConditionRule, ICssGroupingRule, ICssRule, ICssNode {
    ICssRuleSequence GetRules();
}
internal interface IMeasureSource {
    double GetX();
    double GetY();
    double GetZ();
}
[Tag("CSSKeyframeRule")]
internal interface ICssKeyframeRule : ICssRule, ICssNode {
    [Tag("style")]
    ICssStyleDeclaration Style {
        get;
    }

}
[Tag("MediaError")]
internal interface IMediaError {
    [Tag("code")]
    MediaErrorCode Code {
        get;
    }

}
internal interface ITextJoiner {
    string JoinRules(System.Collections.Generic.IEnumerable<ICssNode> nodes);
    string JoinWithFlag(string first, string second, bool flag);
    string JoinAll(System.Collections.Generic.IEnumerable<ICssNode> nodes);
    string JoinPair(string first, string second);
    string JoinWithSeparator(string first, string second, string separator);
    string JoinLines(System.Collections.Generic.IEnumerable<ICssNode> nodes);
    string Escape(string value);
}
internal interface IQuerySource : IRequestSource {
    TaskHandleBase Query(ResourceRequest request);
}
internal enum TextAlignment : byte {
    Left = 0,
    Center = 1,
    Right = 2,
    Justify = 3,
}
[NoInterfaceObject]
internal interface IAsyncSource {
    TaskHandleBase GetAsync();
}
internal interface ILocalizer {
    IDocumentHandler Localize(string name);
}
[Tag("TextTrackList")]
internal interface ITextTrackList : Settings, System.Collections.Generic.IEnumerable<ITextTrack>, System.Collections.IEnumerable {
    [System.Runtime.CompilerServices.IndexerName("Item")]
    [Accessor(AccessorKind.Getter)]
    ITextTrack this[int index] {
        get;
    }
    [Tag("onremovetrack")]
    event DomEventHandler OnRemoveTrack;
}
[System.FlagsAttribute]
internal enum CompressionFlags : int {
    NONE = 0,
    QUANT = 1,
    HUFF = 2,
}
internal interface IAttributeSetter {
    void SetAttribute(IElement element, string name, string value);
}
/// <summary>
/// NonzeroWindingNumber is 0, so it is the default rule.
/// </summary>
internal enum FillRule : int {
    NonzeroWindingNumber = 0,
    EvenOdd = 1,
}
internal interface IScriptLoader {
    bool Exists(string type);
    System.Threading.Tasks.Task<IHtmlDocument> LoadAsync(ResourceRequest request, System.Threading.CancellationToken cancellationToken);
}
/// <summary>
/// Maps a single Container to a FilterResult; any matching method or lambda can serve as the
/// filter.
/// </summary>
internal delegate FilterResult NodeFilter2(Container node);
internal interface IQueryRunner {
    IPseudoElement Run(IElement element, string selector);
}
/// <summary>
/// Byte-backed, with Get as 0, so an unassigned method field reads as Get.
/// </summary>
internal enum HttpMethod : byte {
    Get = 0,
    Post = 1,
    Put = 2,
    Delete = 3,
    Options = 4,
    Head = 5,
    Trace = 6,
    Connect = 7,
}
/// <summary>
/// Get&lt;T&gt; and GetAll&lt;T&gt; accept only reference types because of the class constraint.
/// Create and Remove2 both return an IDocumentSession, and the session is IDisposable.
/// </summary>
internal interface IDocumentSession : Settings, System.IDisposable {
    void Open(IHtmlDocument document);
    IHtmlDocument GetDocument();
    T Get<T>() where T : class;
    System.Collections.Generic.IEnumerable<T> GetAll<T>() where T : class;
    IDocumentSession Create(string name, SessionOptions options);
    IDocumentSession Remove2(string name);
}
[Tag("NodeIterator")]
internal interface INodeIterator {
    [Tag("nextNode")]
    Container NextNode();
    [Tag("previousNode")]
    Container PreviousNode();
}
/// <summary>
/// UNSPECIFIED is 0, so it is the default.
/// </summary>
internal enum AlphaMode : int {
    UNSPECIFIED = 0,
    ASSOCALPHA = 1,
    UNASSALPHA = 2,
}
internal interface IWebSocketSource : IService {
    IMediaController GetSocket();
}
[Tag("DocumentStyle")]
[NoInterfaceObject]
internal interface IDocumentStyle {
    [Tag("enableStyleSheetsForSet")]
    void EnableStyleSheetsForSet(string name);
}
internal interface IBufferSink {
    void Accept(StreamContext2 context);
}
[Tag("CSSStyleDeclaration")]
internal interface ICssStyleDeclaration : IPropertyContainer, System.Collections.Generic.IEnumerable<StyleValue>, System.Collections.IEnumerable, ICssNode, IStyleFormattable {
    [System.Runtime.CompilerServices.IndexerName("Item")]
    [Tag("item")]
    [Accessor(AccessorKind.Getter)]
    string this[int index] {
        get;
    }
    void AddRule(ICssRule rule);
}
[Tag("TextTrack")]
internal interface ITextTrack : Settings {
    [Tag("label")]
    string Label {
        get;
    }
    [Tag("language")]
    string Language {
        get;
    }
    [Tag("mode")]
    TextTrackMode Mode {
        get;
        set;
    }
    [Tag("cues")]
    ITextTrackCueList Cues {
        get;
    }
    [Tag("activeCues")]
    ITextTrackCueList ActiveCues {
        get;
    }
    [Tag("addCue")]
    void AddCue(ITextTrackCue cue);
    [Tag("removeCue")]
    void RemoveCue(ITextTrackCue cue);
}
internal interface IDocumentFetcher {
    bool Exists(string type);
    System.Threading.Tasks.Task<IStyleSheet> FetchAsync(ElementStyle style, StyleOptions options, System.Threading.CancellationToken cancellationToken);
}
[Tag("CharacterData")]
internal interface ICharacterData : Container, Settings, INode, IChildNode, INonDocumentTypeChildNode {
    [Tag("appendData")]
    void AppendData(string value);
    [Tag("insertData")]
    void InsertData(int offset, string value);
    [Tag("replaceData")]
    void ReplaceData(int offset, int count, string value);
}
/// <summary>
/// HashBytes returns a string, while the other three methods return an int.
/// </summary>
internal interface IHasher {
    int HashString(string value);
    int HashWithKey(string value, byte[] key, int length);
    int HashInt(int value);
    string HashBytes(byte[] data, int offset, int count);
}
internal interface IIndexedMetrics : IMetricSet {
    int GetFirst();
    int GetLast();
}
[Tag("CSSCounterStyleRule")]
internal interface ICssCounterStyleRule : ICssRule, ICssNode {
    [Tag("name")]
    string Name {
        get;
        set;
    }
    [Tag("system")]
    string CounterSystem {
        get;
        set;
    }
    [Tag("symbols")]
    string Symbols {
        get;
        set;
    }
    [Tag("additiveSymbols")]
    string AdditiveSymbols {
        get;
        set;
    }
    [Tag("negative")]
    string Negative {
        get;
        set;
    }
    [Tag("prefix")]
    string Prefix {
        get;
        set;
    }
    [Tag("suffix")]
    string Suffix {
        get;
        set;
    }
    [Tag("range")]
    string Range {
        get;
        set;
    }
    [Tag("pad")]
    string Pad {
        get;
        set;
    }
    [Tag("speakAs")]
    string SpeakAs {
        get;
        set;
    }
    [Tag("fallback")]
    string Fallback {
        get;
        set;
    }

}
[Tag("NavigatorID")]
[NoInterfaceObject]
internal interface INavigatorId {
    [Tag("appName")]
    string AppName {
        get;
    }
    [Tag("appVersion")]
    string AppVersion {
        get;
    }
    [Tag("platform")]
    string Platform {
        get;
    }
    [Tag("userAgent")]
    string UserAgent {
        get;
    }

}
[Tag("AudioTrack")]
internal interface IAudioTrack {
    [Tag("id")]
    string Id {
        get;
    }
    [Tag("kind")]
    string Kind {
        get;
    }
    [Tag("label")]
    string Label {
        get;
    }
    [Tag("language")]
    string Language {
        get;
    }
    [Tag("enabled")]
    bool Enabled {
        get;
        set;
    }

}
internal interface IWebSocket : Settings {
    bool Send(string data);
    System.Threading.Tasks.Task<ElementStyle> ReceiveAsync(ElementModel model, System.Threading.CancellationToken cancellationToken);
    void AddHandler(DomEventHandler handler);
    void RemoveHandler(DomEventHandler handler);
    void AddCloseHandler(DomEventHandler handler);
    void RemoveCloseHandler(DomEventHandler handler);
}
/// <summary>
/// Every draw and clip method except DrawElement takes an AffineMatrix2 transform. DrawGlyphs takes
/// an int index array, a Glyph array and a rightToLeft flag.
/// </summary>
internal interface IAudioRenderer {
    void DrawGlyphs(int[] indices, Glyph[] glyphs, ShapeOptions options, FontSettings font, AffineMatrix2 transform, double size, bool rightToLeft);
    void DrawPolygon(Point2D[] points, Rule rule, ContentBuilder builder, AffineMatrix2 transform);
    void DrawPath(PathData path, Rule rule, ContentBuilder builder, AffineMatrix2 transform);
    void DrawImage(Image2 image, Bounds bounds, AffineMatrix2 transform);
    void DrawElement(ChildElement element);
    void ClipRect(Bounds bounds, AffineMatrix2 transform);
    void ClipPolygon(Point2D[] points, AffineMatrix2 transform);
    void ClipPath(PathData path, AffineMatrix2 transform);
    void Flush2();
}
[Tag("ChildNode")]
[NoInterfaceObject]
internal interface IChildNode {
    [Tag("before")]
    void Before(Container[] nodes);
    [Tag("after")]
    void After(Container[] nodes);
    [Tag("replace")]
    void Replace(Container[] nodes);
    [Tag("remove")]
    void Remove();
}
internal interface IFormatResolver {
    IRenderer Resolve(string format);
}
[Tag("NavigatorContentUtils")]
[NoInterfaceObject]
internal interface INavigatorContent {
    [Tag("registerProtocolHandler")]
    void RegisterProtocolHandler(string scheme, string url, string title);
    [Tag("registerContentHandler")]
    void RegisterContentHandler(string mimeType, string url, string title);
}
[Tag("AudioTrackList")]
internal interface IAudioTrackList : Settings, System.Collections.Generic.IEnumerable<IAudioTrack>, System.Collections.IEnumerable {
    [System.Runtime.CompilerServices.IndexerName("Item")]
    [Accessor(AccessorKind.Getter)]
    IAudioTrack this[int index] {
        get;
    }
    [Tag("getTrackById")]
    IAudioTrack GetTrackById(string id);
    [Tag("onaddtrack")]
    event DomEventHandler OnAddTrack;
    [Tag("onremovetrack")]
    event DomEventHandler OnRemoveTrack;
}
internal interface IContextHolder {
    StyleContext GetContext();
    void SetContext(StyleContext context);
    void Bind(string name);
    void Unbind(string name);
}
/// <summary>
/// Nodes write CSS to a TextWriter through an ITextJoiner, which supplies the joining and escaping
/// methods.
/// </summary>
internal interface ICssNode {
    void WriteCss(System.IO.TextWriter writer, ITextJoiner formatter);
}
[Tag("CSSMediaRule")]
internal interface ICssMediaRule : ICssConditionRule, ICssGroupingRule, ICssRule, ICssNode {
    [Tag("media")]
    [PropertyName("mediaText")]
    IMediaList Media {
        get;
    }

}
