/*
 * Holds a field block of type Index, TOC, TOA or Bibliography whose children are paragraphs, and
 * for TOC it can rebuild those children from the document. UpdateTableOfContents parses the
 * field's switch text into TocSwitches and then walks every paragraph of every body section. When
 * an identifier switch is set, it takes marked TC fields whose parsed TcEntry matches. Otherwise
 * it takes paragraphs with text whose level falls in the chosen range. Each hit becomes an entry
 * paragraph through AppendEntry, styled per level by GetOrCreateLevelStyle, and the source gets a
 * freshly numbered bookmark that the entry's page reference names. Cloning copies the type, the
 * switches and the lock state, and copies children only when deep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

internal sealed class ParagraphElement : BlockNode, ContainerNode2
{
    PrivovanSoft.Document.FieldType fieldType;

    string arguments;

    bool isLocked;

    /// <summary>
    /// Initializes a new instance of the <see cref="ParagraphElement" /> class.
    /// </summary>
    /// <param name="document">The owner document.</param>
    /// <param name="fieldType">The field type.</param>
    /// <exception cref="System.ArgumentException">
    /// </exception>
    public ParagraphElement(DocumentModel document, PrivovanSoft.Document.FieldType fieldType)
    : base(document)
    {
        switch (fieldType)
        {
            case PrivovanSoft.Document.FieldType.Index:
            case PrivovanSoft.Document.FieldType.TOC:
            case PrivovanSoft.Document.FieldType.TOA:
            case PrivovanSoft.Document.FieldType.Bibliography:
                break;
            default:
                // Any other field type is rejected before a field is set, so an instance always
                // holds one of these four types.
                throw new System.ArgumentException(ResourceStringDecoder.GetString(508114617));
        }
        this.fieldType = fieldType;
        this.arguments = string.Empty;
        // Children are held in an ElementStack that is given only the Paragraph kind.
        this.cwi = new ElementStack(this, new ElementKind2[1] { ElementKind2.Paragraph });
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ParagraphElement" /> class.
    /// </summary>
    /// <param name="document">The document.</param>
    /// <param name="fieldType">The field type.</param>
    /// <param name="arguments">The switches.</param>
    /// <param name="items">The items.</param>
    /// <exception cref="System.ArgumentException">
    /// </exception>
    public ParagraphElement(DocumentModel document, PrivovanSoft.Document.FieldType fieldType, string arguments, params BlockNode[] items)
    : this(document, fieldType)
    {
        // Unlike SetArguments, this assignment keeps a null. The items are added only after the
        // chained constructor has checked the type and created the child stack.
        this.arguments = arguments;

        foreach (BlockNode item in items)
        {
            this.Children().Add(item);
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ParagraphElement" /> class.
    /// </summary>
    /// <param name="document">The document.</param>
    /// <param name="fieldType">The field type.</param>
    /// <param name="arguments">The switches.</param>
    /// <param name="items">The items.</param>
    /// <exception cref="System.ArgumentException">
    /// </exception>
    public ParagraphElement(DocumentModel document, PrivovanSoft.Document.FieldType fieldType, string arguments, System.Collections.Generic.IEnumerable<BlockNode> items)
    : this(document, fieldType)
    {
        this.arguments = arguments;

        foreach (BlockNode item in items)
        {
            this.Children().Add(item);
        }
    }

    /// <summary>
    /// Gets the type of the element.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override ElementKind2 GetKind()
    {
        return ElementKind2.TableOfContents;
    }

    /// <summary>
    /// Gets the collection of child items.
    /// </summary>
    public ElementStack Children()
    {
        return this.cwi;
    }

    /// <summary>
    /// Gets the field type.
    /// </summary>
    public PrivovanSoft.Document.FieldType GetFieldType()
    {
        return this.fieldType;
    }

    /// <summary>
    /// Gets the switches.
    /// </summary>
    public string GetArguments()
    {
        return this.arguments;
    }
    public void SetArguments(string value)
    {
        // Null becomes an empty string, so GetArguments can return null only when a constructor
        // stored it.
        this.arguments = value == null ? string.Empty : value;
    }

    public bool IsLocked()
    {
        return this.isLocked;
    }
    public void SetLocked(bool value)
    {
        this.isLocked = value;
    }

    /// <summary>
    /// Gets item in collection.
    /// </summary>
    System.Collections.Generic.IEnumerable<ElementCollection> ContainerNode2.w8FgZ()
    {
        return new ElementCollection[1] { this.cwi };
    }

    private ParagraphElement.TocSwitches ParseTocSwitches(string text)
    {
        // ParseTcEntry uses the same token pattern. Each match is either a switch, which starts
        // with the switch prefix, or a value belonging to the switch before it.
        System.Text.RegularExpressions.Regex Regex = new System.Text.RegularExpressions.Regex(ResourceStringDecoder.GetString(508113266), RegexOptions.IgnoreCase | RegexOptions.Compiled);
        int mode;
        string Value;
        int startOrChange, endOrPreserve;
        string[] pair;
        MatchCollection Matches = Regex.Matches(text);
        // These defaults apply to any switch that is missing or rejected. Headings and marked
        // entries get levels 1 to 9, with no identifier and a dot leader. The omit range 0 to 0
        // matches no level because levels start at 1.
        ParagraphElement.TocSwitches result = new ParagraphElement.TocSwitches() { MinLevel = 1, MaxLevel = 9, OmitMinLevel = 0, OmitMaxLevel = 0, ListMinLevel = 1, ListMaxLevel = 9, Identifier = string.Empty, TabLeader = FormFieldType.Dots, UseHyperlinks = false, UseParagraphOutline = false };
        mode = 0;
        foreach (Match Match in Matches) {
            Value = Match.Value;
            // A switch token resets mode and is lowercased, so switches are case-insensitive. The
            // o, n, l, f and p switches wait for a value, while h and u take effect at once.
            // Unknown switches leave mode at 0, so their values are skipped.
            if (Value.StartsWith(ResourceStringDecoder.GetString(508049813))) {
                mode = 0;
                Value = Value.Substring(1).ToLower();
                switch (Value) {
                    case "o":
                        mode = 1;
                        break;
                    case "n":
                        mode = 2;
                        break;
                    case "l":
                        mode = 3;
                        break;
                    case "f":
                        mode = 4;
                        break;
                    case "p":
                        mode = 5;
                        break;
                    case "h":
                        result.UseHyperlinks = true;
                        break;
                    case "u":
                        result.UseParagraphOutline = true;
                        break;
                }
                continue;
            }
            if (mode != 0) {
                //Prepare value;
                Value = Value.Trim(new char[1] { '"' });
                if (string.IsNullOrEmpty(Value)) {
                    mode = 0;
                    continue;
                }

                startOrChange = 0;
                endOrPreserve = 0;

                // Modes 1 to 3 take a level range: "2-4" gives 2 and 4, and a single "3" gives 3
                // and 3. If the part after '-' fails to parse, the end becomes 0, which then fails
                // the start ≤ end test.
                if (mode < 4) {
                    pair = Value.Split(new char[1] { '-' });
                    if (!int.TryParse(pair[0], out startOrChange)) {
                        mode = 0;
                        continue;
                    }

                    endOrPreserve = startOrChange;
                    if (pair.Length > 1) {
                        int.TryParse(pair[1], out endOrPreserve);
                    }

                    // Reversed ranges and ranges outside 1..9 are dropped whole and keep the
                    // earlier values; "0-3" and "5-2" both change nothing.
                    if (startOrChange > endOrPreserve || startOrChange < 1 || endOrPreserve > 9) {
                        mode = 0;
                        continue;
                    }
                }

                switch (mode) {
                    case 1:
                        result.MinLevel = startOrChange;
                        result.MaxLevel = endOrPreserve;
                        break;
                    case 2:
                        result.OmitMinLevel = startOrChange;
                        result.OmitMaxLevel = endOrPreserve;
                        break;
                    case 3:
                        result.ListMinLevel = startOrChange;
                        result.ListMaxLevel = endOrPreserve;
                        break;
                    case 4:
                        result.Identifier = Value;
                        break;
                    case 5:
                        // Only the first character of the p value counts. A space, underscore,
                        // hyphen or em dash selects a leader, and any other character keeps the
                        // current one.
                        switch (Value[0]) {
                            case ' ':
                                result.TabLeader = FormFieldType.Spaces;
                                break;
                            case (char)0x005F:
                                result.TabLeader = FormFieldType.Underscores;
                                break;
                            case (char)0x002D:
                            case (char)0x2014:
                                result.TabLeader = FormFieldType.Hyphens;
                                break;
                        }
                        break;
                }
                // Each switch takes a single value, and later plain tokens are ignored until the
                // next switch.
                mode = 0;
            }
        }
        return result;
    }

    /// <summary>
    /// Parses the switches of a TC field.
    /// Synthax \E \F1 \h \S
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    private ParagraphElement.TcEntry ParseTcEntry(string text)
    {
        System.Text.RegularExpressions.Regex Regex = new System.Text.RegularExpressions.Regex(ResourceStringDecoder.GetString(508113266), RegexOptions.IgnoreCase | RegexOptions.Compiled);
        // Starts at level 1 with empty text and identifier, so a TC field without switches yields
        // a level-1 entry keyed by the empty identifier.
        ParagraphElement.TcEntry result = new ParagraphElement.TcEntry() { Text = string.Empty, Identifier = string.Empty, Level = 1, OmitPageNumber = false };

        int mode = 0;
        foreach (Match Match in Regex.Matches(text)) {
            string Value = Match.Value;
            if (Value.StartsWith(ResourceStringDecoder.GetString(508049813))) {
                mode = 0;
                Value = Value.Substring(1).ToLower();

                if (Value == ResourceStringDecoder.GetString(508087253)) {
                    mode = 1;
                }
                else if (Value == ResourceStringDecoder.GetString(508091546)) {
                    mode = 2;
                }
                else if (Value == ResourceStringDecoder.GetString(508195120)) {
                    result.OmitPageNumber = true;
                }
                continue;
            }

            // Text is taken only while no valued switch is pending. Mode stays set after its value
            // is read, so later plain tokens keep overwriting Identifier or Level until the next
            // switch arrives.
            if (mode == 0) {
                //TextEntry 1;
                if (Value.StartsWith(ResourceStringDecoder.GetString(508212304))) {
                    result.Text = Value.Trim(new char[1] { '"' });
                }
                continue;
            }

            //Prepare value;
            Value = Value.Trim(new char[1] { '"' }).Trim();
            // A blank value, after quotes and surrounding spaces are stripped, ends the current
            // switch.
            if (string.IsNullOrWhiteSpace(Value)) {
                mode = 0;
                continue;
            }

            switch (mode) {
                case 1:
                    result.Identifier = Value;
                    break;
                case 2:
                    int level;
                    // Non-numeric text or a level outside 1..9 keeps the current level, so "12"
                    // leaves it at 1.
                    if (int.TryParse(Value, out level) && level > 0 && level < 10) {
                        result.Level = level;
                    }
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns one style per level. It looks first in the cache passed in, then among the
    /// document's styles by an id built from a prefix and the level number. Failing both, it builds
    /// a new style based on rc.CL and registers it, then caches whichever style it found or built.
    /// The value given to ljv().Z is (level - 1) * 11, so level 3 gives 22 and level 1 gives 0.
    /// </summary>
    private DocumentPart GetOrCreateLevelStyle(System.Collections.Generic.Dictionary<int, DocumentPart> styles, int level)
    {
        DocumentPart style;
        if (styles.TryGetValue(level, out style)) {
            return style;
        }

        string styleId = ResourceStringDecoder.GetString(508113184) + level.ToString();
        style = this.Z().GetContext().Z(styleId) as DocumentPart;
        if (style == null) {
            style = new DocumentPart(styleId);
            style.Z(this.Z().GetContext().Z(rc.CL) as DocumentPart);
            style.ljv().y(5d);
            style.ljv().Z((double)((level - 1) * 11));
            this.Z().GetContext().Z(style, true);
        }

        styles.Add(level, style);
        return style;
    }

    /// <summary>
    /// Flattens content recursively: nested BlockCollection items are expanded, Rs and Element
    /// items are yielded as the result of Z(true), and all others are yielded unchanged. With
    /// includeAll false, any TextElement2 whose text equals one fixed string is skipped.
    /// </summary>
    private System.Collections.Generic.IEnumerable<BlockElement> IterateContent(System.Collections.Generic.IEnumerable<BlockElement> items, bool includeAll)
    {
        System.Collections.Generic.IEnumerable<BlockElement> children;
        foreach (BlockElement item in items) {
            if (!includeAll && item is TextElement2 text && text.Z() == ResourceStringDecoder.GetString(508113321)) {
                continue;
            }
            if (item is BlockCollection) {
                children = this.IterateContent((item as BlockCollection).Z(), includeAll);
                foreach (BlockElement child in children) {
                    yield return child;
                }
            } else if ((item is Rs) || (item is Element)) {
                yield return (BlockElement)((BlockNode)item).Z(true);
            } else {
                yield return item;
            }
        }
    }

    private void AppendEntry(System.Collections.Generic.IEnumerable<BlockElement> content, BlockCollection source, string bookmarkName, DocumentPart style, bool useHyperlink, double tabPosition, FormFieldType tabLeader, bool omitPageNumber)
    {
        // The entry paragraph is attached before it is filled and takes the level style. It also
        // gets a right-aligned tab stop at tabPosition with the chosen leader, which the
        // page-number tab added below lines up against.
        BlockCollection lq = new BlockCollection(this.Z());
        this.Children().Add(lq);
        lq.GetLeadingNode().Z(style);
        lq.GetLeadingNode().ioo().Z(new LayoutKey(tabPosition, ColorMode2.Right, tabLeader));

        LabelNode linkStyle = null;
        NodeList2 target;
        // With hyperlinks, the content goes inside a flagged BlockMarker named after the bookmark,
        // and text results get the rc.EL style. Without hyperlinks, items go straight into the
        // paragraph and linkStyle is passed on as null.
        if (useHyperlink) {
            BlockMarker marker = new BlockMarker(this.Z(), bookmarkName);
            lq.Z().Add(marker);
            marker.SetIsFlagged(true);
            target = marker.GetChildren();
            linkStyle = (LabelNode)this.Z().GetContext().Z(rc.EL);
        } else {
            target = lq.Z();
        }

        // Items from the source's owner context, when it has one, come before the entry text.
        if (source.GetOwnerContext() != null) {
            foreach (BlockElement item in IterateContent(source.GetOwnerContext().Items(), true)) {
                if (item.v8FgZ() is BodyResult) {
                    (item.v8FgZ() as BodyResult).Profile(linkStyle);
                }
                target.Add(item);
            }
        }

        // includeAll is false exactly when a page number follows, so the fixed text IterateContent
        // filters is dropped only from numbered entries.
        foreach (BlockElement item in this.IterateContent(content, !omitPageNumber)) {
            if (item.v8FgZ() is BodyResult) {
                (item.v8FgZ() as BodyResult).Profile(linkStyle);
            }
            target.Add(item);
        }

        if (!omitPageNumber) {
            BreakElement tab = new BreakElement(this.Z(), BreakKind.Tab);
            tab.Target().Profile(linkStyle);
            target.Add(tab);
            // The page number is a PageRef field whose instruction text is the bookmark name plus
            // a fixed suffix, with a fixed placeholder as its trailing result.
            FieldElement pageRef = new FieldElement(this.Z(), PrivovanSoft.Document.FieldType.PageRef);
            pageRef.GetResult().Profile(linkStyle);
            target.Add(pageRef);
            pageRef.GetChildren().Add(new TextElement2(this.Z(), bookmarkName + ResourceStringDecoder.GetString(508113195)));
            TextElement2 placeholder = new TextElement2(this.Z(), ResourceStringDecoder.GetString(508092285));
            placeholder.iij().Profile(linkStyle);
            pageRef.GetTrailing().Add(placeholder);
        }
    }

    /// <summary>
    /// Update the content of TOC field.
    /// </summary>
    public void UpdateTableOfContents()
    {
        // The field must have a parent, and only TOC fields can be rebuilt; both checks throw
        // InvalidOperationException.
        if (this.hlr() == null) {
            throw new System.InvalidOperationException(ResourceStringDecoder.GetString(508113205));
        }
        if (GetFieldType() != PrivovanSoft.Document.FieldType.TOC) {
            throw new System.InvalidOperationException(ResourceStringDecoder.GetString(508113382));
        }

        ParagraphElement.TocSwitches conf;
        ParagraphElement.TcEntry conf2;
        int Num;
        int id;
        double ContentWidth;
        DocumentPart s;
        System.Collections.Generic.IEnumerable<SheetCellBuilder> paragraphs = this.Z().EnumerateParagraphsFiltered(false);
        // Old entries are cleared first, so calling this again rebuilds the list rather than
        // appending to it.
        this.Children().Clear();
        System.Collections.Generic.Dictionary<int, DocumentPart> ChapterStyles = new System.Collections.Generic.Dictionary<int, DocumentPart>();

        ChildElement docBlock = this.hlr();
        // Climbs parent links to the enclosing Section2, whose page setup supplies the tab
        // position.
        while (!(docBlock is Section2)) {
            docBlock = docBlock.hlr();
        }

        PageSetup pageSetup = (docBlock as Section2).GetOptions();
        // The tab position is the page width minus both margins: a width of 612 with margins of 72
        // and 72 gives 468.
        ContentWidth = (pageSetup.GetWidth() - pageSetup.GetMargins().U() - pageSetup.GetMargins().b());

        // Bookmark numbers start at 1 and rise once per entry across all sections, giving distinct
        // names in document order.
        id = 1;
        if (string.IsNullOrWhiteSpace(this.GetArguments())) {
            // A blank switch text is replaced by a default and written back, so the field carries
            // that default afterwards.
            this.SetArguments(ResourceStringDecoder.GetString(508113351));
        }
        conf = this.ParseTocSwitches(this.GetArguments());

        foreach (Section2 section in this.Z().GetBodySection()) {
            foreach (BlockCollection paragraph in section.GetChildren().Z(false, new ElementKind2[1] { ElementKind2.Paragraph })) {
                // A non-empty f identifier selects marked-entry mode. Only TC fields whose
                // identifier matches ignoring case, whose level lies in the l range and whose text
                // is not blank produce entries. Heading levels are not consulted in this mode.
                if (!string.IsNullOrEmpty(conf.Identifier)) {
                    foreach (FieldElement field in paragraph.Z(false, new ElementKind2[1] { ElementKind2.Field })) {
                        if (field.GetFieldType() == PrivovanSoft.Document.FieldType.TC) {
                            conf2 = this.ParseTcEntry(field.GetPlainText());
                            if (conf2.Identifier.Equals(conf.Identifier, StringComparison.OrdinalIgnoreCase)
                                && conf2.Level >= conf.ListMinLevel && conf2.Level <= conf.ListMaxLevel && !string.IsNullOrWhiteSpace(conf2.Text)
                            ) {
                                string nextBookMarkName = ResourceStringDecoder.GetString(508113375) + id++.ToString();
                                // The page number is left out when the TC field itself asks for it
                                // or when its level lies in the n range.
                                bool omitPageNumber = conf2.OmitPageNumber || (conf2.Level >= conf.OmitMinLevel && conf2.Level <= conf.OmitMaxLevel);
                                AppendEntry(new BlockElement[] { new TextElement2(this.Z(), conf2.Text) }, paragraph, nextBookMarkName, this.GetOrCreateLevelStyle(ChapterStyles, conf2.Level), conf.UseHyperlinks, ContentWidth, conf.TabLeader, omitPageNumber);
                                Relation existing = this.Z().GetStyles().Z(nextBookMarkName);
                                //Otherwise the first found book mark would be reused;
                                if (existing != null) {
                                    this.Z().GetStyles().Remove(existing);
                                }
                                // The bookmark start goes before the TC field's existing children
                                // and the end after them, so the page reference resolves to the
                                // field's own position.
                                field.GetChildren().Insert(0, new BookmarkStart(this.Z(), nextBookMarkName));
                                field.GetChildren().Add(new BookmarkReference(this.Z(), nextBookMarkName));
                            }
                        }
                    }
                } else if (paragraph.Z().Any((BlockElement e4) => e4 is TextElement2 && !string.IsNullOrWhiteSpace(((e4 as TextElement2).Z())))) {
                    // The level is the value of GetLeadingNode().iou() cast to int, checked
                    // against the o range; with "1-3", a level-4 paragraph is skipped.
                    Num = (int)paragraph.GetLeadingNode().iou();
                    if (Num >= conf.MinLevel && Num <= conf.MaxLevel) {
                        string nextBookMarkName = ResourceStringDecoder.GetString(508113375) + id++.ToString();
                        // As in marked-entry mode, a level inside the n range gives an entry
                        // without a tab or page reference.
                        bool omitPageNumber = Num >= conf.OmitMinLevel && Num <= conf.OmitMaxLevel;
                        s = this.GetOrCreateLevelStyle(ChapterStyles, Num);
                        AppendEntry(paragraph.Z(), paragraph, nextBookMarkName, s, conf.UseHyperlinks, ContentWidth, conf.TabLeader, omitPageNumber);
                        Relation existing = this.Z().GetStyles().Z(nextBookMarkName);
                        //Otherwise the first found book mark would be reused;
                        if (existing != null) {
                            this.Z().GetStyles().Remove(existing);
                        }
                        // The bookmark start is inserted at index 0 and the end is appended after
                        // the last item, which happens after AppendEntry has taken the paragraph's
                        // items.
                        paragraph.Z().Insert(0, new BookmarkStart(this.Z(), nextBookMarkName));
                        paragraph.Z().Add(new BookmarkReference(this.Z(), nextBookMarkName));
                    }
                }
            }
        }

        GC.KeepAlive(paragraphs);
    }

    /// <summary>
    /// Clones the field.
    /// </summary>
    ///<param name="deep">If true, the child items are cloned too.</param>
    protected override ChildElement CloneField(bool deep)
    {
        // The copy stays in the same document with the same type, switches and lock state. With
        // deep, each child goes through Z(true) before it is added.
        ParagraphElement cl = new ParagraphElement(this.Z(), this.GetFieldType());
        cl.SetArguments(this.GetArguments());
        cl.SetLocked(this.IsLocked());

        if (deep) {
            foreach (BlockNode node in this.Children()) {
                cl.Children().Add(node.Z(true));
            }
        }

        return cl;
    }
    public ParagraphElement CloneAs(bool deep)
    {
        return (ParagraphElement)this.CloneField(deep);
    }
    internal override ChildElement CloneFor(CloneContext context, bool deep)
    {
        // Works like CloneField, but the copy is created in the context's target scope and each
        // child goes through CloneFor with the same context.
        ParagraphElement cl = new ParagraphElement(context.GetTargetScope(), this.GetFieldType());
        cl.SetArguments(this.GetArguments());
        cl.SetLocked(this.IsLocked());

        if (deep) {
            foreach (BlockNode node in this.Children()) {
                cl.Children().Add((BlockNode)node.CloneFor(context, true));
            }
        }

        return cl;
    }

    /// <summary>
    /// Stores class parameters.
    /// </summary>
    struct TcEntry
    {
        /// <summary>
        /// Text comes from the quoted token, and Identifier is compared ignoring case with the
        /// TOC's f switch.
        /// </summary>
        public string Text;
        public string Identifier;
        /// <summary>
        /// The level the entry forms a part of.
        /// </summary>
        public int Level;
        /// <summary>
        /// Used to omit page numbers.
        /// </summary>
        public bool OmitPageNumber;
    }

    /// <summary>
    /// Stores class parameters.
    /// </summary>
    struct TocSwitches
    {
        /// <summary>
        /// MinLevel..MaxLevel bound heading levels, ListMinLevel..ListMaxLevel bound TC entry
        /// levels, and OmitMinLevel..OmitMaxLevel mark the levels shown without a page number.
        /// </summary>
        public int MinLevel;
        public int MaxLevel;
        public string Identifier;

        public bool UseHyperlinks;
        public bool UseParagraphOutline;

        public int OmitMinLevel;
        public int OmitMaxLevel;

        public int ListMinLevel;
        public int ListMaxLevel;

        public FormFieldType TabLeader;
    }
}
