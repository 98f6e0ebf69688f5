/*
 * Helper types nested in DocumentReader2 for reading a System.IO.Packaging package of XML parts. A
 * byte holder hands out fresh streams, and a predicate set classifies XElement names, relationship
 * types and part content types against decoded strings. There is also an XName matcher and
 * cursor-style scanners. Each scanner walks a root element's children one Advance call at a time,
 * with an explicit stack of entered containers. It absorbs certain property elements into owner
 * callbacks and result objects as it passes them, and stops on any other element for the caller.
 * Results accumulate over the whole walk.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using PrivovanSoft.Document;
using System.Text;
using SkiaSharp;
using Svg.Skia;
using System.Xml.Linq;
using System.IO.Packaging;
using HarfBuzzSharp;
using System;

internal sealed partial class DocumentReader2 : IStreamReader
{
    /// <summary>
    /// Holds raw bytes and exposes them as readable streams on demand.
    /// </summary>
    private sealed class EmbeddedBlob
    {
        public byte[] Data;
        /// <summary>
        /// Every call returns a new MemoryStream positioned at 0 over the same array, so readers do
        /// not disturb each other's position; a null Data makes the MemoryStream constructor throw
        /// ArgumentNullException.
        /// </summary>
        internal System.IO.Stream OpenStream() => new System.IO.MemoryStream(this.Data);
    }

    /// <summary>
    /// Each static Func field has the same signature as one of the instance methods below, and
    /// those methods read no instance state.
    /// </summary>
    [System.Serializable]
    private sealed class Predicates
    {
        /// <summary>
        /// A single shared instance; the class holds no instance fields, so one object can serve
        /// every caller.
        /// </summary>
        public static readonly DocumentReader2.Predicates Instance = new DocumentReader2.Predicates();
        public static System.Func<XElement, bool> RunElementPredicate;
        public static System.Func<XElement, bool> SdtRunPredicate;
        public static System.Func<XElement, bool> BookmarkPredicate;
        public static System.Func<XElement, bool> HyperlinkPredicate;
        public static System.Func<XElement, bool> FieldCharPredicate;
        public static System.Func<BlockElement, bool> FieldContentPredicate;
        public static System.Func<BlockElement, bool> TocFieldPredicate;
        public static System.Func<XElement, bool> ParagraphPredicate;
        public static System.Func<XElement, bool> TablePredicate;
        public static System.Func<XElement, bool> SectionPredicate;
        public static System.Func<XElement, string> ValueSelector;
        public static System.Func<XElement, bool> CommentPredicate;
        public static System.Func<XElement, string> TextSelector;
        public static System.Func<XElement, bool> ShapePredicate;
        public static System.Func<System.IO.Packaging.PackageRelationship, bool> ImageRelPredicate;
        public static System.Func<System.IO.Packaging.PackageRelationship, bool> HeaderRelPredicate;
        public static System.Func<System.IO.Packaging.PackageRelationship, bool> FooterRelPredicate;
        public static System.Func<System.IO.Packaging.PackageRelationship, bool> FontRelPredicate;
        public static System.Func<System.IO.Packaging.PackageRelationship, bool> StyleRelPredicate;
        public static System.Func<System.IO.Packaging.PackageRelationship, bool> NumberingRelPredicate;
        public static System.Func<System.IO.Packaging.PackageRelationship, bool> SettingsRelPredicate;
        public static System.Func<System.IO.Packaging.PackageRelationship, bool> MediaRelPredicate;
        public static System.Func<System.IO.Packaging.PackageRelationship, bool> CustomXmlRelPredicate;
        public static System.Func<System.IO.Packaging.PackageRelationship, bool> ThemeRelPredicate;
        public static System.Func<System.IO.Packaging.PackageRelationship, bool> HyperlinkRelPredicate;
        public static System.Func<System.IO.Packaging.PackageRelationship, bool> OleRelPredicate;
        public static System.Func<System.IO.Packaging.PackageRelationship, bool> InternalTargetRelPredicate;
        public static System.Func<System.IO.Packaging.PackagePart, bool> XmlPartPredicate;
        public static System.Func<System.IO.Packaging.PackageRelationship, bool> RelationshipPredicate;
        public static System.Func<System.IO.Packaging.PackagePart, bool> ContentPartPredicate;
        public static System.Func<XElement, bool> AnchorPredicate;
        public static System.Func<XElement, bool> DrawingPredicate;
        /// <summary>
        /// Element tests compare only Name.LocalName, so the namespace is ignored, and == makes the
        /// comparison ordinal and case-sensitive.
        /// </summary>
        internal bool IsRunElement(XElement element) => element.Name.LocalName == ResourceStringDecoder.GetString(508085044);
        internal bool IsSdtRunElement(XElement element) => element.Name.LocalName == ResourceStringDecoder.GetString(508085044);
        internal bool IsBookmarkElement(XElement element) => element.Name.LocalName == ResourceStringDecoder.GetString(508084994);
        internal bool IsHyperlinkElement(XElement element) => element.Name.LocalName == ResourceStringDecoder.GetString(508085012);
        /// <summary>
        /// Unlike the other element tests, this one accepts either of two names and ignores letter
        /// case through an ordinal comparison.
        /// </summary>
        internal bool IsFieldCharElement(XElement element) => element.Name.LocalName.Equals(ResourceStringDecoder.GetString(508085219), System.StringComparison.OrdinalIgnoreCase) || element.Name.LocalName.Equals(ResourceStringDecoder.GetString(508085235), System.StringComparison.OrdinalIgnoreCase);
        internal bool HasFieldContent(BlockElement block) => block.v8FgU();
        /// <summary>
        /// The as-cast yields null for any block that is not a FieldElement, which returns false;
        /// for a FieldElement only the Index, TOC, TOA and Bibliography field types return true.
        /// </summary>
        internal bool IsTableOfContentsField(BlockElement block)
        {
            FieldElement field = block as FieldElement;
            return field != null && (field.GetFieldType() == FieldType.Index || field.GetFieldType() == FieldType.TOC || field.GetFieldType() == FieldType.TOA || field.GetFieldType() == FieldType.Bibliography);
        }
        
        internal bool IsParagraphElement(XElement element) => element.Name.LocalName == ResourceStringDecoder.GetString(508085188);
        internal bool IsTableElement(XElement element) => element.Name.LocalName == ResourceStringDecoder.GetString(508085202);
        internal bool IsSectionElement(XElement element) => element.Name.LocalName == ResourceStringDecoder.GetString(508172695);
        internal string ReadAttributeText(XElement element) => XmlValueReader.t<string>(element, XmlNamespaces.eto);
        
        internal bool IsCommentElement(XElement element) => element.Name.LocalName == ResourceStringDecoder.GetString(508197048);
        internal string ReadValueText(XElement element) => XmlValueReader.t<string>(element, XmlNamespaces.eto);
        
        internal bool IsShapeElement(XElement element) => element.Name.LocalName == ResourceStringDecoder.GetString(508195541);
        
        /// <summary>
        /// Relationship tests compare RelationshipType with == against two decoded strings, so they
        /// require an exact, case-sensitive match with either one.
        /// </summary>
        internal bool IsImageRelationship(System.IO.Packaging.PackageRelationship relationship) => relationship.RelationshipType == ResourceStringDecoder.GetString(508085154) || relationship.RelationshipType == ResourceStringDecoder.GetString(508084859);
        
        internal bool IsHeaderRelationship(System.IO.Packaging.PackageRelationship relationship) => relationship.RelationshipType == ResourceStringDecoder.GetString(508084744) || relationship.RelationshipType == ResourceStringDecoder.GetString(508084952);
        
        internal bool IsFooterRelationship(System.IO.Packaging.PackageRelationship relationship) => relationship.RelationshipType == ResourceStringDecoder.GetString(508084892) || relationship.RelationshipType == ResourceStringDecoder.GetString(508087599);
        internal bool IsFontRelationship(System.IO.Packaging.PackageRelationship relationship) => relationship.RelationshipType == ResourceStringDecoder.GetString(508087798) || relationship.RelationshipType == ResourceStringDecoder.GetString(508087690);
        internal bool IsStyleRelationship(System.IO.Packaging.PackageRelationship relationship) => relationship.RelationshipType == ResourceStringDecoder.GetString(508087378) || relationship.RelationshipType == ResourceStringDecoder.GetString(508087528);
        internal bool IsNumberingRelationship(System.IO.Packaging.PackageRelationship relationship) => relationship.RelationshipType == ResourceStringDecoder.GetString(508087474) || relationship.RelationshipType == ResourceStringDecoder.GetString(508088131);
        
        internal bool IsSettingsRelationship(System.IO.Packaging.PackageRelationship relationship) => relationship.RelationshipType == ResourceStringDecoder.GetString(508088072) || relationship.RelationshipType == ResourceStringDecoder.GetString(508088284);
        /// <summary>
        /// This test accepts any of four relationship type strings.
        /// </summary>
        internal bool IsMediaRelationship(System.IO.Packaging.PackageRelationship relationship) => relationship.RelationshipType == ResourceStringDecoder.GetString(508087908) || relationship.RelationshipType == ResourceStringDecoder.GetString(508087861) || relationship.RelationshipType == ResourceStringDecoder.GetString(508088006) || relationship.RelationshipType == ResourceStringDecoder.GetString(508087947);
        internal bool IsCustomXmlRelationship(System.IO.Packaging.PackageRelationship relationship) => relationship.RelationshipType == ResourceStringDecoder.GetString(508086608) || relationship.RelationshipType == ResourceStringDecoder.GetString(508086756);
        internal bool IsThemeRelationship(System.IO.Packaging.PackageRelationship relationship) => relationship.RelationshipType == ResourceStringDecoder.GetString(508086700) || relationship.RelationshipType == ResourceStringDecoder.GetString(508086399);
        
        /// <summary>
        /// The hyperlink and OLE relationship tests each accept a single type string.
        /// </summary>
        internal bool IsHyperlinkRelationship(System.IO.Packaging.PackageRelationship relationship) => relationship.RelationshipType == ResourceStringDecoder.GetString(508086278);
        
        internal bool IsOleObjectRelationship(System.IO.Packaging.PackageRelationship relationship) => relationship.RelationshipType == ResourceStringDecoder.GetString(508086490);
        
        /// <summary>
        /// IsInternalTarget and IsInternallyTargeted perform the same TargetMode check, so a
        /// relationship with an external target fails both.
        /// </summary>
        internal bool IsInternalTarget(System.IO.Packaging.PackageRelationship relationship) => relationship.TargetMode == System.IO.Packaging.TargetMode.Internal;
        /// <summary>
        /// A null part returns false before ContentType is read. Otherwise the content type must
        /// start with one decoded prefix, ignoring case, and must not equal one excluded decoded
        /// value. IsXmlContentPart applies the identical test.
        /// </summary>
        internal bool IsXmlPart(System.IO.Packaging.PackagePart part) => part != null && !part.ContentType.Equals(ResourceStringDecoder.GetString(508087155), System.StringComparison.InvariantCultureIgnoreCase) && part.ContentType.StartsWith(ResourceStringDecoder.GetString(508087041), System.StringComparison.InvariantCultureIgnoreCase);
        internal bool IsInternallyTargeted(System.IO.Packaging.PackageRelationship relationship) => relationship.TargetMode == System.IO.Packaging.TargetMode.Internal;
        internal bool IsXmlContentPart(System.IO.Packaging.PackagePart part) => part != null && !part.ContentType.Equals(ResourceStringDecoder.GetString(508087155), System.StringComparison.InvariantCultureIgnoreCase) && part.ContentType.StartsWith(ResourceStringDecoder.GetString(508087041), System.StringComparison.InvariantCultureIgnoreCase);
        
        internal bool IsAnchorElement(XElement element) => element.Name.LocalName == ResourceStringDecoder.GetString(508087238);
        
        internal bool IsDrawingElement(XElement element) => element.Name.LocalName == ResourceStringDecoder.GetString(508087253);
    }

    /// <summary>
    /// Matches compares full XName values, namespace included, against three names; a name left
    /// null never matches, and Matches never consults Filter.
    /// </summary>
    private sealed class ElementNameMatcher
    {
        public System.Xml.Linq.XName PrimaryName;
        public System.Xml.Linq.XName AlternateName;
        public System.Xml.Linq.XName TertiaryName;
        public Func<XElement, bool> Filter;
        internal bool Matches(XElement element) => element.Name.Equals(this.PrimaryName) || element.Name.Equals(this.AlternateName) || element.Name.Equals(this.TertiaryName);

    }

    /// <summary>
    /// A cursor over root's children: after construction CurrentElement is the first element left
    /// for the caller, Advance moves to the next one, and CurrentElement returns null once the walk
    /// is exhausted.
    /// </summary>
    private sealed class ElementReader
    {
        private readonly DocumentReader2 owner;
        private readonly XElement root;
        private System.Xml.Linq.XNode current;
        /// <summary>
        /// pending holds the containers that were entered, so the walk can resume after each one
        /// when the nodes inside it run out.
        /// </summary>
        private System.Collections.Generic.Stack<System.Xml.Linq.XNode> pending;
        private TextState primaryResult;
        private FieldState2 secondaryResult;
        /// <summary>
        /// Calling Advance in the constructor moves the cursor off root to its first qualifying
        /// element, so the caller sees a ready position without an extra call.
        /// </summary>
        public ElementReader(DocumentReader2 owner, XElement root) { this.owner = owner; this.root = root; this.current = root; this.primaryResult = null; this.secondaryResult = null; this.pending = new Stack<System.Xml.Linq.XNode>(); this.Advance(); }
        public TextState GetPrimaryResult() => this.primaryResult;
        public FieldState2 GetSecondaryResult() => this.secondaryResult;
        public System.Xml.Linq.XElement CurrentElement() => this.current as XElement;
        public void Advance()
        {
            // The first move from root goes to its first child; every later move starts from the
            // sibling after the current node.
            this.current = this.current != this.root ? this.current.NextNode : this.root.FirstNode;
            while (true)
            {
                // Text, comments and other non-element nodes are skipped.
                if (this.current != null && !(this.current is XElement))
                {
                    this.current = this.current.NextNode;
                    continue;
                }
                if (this.current == null)
                {
                    if (this.pending.Count == 0)
                    {
                        return;
                    }
                    // The walk resumes after the container that was pushed, not after the child
                    // chosen inside it, so any siblings of that child are never visited.
                    this.current = this.pending.Peek().NextNode;
                    this.pending.Pop();
                }
                else
                {
                    XElement xml = (XElement)this.current;
                    if (xml.Name.LocalName == ResourceStringDecoder.GetString(508086857))
                    {
                        // The TextState is created lazily, and every matching element feeds the
                        // same instance through owner.ReadFillProperties; a walk with no such
                        // element leaves GetPrimaryResult returning null.
                        if (this.primaryResult == null)
                        {
                            this.primaryResult = new TextState();
                        }
                        this.owner.ReadFillProperties(xml, this.primaryResult);
                        this.current = this.current.NextNode;
                    }
                    else if (xml.Name.LocalName == ResourceStringDecoder.GetString(508086868))
                    {
                        if (this.secondaryResult == null)
                        {
                            // A FieldState2 bound to the owner's document is likewise created on
                            // first need and shared by every matching element.
                            this.secondaryResult = new FieldState2(this.owner.document);
                        }
                        this.owner.ReadAttributes(xml, this.secondaryResult);
                        this.current = this.current.NextNode;
                    }
                    else
                    {
                        if (!(xml.Name.LocalName == ResourceStringDecoder.GetString(508086817)))
                        {
                            // Any other element ends Advance with current on it, handing that
                            // element to the caller.
                            break;
                        }
                        XElement xElement = null;
                        // The first qualifying child in document order is chosen. A child named by
                        // the first id qualifies only when its attribute value is non-empty and is
                        // a key of XmlNamespaces.Q; a child named by the second id qualifies
                        // unconditionally.
                        foreach (XElement xml2 in xml.Elements())
                        {
                            if (xml2.Name.LocalName == ResourceStringDecoder.GetString(508086840))
                            {
                                string value = XmlValueReader.b<string>(xml2, ResourceStringDecoder.GetString(508086789));
                                if (string.IsNullOrEmpty(value) || !XmlNamespaces.Q.ContainsKey(value))
                                {
                                    continue;
                                }
                                xElement = xml2;
                                break;
                            }
                            if (xml2.Name.LocalName == ResourceStringDecoder.GetString(508086804))
                            {
                                xElement = xml2;
                                break;
                            }
                        }
                        // If a child qualifies, the wrapper is pushed and the walk descends into
                        // that child's nodes; otherwise the whole wrapper is skipped.
                        if (xElement != null)
                        {
                            this.pending.Push(xml);
                            this.current = xElement.FirstNode;
                        }
                        else
                        {
                            this.current = this.current.NextNode;
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Uses the same walking scheme as ElementReader, with a different set of absorbed elements and
    /// a context that holds the proxy of the container currently being walked.
    /// </summary>
    private sealed class PartScanner
    {
        private readonly DocumentReader2 owner;
        private readonly XElement root;
        private System.Xml.Linq.XNode current;
        private System.Collections.Generic.Stack<System.Xml.Linq.XNode> pending;
        private FlagSink result;
        private CellProperties auxResult;
        private ProxyElement currentContext;
        public PartScanner(DocumentReader2 owner, XElement root)
        {
            // result is created here, so GetResult never returns null, while auxResult stays null
            // until a matching element is seen.
            this.owner = owner; this.root = root; this.current = root; this.result = new FlagSink();
            this.auxResult = null; this.pending = new Stack<System.Xml.Linq.XNode>();
            this.SetCurrentContext(null); this.Advance();
        }
        public FlagSink GetResult() => this.result;
        public CellProperties GetAuxResult() => this.auxResult;
        public ProxyElement GetCurrentContext() => this.currentContext;
        private void SetCurrentContext(ProxyElement context) { this.currentContext = context; }
        public System.Xml.Linq.XElement CurrentElement() => this.current as XElement;
        public void Advance()
        {
            this.current = this.current != this.root ? this.current.NextNode : this.root.FirstNode;
            while (true)
            {
                if (this.current != null && !(this.current is XElement))
                {
                    this.current = this.current.NextNode;
                    continue;
                }
                if (this.current == null)
                {
                    if (this.pending.Count == 0)
                    {
                        return;
                    }
                    // Leaving a container named by 508087031 sets the context back to null;
                    // leaving any other pushed container leaves the context unchanged.
                    if ((this.pending.Peek() as XElement).Name.LocalName == ResourceStringDecoder.GetString(508087031))
                    {
                        this.SetCurrentContext(null);
                    }
                    this.current = this.pending.Peek().NextNode;
                    this.pending.Pop();
                }
                else
                {
                    XElement xml = (XElement)this.current;
                    if (xml.Name.LocalName == ResourceStringDecoder.GetString(508086977))
                    {
                        // Every such element is read into the same FlagSink by owner.ReadFlags.
                        this.owner.ReadFlags(xml, this.result);
                        this.current = this.current.NextNode;
                    }
                    else if (xml.Name.LocalName == ResourceStringDecoder.GetString(508086988))
                    {
                        if (this.auxResult == null)
                        {
                            this.auxResult = new CellProperties();
                        }
                        this.owner.ReadElements(xml, this.auxResult, null);
                        this.current = this.current.NextNode;
                    }
                    else if (xml.Name.LocalName == ResourceStringDecoder.GetString(508087031))
                    {
                        // A new ProxyElement is built for each such element. When the 508087002
                        // child is found, owner.ParseContainer parses it with proxy.hih() as its
                        // second argument, and the result is passed to proxy.Z.
                        ProxyElement proxy = new ProxyElement(this.owner.document, ContextType.Blocks);
                        XElement xElement = XmlExtensions.FirstElementByLocalName(xml, XName.Get(ResourceStringDecoder.GetString(508087002), XmlNamespaces.eto.NamespaceName));
                        if (xElement != null)
                        {
                            proxy.Z(this.owner.ParseContainer(xElement, proxy.hih()));
                        }
                        XElement xElement2 = XmlExtensions.FirstElementByLocalName(xml, XName.Get(ResourceStringDecoder.GetString(508086950), XmlNamespaces.eto.NamespaceName));
                        // The proxy becomes the context, and the walk descends into the 508086950
                        // child, only when that child exists; otherwise the element is skipped and
                        // the scanner keeps no reference to its proxy.
                        if (xElement2 != null)
                        {
                            this.SetCurrentContext(proxy);
                            this.pending.Push(xml);
                            this.current = xElement2.FirstNode;
                        }
                        else
                        {
                            this.current = this.current.NextNode;
                        }
                    }
                    else
                    {
                        // A bare 508086950 element is entered directly without changing the
                        // context; any other element stops Advance for the caller.
                        if (!(xml.Name.LocalName == ResourceStringDecoder.GetString(508086950)))
                        {
                            break;
                        }
                        this.pending.Push(xml);
                        this.current = xml.FirstNode;
                    }
                }
            }
        }

    }

    private sealed partial class DocumentScanner
    {
        private readonly DocumentReader2 owner;
        private readonly XElement root;
        private System.Xml.Linq.XNode current;
        private System.Collections.Generic.Stack<System.Xml.Linq.XNode> pending;
        private BodyResult bodyResult;
        private BodyResult auxResult;
        private GroupLink styleResult;
        private ParagraphFormat numberingResult;
        private FieldContext relations;
        private FieldState2 settings;
        private FieldState2 fallbackSettings;
        private ChildElement2 themeInfo;
        private XElement firstMatch;
        /// <summary>
        /// The constructor creates bodyResult, numberingResult and relations. auxResult,
        /// styleResult and fallbackSettings are not set here, so their getters return null until
        /// these fields are assigned. Advance runs last, once all fields are assigned.
        /// </summary>
        public DocumentScanner(DocumentReader2 owner, System.Xml.Linq.XElement root, FieldState2 settings)
        {
            this.owner = owner;
            this.root = root;
            this.current = root;
            this.settings = settings;
            this.bodyResult = new BodyResult();
            this.numberingResult = new ParagraphFormat();
            this.relations = new FieldContext();
            this.pending = new Stack<System.Xml.Linq.XNode>();
            this.firstMatch = null;
            this.themeInfo = null;
            this.Advance();
        }
        /// <summary>
        /// Overload that passes null for settings.
        /// </summary>
        public DocumentScanner(DocumentReader2 owner, System.Xml.Linq.XElement root) : this(owner, root, null) { }
        public BodyResult GetBodyResult() => this.bodyResult;
        public BodyResult GetAuxResult() => this.auxResult;
        public GroupLink GetStyleResult() => this.styleResult;
        public ParagraphFormat GetNumberingResult() => this.numberingResult;
        public FieldContext GetRelations() => this.relations;
        public FieldState2 GetFallbackSettings() => this.fallbackSettings;
        public ChildElement2 GetThemeInfo() => this.themeInfo;
        public XElement GetFirstMatch() => this.firstMatch;
        public System.Xml.Linq.XElement CurrentElement() => this.current as XElement;
    }
}
