/*
 * Holds a document tree together with its document-wide parts (styles, fonts, numbering,
 * properties, annotations, footnotes, revisions, mail merge) and handles loading, saving, cloning
 * and statistics for it. The constructor builds every sub-part and then sets the default character
 * and paragraph formats, so later code can use those formats without null checks. Load and Save
 * pick a reader or writer from the options object. SaveCore first asks ResolveCompatibility, which
 * reads the static currentName shared by all instances, whether InsertContent must add a notice to
 * the document before writing. PageLayout2 keeps a static table of page presets, and DocumentState
 * holds simple flags plus a change event whose handler list is updated without locks.
 */
using System;

internal sealed partial class DocumentModel : ChildElement, ContainerNode2, IDocumentContext {
    /// <summary>
    /// Document-wide default character format. It is changed only through SetCharacterFormat, which
    /// keeps the format's context pointing at this document.
    /// </summary>
    private BodyResult characterFormat;
    private ParagraphFormat paragraphFormat;
    /// <summary>
    /// Extra parts keyed by ComponentKey. SetComponent overwrites any earlier entry for the same
    /// key, and CloneDocument maps every entry through the clone context.
    /// </summary>
    private System.Collections.Generic.Dictionary<ComponentKey, DocumentComponent> components;
    /// <summary>
    /// Static, so one value is shared by every DocumentModel in the process. ResolveCompatibility
    /// reads it on each save whose options are not image or markup writer options.
    /// </summary>
    internal static string currentName;
    private DocumentContext context;
    private StyleCollection styles;
    private ContainerPair documentProperties;
    private RenderOptions2 numberingDefinitions;
    private EditorState fontTable;
    private LayoutSettings layoutSettings;
    private MergeEngine theme;
    private ResourceTable resources;
    private readonly AnnotationCollection annotations;
    private FootnoteCollection footnotes;
    private RevisionCollection revisions;
    private readonly SectionPropertyCollection sectionProperties;
    private DocumentModel parentDocument;
    private MailMergeSettings mailMerge;
    
    /// <summary>
    /// The order matters: the context and collections exist before the parts that take this
    /// document as owner. InitializeDefaults runs last, so both default formats are non-null once
    /// construction ends, which CloneDocument relies on when it clones them without a check.
    /// </summary>
    public DocumentModel() : base(null) {
        this.context = new DocumentContext(this);
        this.components = new System.Collections.Generic.Dictionary<ComponentKey, DocumentComponent>();
        this.styles = new StyleCollection();
        this.documentProperties = new ContainerPair();
        this.fontTable = new EditorState();
        this.layoutSettings = new LayoutSettings();
        this.sections = new RootCollection(this);
        this.theme = new MergeEngine(this);
        this.resources = new ResourceTable();
        this.footnotes = new FootnoteCollection(this);
        this.revisions = new RevisionCollection();
        this.numberingDefinitions = new RenderOptions2(this);
        this.sectionProperties = new SectionPropertyCollection();
        this.pages = new RangeCollection(this);
        this.SetParentDocument(null);
        this.SetMailMerge(new MailMergeSettings(this));
        this.annotations = new AnnotationCollection(this);
        this.InitializeDefaults();
    }
    
    /// <summary>
    /// Only the sections collection is exposed as a child collection. Pages, annotations and
    /// footnotes are not reached through this interface.
    /// </summary>
    System.Collections.Generic.IEnumerable<ElementCollection> ContainerNode2.GetChildCollections() {
        return new ElementCollection[] {
                this.sections};
    }
    
    public override ElementKind2 GetElementKind() {
        return ElementKind2.Document;
    }
    
    public RootCollection GetBodySection() {
        return this.sections;
    }
    
    public BodyResult GetCharacterFormat() {
        return this.characterFormat;
    }
    
    /// <summary>
    /// A null format throws. Passing the current instance returns early, which leaves its context
    /// untouched. Otherwise the old format is detached with SetContext(null) before the new one is
    /// attached, so this setter binds a format to one document at a time.
    /// </summary>
    public void SetCharacterFormat(BodyResult format) {
        if ((format == null)) {
            throw new System.ArgumentNullException();
        }
        if (((object)format == (object)this.characterFormat)) {
            return;
        }
        if ((this.characterFormat != null)) {
            this.characterFormat.SetContext(null);
        }
        format.SetContext(this);
        this.characterFormat = format;
    }
    
    public ParagraphFormat GetParagraphFormat() {
        return this.paragraphFormat;
    }
    
    /// <summary>
    /// Follows the same rules as SetCharacterFormat: null throws, the same instance is a no-op, and
    /// the old format is detached first.
    /// </summary>
    public void SetParagraphFormat(ParagraphFormat format) {
        if ((format == null)) {
            throw new System.ArgumentNullException();
        }
        if (((object)format == (object)this.paragraphFormat)) {
            return;
        }
        if ((this.paragraphFormat != null)) {
            this.paragraphFormat.SetContext(null);
        }
        format.SetContext(this);
        this.paragraphFormat = format;
    }
    
    /// <summary>
    /// Returns default (null) when the key is missing and also when the stored component is not a
    /// T, because of the `as` cast.
    /// </summary>
    internal T GetComponent<T>(ComponentKey key) where T : DocumentComponent {
        DocumentComponent component;
        if (this.components.TryGetValue(key, out component)) {
            return (component as T);
        }
        return default(T);
    }
    
    internal void SetComponent(ComponentKey key, DocumentComponent component) {
        this.components[key] = component;
    }
    
    /// <summary>
    /// Only forwards to SetCurrentName, so the process-wide name and key are updated in the same
    /// way.
    /// </summary>
    public static void ApplyName(string name) {
        SetCurrentName(name);
    }
    
    public static string GetCurrentName() {
        return currentName;
    }
    
    /// <summary>
    /// Changes the static name for every document and passes it to Document2.SetLicenseKey. The
    /// name is then used by later saves through ResolveCompatibility.
    /// </summary>
    public static void SetCurrentName(string name) {
        currentName = name;
        Document2.SetLicenseKey(name);
    }
    
    public DocumentContext GetContext() {
        return this.context;
    }
    
    public StyleCollection GetStyles() {
        return this.styles;
    }
    
    public RangeCollection GetPages() {
        return this.pages;
    }
    
    public ContainerPair GetDocumentProperties() {
        return this.documentProperties;
    }
    
    public RenderOptions2 GetNumberingDefinitions() {
        return this.numberingDefinitions;
    }
    
    /// <summary>
    /// Unlike the format setters, this setter does no null check and no context handling, and it
    /// stores the reference as given.
    /// </summary>
    public void SetNumberingDefinitions(RenderOptions2 definitions) {
        this.numberingDefinitions = definitions;
    }
    
    public EditorState GetFontTable() {
        return this.fontTable;
    }
    
    public LayoutSettings GetLayoutSettings() {
        return this.layoutSettings;
    }
    
    public MergeEngine GetTheme() {
        return this.theme;
    }
    
    public ResourceTable GetResources() {
        return this.resources;
    }
    
    public AnnotationCollection GetAnnotations() {
        return this.annotations;
    }
    
    internal FootnoteCollection GetFootnotes() {
        return this.footnotes;
    }
    
    internal RevisionCollection GetRevisions() {
        return this.revisions;
    }
    
    internal SectionPropertyCollection GetSectionProperties() {
        return this.sectionProperties;
    }
    
    internal DocumentModel GetParentDocument() {
        return this.parentDocument;
    }
    
    internal void SetParentDocument(DocumentModel document) {
        this.parentDocument = document;
    }
    
    internal MailMergeSettings GetMailMerge() {
        return this.mailMerge;
    }
    
    private void SetMailMerge(MailMergeSettings settings) {
        this.mailMerge = settings;
    }
    
    /// <summary>
    /// Block-level elements, block nodes, items, arrays and sections are located through the body
    /// section's GetChildRange. Any other element type falls back to the base default range.
    /// </summary>
    internal override NodeRange ResolveChild(ChildElement element, NodePosition position) {
        if (((((element is BlockElement) 
                    || (element is BlockNode)) 
                    || (element is ElementItem)) 
                    || (element is ArrayNode)) 
                    || (element is Section2)) {
            return this.GetBodySection().GetChildRange(element, position);
        }
        return base.DefaultChildRange(element, position);
    }
    
    /// <summary>
    /// The default span runs from the start marker to the end marker of the body section, so it
    /// covers all section content.
    /// </summary>
    protected override NodeRange CreateDefaultSpan() {
        return new NodeRange(new NodePosition(this.GetBodySection(), NodeFlag.Start), new NodePosition(this.GetBodySection(), NodeFlag.End));
    }
    
    /// <summary>
    /// Starts from a fresh DocumentModel, which already has default formats, and then overwrites
    /// its parts. Any parent document is deep-copied recursively through CopyDocument(true). Font
    /// table and layout settings are cloned directly. Property entries are copied key by key, and
    /// annotations through Clone2. The formats, numbering, components and mail merge then go
    /// through a single CloneContext, so references between them map to the same cloned objects.
    /// Pages and sections are copied only when deep is true.
    /// </summary>
    protected override ChildElement CloneDocument(bool deep) {
        DocumentModel copy = new DocumentModel();
        copy.SetParentDocument(this.GetParentDocument()?.CopyDocument(true));
        copy.fontTable = this.GetFontTable().Clone();
        copy.layoutSettings = this.GetLayoutSettings().Clone();
        // Secondary property values are objects and are assigned as they are, so the copy and the
        // source refer to the same value instances.
        foreach (System.Collections.Generic.KeyValuePair<string, object> property in this.GetDocumentProperties().GetSecondaryStore()) {
            copy.GetDocumentProperties().GetSecondaryStore()[property.Key] = property.Value;
        }
        foreach (System.Collections.Generic.KeyValuePair<PrivovanSoft.Document.BuiltInDocumentProperty, string> property in this.GetDocumentProperties().GetPrimaryStore()) {
            copy.GetDocumentProperties().GetPrimaryStore()[property.Key] = property.Value;
        }
        foreach (ManifestEntry entry in this.GetAnnotations()) {
            copy.GetAnnotations().Add(entry.Clone2());
        }
        // The context is created with this document as source and the copy as target. That is the
        // pairing ImportNode checks for later in this method.
        CloneContext cloneContext = new CloneContext(this, copy, CloneOption.Full);
        copy.SetCharacterFormat(((BodyResult)(this.GetCharacterFormat().Clone(cloneContext))));
        copy.SetParagraphFormat(((ParagraphFormat)(this.GetParagraphFormat().Clone(cloneContext))));
        copy.numberingDefinitions = this.GetNumberingDefinitions().Clone(cloneContext);
        foreach (System.Collections.Generic.KeyValuePair<ComponentKey, DocumentComponent> component in this.components) {
            copy.components[component.Key] = cloneContext.Map(component.Value);
        }
        copy.SetMailMerge(this.GetMailMerge().Clone(cloneContext));
        if (deep) {
            // Skips ranges that were already cloned as a side effect of the earlier context-based
            // clones, so no range is added to the copy's pages twice.
            foreach (BookmarkRange range in this.GetPages()) {
                if (!cloneContext.GetClonedNodes().ContainsKey(range)) {
                    BookmarkRange clonedRange = copy.ImportNode<BookmarkRange>(range, true, cloneContext);
                    copy.GetPages().Add(clonedRange);
                }
            }
            // Sections are imported after pages, so ranges cloned above are already in the context
            // map when section content refers to them.
            foreach (Section2 section in this.GetBodySection()) {
                Section2 clonedSection = copy.ImportNode<Section2>(section, true, cloneContext);
                copy.GetBodySection().Add(clonedSection);
            }
        }
        return copy;
    }
    
    /// <summary>
    /// Public typed wrapper around CloneDocument. The cast always succeeds because CloneDocument
    /// constructs a DocumentModel.
    /// </summary>
    public DocumentModel CopyDocument(bool deep) {
        return ((DocumentModel)(this.CloneDocument(deep)));
    }
    
    /// <summary>
    /// Both checks must hold: the node must belong to the context's source, and this document must
    /// be its target. Otherwise it throws ArgumentException. The `as T` cast returns null if
    /// CloneWith produces a different type.
    /// </summary>
    public T ImportNode<T>(T node, bool deep, CloneContext cloneContext) where T : ChildElement {
        if (((node.GetDocument() != cloneContext.GetSource()) 
                    || (this.GetDocument() != cloneContext.GetTarget()))) {
            throw new System.ArgumentException(ResourceStringDecoder.GetString(508090266));
        }
        return (node.CloneWith(cloneContext, deep) as T);
    }
    
    /// <summary>
    /// Builds a new context from the node's document to this document on each call. Nodes exported
    /// in separate calls therefore do not share a clone map, and a node they both reference is
    /// cloned once per call.
    /// </summary>
    public T ExportNode<T>(T node, bool deep) where T : ChildElement {
        CloneContext cloneContext = new CloneContext(node.GetDocument(), this);
        return (node.CloneWith(cloneContext, deep) as T);
    }
    
    /// <summary>
    /// Starts from the executing assembly's name. If the lower-cased name contains the first
    /// decoded substring it is replaced by one decoded string; otherwise the second substring is
    /// tried, and only the first match applies. The result is that name, a decoded separator, and
    /// the assembly version.
    /// </summary>
    internal static string GetVersionString() {
        string name = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name.ToString();
        string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        if ((name.ToLower().IndexOf(ResourceStringDecoder.GetString(508121345)) != -1)) {
            name = ResourceStringDecoder.GetString(508121360);
        }
        else {
            if ((name.ToLower().IndexOf(ResourceStringDecoder.GetString(508121572)) != -1)) {
                name = ResourceStringDecoder.GetString(508121592);
            }
        }
        return ((name 
                    + ResourceStringDecoder.GetString(508121557)) 
                    + version);
    }
    
    /// <summary>
    /// Wraps the document and flags in a PageLayout, passing int.MaxValue as the third argument.
    /// </summary>
    public PageLayout CreatePageIterator(FormatFlags flags) {
        return new PageLayout(this, flags, int.MaxValue);
    }
    
    public PageLayout CreateDefaultPageIterator() {
        return this.CreatePageIterator(new FormatFlags());
    }
    
    /// <summary>
    /// The caller keeps ownership of the stream; it is read but not disposed here. A null reader
    /// from the options raises NotImplementedException. Any exception thrown by Read is rethrown as
    /// an IOException with the same message and the original as inner exception.
    /// </summary>
    public static DocumentModel Load(System.IO.Stream stream, IProcessingOptions options) {
        if ((stream == null)) {
            throw new System.ArgumentNullException(ResourceStringDecoder.GetString(508121567));
        }
        if ((options == null)) {
            throw new System.ArgumentNullException(ResourceStringDecoder.GetString(508121514));
        }
        if ((stream.CanRead != true)) {
            throw new System.ArgumentException(ResourceStringDecoder.GetString(508121525));
        }
        IStreamReader reader = options.CreateWriter();
        if ((reader == null)) {
            throw new System.NotImplementedException();
        }
        try {
            return reader.Read(stream, options);
        }
        catch (System.Exception exception) {
            throw new System.IO.IOException(exception.Message, exception);
        }
    }
    
    /// <summary>
    /// A path is treated as remote only when it is non-empty and starts with a decoded prefix; null
    /// or empty paths take the local branch. For RenderOptions, an empty or null text on a local
    /// path is set to the path's directory, and a remote path always replaces the text with the
    /// absolute URI. Local paths with existing text are left unchanged.
    /// </summary>
    public static DocumentModel Load(string path, IProcessingOptions options) {
        bool isRemote = false;
        if ((((path != null) 
                    && (path != string.Empty)) 
                    && path.StartsWith(ResourceStringDecoder.GetString(508179209)))) {
            isRemote = true;
        }
        if ((options is RenderOptions)) {
            if (((((options as RenderOptions).GetText() == string.Empty) 
                        || ((options as RenderOptions).GetText() == null)) 
                        && (isRemote == false))) {
                (options as RenderOptions).SetText(System.IO.Path.GetDirectoryName(path));
            }
            else if ((isRemote == true)) {
                (options as RenderOptions).SetText(new System.Uri(path).AbsoluteUri);
            }
        }
        // In both branches the stream is disposed in finally after the stream overload returns or
        // throws, so a failed load does not leave the file or download open.
        if ((isRemote == true)) {
            using (System.Net.WebClient client = new System.Net.WebClient()) {
            System.IO.Stream stream = client.OpenRead(path);
            DocumentModel document;
            try {
                document = DocumentModel.Load(stream, options);
            }
            finally {
                if ((stream != null)) {
                    ((System.IDisposable)(stream)).Dispose();
                }
            }
            return document;
            }
        }
        else {
            // FileShare.Read lets other readers keep the file open while it loads, but a
            // concurrent writer makes the open fail.
            System.IO.FileStream stream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            DocumentModel document;
            try {
                document = DocumentModel.Load(stream, options);
            }
            finally {
                if ((stream != null)) {
                    ((System.IDisposable)(stream)).Dispose();
                }
            }
            return document;
        }
    }
    
    /// <summary>
    /// Detect derives the options from the path, starting from the default options, and the result
    /// goes through the path overload with its remote and local handling.
    /// </summary>
    public static DocumentModel LoadFromFile(string path) {
        return DocumentModel.Load(path, IProcessingOptions.Detect(path, IProcessingOptions.CreateDefault()));
    }
    
    /// <summary>
    /// The writer comes from options.CreateModel, and a null writer raises NotImplementedException.
    /// For options other than image and markup writer options, an Expired result inserts notice
    /// kind 1 and Evaluation inserts kind 0; any other result leaves the document as it is. The
    /// insertion changes this document itself, so the added content stays after the save, and each
    /// qualifying save adds it again.
    /// </summary>
    private void SaveCore(System.IO.Stream stream, ExportOptions2 options) {
        IDocumentWriter writer = options.CreateModel();
        if ((writer == null)) {
            throw new System.NotImplementedException();
        }
        if ((!(options is ImageOptions) 
                    && !(options is MarkupWriterOptions))) {
            FormatDetector.DocumentFormat format = DocumentModel.ResolveCompatibility(options);
            if ((format == FormatDetector.DocumentFormat.Expired)) {
                this.InsertContent(1, options);
            }
            else if ((format == FormatDetector.DocumentFormat.Evaluation)) {
                this.InsertContent(0, options);
            }
        }
        writer.Write(this, stream, options);
    }
    
    /// <summary>
    /// Validates the arguments before any work is done. The stream must be writable and is not
    /// disposed, so the caller keeps ownership.
    /// </summary>
    public void Save(System.IO.Stream stream, ExportOptions2 options) {
        if ((stream == null)) {
            throw new System.ArgumentNullException(ResourceStringDecoder.GetString(508121491));
        }
        if ((options == null)) {
            throw new System.ArgumentNullException(ResourceStringDecoder.GetString(508121502));
        }
        if ((stream.CanWrite != true)) {
            throw new System.ArgumentException(ResourceStringDecoder.GetString(508121193));
        }
        this.SaveCore(stream, options);
    }
    
    /// <summary>
    /// File.Create creates or truncates the file before SetFileName and SaveCore run. If saving
    /// throws, the stream is still disposed in finally, and the file created so far stays on disk.
    /// </summary>
    public void Save(string path, ExportOptions2 options) {
        if ((options == null)) {
            throw new System.ArgumentNullException(ResourceStringDecoder.GetString(508121156));
        }
        System.IO.Stream stream = System.IO.File.Create(path);
        try {
            options.SetFileName(path);
            this.SaveCore(stream, options);
        }
        finally {
            if ((stream != null)) {
                ((System.IDisposable)(stream)).Dispose();
            }
        }
    }
    
    /// <summary>
    /// The export options, and through them the writer, are chosen from the file name, then the
    /// path overload of Save runs.
    /// </summary>
    public void SaveAs(string path) {
        this.Save(path, ExportOptions2.FromFileName(path));
    }
    
    /// <summary>
    /// Same as EnumerateParagraphsFiltered(true).
    /// </summary>
    public System.Collections.Generic.IEnumerable<ParagraphEntry> EnumerateParagraphs() {
        return new ParagraphEnumerator(this, true);
    }
    
    public System.Collections.Generic.IEnumerable<ParagraphEntry> EnumerateParagraphsFiltered(bool filter) {
        return new ParagraphEnumerator(this, filter);
    }
    
    /// <summary>
    /// Pages is the count of lines produced by a default page iterator. The other figures add up
    /// each paragraph under every section. Paragraphs with no inlines are skipped entirely, so they
    /// add neither to the paragraph count nor to any other total. All results are stored as strings
    /// and overwrite earlier values in the primary property store.
    /// </summary>
    public void UpdateStatistics() {
        this.GetDocumentProperties().GetPrimaryStore()[PrivovanSoft.Document.BuiltInDocumentProperty.Pages] = System.Linq.Enumerable.Count(this.CreateDefaultPageIterator().Lines()).ToString();
        int words = 0;
        int characters = 0;
        int charactersWithSpaces = 0;
        int paragraphs = 0;
        // The pattern is built and compiled on each call, and every match in a paragraph's text
        // counts as one word.
        System.Text.RegularExpressions.Regex wordPattern = new System.Text.RegularExpressions.Regex(ResourceStringDecoder.GetString(508121167), ((System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled)));
        foreach (Section2 section in this.GetBodySection()) {
            foreach (BlockCollection paragraph in section.GetBlocks().GetDescendants(true, new ElementKind2[] {
                        ElementKind2.Paragraph})) {
                if ((paragraph.GetInlines().Count == 0)) {
                    continue;
                }
                string text;
                text = paragraph.GetContentRange().ToText(ResourceStringDecoder.GetString(508198635), string.Empty, string.Empty, string.Empty, true, true, true, false);
                words = (words + wordPattern.Matches(text).Count);
                // Space, tab, LF, VT and CR are excluded; all other characters count. For the text
                // "ab c\r" this adds 3 here and 5 to charactersWithSpaces.
                characters = (characters + System.Linq.Enumerable.Count(text, c => ((c != ' ') && (c != '\t') && (c != '\n') && (c != '\v') && (c != '\r'))));
                charactersWithSpaces = (charactersWithSpaces + text.Length);
                paragraphs = (paragraphs + 1);
            }
        }
        this.GetDocumentProperties().GetPrimaryStore()[PrivovanSoft.Document.BuiltInDocumentProperty.Characters] = characters.ToString();
        this.GetDocumentProperties().GetPrimaryStore()[PrivovanSoft.Document.BuiltInDocumentProperty.CharactersWithSpaces] = charactersWithSpaces.ToString();
        this.GetDocumentProperties().GetPrimaryStore()[PrivovanSoft.Document.BuiltInDocumentProperty.Words] = words.ToString();
        this.GetDocumentProperties().GetPrimaryStore()[PrivovanSoft.Document.BuiltInDocumentProperty.Paragraphs] = paragraphs.ToString();
    }
    
    /// <summary>
    /// The runtime type of the key chooses which default format the resolver receives: character
    /// format for BodyResult, paragraph format for ParagraphFormat. A resolver that returns false,
    /// or any other key type, gives default(TResult).
    /// </summary>
    internal TResult ResolveFrom<TResult>(CacheKey key, ContentResolver<TResult> resolver, object[] arguments) {
        if ((key is BodyResult)) {
            TResult result;
            if (resolver(this.GetCharacterFormat(), out result, arguments)) {
                return result;
            }
            return default(TResult);
        }
        else {
            if ((key is ParagraphFormat)) {
                TResult result;
                if (resolver(this.GetParagraphFormat(), out result, arguments)) {
                    return result;
                }
                return default(TResult);
            }
        }
        return default(TResult);
    }
    
    /// <summary>
    /// Runs as the last constructor step. It sets the default character size and the font named by
    /// a decoded string, paragraph spacing 8, indent unit Multiple, and the given first-line
    /// indent.
    /// </summary>
    private void InitializeDefaults() {
        this.SetCharacterFormat(new BodyResult());
        this.GetCharacterFormat().SetSize(11);
        this.GetCharacterFormat().SetFontName(ResourceStringDecoder.GetString(508046825));
        this.SetParagraphFormat(new ParagraphFormat());
        this.GetParagraphFormat().SetSpacingValue(8);
        this.GetParagraphFormat().SetIndentUnit(BorderType.Multiple);
        this.GetParagraphFormat().SetFirstLineIndent(1.0791666666666666);
    }
    
    /// <summary>
    /// Makes sure one section exists, then sizes everything from the last section's page setup.
    /// scale is the integer page width divided by 100, plus 1; for a width of 612 that is 7. The
    /// shape then sits at x = 612 - 77*7 = 73 and y = height - 56. It is 490 wide and 6*7 + 3.5 =
    /// 45.5 high, and its text size is 2*7 = 14. The returned list holds whatever was added, and
    /// SaveCore ignores it.
    /// </summary>
    internal System.Collections.Generic.List<ChildElement> InsertContent(int kind, ExportOptions2 options) {
        DocumentModel document = this;
        if ((document.GetBodySection().Count == 0)) {
            document.GetBodySection().Add(new Section2(document));
        }
        Section2 section = ((Section2)(document.GetBodySection().GetLast()));
        int scale = ((((int)(section.GetPageSetup().GetPageWidth())) / 100) 
                        + 1);
        IColorSpace shape = new IColorSpace(document, ContextualNode.CreateSession(new Measurement((section.GetPageSetup().GetPageWidth() - (77 * scale)), LengthUnit.Point, DataSource2.Page), new EndPoint((section.GetPageSetup().GetPageHeight() - (8 * scale)), LengthUnit.Point, ArrowKind2.Page), new ColorRange((70 * scale), ((6 
                                    * scale) 
                                    + (scale / 2d)))));
        ((RenderState)(shape.GetRenderState())).SetTarget(PathOp.Behind);
        // The shape has no outline and a transparent fill and is placed behind the text, so only
        // the text inside it is visible.
        shape.GetOutline().GetFill().SetNone();
        shape.GetFillFormat().SetColor(ArgbColor.Transparent);
        string prefix;
        string suffix;
        string caption;
        // GetNotice also fills caption, but both branches below overwrite it. Only prefix and
        // suffix are used, and only when kind is 0.
        FormatDetector.GetNotice(out prefix, out suffix, out caption);
        string title;
        string link = string.Empty;
        if ((kind == 0)) {
            title = ((((prefix + ResourceStringDecoder.GetString(508186923)) 
                        + suffix) 
                        + ResourceStringDecoder.GetString(508121125)));
            caption = ResourceStringDecoder.GetString(508121139);
            link = ResourceStringDecoder.GetString(508121312);
        }
        else {
            title = ResourceStringDecoder.GetString(508121285);
            caption = ResourceStringDecoder.GetString(508121224);
            link = ResourceStringDecoder.GetString(508121964);
        }
        ParagraphFormat format = new ParagraphFormat();
        format.SetFirstLineIndent(1);
        format.SetSpacingValue(0);
        format.SetSpaceAfter(0);
        BlockCollection firstParagraph = new BlockCollection(document);
        firstParagraph.SetFormat(format.Clone());
        BodyResult captionFormat = new BodyResult();
        captionFormat.SetSize((2 * scale));
        captionFormat.SetFontName(FontCatalog.Fonts()[ResourceStringDecoder.GetString(508046825)].GetFamilyName());
        captionFormat.SetColor(ArgbColor.Red);
        captionFormat.SetUnderline(UnderlineKind.Single);
        captionFormat.SetBold(true);
        TextElement2 captionText = new TextElement2(this, caption);
        captionText.SetFormat(captionFormat);
        BlockMarker marker = new BlockMarker(document, caption, new BlockElement[] {
                    captionText});
        BodyResult titleFormat = new BodyResult();
        titleFormat.SetSize((2 * scale));
        titleFormat.SetFontName(FontCatalog.Fonts()[ResourceStringDecoder.GetString(508046825)].GetFamilyName());
        titleFormat.SetColor(ArgbColor.Black);
        titleFormat.SetBold(true);
        BodyResult linkFormat = new BodyResult();
        linkFormat.SetSize((2 * scale));
        linkFormat.SetFontName(FontCatalog.Fonts()[ResourceStringDecoder.GetString(508046825)].GetFamilyName());
        linkFormat.SetColor(ArgbColor.Black);
        // Builds the shape content in this order: an empty paragraph with zero spacing, then the
        // bold title, then the link text. The caption marker is appended at the resulting
        // position.
        NodePosition position = shape.GetContent().Blocks().GetRange().End().InsertRange(firstParagraph.GetContentRange()).InsertText(title, titleFormat).InsertText(link, linkFormat);
        position.InsertRange(marker.GetContentRange());
        // How the notice is delivered depends on the options. SectionSettings copies the shape's
        // paragraphs into the last section. TextWriterOptions writes their plain text through a
        // TextBuilder. Any other options append the shape itself at the end of the document.
        if ((options is SectionSettings)) {
            Section2 lastSection = System.Linq.Enumerable.Last<Section2>(document.GetBodySection());
            System.Collections.Generic.List<ChildElement> inserted = new System.Collections.Generic.List<ChildElement>();
            foreach (BlockNode block in shape.GetContent().Blocks()) {
                // Deep clones are added, so the paragraphs stay in the shape and the section gets
                // independent copies.
                BlockCollection copy = ((BlockCollection)(block)).Clone(true);
                inserted.Add(copy);
                lastSection.GetBlocks().Add(copy);
            }
            return inserted;
        }
        else {
            if ((options is TextWriterOptions)) {
                System.Collections.Generic.List<ChildElement> inserted = new System.Collections.Generic.List<ChildElement>();
                TextBuilder builder = new TextBuilder(document);
                builder.Reset();
                // Each paragraph in the shape is cast to BlockCollection. The builder's current
                // element is recorded before its text is written, so the list holds the element
                // each line went into.
                foreach (BlockCollection paragraph in shape.GetContent().Blocks()) {
                    inserted.Add(builder.GetCurrentElement());
                    builder.WriteText(paragraph.GetContentRange().ToText(string.Empty, string.Empty, string.Empty, string.Empty, true, true, true, true));
                }
                return inserted;
            }
            else {
                document.GetContentRange().End().Append(shape);
                System.Collections.Generic.List<ChildElement> inserted = new System.Collections.Generic.List<ChildElement>();
                inserted.Add(shape);
                return inserted;
            }
        }
    }
    
    /// <summary>
    /// The options type maps to a hint, and the first matching test wins; unknown types keep
    /// Primary. The code obtained from currentName then decides the result. DocumentOnly accepts
    /// Primary, Rich, Render and Fixed. Converter codes also accept Text. Viewer accepts only
    /// Layout. Every other code, including the default case, returns Detect's result directly. For
    /// example, a Viewer code with TextWriterOptions gives hint Text and returns Evaluation, so
    /// SaveCore inserts notice kind 0.
    /// </summary>
    internal static FormatDetector.DocumentFormat ResolveCompatibility(object options) {
        FormatHint hint = FormatHint.Primary;
        if (((options is ReaderOptions) 
                    || (options is ReaderOptions2))) {
            hint = FormatHint.Primary;
        }
        else {
            if (((options is MarkupReaderOptions) 
                        || (options is MarkupWriterOptions))) {
                hint = FormatHint.Markup;
            }
            else {
                if (((options is RichReaderOptions) 
                            || (options is RichWriterOptions))) {
                    hint = FormatHint.Rich;
                }
                else {
                    if (((options is RenderOptions) 
                                || (options is ExportOptions))) {
                        hint = FormatHint.Render;
                    }
                    else {
                        if ((options is TextWriterOptions)) {
                            hint = FormatHint.Text;
                        }
                        else {
                            if (((options is FixedReaderOptions) 
                                        || (options is FixedWriterOptions))) {
                                hint = FormatHint.Fixed;
                            }
                            else {
                                if ((options is FormatFlags)) {
                                    hint = FormatHint.Layout;
                                }
                            }
                        }
                    }
                }
            }
        }
        // Any exception from GetCode or Detect is swallowed and the method falls through to
        // Evaluation.
        try {
            switch (FormatDetector.GetCode(DocumentModel.currentName)) {
                case FormatDetector.FormatCode.Ultimate:
                case FormatDetector.FormatCode.Enterprise:
                case FormatDetector.FormatCode.Site:
                    return FormatDetector.Detect(DocumentModel.currentName);
                
                case FormatDetector.FormatCode.DocumentOnly:
                    if (((((hint == FormatHint.Primary) 
                                    || (hint == FormatHint.Rich)) 
                                    || (hint == FormatHint.Render)) 
                                    || (hint == FormatHint.Fixed))) {
                        return FormatDetector.Detect(DocumentModel.currentName);
                    }
                    return FormatDetector.DocumentFormat.Evaluation;
                
                case FormatDetector.FormatCode.Developer:
                    return FormatDetector.Detect(DocumentModel.currentName);
                
                case FormatDetector.FormatCode.Team:
                    return FormatDetector.Detect(DocumentModel.currentName);
                
                case FormatDetector.FormatCode.Business:
                    return FormatDetector.Detect(DocumentModel.currentName);
                
                case FormatDetector.FormatCode.Professional:
                    return FormatDetector.Detect(DocumentModel.currentName);
                
                case FormatDetector.FormatCode.Standard:
                    return FormatDetector.Detect(DocumentModel.currentName);
                
                case FormatDetector.FormatCode.Converter:
                case FormatDetector.FormatCode.ConverterPlus:
                    if ((((((hint == FormatHint.Primary) 
                                    || (hint == FormatHint.Rich)) 
                                    || (hint == FormatHint.Fixed)) 
                                    || (hint == FormatHint.Render)) 
                                    || (hint == FormatHint.Text))) {
                        return FormatDetector.Detect(DocumentModel.currentName);
                    }
                    return FormatDetector.DocumentFormat.Evaluation;
                
                case FormatDetector.FormatCode.Viewer:
                    if ((hint == FormatHint.Layout)) {
                        return FormatDetector.Detect(DocumentModel.currentName);
                    }
                    return FormatDetector.DocumentFormat.Evaluation;
                
                case FormatDetector.FormatCode.Server:
                    return FormatDetector.Detect(DocumentModel.currentName);
                
                default:
                    return FormatDetector.Detect(DocumentModel.currentName);
            }
        }
        catch {
        }
        return FormatDetector.DocumentFormat.Evaluation;
    }
}
/// <summary>
/// Page size, gutter and margin values kept as doubles in points. Every setter clamps negative
/// input to 0, so SetMarginLeft(-5) stores 0. A static table holds presets for A4 and A4Transverse,
/// both built from the same twip values converted to points.
/// </summary>
internal sealed class PageLayout2 {
    
    private static System.Collections.Generic.Dictionary<PaperKind, PageLayout2> presets;
    
    private double width;
    
    private double height;
    
    private double gutter;
    
    private double marginLeft;
    
    private double marginRight;
    
    private double marginTop;
    
    private double marginBottom;
    
    public PageLayout2() {
    }
    
    /// <summary>
    /// Each paper kind gets its own instance. A caller changing the shared A4 preset therefore does
    /// not change the A4Transverse one.
    /// </summary>
    static PageLayout2() {
        presets = new System.Collections.Generic.Dictionary<PaperKind, PageLayout2>();
        System.Collections.Generic.Dictionary<PaperKind, PageLayout2> table = presets;
        PageLayout2 layout = new PageLayout2();
        layout.SetMarginBottom(UnitConverter.Convert(1134, LengthUnit.Twip, LengthUnit.Point));
        layout.SetMarginTop(UnitConverter.Convert(850, LengthUnit.Twip, LengthUnit.Point));
        layout.SetWidth(UnitConverter.Convert(1134, LengthUnit.Twip, LengthUnit.Point));
        layout.SetMarginRight(UnitConverter.Convert(1701, LengthUnit.Twip, LengthUnit.Point));
        layout.SetMarginLeft(UnitConverter.Convert(720, LengthUnit.Twip, LengthUnit.Point));
        layout.SetHeight(UnitConverter.Convert(720, LengthUnit.Twip, LengthUnit.Point));
        layout.SetGutter(0);
        table[PaperKind.A4] = layout;
        System.Collections.Generic.Dictionary<PaperKind, PageLayout2> otherTable = presets;
        PageLayout2 otherLayout = new PageLayout2();
        otherLayout.SetMarginBottom(UnitConverter.Convert(1134, LengthUnit.Twip, LengthUnit.Point));
        otherLayout.SetMarginTop(UnitConverter.Convert(850, LengthUnit.Twip, LengthUnit.Point));
        otherLayout.SetWidth(UnitConverter.Convert(1134, LengthUnit.Twip, LengthUnit.Point));
        otherLayout.SetMarginRight(UnitConverter.Convert(1701, LengthUnit.Twip, LengthUnit.Point));
        otherLayout.SetMarginLeft(UnitConverter.Convert(720, LengthUnit.Twip, LengthUnit.Point));
        otherLayout.SetHeight(UnitConverter.Convert(720, LengthUnit.Twip, LengthUnit.Point));
        otherLayout.SetGutter(0);
        otherTable[PaperKind.A4Transverse] = otherLayout;
    }
    
    /// <summary>
    /// In Reference mode the stored preset itself is returned, so any change to it is seen by every
    /// later Reference caller. Other modes return a field-by-field copy. A kind missing from the
    /// table returns null.
    /// </summary>
    internal static PageLayout2 GetPreset(PaperKind kind, CopyMode mode) {
        PageLayout2 preset;
        if (presets.TryGetValue(kind, out preset)) {
            if ((mode == CopyMode.Reference)) {
                return preset;
            }
            PageLayout2 copy = new PageLayout2();
            copy.SetMarginRight(preset.GetMarginRight());
            copy.SetMarginBottom(preset.GetMarginBottom());
            copy.SetMarginTop(preset.GetMarginTop());
            copy.SetWidth(preset.GetWidth());
            copy.SetMarginLeft(preset.GetMarginLeft());
            copy.SetHeight(preset.GetHeight());
            copy.SetGutter(preset.GetGutter());
            return copy;
        }
        return null;
    }
    
    public double GetWidth() {
        return this.width;
    }
    
    /// <summary>
    /// Clamps to 0. A NaN value also ends up as NaN, because Math.Max returns NaN when either
    /// argument is NaN.
    /// </summary>
    public void SetWidth(double value) {
        this.width = Math.Max(0, value);
    }
    
    public double GetHeight() {
        return this.height;
    }
    
    public void SetHeight(double value) {
        this.height = Math.Max(0, value);
    }
    
    public double GetGutter() {
        return this.gutter;
    }
    
    public void SetGutter(double value) {
        this.gutter = Math.Max(0, value);
    }
    
    public double GetMarginLeft() {
        return this.marginLeft;
    }
    
    public void SetMarginLeft(double value) {
        this.marginLeft = Math.Max(0, value);
    }
    
    public double GetMarginRight() {
        return this.marginRight;
    }
    
    public void SetMarginRight(double value) {
        this.marginRight = Math.Max(0, value);
    }
    
    public double GetMarginTop() {
        return this.marginTop;
    }
    
    public void SetMarginTop(double value) {
        this.marginTop = Math.Max(0, value);
    }
    
    public double GetMarginBottom() {
        return this.marginBottom;
    }
    
    public void SetMarginBottom(double value) {
        this.marginBottom = Math.Max(0, value);
    }
    
    /// <summary>
    /// Copies all seven values through the setters. Stored values are already non-negative, so the
    /// clamping leaves them unchanged.
    /// </summary>
    public PageLayout2 Clone() {
        PageLayout2 copy = new PageLayout2();
        copy.SetWidth(this.GetWidth());
        copy.SetHeight(this.GetHeight());
        copy.SetGutter(this.GetGutter());
        copy.SetMarginLeft(this.GetMarginLeft());
        copy.SetMarginRight(this.GetMarginRight());
        copy.SetMarginTop(this.GetMarginTop());
        copy.SetMarginBottom(this.GetMarginBottom());
        return copy;
    }
}
/// <summary>
/// A display name, three flags and a change event. A new state starts with an empty name, disabled,
/// not read-only and dirty. None of the setters raise the event; only RaiseChanged does.
/// </summary>
internal sealed class DocumentState {
    
    private string displayName;
    
    private bool enabled;
    
    private bool readOnly;
    
    private bool dirty;
    
    private System.EventHandler<ChangeArgs> changed;
    
    public DocumentState() {
        this.SetDisplayName(string.Empty);
        this.SetEnabled(false);
        this.SetReadOnly(false);
        this.SetDirty(true);
    }
    
    public static DocumentState Create() {
        return new DocumentState();
    }
    
    public string GetDisplayName() {
        return this.displayName;
    }
    
    /// <summary>
    /// Null throws ArgumentNullException, while an empty string is accepted and is the starting
    /// value.
    /// </summary>
    public void SetDisplayName(string name) {
        if ((name == null)) {
            throw new System.ArgumentNullException(ResourceStringDecoder.GetString(508450688));
        }
        this.displayName = name;
    }
    
    public bool IsEnabled() {
        return this.enabled;
    }
    
    public void SetEnabled(bool value) {
        this.enabled = value;
    }
    
    public bool IsReadOnly() {
        return this.readOnly;
    }
    
    public void SetReadOnly(bool value) {
        this.readOnly = value;
    }
    
    public bool IsDirty() {
        return this.dirty;
    }
    
    public void SetDirty(bool value) {
        this.dirty = value;
    }
    
    /// <summary>
    /// The field is read once for the null-conditional call. A handler removed on another thread
    /// after that read still runs for this call.
    /// </summary>
    internal void RaiseChanged(ChangeArgs args) {
        this.changed?.Invoke(this, args);
    }
    
    /// <summary>
    /// Lock-free add: combines the handler with the value that was read and swaps it in only if the
    /// field still holds that value, and retries if another thread changed it first. Adding the
    /// same handler twice makes it run twice.
    /// </summary>
    public void AddChangedHandler(System.EventHandler<ChangeArgs> handler) {
        System.EventHandler<ChangeArgs> current = this.changed;
        System.EventHandler<ChangeArgs> expected;
        do {
            expected = current;
            System.EventHandler<ChangeArgs> combined = ((System.EventHandler<ChangeArgs>)(System.Delegate.Combine(expected, handler)));
            current = System.Threading.Interlocked.CompareExchange(ref this.changed, combined, expected);
        }
        while ((current != expected));
    }
    
    /// <summary>
    /// Uses the same compare-and-swap retry loop as AddChangedHandler. Delegate.Remove drops the
    /// last matching occurrence and leaves the list unchanged if the handler is absent.
    /// </summary>
    public void RemoveChangedHandler(System.EventHandler<ChangeArgs> handler) {
        System.EventHandler<ChangeArgs> current = this.changed;
        System.EventHandler<ChangeArgs> expected;
        do {
            expected = current;
            System.EventHandler<ChangeArgs> remaining = ((System.EventHandler<ChangeArgs>)(System.Delegate.Remove(expected, handler)));
            current = System.Threading.Interlocked.CompareExchange(ref this.changed, remaining, expected);
        }
        while ((current != expected));
    }
}
