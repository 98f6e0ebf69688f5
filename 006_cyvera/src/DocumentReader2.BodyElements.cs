/*
 * Converts a scanned sequence of body XML elements into document-model nodes, appending each new
 * node to the container on top of a local stack. BuildElements dispatches on each element's local
 * name, reading one set of names when the scanner reports a first match and another set when it
 * does not. Field characters push and pop containers so a field's code and result land in the
 * field's own collections, while link, simple-field, revision and move-content wrappers recurse
 * through a nested scanner. Bookmark, range and move-tracking state lives in instance fields that
 * these recursive calls share, and unrecognised elements can be kept as raw XML when the import
 * options ask for it.
 */
using System;
using System.Collections;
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
    /// Walks the scanner until it has no current element and adds each converted node to the
    /// container currently on top of the stack. The context is passed on to recursive calls, and a
    /// copy of its revision is stamped on every node added at the bottom of the loop. Each path
    /// advances the scanner exactly once, either at the loop end or just before a continue, so no
    /// element is read twice.
    /// </summary>
    private void BuildElements(DocumentScanner reader, NodeList2 container, ChildElement2 context)
    {
        // A local stack, seeded with the caller's container. A field begin pushes the field's
        // children, and a separator or end pops them, so everything between those markers goes
        // into the field rather than the surrounding container.
        var containers = new Stack<NodeList2>();
        containers.Push(container);
        // When set, the next text or symbol element is appended to this note's mark text instead
        // of becoming its own node. It is set only on the continue path of a custom-mark note,
        // which skips the reset at the loop end, so it lasts for exactly one following element.
        CompositeElement noteMark = null;
        // Namespace used for nearly every attribute lookup below. Only the link relationship id is
        // read from a different namespace.
        XNamespace w = XmlNamespaces.Main;

        while (reader.CurrentElement() != null)
        {
            // Captured before dispatch, so a field begin adds the field itself to the enclosing
            // container even though the same step pushes the field's children.
            var topContainer = containers.Peek();
            var element = reader.CurrentElement();

            // True means the element was consumed on purpose. If newElement is still null and this
            // stays false, the bottom of the loop may preserve the element as raw XML.
            var handled = false;
            BlockElement newElement = null;
            var name = element.Name.LocalName;

            // The two halves of this branch accept different element names. Only the first-match
            // half uses the body result's character format for the nodes it creates.
            if (reader.GetFirstMatch() != null)
            {
                if (name == "t")
                {
                    // Text is always parsed first. If a custom note mark is waiting, only its
                    // string is kept and the parsed node is thrown away.
                    newElement = ParseText(element);
                    if (noteMark != null)
                    {
                        noteMark.AppendText(((TextElement2)newElement).GetText());
                        newElement = null;
                        handled = true;
                    }
                    else
                    {
                        ((TextElement2)newElement).SetCharacterFormat(reader.GetBodyResult().CloneCharacterFormat());
                    }
                }
                else if (name == ResourceStringDecoder.GetString(508094301) ||
                         name == ResourceStringDecoder.GetString(508094220) ||
                         name == ResourceStringDecoder.GetString(508094265))
                {
                    // These names are parsed as text just like "t", but they are never absorbed
                    // into a pending note mark.
                    newElement = ParseText(element);
                    ((TextElement2)newElement).SetCharacterFormat(reader.GetBodyResult().CloneCharacterFormat());
                }
                else if (name == ResourceStringDecoder.GetString(508094251))
                {
                    // A field character with no type attribute counts as a Begin.
                    var charType = XmlValueReader.GetAttribute<FieldCharType?>(element, w, ResourceStringDecoder.GetString(508094157)).GetValueOrDefault(FieldCharType.Begin);
                    switch (charType)
                    {
                        case FieldCharType.Begin:
                        {
                            // A begin creates a field of unknown type, and
                            // UpdateComplicatedFieldResult later fills in its type. Its lock and
                            // read-only flags are read from attributes, and an optional data child
                            // sets its behaviour.
                            var complicatedField = new FieldElement(document, FieldType.Unknown);
                            complicatedField.SetResult(reader.GetBodyResult().CloneCharacterFormat());
                            complicatedField.SetIsLocked(XmlValueReader.GetAttribute<bool>(element, w, ResourceStringDecoder.GetString(508094175)));
                            complicatedField.SetIsReadOnly(XmlValueReader.GetAttribute<bool>(element, w, ResourceStringDecoder.GetString(508094123)));
                            var dataElement = XmlExtensions.FirstElementByLocalName(element, XName.Get(ResourceStringDecoder.GetString(508094137), w.NamespaceName));
                            if (dataElement != null)
                            {
                                complicatedField.SetBehavior(ReadFieldData(complicatedField, dataElement));
                            }

                            // From here until the matching separator or end, the elements that
                            // follow fill the field's children.
                            containers.Push(complicatedField.GetChildren());
                            newElement = complicatedField;
                            break;
                        }

                        case FieldCharType.Separate:
                        {
                            var current = containers.Peek();
                            // Only a field that reports itself initialized is closed here.
                            // Otherwise the separator is consumed and nothing else changes.
                            if (current.GetOwner() is FieldElement && ((FieldElement)current.GetOwner()).GetInitialized())
                            {
                                // The children stack entry is popped and the field result is
                                // computed before the field type is checked, because the type
                                // comes from that update.
                                var complicatedField = (FieldElement)current.GetOwner();
                                containers.Pop();

                                //Update field result
                                this.UpdateComplicatedFieldResult(complicatedField);

                                // Index, TOC, TOA and Bibliography fields become a
                                // ParagraphElement on the shared _containerStack. The field's
                                // plain text is kept as the source text, and the paragraph's
                                // content becomes the new target on that stack.
                                if (complicatedField.GetFieldType() == FieldType.Index ||
                                    complicatedField.GetFieldType() == FieldType.TOC ||
                                    complicatedField.GetFieldType() == FieldType.TOA ||
                                    complicatedField.GetFieldType() == FieldType.Bibliography)
                                {
                                    var sdtBlock = new ParagraphElement(document, complicatedField.GetFieldType());
                                    sdtBlock.SetSourceText(complicatedField.GetPlainText());
                                    this._containerStack.Peek().Add(sdtBlock);
                                    this._containerStack.Push(sdtBlock.GetContent());

                                    // The field is emptied and detached from its parent
                                    // collection, so only the paragraph that replaces it stays in
                                    // the model.
                                    complicatedField.GetChildren().Clear();
                                    complicatedField.GetTrailing().Clear();
                                    ((IList)((BlockElement)complicatedField).GetParentCollection()).Remove(complicatedField);
                                }
                                else
                                {
                                    // Any other field gets its trailing collection pushed, so the
                                    // elements between the separator and the end become its
                                    // result.
                                    containers.Push(complicatedField.GetTrailing());
                                }
                            }

                            handled = true;
                            break;
                        }

                        case FieldCharType.End:
                        {
                            // If the top container still belongs to an initialized field, for
                            // example when an end follows a begin with no separator, the field is
                            // updated and popped. The paragraph opened for the four special types
                            // is closed only if it is still on top of _containerStack.
                            var current = containers.Peek();
                            if (current.GetOwner() is FieldElement)
                            {
                                var complicatedField = (FieldElement)current.GetOwner();
                                if (complicatedField.GetInitialized())
                                {
                                    this.UpdateComplicatedFieldResult(complicatedField);
                                    containers.Pop();
                                    if ((complicatedField.GetFieldType() == FieldType.Index ||
                                        complicatedField.GetFieldType() == FieldType.TOC ||
                                        complicatedField.GetFieldType() == FieldType.TOA ||
                                        complicatedField.GetFieldType() == FieldType.Bibliography) &&
                                        this._containerStack.Peek().GetOwner() is ParagraphElement)
                                    {
                                        this._containerStack.Pop();
                                    }
                                }
                            }
                            else if (this._containerStack.Peek().GetOwner() is ParagraphElement)
                            {
                                this._containerStack.Pop();
                            }

                            handled = true;
                            break;
                        }
                    }
                }
                else if (name == ResourceStringDecoder.GetString(508091054))
                {
                    // A tab becomes a Tab break that carries the current run format.
                    newElement = new BreakElement(document, BreakKind.Tab);
                    ((BreakElement)newElement).SetCharacterFormat(reader.GetBodyResult().CloneCharacterFormat());
                }
                else if (name == ResourceStringDecoder.GetString(508094454))
                {
                    // Each of the three attributes falls back to a default when it is absent:
                    // Left, Margin and None.
                    var alignment = XmlValueReader.GetAttribute<SymbolFont?>(element, w, ResourceStringDecoder.GetString(508094086)).GetValueOrDefault(SymbolFont.Left);
                    var relativeTo = XmlValueReader.GetAttribute<SymbolCharCode?>(element, w, ResourceStringDecoder.GetString(508094102)).GetValueOrDefault(SymbolCharCode.Margin);
                    var leader = XmlValueReader.GetAttribute<FormFieldType?>(element, w, ResourceStringDecoder.GetString(508084370)).GetValueOrDefault(FormFieldType.None);
                    newElement = new FormFieldElement(document, alignment, relativeTo, leader);
                    ((FormFieldElement)newElement).SetCharacterFormat(reader.GetBodyResult().CloneCharacterFormat());
                }
                else if (name == ResourceStringDecoder.GetString(508178800))
                {
                    // If the break has no type attribute, it is a Line break.
                    var breakKind = XmlValueReader.GetAttribute<BreakKind?>(element, w, ResourceStringDecoder.GetString(508172695)).GetValueOrDefault(BreakKind.Line);
                    newElement = new BreakElement(document, breakKind);
                    ((BreakElement)newElement).SetCharacterFormat(reader.GetBodyResult().CloneCharacterFormat());
                }
                else if (name == ResourceStringDecoder.GetString(508094444))
                {
                    // The font and character code are read as strings. The code is parsed as
                    // hexadecimal, so "F0A7" gives 61607 and "2022" gives 8226 before the cast to
                    // char.
                    var font = XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508195541));
                    var charCode = XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508092775));
                    int code;
                    // If the code is missing or not valid hex, newElement stays null and handled
                    // stays false, so the element is dropped or kept as raw XML at the bottom of
                    // the loop.
                    if (!string.IsNullOrEmpty(charCode) && int.TryParse(charCode, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                    {
                        if (noteMark != null)
                        {
                            // While a custom note mark is pending, the symbol's character is added
                            // to the mark's text and no separate node is made.
                            noteMark.AppendText(new string(new[] { (char)code }));
                            newElement = null;
                            handled = true;
                        }
                        else
                        {
                            var symbol = new TextElement2(document, (char)code);
                            symbol.SetCharacterFormat(reader.GetBodyResult().CloneCharacterFormat());
                            // The symbol's own font overrides the font in the cloned run format,
                            // but only when the attribute is not empty.
                            if (!string.IsNullOrEmpty(font))
                            {
                                symbol.GetCharacterFormat().SetFontName(font);
                            }

                            newElement = symbol;
                        }
                    }
                }
                else if (name == ResourceStringDecoder.GetString(508094391))
                {
                    // This element becomes a literal hyphen-minus character in the current run
                    // format.
                    newElement = new TextElement2(document, '-');
                    ((TextElement2)newElement).SetCharacterFormat(reader.GetBodyResult().CloneCharacterFormat());
                }
                else if (name == ResourceStringDecoder.GetString(508094287))
                {
                    // ParseSymbol may return a node that cannot take a character format. The
                    // format is applied only through IResourceItem.
                    newElement = ParseSymbol(element);
                    if (newElement is IResourceItem)
                    {
                        ((IResourceItem)newElement).SetCharacterFormat(reader.GetBodyResult().CloneCharacterFormat());
                    }
                }
                else if (name == ResourceStringDecoder.GetString(508094401))
                {
                    // Only the first child shape is used, with no position offset. If there is
                    // none, the result is null and the element falls through to preservation.
                    newElement = (BlockElement)EnumerateChildShapes(element, default(Point2D?)).FirstOrDefault();
                    if (newElement is IResourceItem)
                    {
                        ((IResourceItem)newElement).SetCharacterFormat(reader.GetBodyResult().CloneCharacterFormat());
                    }
                }
                else if (name == ResourceStringDecoder.GetString(508179471))
                {
                    newElement = ReadSingleItem(element);
                    if (newElement is IResourceItem)
                    {
                        ((IResourceItem)newElement).SetCharacterFormat(reader.GetBodyResult().CloneCharacterFormat());
                    }
                }
                else if (name == ResourceStringDecoder.GetString(508094367))
                {
                    // Blocks from a loaded embedded document are filtered by the kinds that the
                    // container passed into this call allows. Each one is deep-copied with
                    // ExportNode into the current top container, and the element produces no node
                    // of its own.
                    noteMark = null;
                    DocumentModel embedded = LoadEmbeddedDocument(element);
                    var allowedKinds = container.GetAllowedKinds().ToArray();

                    foreach (Section2 section in embedded.GetBodySection())
                    {
                        foreach (ChildElement block in section.GetBlocks().GetElements(false, new[] { ElementKind2.Body }))
                        {
                            foreach (BlockElement item in ((BlockCollection)(object)block).GetElements(false, allowedKinds))
                            {
                                var copy = document.ExportNode<BlockElement>(item, true);

                                topContainer.Add(copy);
                            }
                        }
                    }

                    reader.MoveNext();
                    continue;
                }
                else if (name == ResourceStringDecoder.GetString(508087031))
                {
                    // ReadElement receives the revision context so that the nodes it builds can
                    // carry it.
                    newElement = ReadElement(element, context);
                }
                else if (name == ResourceStringDecoder.GetString(508094077))
                {
                    // Note references are looked up by id in NamedStyles. A missing id, or one
                    // that is not found, makes the element handled, so it is dropped without being
                    // preserved.
                    noteMark = null;
                    var noteId = XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508172874));
                    var customMark = XmlValueReader.GetAttribute<bool>(element, w, ResourceStringDecoder.GetString(508092786));
                    CompositeElement note;
                    if (!string.IsNullOrEmpty(noteId) && this.NamedStyles.TryGetValue(noteId, out note))
                    {
                        // A note that already has a parent is deep-cloned, so the same stored note
                        // can be referenced more than once without being moved.
                        if (note.GetParentNode() != null)
                        {
                            note = (CompositeElement)((BlockElement)note).Clone(true);
                        }

                        note.SetCharacterFormat(reader.GetBodyResult().CloneCharacterFormat());
                        newElement = note;
                        // For a custom mark the note is added right away, if the container allows
                        // it, and becomes noteMark. The continue skips both the bottom add and the
                        // noteMark reset, so the next text or symbol element supplies the mark.
                        if (customMark)
                        {
                            if (topContainer.CanAdd(((ChildElement)note).GetElementKind()))
                            {
                                topContainer.Add(note);
                                noteMark = note;
                            }

                            reader.MoveNext();
                            continue;
                        }
                    }
                    else
                    {
                        handled = true;
                    }
                }
                else if (name == ResourceStringDecoder.GetString(508094037))
                {
                    // This branch matches the one above, except that the note is looked up in
                    // _footerStories.
                    noteMark = null;
                    var noteId = XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508172874));
                    var customMark = XmlValueReader.GetAttribute<bool>(element, w, ResourceStringDecoder.GetString(508092786));
                    CompositeElement note;
                    if (!string.IsNullOrEmpty(noteId) && this._footerStories.TryGetValue(noteId, out note))
                    {
                        if (note.GetParentNode() != null)
                        {
                            note = (CompositeElement)((BlockElement)note).Clone(true);
                        }

                        note.SetCharacterFormat(reader.GetBodyResult().CloneCharacterFormat());
                        newElement = note;
                        if (customMark)
                        {
                            if (topContainer.CanAdd(((ChildElement)note).GetElementKind()))
                            {
                                topContainer.Add(note);
                                noteMark = note;
                            }

                            reader.MoveNext();
                            continue;
                        }
                    }
                    else
                    {
                        handled = true;
                    }
                }
                else if (name == ResourceStringDecoder.GetString(508094374) ||
                         name == ResourceStringDecoder.GetString(508093955))
                {
                    // Both names map to the same ReferenceMark break.
                    newElement = new BreakElement(document, BreakKind.ReferenceMark);
                    ((BreakElement)newElement).SetCharacterFormat(reader.GetBodyResult().CloneCharacterFormat());
                }
                else if (name == ResourceStringDecoder.GetString(508094236))
                {
                    // These two names create the separator and continuation-separator breaks in
                    // the current run format.
                    newElement = new BreakElement(document, BreakKind.Separator);
                    ((BreakElement)newElement).SetCharacterFormat(reader.GetBodyResult().CloneCharacterFormat());
                }
                else if (name == ResourceStringDecoder.GetString(508093973))
                {
                    newElement = new BreakElement(document, BreakKind.ContinuationSeparator);
                    ((BreakElement)newElement).SetCharacterFormat(reader.GetBodyResult().CloneCharacterFormat());
                }
                else if (name == "p" || name == ResourceStringDecoder.GetString(508094412))
                {
                    // In the first-match half, "p" and one other name each produce a Line break
                    // rather than a paragraph.
                    newElement = new BreakElement(document, BreakKind.Line);
                    ((BreakElement)newElement).SetCharacterFormat(reader.GetBodyResult().CloneCharacterFormat());
                }
                else if (name == ResourceStringDecoder.GetString(508094347) ||
                         name == ResourceStringDecoder.GetString(508094062) ||
                         name == ResourceStringDecoder.GetString(508093996) ||
                         name == ResourceStringDecoder.GetString(508094193))
                {
                    // These names are consumed with no output, so they are never preserved as
                    // unknown content.
                    handled = true;
                }
                else if (name == ResourceStringDecoder.GetString(508094421))
                {
                }
            }
            else
            {
                // Outside a first match, the element name is read as block- or range-level
                // content, and the run-format clone is used only in this symbol case.
                if (name == ResourceStringDecoder.GetString(508094287))
                {
                    newElement = ParseSymbol(element);
                    if (newElement is IResourceItem)
                    {
                        ((IResourceItem)newElement).SetCharacterFormat(reader.GetBodyResult().CloneCharacterFormat());
                    }
                }
                else if (name == ResourceStringDecoder.GetString(508092746))
                {
                    // A bookmark start needs both an id and a name, and it is skipped if an entry
                    // with that name already exists in the document styles.
                    var bookmarkId = XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508172874));
                    var bookmarkName = XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508172591));
                    if (!string.IsNullOrEmpty(bookmarkId) && !string.IsNullOrEmpty(bookmarkName) && document.GetStyles().FindByName(bookmarkName) == null)
                    {
                        // If the previous bookmark has a start but no end, and the container
                        // accepts a BookmarkEnd, a reference is inserted to close it before the
                        // new one opens.
                        if (!string.IsNullOrEmpty(_lastBookmarkName))
                        {
                            var previous = document.GetStyles().FindByName(_lastBookmarkName);
                            if (previous != null && previous.GetStartNode() != null && previous.GetEndNode() == null && topContainer.CanAdd(ElementKind2.BookmarkEnd))
                            {
                                topContainer.Add(new BookmarkReference(document, _lastBookmarkName));
                            }
                        }

                        newElement = new BookmarkStart(document, bookmarkName);
                        // The id-to-name map lets the matching end element find this bookmark by
                        // id alone.
                        _bookmarkNames[bookmarkId] = bookmarkName;
                        _lastBookmarkName = bookmarkName;
                    }
                    else
                    {
                        handled = true;
                    }
                }
                else if (name == ResourceStringDecoder.GetString(508092766))
                {
                    var bookmarkId = XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508172874));
                    // An end is turned into a node only if its id maps to a known bookmark that
                    // has not been ended yet. Otherwise it is dropped.
                    if (!string.IsNullOrEmpty(bookmarkId) && _bookmarkNames.ContainsKey(bookmarkId))
                    {
                        var bookmark = document.GetStyles().FindByName(_bookmarkNames[bookmarkId]);
                        if (bookmark != null && bookmark.GetEndNode() == null)
                        {
                            newElement = new BookmarkReference(document, bookmark.GetName());
                        }
                        else
                        {
                            handled = true;
                        }
                    }
                    else
                    {
                        handled = true;
                    }
                }
                else if (name == ResourceStringDecoder.GetString(508092720))
                {
                    var rangeId = XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508172874));
                    BookmarkRange range;
                    // A range start is placed only once: the range must exist and must not yet
                    // have a start or an end.
                    if (this._bookmarkRanges.TryGetValue(rangeId, out range) && range.GetStart() == null && range.GetEnd() == null)
                    {
                        newElement = new ObjectNode(document, range);
                    }
                    else
                    {
                        handled = true;
                    }
                }
                else if (name == ResourceStringDecoder.GetString(508092680))
                {
                    var rangeId = XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508172874));
                    BookmarkRange range;
                    // A range end requires only that the range has no end yet.
                    if (this._bookmarkRanges.TryGetValue(rangeId, out range) && range.GetEnd() == null)
                    {
                        newElement = new PageNumberReference(document, range);
                    }
                    else
                    {
                        handled = true;
                    }
                }
                else if (name == ResourceStringDecoder.GetString(508092702))
                {
                    // A simple field stores its trimmed instruction as a text child, is marked not
                    // initialized, and has its result type computed. The element's own children
                    // are then built recursively into its trailing collection.
                    var instruction = XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508092481));
                    if (!string.IsNullOrEmpty(instruction))
                    {
                        var simpleField = new FieldElement(document, FieldType.Unknown);
                        simpleField.SetInitialized(false);
                        simpleField.SetIsLocked(XmlValueReader.GetAttribute<bool>(element, w, ResourceStringDecoder.GetString(508094175)));
                        simpleField.SetIsReadOnly(XmlValueReader.GetAttribute<bool>(element, w, ResourceStringDecoder.GetString(508094123)));
                        simpleField.GetChildren().Add(new TextElement2(document, instruction.Trim(' ')));
                        this.UpdateComplicatedFieldResult(simpleField);
                        var nested = new DocumentScanner(this, element);
                        this.BuildElements(nested, simpleField.GetTrailing(), context);
                        newElement = simpleField;
                    }
                    else
                    {
                        handled = true;
                    }
                }
                else if (name == ResourceStringDecoder.GetString(508086195))
                {
                    // The link's address comes from the package relationship when the id resolves.
                    // Otherwise it comes from the anchor attribute, and the link is marked as a
                    // bookmark link.
                    var hyperlink = new BlockMarker(document, string.Empty);
                    hyperlink.SetScreenTip(XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508092493)));
                    hyperlink.SetTargetFrame(XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508092507)));
                    var relationshipId = XmlValueReader.GetAttribute<string>(element, XmlNamespaces.Relationships, ResourceStringDecoder.GetString(508172874));
                    if (!string.IsNullOrEmpty(relationshipId) && SourcePart.RelationshipExists(relationshipId))
                    {
                        PackageRelationship relationship = SourcePart.GetRelationship(relationshipId);
                        if (!string.IsNullOrWhiteSpace(relationship.TargetUri.OriginalString))
                        {
                            hyperlink.SetAddress(relationship.TargetUri.OriginalString);
                        }

                        // When unknown content is kept, the relationship id is recorded in
                        // ProcessedImageIds.
                        if (ImportOptions.ShouldPreserveUnknown())
                        {
                            ProcessedImageIds.Add(relationshipId);
                        }

                        hyperlink.SetIsBookmarkLink(false);
                    }
                    else
                    {
                        var anchor = XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508098541));
                        if (!string.IsNullOrWhiteSpace(anchor))
                        {
                            hyperlink.SetAddress(anchor);
                        }

                        hyperlink.SetIsBookmarkLink(true);
                    }

                    // The link's children are built into its own content with the same revision
                    // context.
                    var nested = new DocumentScanner(this, element);
                    this.BuildElements(nested, hyperlink.GetContent(), context);
                    newElement = hyperlink;
                }
                else if (name == ResourceStringDecoder.GetString(508092910))
                {
                    // This wrapper adds no node. Its children are built straight into the current
                    // container, which flattens it.
                    noteMark = null;
                    var nested = new DocumentScanner(this, element);
                    this.BuildElements(nested, topContainer, context);
                    reader.MoveNext();
                    continue;
                }
                else if (name == ResourceStringDecoder.GetString(508087031))
                {
                    newElement = ReadElement(element, context);
                }
                else if (name == ResourceStringDecoder.GetString(508179689))
                {
                    // An insertion wrapper builds a revision context with state, date and author,
                    // plus a FieldContext2 that copies the state and author. Its children go into
                    // the current container, carrying that context.
                    noteMark = null;
                    var nested = new DocumentScanner(this, element);
                    DateTime date;
                    // If the date cannot be parsed, TryParse leaves date at DateTime.MinValue.
                    // Valid dates are converted to UTC.
                    DateTime.TryParse(XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508212473)), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out date);
                    var change = new ChildElement2();
                    change.SetState(FieldState.Inserted);
                    change.SetDate(date);
                    change.SetAuthor(XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508212969)) ?? string.Empty);
                    var info = new FieldContext2();
                    info.SetState(change.GetState());
                    info.SetAuthor(change.GetAuthor());
                    change.SetContext(info);
                    this.BuildElements(nested, topContainer, change);
                    reader.MoveNext();
                    continue;
                }
                else if (name == ResourceStringDecoder.GetString(508179699))
                {
                    // A deletion wrapper works the same way as an insertion, except that its state
                    // is Deleted.
                    noteMark = null;
                    var nested = new DocumentScanner(this, element);
                    DateTime date;
                    DateTime.TryParse(XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508212473)), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out date);
                    var change = new ChildElement2();
                    change.SetState(FieldState.Deleted);
                    change.SetDate(date);
                    change.SetAuthor(XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508212969)) ?? string.Empty);
                    var info = new FieldContext2();
                    info.SetState(change.GetState());
                    info.SetAuthor(change.GetAuthor());
                    change.SetContext(info);
                    this.BuildElements(nested, topContainer, change);
                    reader.MoveNext();
                    continue;
                }
                else if (name == ResourceStringDecoder.GetString(508092871))
                {
                    // A move-from range start is refused while another move range is open, so move
                    // ranges cannot nest or overlap.
                    if (this._activeRange != null)
                    {
                        throw new IOException();
                    }

                    this._currentBlockId = XmlValueReader.GetAttribute<int>(element, w, ResourceStringDecoder.GetString(508172874));
                    var range = new FieldContext2();
                    range.SetState(FieldState.MovedFrom);
                    range.SetAuthor(XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508212969)) ?? string.Empty);
                    this._activeRange = range;
                    var rangeName = XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508172591));
                    FieldContext2 counterpart;
                    // Ranges are paired by name. The first one seen is stored, and a later range
                    // with the opposite state links both through Partner. Two ranges in the same
                    // direction under one name throw.
                    if (this._openRanges.TryGetValue(rangeName, out counterpart))
                    {
                        if (counterpart.GetState() == FieldState.MovedFrom)
                        {
                            throw new IOException();
                        }

                        counterpart.Partner = this._activeRange;
                        this._activeRange.Partner = counterpart;
                    }
                    else
                    {
                        this._openRanges[rangeName] = this._activeRange;
                    }

                    reader.MoveNext();
                    continue;
                }
                else if (name == ResourceStringDecoder.GetString(508092832))
                {
                    // A move-from end must close the open range with the same numeric id and
                    // state. Afterwards the active range is cleared and the id is reset to -1.
                    if (this._activeRange == null ||
                        XmlValueReader.GetAttribute<int>(element, w, ResourceStringDecoder.GetString(508172874)) != this._currentBlockId ||
                        this._activeRange.GetState() != FieldState.MovedFrom)
                    {
                        throw new IOException();
                    }

                    this._activeRange = null;
                    this._currentBlockId = -1;
                    reader.MoveNext();
                    continue;
                }
                else if (name == ResourceStringDecoder.GetString(508092855))
                {
                    // This start works like the move-from start, but with the MovedTo state, and
                    // it checks for a duplicate MovedTo partner.
                    if (this._activeRange != null)
                    {
                        throw new IOException();
                    }

                    this._currentBlockId = XmlValueReader.GetAttribute<int>(element, w, ResourceStringDecoder.GetString(508172874));
                    var range = new FieldContext2();
                    range.SetState(FieldState.MovedTo);
                    range.SetAuthor(XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508212969)) ?? string.Empty);
                    this._activeRange = range;
                    var rangeName = XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508172591));
                    FieldContext2 counterpart;
                    if (this._openRanges.TryGetValue(rangeName, out counterpart))
                    {
                        if (counterpart.GetState() == FieldState.MovedTo)
                        {
                            throw new IOException();
                        }

                        counterpart.Partner = this._activeRange;
                        this._activeRange.Partner = counterpart;
                    }
                    else
                    {
                        this._openRanges[rangeName] = this._activeRange;
                    }

                    reader.MoveNext();
                    continue;
                }
                else if (name == ResourceStringDecoder.GetString(508092814))
                {
                    // This end is the MovedTo counterpart of the move-from end check above.
                    if (this._activeRange == null ||
                        XmlValueReader.GetAttribute<int>(element, w, ResourceStringDecoder.GetString(508172874)) != this._currentBlockId ||
                        this._activeRange.GetState() != FieldState.MovedTo)
                    {
                        throw new IOException();
                    }

                    this._activeRange = null;
                    this._currentBlockId = -1;
                    reader.MoveNext();
                    continue;
                }
                else if (name == ResourceStringDecoder.GetString(508100123))
                {
                    // Move content is accepted only inside an open range of the same direction.
                    // Its context is the shared _activeRange object itself, not a copy, so every
                    // node in the range refers to that range and its partner.
                    if (this._activeRange == null || this._activeRange.GetState() != FieldState.MovedFrom)
                    {
                        throw new IOException();
                    }

                    noteMark = null;
                    var nested = new DocumentScanner(this, element);
                    DateTime date;
                    DateTime.TryParse(XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508212473)), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out date);
                    var change = new ChildElement2();
                    change.SetState(FieldState.MovedFrom);
                    change.SetDate(date);
                    change.SetAuthor(XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508212969)) ?? string.Empty);
                    change.SetContext(this._activeRange);
                    this.BuildElements(nested, topContainer, change);
                    reader.MoveNext();
                    continue;
                }
                else if (name == ResourceStringDecoder.GetString(508091619))
                {
                    if (this._activeRange == null || this._activeRange.GetState() != FieldState.MovedTo)
                    {
                        throw new IOException();
                    }

                    noteMark = null;
                    var nested = new DocumentScanner(this, element);
                    DateTime date;
                    DateTime.TryParse(XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508212473)), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out date);
                    var change = new ChildElement2();
                    change.SetState(FieldState.MovedTo);
                    change.SetDate(date);
                    change.SetAuthor(XmlValueReader.GetAttribute<string>(element, w, ResourceStringDecoder.GetString(508212969)) ?? string.Empty);
                    change.SetContext(this._activeRange);
                    this.BuildElements(nested, topContainer, change);
                    reader.MoveNext();
                    continue;
                }
                else if (name == ResourceStringDecoder.GetString(508180334))
                {
                    noteMark = null;
                    // A paragraph is read by ReadParagraph using the scanner's fallback settings,
                    // and it adds no node here.
                    ReadParagraph(element, reader.GetFallbackSettings());
                    reader.MoveNext();
                    continue;
                }
                else if (name == ResourceStringDecoder.GetString(508092925))
                {
                    // A table is read only if the top of _containerStack accepts tables. If it
                    // does not, the element falls through unhandled and may be preserved as raw
                    // XML.
                    if (this._containerStack.Peek().CanAdd(ElementKind2.Table))
                    {
                        ReadTable(element);
                        reader.MoveNext();
                        continue;
                    }
                }
                else if (name == ResourceStringDecoder.GetString(508094347) ||
                         name == ResourceStringDecoder.GetString(508094062) ||
                         name == ResourceStringDecoder.GetString(508093996) ||
                         name == ResourceStringDecoder.GetString(508092515) ||
                         name == ResourceStringDecoder.GetString(508094193) ||
                         name == ResourceStringDecoder.GetString(508092528))
                {
                    // These names are dropped on purpose, with no output.
                    handled = true;
                }
            }

            if (newElement != null)
            {
                // A node whose kind the current container does not accept is discarded here
                // without any preservation.
                if (topContainer.CanAdd(((ChildElement)newElement).GetElementKind()))
                {
                    // Each added node receives its own cloned revision from the context. With no
                    // context, the revision is set to null.
                    newElement.SetRevision(context?.CloneRevision());
                    topContainer.Add(newElement);
                }
            }
            else if (handled == false && ImportOptions.ShouldPreserveUnknown())
            {
                // In first-match context, the unknown element is wrapped in a new element together
                // with a copy of the match's properties child. This keeps its run formatting with
                // it.
                if (reader.GetFirstMatch() != null)
                {
                    var newEl = XmlNamespaces.CreateElement(ResourceStringDecoder.GetString(508039493));

                    var propertiesElement = XmlExtensions.FirstElementByLocalName(reader.GetFirstMatch(), XName.Get(ResourceStringDecoder.GetString(508087021), w.NamespaceName));
                    if (propertiesElement != null)
                    {
                        newEl.Add(new XElement(propertiesElement));
                    }

                    newEl.Add(new XElement(element));
                    // Text values are rewritten with ReplaceTextValues before the XML is stored.
                    this.ReplaceTextValues(newEl);

                    // The copy is tied to SourcePart so its relationships can still be resolved.
                    // The node is added without a CanAdd check.
                    var newPart = new RelationshipXElement(SourcePart, newEl);
                    var node = new ScopeNode(document, newPart);
                    node.SetRevision(context?.CloneRevision());
                    topContainer.Add(node);
                }
                else
                {
                    var newEl = new XElement(element);
                    this.ReplaceTextValues(newEl);

                    var newPart = new RelationshipXElement(SourcePart, newEl);
                    var node = new ScopeNode(document, newPart);
                    node.SetRevision(context?.CloneRevision());
                    topContainer.Add(node);
                }

                // Records that at least one unknown element was kept.
                _hasUnknownContent = true;
            }

            // Clearing the note mark here limits it to the single element that comes right after a
            // custom-mark note.
            noteMark = null;
            reader.MoveNext();
        }
        // The local stack is emptied when the loop ends, even if field markers were left
        // unbalanced. The instance-level stacks and ranges keep their state for the caller.
        containers.Clear();
    }
}
