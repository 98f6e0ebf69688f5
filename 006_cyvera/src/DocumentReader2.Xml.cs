/*
 * Reads the XML of package parts into the document model and copies the package's metadata into
 * the document properties. ReadPart loads a part and hands its root to ReadBlockContent, which
 * walks the child elements. Paragraphs go to ReadParagraph and tables to ReadTable, which calls
 * back into ReadBlockContent for cell content, so reading is recursive. New blocks land in
 * whatever r.Peek() returns, so each caller pushes its target first and pops it afterward only if
 * it is still on top. _bookmarkNames, _activeRange and _currentBlockId persist across calls, so a
 * later end element can close a marker opened by an earlier one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml.Linq;
using PrivovanSoft.Document;

internal sealed partial class DocumentReader2 : IStreamReader
{
    /// <summary>
    /// Builds one paragraph and adds it to the container r.Peek() returned on entry. Returns null
    /// when every item turned out to be a table-of-contents field, because then nothing of the
    /// paragraph itself is added.
    /// </summary>
    private BlockCollection ReadParagraph(XElement element, FieldState2 state)
    {
        var paragraph = new BlockCollection(document);
        var scanner = new DocumentScanner(this, element, state);
        BuildElements(scanner, paragraph.Z(), null);
        // Numbering and relation results from the scanner are copied onto the paragraph before
        // markers are merged, so the merge below sees the complete paragraph.
        paragraph.Z(scanner.GetNumberingResult().iov());
        paragraph.Z(scanner.GetRelations().ies());
        if (scanner.GetThemeInfo() != null)
        {
            ChildElement2 marker = scanner.GetThemeInfo();
            // A Range or Comment marker is attached only when _activeRange is open and the
            // lec().Z() comparison matches it; the marker then takes _activeRange instead of its
            // own value. Otherwise the marker is dropped for this paragraph.
            if (marker.Z() == FieldState.Range || marker.Z() == FieldState.Comment)
            {
                if (_activeRange != null && marker.lec().Z() == _activeRange.Z())
                {
                    marker.Z(_activeRange);
                    paragraph.Z(marker.lee());
                }
            }
            else
            {
                // For other marker kinds, if the paragraph's last item carries a marker with the
                // same Z() value, the new marker takes over that marker's lec() value before being
                // attached.
                ChildElement2 previous = paragraph.Z().LastOrDefault()?.kzo();
                if (previous != null && previous.Z() == marker.Z())
                    marker.Z(previous.lec());
                paragraph.Z(marker.lee());
            }
        }
        if (scanner.GetAuxResult() != null)
            paragraph.Z(scanner.GetAuxResult().krp());
        if (scanner.GetStyleResult() != null)
            paragraph.Z(scanner.GetStyleResult());
        // Captured before the fallback branch can clear r, so this paragraph still goes into the
        // container that was current when it began, not into the one pushed below.
        ElementStack target = r.Peek();
        if (scanner.GetFallbackSettings() != null)
        {
            var section = r.Last().Z() as Section2;
            if (section != null)
            {
                // When hxj().C() holds and the paragraph has no item with field content, a
                // GroupLink is added and hxj() is set to zero before the section settings are
                // applied.
                if (paragraph.hxj().C())
                {
                    if (!paragraph.Z().Any(Predicates.Instance.HasFieldContent))
                    {
                        paragraph.Z(new GroupLink());
                        paragraph.hxj().Z(0);
                    }
                }
                section.Z(scanner.GetFallbackSettings().Z().jey());
                section.u(scanner.GetFallbackSettings().lcs().ixk());
                section.Z(scanner.GetFallbackSettings().u().ixk());
                foreach (var item in scanner.GetFallbackSettings().lcr())
                    section.hpm().Add(item.Z(true));
                // Parts from the section returned by hlq() are copied only when their hvw() key is
                // not already in this section, so parts just taken from the fallback settings keep
                // priority and no key is added twice.
                if (section.hlq() != null)
                {
                    foreach (PartContainer item2 in ((Section2)section.hlq()).hpm())
                    {
                        if (section.hpm()[item2.hvw()] == null)
                            section.hpm().Add(item2.Z(true));
                    }
                }
                // Discards every pushed container and restarts r from jkj().hpj(), so content read
                // after this paragraph goes there instead of into the previous section.
                r.Clear();
                r.Push(jkj().hpj());
            }
        }
        // Each table-of-contents field is lifted out as its own ParagraphElement placed before the
        // rest of the paragraph. Example: a paragraph holding two such fields and one run adds the
        // first replacement, then the second, then the paragraph with only the run. If only fields
        // were present, the count reaches zero and the loop exits, returning null.
        while (true)
        {
            var field = paragraph.Z().FirstOrDefault(Predicates.Instance.IsTableOfContentsField) as FieldElement;
            if (field == null)
            {
                target.Add(paragraph);
                return paragraph;
            }
            var replacement = new ParagraphElement(document, field.GetFieldType());
            replacement.Z(field.GetPlainText());
            // Each trailing element of the field is copied with Z(true) and wrapped in its own
            // BlockCollection inside the replacement.
            foreach (var item3 in field.GetTrailing())
            {
                replacement.Z().Add(new BlockCollection(document, new BlockElement[1] { item3.Z(true) }));
            }

            target.Add(replacement);
            paragraph.Z().Remove(field);
            if (paragraph.Z().Count == 0)
                break;
        }

        return null;
    }

    /// <summary>
    /// Builds a table from its child elements and adds it to r.Peek(). Each "tbl" child becomes one
    /// row group of cells, and the other cases attach properties or embedded XML to what has
    /// already been read.
    /// </summary>
    private TableElement ReadTable(XElement element)
    {
        var table = new TableElement(document);
        var cursor = new ElementCursor(this, element);
        // Keyed by the column where a Restart cell began, so later Continue cells in the same
        // column can find and extend it.
        var spans = new Dictionary<int, ElementItem>();
        while (cursor.jlp() != null)
        {
            var child = cursor.jlp();
            switch (child.Name.LocalName)
            {
                case "tbl":
                {
                    var rows = new ArrayNode(document);
                    var scanner = new PartScanner(this, child);
                    // Column position starts at the scanner's itz() value and is advanced by each
                    // cell's width, so span lookups depend on widths being read in document order.
                    int column = scanner.GetResult().itz();
                    bool previousRestart = false;
                    while (scanner.CurrentElement() != null)
                    {
                        var rowElement = scanner.CurrentElement();
                        if (rowElement.Name.LocalName == "tr")
                        {
                            var item = new ElementItem(document);
                            var reader = new ElementReader(this, rowElement);
                            var state = reader.GetPrimaryResult();
                            // A cell with no properties of its own falls back to a fresh
                            // TextState, so the code below never meets a null state.
                            if (state == null)
                                state = new TextState();
                            item.Z(state.Styles().jfi());
                            // The stored width is at least 1 even when the state reports zero or
                            // less.
                            item.Z(Math.Max(1, state.Width()));
                            if (scanner.GetAuxResult() != null)
                            {
                                CellProperties cellProperties = scanner.GetAuxResult();
                                BorderCollection borders = cellProperties.kia();
                                var ownBorders = item.hzp().jfb();
                                // Table-level borders are copied only to sides where the cell has
                                // no value of its own. A border of kind None becomes Inherited
                                // with the same unit, size and extent, so it does not override
                                // anything explicitly.
                                foreach (SingleBorderType side in borders.Sides())
                                {
                                    Dimension? border = borders.GetOwnValue(side);
                                    if (border.HasValue && !ownBorders.GetOwnValue(side).HasValue)
                                    {
                                        if (border.Value.GetKind() == LineJoin2.None)
                                            border = new Dimension(LineJoin2.Inherited, border.Value.GetUnit(), border.Value.GetSize(), border.Value.GetExtent());
                                        ownBorders.SetOwnValue(side, border.Value);
                                    }
                                }

                                if (cellProperties.Z().C.HasValue && !item.hzp().Z().hek.HasValue)
                                    item.hzp().Z(cellProperties.Z().C.Value);
                                if (cellProperties.Z().U.HasValue && !item.hzp().Z().C.HasValue)
                                    item.hzp().Z(cellProperties.Z().U.Value);
                            }

                            bool merged = false;
                            switch (state.Fill())
                            {
                                // Restart records this cell under its column. Continue adds one to
                                // the u() value of the recorded cell and marks this cell as
                                // merged, so its content is not read. Any other fill value ends a
                                // span, removing the entry for that column.
                                case ColorMode.Restart:
                                    spans[column] = item;
                                    break;
                                case ColorMode.Continue:
                                    if (spans.ContainsKey(column))
                                    {
                                        ElementItem first = spans[column];
                                        int span = first.u();
                                        first.u(span + 1);
                                        merged = true;
                                    }

                                    break;
                                default:
                                    spans.Remove(column);
                                    break;
                            }

                            // Advanced by the raw width, not by the clamped value stored on the
                            // item. Example: starting at column 0, a width-2 cell moves the
                            // position to 2, so a Continue cell there matches a Restart cell
                            // recorded at column 2.
                            column += state.Width();
                            // A Continue stroke right after a Restart one adds one to hzq() of the
                            // last cell added and skips adding this cell. previousRestart is not
                            // reset here, so three Continue cells after one Restart raise that
                            // count by three. Advance must run before continue or the loop would
                            // revisit the same element forever.
                            if (state.Stroke() == ColorMode.Continue && previousRestart)
                            {
                                if (rows.Z().Count > 0)
                                {
                                    ElementItem last = rows.Z()[rows.Z().Count - 1];
                                    int count = last.hzq();
                                    last.Z(count + 1);
                                }

                                scanner.Advance();
                                continue;
                            }

                            previousRestart = state.Stroke() == ColorMode.Restart;
                            ElementStack target;
                            // Merged cells are still added to rows below, but without content. For
                            // the others, content goes into a copy of the scanner's current
                            // context when there is one, otherwise straight into the cell's hzo().
                            if (!merged)
                            {
                                if (scanner.GetCurrentContext() != null)
                                {
                                    var context = scanner.GetCurrentContext().Z(true);
                                    item.hzo().Add(context);
                                    target = context.Z();
                                }
                                else
                                {
                                    target = item.hzo();
                                }

                                r.Push(target);
                                ReadBlockContent(reader);
                                // ReadBlockContent pops back to its own entry depth, so target is
                                // normally still on top here. The check keeps a container that
                                // replaced it from being popped instead.
                                if (r.Peek() == target)
                                {
                                    r.Pop();
                                }
                            }

                            rows.Z().Add(item);
                        }

                        scanner.Advance();
                    }

                    // Applied after every row element is read, so the scanner's iua() result
                    // reflects the whole group.
                    rows.Z(scanner.GetResult().iua());
                    table.jsm().Add(rows);

                    break;
                }
                case "subDoc":
                {
                    ReadFlags(child, table.Z());
                    break;
                }
                case "annotation":
                {
                    cursor.Z().Z(XmlValueReader.M<WeightedHandle>(child, XmlNamespaces.eto));
                    break;
                }
                case "docPr":
                {
                    // Embedded XML is attached to the last block of the last cell of the most
                    // recent row group, and only when that block is a paragraph; otherwise it is
                    // dropped. Last() throws if no row group has been read yet.
                    var lastRows = table.jsm().Last();
                    // The element is copied so ReplaceTextValues changes the copy and leaves the
                    // source document untouched.
                    var copy = new XElement(child);
                    ReplaceTextValues(copy);
                    var relationElement = new RelationshipXElement(SourcePart, copy);
                    (lastRows.Z().Last().hzo().Last() as BlockCollection)?.Z().Add(new ScopeNode(document, relationElement));

                    break;
                }
            }

            cursor.jlq();
        }

        // Table-wide values are applied after all children are read, so they reflect every
        // annotation seen in the loop.
        table.Z(cursor.Z().kik());
        table.Z(cursor.jlo().ivx());
        r.Peek().Add(table);
        return table;
    }

    /// <summary>
    /// Reads sibling elements in order into whatever r.Peek() returns, dispatching each by local
    /// name. Returns with r at the same depth it had on entry, popping any containers pushed while
    /// reading.
    /// </summary>
    private void ReadBlockContent(ElementReader reader)
    {
        // IDs of bookmarks opened but not yet placed; they are inserted at the start of the next
        // paragraph that is read. lastBlock holds the most recent block, where bookmark references
        // for already placed IDs are added.
        List<string> pendingBookmarks = new List<string>();
        BlockNode lastBlock = null;
        int depth = r.Count;

        while (reader.CurrentElement() != null)
        {
            XElement child = reader.CurrentElement();
            switch (child.Name.LocalName)
            {
                case "p":
                {
                    var target = r.Peek();
                    var paragraph = ReadParagraph(child, reader.GetSecondaryResult());
                    // Bookmarks stay pending when ReadParagraph returns null, so they move on to
                    // the next block that produces a paragraph.
                    lastBlock = target.LastOrDefault();
                    if (paragraph == null || pendingBookmarks.Count <= 0)
                        break;

                    // Inserting at index i keeps the bookmarks in the order they were opened, all
                    // before the paragraph's existing items.
                    for (int i = 0; i < pendingBookmarks.Count; i++)
                    {
                        BookmarkStart start = new BookmarkStart(document, _bookmarkNames[pendingBookmarks[i]]);
                        paragraph.Z().Insert(i, start);
                    }

                    pendingBookmarks.Clear();
                    break;
                }
                case "tbl":
                {
                    // A table is skipped entirely, content included, when
                    // r.Peek().Z(ElementKind2.Table) returns false.
                    if (!r.Peek().Z(ElementKind2.Table))
                        break;

                    TableElement tbl = ReadTable(child);
                    lastBlock = tbl;

                    if (pendingBookmarks.Count <= 0)
                        break;

                    // Pending bookmarks go to the first paragraph anywhere inside the table. If it
                    // has none, they are cleared anyway and never placed.
                    if (tbl.Z(true, new ElementKind2[] { ElementKind2.Paragraph }).FirstOrDefault() is BlockCollection firstParagraph)
                        for (int j = 0; j < pendingBookmarks.Count; j++)
                        {
                            BookmarkStart start = new BookmarkStart(document, _bookmarkNames[pendingBookmarks[j]]);
                            firstParagraph.Z().Insert(j, start);
                        }

                    pendingBookmarks.Clear();

                    break;
                }
                case "txbxContent":
                {
                    if (!r.Peek().Z(ElementKind2.TextBox))
                        break;

                    // The control is added before its content is read, so lastBlock and the
                    // container are in place even when there is no paragraph child.
                    var control = new ProxyElement(document, ContextType.RichText);
                    r.Peek().Add(control);
                    lastBlock = control;

                    var xElement = XmlExtensions.FirstElementByLocalName(child, XName.Get("bodyPr", XmlNamespaces.eto.NamespaceName));
                    if (xElement != null)
                    {
                        // Settings from the bodyPr child are parsed into the control's hih()
                        // before its content is read.
                        control.Z(ParseItems(xElement, control.hih()));
                    }

                    var xElement2 = XmlExtensions.FirstElementByLocalName(child, XName.Get("p", XmlNamespaces.eto.NamespaceName));
                    if (xElement2 != null)
                    {
                        // Only the first "p" child is read: a new ElementReader starts at it and
                        // ReadBlockContent walks from that element.
                        r.Push(control.Z());
                        var contentReader = new ElementReader(this, xElement2);
                        ReadBlockContent(contentReader);
                        // For ComboBox and DropDownList controls with no kxm() value yet, the
                        // first entry of kxk() whose key equals the control's text, with CR and LF
                        // trimmed from both ends, is chosen. Nothing is set if none matches.
                        if (control.hig() == ContextType.ComboBox || control.hig() == ContextType.DropDownList)
                        {
                            if (control.hih().kxm() == null)
                            {
                                var filter = new KeyFilter();
                                filter.Key = control.u().ToString().Trim('\r', '\n');

                                control.hih()
                                    .Z(control.hih().kxk().FirstOrDefault(filter.MatchesKey));
                            }
                        }

                        if (r.Peek() == control.Z())
                        {
                            r.Pop();
                        }
                    }

                    if (pendingBookmarks.Count <= 0)
                        break;

                    if (control.Z(true, new ElementKind2[] { ElementKind2.Paragraph }).FirstOrDefault() is BlockCollection firstParagraph)
                        for (int j = 0; j < pendingBookmarks.Count; j++)
                        {
                            BookmarkStart start = new BookmarkStart(document, _bookmarkNames[pendingBookmarks[j]]);
                            firstParagraph.Z().Insert(j, start);
                        }

                    pendingBookmarks.Clear();

                    break;
                }
                case "hlinkClick":
                {
                    // Opens a bookmark named by the tooltip attribute under the given id. Elements
                    // missing either value are ignored, as are names for which the styles lookup
                    // returns a non-null result.
                    string rId2 = XmlValueReader.U<string>(child, XmlNamespaces.eto, "id");
                    string target = XmlValueReader.U<string>(child, XmlNamespaces.eto, "tooltip");

                    if (string.IsNullOrEmpty(rId2) || string.IsNullOrEmpty(target))
                        break;

                    if (document.GetStyles().Z(target) != null) break;

                    // Stored by id so a later hlinkEnd, in this call or another, can look the name
                    // up again.
                    _bookmarkNames[rId2] = target;
                    pendingBookmarks.Add(rId2);

                    break;
                }
                case "hlinkEnd":
                {
                    string id = XmlValueReader.U<string>(child, XmlNamespaces.eto, "id");
                    // Ends with an id that was never registered are ignored.
                    if (string.IsNullOrEmpty(id) || !_bookmarkNames.ContainsKey(id))
                        break;

                    // An id still pending means no block took its start yet; removing it drops the
                    // bookmark, so no start is emitted. Otherwise a BookmarkReference goes at the
                    // end of lastBlock, or of the last paragraph inside it when lastBlock is not a
                    // paragraph itself.
                    int num = pendingBookmarks.IndexOf(id);
                    if (num == -1)
                    {
                        if (lastBlock == null)
                            break;

                        BookmarkReference reference = new BookmarkReference(document, _bookmarkNames[id]);

                        BlockCollection paragraph = (lastBlock as BlockCollection)
                                ?? (lastBlock.Z(true, new ElementKind2[] { ElementKind2.Paragraph })
                                    .LastOrDefault() as BlockCollection);

                        if (paragraph == null)
                            break;

                        paragraph.Z().Add(reference);
                    }
                    else
                    {
                        pendingBookmarks.RemoveAt(num);
                    }

                    break;
                }
                case "end":
                {
                    // Closes the open range. Any mismatch throws IOException and aborts the read:
                    // no open range, a different id, or an open range that is not of kind Range.
                    // Closing resets _currentBlockId to -1.
                    if (_activeRange == null || XmlValueReader.U<int>(child, XmlNamespaces.eto, "id") != _currentBlockId
                        || _activeRange.Z() != FieldState.Range)
                        throw new IOException();
                    _activeRange = null;
                    _currentBlockId = -1;
                    break;
                }
                case "commentRangeEnd":
                {
                    // The same rule applies to comment ranges: the open range must be of kind
                    // Comment and carry the same id, or IOException is thrown.
                    if (_activeRange == null || XmlValueReader.U<int>(child, XmlNamespaces.eto, "id") != _currentBlockId
                        || _activeRange.Z() != FieldState.Comment)
                        throw new IOException();
                    _activeRange = null;
                    _currentBlockId = -1;
                    break;
                }
                case "pict":
                {
                    // The picture is read by jjv into a separate DocumentModel. Only nodes whose
                    // kinds are listed by the current container's jin() are exported, in section
                    // order, and lastBlock ends on the last one added.
                    DocumentModel model = jjv(child);
                    var cur = r.Peek();
                    var kinds = cur.jin().ToArray();
                    foreach (Section2 section in model.GetBodySection())
                        foreach (BlockNode node in section.hpj().Z(false, kinds))
                        {
                            var exported = document.ExportNode(node, true);
                            cur.Add(exported);
                            lastBlock = exported;
                        }

                    break;
                }
                case "oleObject":
                {
                    // Embedded objects are attached to the last block already in the current
                    // container, and only when it is a paragraph; otherwise nothing is added.
                    lastBlock = r.Peek().LastOrDefault();
                    var copy = new XElement(child);
                    ReplaceTextValues(copy);
                    RelationshipXElement relationElement = new RelationshipXElement(SourcePart, copy);
                    (lastBlock as BlockCollection)?.Z().Add(new ScopeNode(document, relationElement));
                    break;
                }
            }

            reader.Advance();
        }

        // Pops every container pushed during this call, including ones left by nested readers, so
        // callers find r as they left it.
        while (r.Count > depth)
        {
            r.Pop();
        }
    }

    /// <summary>
    /// Reads the block content of the first sectPr element into properties.jfr(). Does nothing when
    /// there is no such element.
    /// </summary>
    private void ReadPartBody(XElement element, PartProperties properties)
    {
        element = XmlExtensions.FirstElementByLocalName(element, XName.Get("sectPr", XmlNamespaces.eto.NamespaceName));
        if (element == null)
        {
            return;
        }

        // Cleared first so a repeated read replaces the earlier content instead of appending to
        // it.
        properties.jfr().Clear();
        r.Push(properties.jfr());
        var reader = new ElementReader(this, element);
        ReadBlockContent(reader);
        if (r.Peek() == properties.jfr())
        {
            r.Pop();
        }
    }

    /// <summary>
    /// Loads one package part and reads its root into a new container. Returns null when the XML
    /// has no root element; the stream is disposed in both cases.
    /// </summary>
    private PartContainer ReadPart(PackagePart part)
    {
        PartContainer result = null;
        using (Stream xmlFile = part.GetStream())
        {
            XDocument doc = XDocument.Load(xmlFile);
            if (doc.Root != null)
            {
                result = new PartContainer(document, JW.Content);
                // r is cleared so nothing pushed by an earlier part can receive this part's
                // content.
                this.r.Clear();
                this.r.Push(result.hvv());
                ElementReader reader = new ElementReader(this, doc.Root);
                this.ReadBlockContent(reader);
            }
        }

        return result;
    }

    /// <summary>
    /// Copies known core metadata elements, matched by local name in any namespace, into the
    /// built-in document properties as strings. Unknown elements are ignored, and empty values are
    /// skipped so earlier values remain.
    /// </summary>
    private void ReadCoreProperties(XDocument xml)
    {
        XElement xElement = xml.Root;
        if (xElement == null)
        {
            return;
        }

        foreach (XElement item in xElement.Elements())
        {
            switch (item.Name.LocalName)
            {
                case "Title":
                {
                    string value7 = item.Value;
                    if (!string.IsNullOrEmpty(value7))
                    {
                        document.GetDocumentProperties().Z()[BuiltInDocumentProperty.Title] = value7;
                    }

                    break;
                }
                case "Subject":
                {
                    string value3 = item.Value;
                    if (!string.IsNullOrEmpty(value3))
                    {
                        document.GetDocumentProperties().Z()[BuiltInDocumentProperty.Subject] = value3;
                    }

                    break;
                }
                case "Creator":
                {
                    string value6 = item.Value;
                    if (!string.IsNullOrEmpty(value6))
                    {
                        document.GetDocumentProperties().Z()[BuiltInDocumentProperty.Author] = value6;
                    }

                    break;
                }
                case "Description":
                {
                    string value8 = item.Value;
                    if (!string.IsNullOrEmpty(value8))
                    {
                        document.GetDocumentProperties().Z()[BuiltInDocumentProperty.Comments] = value8;
                    }

                    break;
                }
                case "Keywords":
                {
                    string value12 = item.Value;
                    if (!string.IsNullOrEmpty(value12))
                    {
                        document.GetDocumentProperties().Z()[BuiltInDocumentProperty.Keywords] = value12;
                    }

                    break;
                }
                case "LastModifiedBy":
                {
                    string value11 = item.Value;
                    if (!string.IsNullOrEmpty(value11))
                    {
                        document.GetDocumentProperties().Z()[BuiltInDocumentProperty.LastSavedBy] = value11;
                    }

                    break;
                }
                // These names are lowercase and matched case-sensitively; the text is stored as
                // read, not parsed into a date.
                case "created":
                {
                    string value10 = item.Value;
                    if (!string.IsNullOrEmpty(value10))
                    {
                        document.GetDocumentProperties().Z()[BuiltInDocumentProperty.DateContentCreated] = value10;
                    }

                    break;
                }
                case "modified":
                {
                    string value2 = item.Value;
                    if (!string.IsNullOrEmpty(value2))
                    {
                        document.GetDocumentProperties().Z()[BuiltInDocumentProperty.DateLastSaved] = value2;
                    }

                    break;
                }
                case "Category":
                {
                    string value9 = item.Value;
                    if (!string.IsNullOrEmpty(value9))
                    {
                        document.GetDocumentProperties().Z()[BuiltInDocumentProperty.Category] = value9;
                    }

                    break;
                }
                case "ContentStatus":
                {
                    string value5 = item.Value;
                    if (!string.IsNullOrEmpty(value5))
                    {
                        document.GetDocumentProperties().Z()[BuiltInDocumentProperty.Status] = value5;
                    }

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Copies known extended metadata elements, matched by local name, into built-in properties.
    /// Counts such as Pages and Words are kept as their raw strings, and empty values are skipped.
    /// </summary>
    private void ReadExtendedProperties(XDocument xml)
    {
        XElement xElement = xml.Root;
        if (xElement == null)
        {
            return;
        }

        foreach (XElement item in xElement.Elements())
        {
            switch (item.Name.LocalName)
            {
                case "Manager":
                {
                    string value2 = item.Value;
                    if (!string.IsNullOrEmpty(value2))
                    {
                        document.GetDocumentProperties().Z()[BuiltInDocumentProperty.Manager] = value2;
                    }

                    break;
                }
                case "Company":
                {
                    string value4 = item.Value;
                    if (!string.IsNullOrEmpty(value4))
                    {
                        document.GetDocumentProperties().Z()[BuiltInDocumentProperty.Company] = value4;
                    }

                    break;
                }
                case "HyperlinkBase":
                {
                    string value32 = item.Value;
                    if (!string.IsNullOrEmpty(value32))
                    {
                        document.GetDocumentProperties().Z()[BuiltInDocumentProperty.HyperlinkBase] = value32;
                    }

                    break;
                }
                case "Pages":
                {
                    string value16 = item.Value;
                    if (!string.IsNullOrEmpty(value16))
                    {
                        document.GetDocumentProperties().Z()[BuiltInDocumentProperty.Pages] = value16;
                    }

                    break;
                }
                case "Words":
                {
                    string value35 = item.Value;
                    if (!string.IsNullOrEmpty(value35))
                    {
                        document.GetDocumentProperties().Z()[BuiltInDocumentProperty.Words] = value35;
                    }

                    break;
                }
                case "Characters":
                {
                    string value31 = item.Value;
                    if (!string.IsNullOrEmpty(value31))
                    {
                        document.GetDocumentProperties().Z()[BuiltInDocumentProperty.Characters] = value31;
                    }

                    break;
                }
                case "CharactersWithSpaces":
                {
                    string value2 = item.Value;
                    if (!string.IsNullOrEmpty(value2))
                    {
                        document.GetDocumentProperties().Z()[BuiltInDocumentProperty.CharactersWithSpaces] = value2;
                    }

                    break;
                }
                case "Lines":
                {
                    string value36 = item.Value;
                    if (!string.IsNullOrEmpty(value36))
                    {
                        document.GetDocumentProperties().Z()[BuiltInDocumentProperty.Lines] = value36;
                    }

                    break;
                }
                case "Paragraphs":
                {
                    string value13 = item.Value;
                    if (!string.IsNullOrEmpty(value13))
                    {
                        document.GetDocumentProperties().Z()[BuiltInDocumentProperty.Paragraphs] = value13;
                    }

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Reads each property element of the custom-properties namespace, typing its value by the
    /// local name of the property's first child element. Properties with a blank name, no child or
    /// an empty value are skipped, as are unknown types and values that fail to parse.
    /// </summary>
    private void ReadCustomProperties(XDocument xml)
    {
        XElement xElement = xml.Root;
        if (xElement == null)
        {
            return;
        }

        XNamespace xNamespace = "http://schemas.openxmlformats.org/officeDocument/2006/custom-properties";
        uY customProperties = document.GetDocumentProperties().kcu();
        foreach (XElement item in xElement.Elements(xNamespace + "property"))
        {
            string text = XmlValueReader.b<string>(item, "name");
            if (string.IsNullOrWhiteSpace(text))
            {
                continue;
            }

            XElement xElement2 = item.Elements().FirstOrDefault();
            if (xElement2 == null || string.IsNullOrEmpty(xElement2.Value))
            {
                continue;
            }

            switch (xElement2.Name.LocalName)
            {
                case "i4":
                    // i4 values are parsed with int.TryParse, which uses the current culture.
                    if (int.TryParse(xElement2.Value, out var result2))
                    {
                        customProperties[text] = result2;
                    }

                    break;
                case "r8":
                    // r8 values use NumberStyles.Number with the numberFormat field, so the
                    // decimal separator follows that format, not the current culture.
                    if (double.TryParse(xElement2.Value, NumberStyles.Number, numberFormat, out var result))
                    {
                        customProperties[text] = result;
                    }

                    break;
                case "filetime":
                    if (DateTime.TryParse(xElement2.Value, out var result3))
                    {
                        customProperties[text] = result3;
                    }

                    break;
                case "bool":
                    // Only "true" and "1" give true; any other text, "True" included, is stored as
                    // false.
                    customProperties[text] = xElement2.Value == "true" || xElement2.Value == "1";
                    break;
                case "lpwstr":
                    customProperties[text] = xElement2.Value;
                    break;
            }
        }
    }
}
