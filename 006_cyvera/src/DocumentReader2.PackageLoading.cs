/*
 * Reads an Open Packaging Conventions package into a DocumentModel. Read copies the source into a
 * memory buffer and opens it as a read-write Package. LoadRootPart then picks ContentPart, and
 * ProcessParts walks that part's relationships in a fixed order, loading each target as XML and
 * passing it to a reader method. When ImportOptions.GetFlag() is true, each consumed part and its
 * relationship are deleted after reading. The XML parts still related to the content part then get
 * text values replaced from itemsByName and are saved back. SetCurrentPart must run before parsing
 * any part whose relationship ids are resolved through SourcePart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml.Linq;

internal sealed partial class DocumentReader2
{
    /// <summary>
    /// For each root child accepted by IsShapeElement, reads a name attribute, then checks up to
    /// four child elements with fixed names. A child whose relationship id resolves on SourcePart
    /// to an internal part is converted by the call below, and each non-null FontFile2 is
    /// collected. If any were collected, a ChoiceSet keyed by fontName is stored in
    /// GetSectionProperties, replacing an earlier entry with the same name.
    /// </summary>
    private void ReadEntriesFromXml(XDocument xDocument)
    {
        var fontFiles = new List<FontFile2>();
        foreach (var fontElement in xDocument.Root.Elements().Where(Predicates.Instance.IsShapeElement))
        {
            string relationshipId;
            string fontName;
            XElement embedElement;
            fontName = XmlValueReader.GetAttribute<string>(fontElement, XmlNamespaces.Word, ResourceStringDecoder.GetString(508172591));
            // The list is shared across elements, so it is emptied per element; ToArray below
            // copies its contents before the next Clear, so stored ChoiceSets are unaffected.
            fontFiles.Clear();
            foreach (var embedName in new string[] { ResourceStringDecoder.GetString(508096406), ResourceStringDecoder.GetString(508096105), ResourceStringDecoder.GetString(508096123), ResourceStringDecoder.GetString(508096075) })
            {
                PackageRelationship rel;
                FontFile2 fontFile;
                // Only the first element found for each of the four names is used.
                embedElement = XmlExtensions.FirstElementByLocalName(fontElement, XName.Get(embedName, XmlNamespaces.Word.NamespaceName));

                if (embedElement != null)
                {
                    relationshipId = XmlValueReader.GetAttribute<string>(embedElement, XmlNamespaces.Relationships, ResourceStringDecoder.GetString(508172874));
                    // An empty id, a null SourcePart or an id unknown to that part skips the child
                    // silently. The RelationshipExists check matters because GetRelationship
                    // throws for an unknown id.
                    if (!string.IsNullOrEmpty(relationshipId) && SourcePart != null && SourcePart.RelationshipExists(relationshipId))
                    {
                        rel = SourcePart.GetRelationship(relationshipId);
                        // External targets have no part inside the package, so getPart is only
                        // reached for internal ones.
                        if (rel.TargetMode == TargetMode.Internal)
                        {
                            fontFile = DeobfuscatePart(getPart(rel.TargetUri), fontName, XmlValueReader.GetAttribute<string>(embedElement, XmlNamespaces.Word, ResourceStringDecoder.GetString(508096033)));
                            if (fontFile != null)
                                fontFiles.Add(fontFile);
                        }
                        // The id is recorded even when the target was external or the conversion
                        // returned null, so ProcessParts removes that relationship from the
                        // current part when the flag is set.
                        if (ImportOptions.GetFlag())
                            ProcessedImageIds.Add(relationshipId);
                    }
                }
            }

            // An element with no usable child leaves the section properties untouched.
            if (fontFiles.Count > 0)
            {
                document.GetSectionProperties()[fontName] = new ChoiceSet(fontName, fontFiles.ToArray());
            }
        }
    }

    /// <summary>
    /// Points SourcePart at the part about to be parsed and clears per-part state.
    /// ProcessedImageIds must start empty because ProcessParts deletes exactly the ids it holds
    /// from this part after parsing.
    /// </summary>
    private void SetCurrentPart(PackagePart part)
    {
        SourcePart = part;
        _bookmarkNames.Clear();
        _lastBookmarkName = null;
        ProcessedImageIds.Clear();
    }

    /// <summary>
    /// Clears every reader collection and nulls part, uri and culture references, so one instance
    /// can run Read or ExtractFromPackage again from a clean state.
    /// </summary>
    private void ResetState()
    {
        itemsByName.Clear();
        bindings.Clear();
        entries.Clear();
        NamedStyles.Clear();
        _footerStories.Clear();
        _bookmarkRanges.Clear();
        handles.Clear();
        primaryItems.Clear();
        items.Clear();
        colorsByKind.Clear();
        // colorsByKind is refilled rather than left empty: ColorKey values 1 through 12 each map
        // to ArgbColor.Empty after a reset.
        for (int index = 1; index <= 12; index++)
        {
            colorsByKind[(ColorKey)index] = ArgbColor.Empty;
        }
        defaultLabel = null;
        BaseUri = null;
        basePath = null;
        RelationshipBase = null;
        _pendingText = null;
        contentType = null;
        primaryCulture = null;
        secondaryCulture = null;
        fallbackCulture = null;
        ContentPart = null;
        SourcePart = null;
        _hasUnknownContent = false;
        cultureNames.Clear();
        _localizedNames.Clear();
    }

    /// <summary>
    /// Visits root and every descendant, matching elements by any of three names in the Word
    /// namespace. When an element's value is a non-empty key in itemsByName, the value is
    /// overwritten with that component's GetValue result. Empty or unknown values are left as they
    /// are. Only the in-memory tree changes, so callers must save it back.
    /// </summary>
    private void ReplaceTextValues(XElement root)
    {
        var matcher = new ElementNameMatcher();
        matcher.PrimaryName = XName.Get(ResourceStringDecoder.GetString(508100191), XmlNamespaces.Word.NamespaceName);
        matcher.AlternateName = XName.Get(ResourceStringDecoder.GetString(508099616), XmlNamespaces.Word.NamespaceName);
        matcher.TertiaryName = XName.Get(ResourceStringDecoder.GetString(508097278), XmlNamespaces.Word.NamespaceName);
        string name;
        foreach (var element in root.DescendantsAndSelf().Where(matcher.Matches))
        {
            name = XmlValueReader.GetValue<string>(element, XmlNamespaces.Word);
            DocumentComponent component;
            if (!string.IsNullOrEmpty(name) && itemsByName.TryGetValue(name, out component))
            {
                XmlValueReader.SetValue<string>(element, XmlNamespaces.Word, component.GetValue());
            }
        }
    }

    /// <summary>
    /// Must run before ProcessParts, which reads everything through ContentPart. Package-level
    /// relationships have the package root as source, so the target is resolved against SourceUri.
    /// </summary>
    private void LoadRootPart()
    {
        PackageRelationship relationship = package.GetRelationships().FirstOrDefault(Predicates.Instance.IsImageRelationship);
        if (relationship != null)
        {
            Uri partUri = PackUriHelper.ResolvePartUri(relationship.SourceUri, relationship.TargetUri);
            ContentPart = package.GetPart(partUri);
            return;
        }
        // With no matching package relationship, reading stops with an IOException and no part is
        // processed.
        throw new IOException(ResourceStringDecoder.GetString(508096047));
    }

    /// <summary>
    /// Each step takes the first relationship of one kind from ContentPart, loads its target as XML
    /// and passes it to one reader. The order matters because ReadSectionMap must run before
    /// LinkRelatedSections. Relationships are queried afresh after each step's deletions.
    /// isEmbedded true stops before the package-level property parts and the nested document.
    /// </summary>
    private void ProcessParts(bool isEmbedded)
    {
        PackageRelationship relationship;
        XDocument xDocument;
        Stream stream;

        // This part is parsed without SetCurrentPart, so SourcePart keeps its previous value, and
        // it is not deleted when the flag is set.
        relationship = ContentPart.GetRelationships().FirstOrDefault(Predicates.Instance.IsHeaderRelationship);
        if (relationship != null)
        {
            stream = getPart(relationship.TargetUri).GetStream();
            using (stream)
            {
                xDocument = XDocument.Load(stream);
                LoadTableDefinitions(xDocument);
            }
        }

        relationship = ContentPart.GetRelationships().FirstOrDefault(Predicates.Instance.IsFooterRelationship);
        if (relationship != null)
        {
            stream = getPart(relationship.TargetUri).GetStream();
            using (stream)
            {
                xDocument = XDocument.Load(stream);
                ReadDocumentSettings(xDocument);
            }
            // The relationship is removed before its part. The part uri is resolved against
            // ContentPart.Uri because relationship targets are relative to their source part.
            if (ImportOptions.GetFlag())
            {
                ContentPart.DeleteRelationship(relationship.Id);
                package.DeletePart(PackUriHelper.ResolvePartUri(ContentPart.Uri, relationship.TargetUri));
            }
        }

        relationship = ContentPart.GetRelationships().FirstOrDefault(Predicates.Instance.IsFontRelationship);
        if (relationship != null)
        {
            var part = getPart(relationship.TargetUri);
            // Set first so ReadEntriesFromXml resolves ids against this part and records them in
            // ProcessedImageIds.
            SetCurrentPart(part);
            stream = part.GetStream();
            using (stream)
            {
                xDocument = XDocument.Load(stream);
                ReadEntriesFromXml(xDocument);
            }
            if (ImportOptions.GetFlag())
            {
                // Only ids recorded while parsing this part are removed, and only if still
                // present, so repeated ids do no harm.
                foreach (var item in ProcessedImageIds)
                    if (part.RelationshipExists(item))
                        part.DeleteRelationship(item);
                ContentPart.DeleteRelationship(relationship.Id);
                package.DeletePart(PackUriHelper.ResolvePartUri(ContentPart.Uri, relationship.TargetUri));
            }
        }

        relationship = ContentPart.GetRelationships().FirstOrDefault(Predicates.Instance.IsStyleRelationship);
        // This kind is never parsed; with the flag it is only removed, otherwise it stays in the
        // package.
        if (relationship != null && ImportOptions.GetFlag())
        {
            ContentPart.DeleteRelationship(relationship.Id);
            package.DeletePart(PackUriHelper.ResolvePartUri(ContentPart.Uri, relationship.TargetUri));
        }

        relationship = ContentPart.GetRelationships().FirstOrDefault(Predicates.Instance.IsNumberingRelationship);
        if (relationship != null)
        {
            stream = getPart(relationship.TargetUri).GetStream();
            using (stream)
            {
                xDocument = XDocument.Load(stream);
                ReadCellStyles(xDocument);
            }
            if (ImportOptions.GetFlag())
            {
                ContentPart.DeleteRelationship(relationship.Id);
                package.DeletePart(PackUriHelper.ResolvePartUri(ContentPart.Uri, relationship.TargetUri));
            }
        }

        relationship = ContentPart.GetRelationships().FirstOrDefault(Predicates.Instance.IsSettingsRelationship);
        if (relationship != null)
        {
            var part = getPart(relationship.TargetUri);
            SetCurrentPart(part);
            stream = part.GetStream();
            using (stream)
            {
                xDocument = XDocument.Load(stream);
                LoadDocument(xDocument);
            }
            if (ImportOptions.GetFlag())
            {
                foreach (var item in ProcessedImageIds)
                    if (part.RelationshipExists(item))
                        part.DeleteRelationship(item);
                ContentPart.DeleteRelationship(relationship.Id);
                package.DeletePart(PackUriHelper.ResolvePartUri(ContentPart.Uri, relationship.TargetUri));
            }
        }

        // Every matching relationship is handled, not just the first. ToArray snapshots them so
        // deletions inside the loop act on a fixed list. A non-null ReadPart result is stored in
        // charFormats under the relationship id.
        foreach (var mediaRelationship in ContentPart.GetRelationships().Where(Predicates.Instance.IsMediaRelationship).ToArray())
        {
            var part = getPart(mediaRelationship.TargetUri);
            SetCurrentPart(part);
            PartContainer container = ReadPart(part);
            if (container != null)
                charFormats[mediaRelationship.Id] = container;
            if (ImportOptions.GetFlag())
            {
                foreach (var item in ProcessedImageIds)
                    if (part.RelationshipExists(item))
                        part.DeleteRelationship(item);
                ContentPart.DeleteRelationship(mediaRelationship.Id);
                package.DeletePart(PackUriHelper.ResolvePartUri(ContentPart.Uri, mediaRelationship.TargetUri));
            }
        }

        relationship = ContentPart.GetRelationships().FirstOrDefault(Predicates.Instance.IsCustomXmlRelationship);
        if (relationship != null)
        {
            var part = getPart(relationship.TargetUri);
            SetCurrentPart(part);
            stream = part.GetStream();
            using (stream)
            {
                xDocument = XDocument.Load(stream);
                // The same reader fills NamedStyles with MapKind.Footnote here, and _footerStories
                // with MapKind.Endnote in the next step.
                LoadNamedRanges(xDocument, NamedStyles, MapKind.Footnote);
            }
            if (ImportOptions.GetFlag())
            {
                foreach (var item in ProcessedImageIds)
                    if (part.RelationshipExists(item))
                        part.DeleteRelationship(item);
                ContentPart.DeleteRelationship(relationship.Id);
                package.DeletePart(PackUriHelper.ResolvePartUri(ContentPart.Uri, relationship.TargetUri));
            }
        }

        relationship = ContentPart.GetRelationships().FirstOrDefault(Predicates.Instance.IsThemeRelationship);
        if (relationship != null)
        {
            var part = getPart(relationship.TargetUri);
            SetCurrentPart(part);
            stream = part.GetStream();
            using (stream)
            {
                xDocument = XDocument.Load(stream);
                LoadNamedRanges(xDocument, _footerStories, MapKind.Endnote);
            }
            if (ImportOptions.GetFlag())
            {
                foreach (var item in ProcessedImageIds)
                    if (part.RelationshipExists(item))
                        part.DeleteRelationship(item);
                ContentPart.DeleteRelationship(relationship.Id);
                package.DeletePart(PackUriHelper.ResolvePartUri(ContentPart.Uri, relationship.TargetUri));
            }
        }

        // A target part is used only if it has a relationship accepted by IsOleObjectRelationship;
        // other targets are skipped and kept.
        foreach (var objectRelationship in ContentPart.GetRelationships().Where(Predicates.Instance.IsHyperlinkRelationship).ToArray())
        {
            PackagePart embPart = getPart(objectRelationship.TargetUri);
            PackageRelationship printerRelationship = embPart.GetRelationships().FirstOrDefault(Predicates.Instance.IsOleObjectRelationship);

            if (printerRelationship != null)
            {
                var entry = new ManifestEntry();
                stream = embPart.GetStream();
                using (stream)
                {
                    // The whole part is copied into an array sized to its length. Read may return
                    // fewer bytes than asked, so the loop repeats until full or until Read returns
                    // 0. For a length of 10000 and a first read of 4096, the next call asks for
                    // 5904 at offset 4096.
                    stream.Position = 0;
                    entry.SetKeyBytes(new byte[stream.Length]);
                    int total = 0;
                    int count;
                    while (total < (int)stream.Length && (count = stream.Read(entry.GetKeyBytes(), total, (int)stream.Length - total)) > 0)
                        total += count;
                }
                using (Stream printerStream = package.GetPart(PackUriHelper.ResolvePartUri(embPart.Uri, printerRelationship.TargetUri)).GetStream())
                {
                    // Whitespace is preserved. The root attribute supplies the entry name, and an
                    // optional child element supplies tags from the non-empty attribute values of
                    // its matching children.
                    var xdoc = XDocument.Load(printerStream, LoadOptions.PreserveWhitespace);
                    entry.SetName(XmlValueReader.GetAttribute<string>(xdoc.Root, XmlNamespaces.OleSettings, ResourceStringDecoder.GetString(508096011)));
                    var devMode = XmlExtensions.FirstElementByLocalName(xdoc.Root, XName.Get(ResourceStringDecoder.GetString(508096024), XmlNamespaces.OleSettings.NamespaceName));
                    if (devMode != null)
                    {
                        foreach (var nameElement in XmlExtensions.ElementsByLocalName(devMode, XName.Get(ResourceStringDecoder.GetString(508096233), XmlNamespaces.OleSettings.NamespaceName)))
                        {
                            string value = XmlValueReader.GetAttribute<string>(nameElement, XmlNamespaces.OleSettings, ResourceStringDecoder.GetString(508096249));
                            if (!string.IsNullOrEmpty(value))
                            {
                                entry.GetTags().Add(value);
                            }
                        }
                    }
                }
                // The entry is added even when no tags were found.
                document.GetAnnotations().Add(entry);
                if (ImportOptions.GetFlag())
                {
                    // The inner relationship goes first, then the outer one, then both parts, each
                    // part uri resolved against its own source part.
                    embPart.DeleteRelationship(printerRelationship.Id);
                    ContentPart.DeleteRelationship(objectRelationship.Id);
                    package.DeletePart(PackUriHelper.ResolvePartUri(embPart.Uri, printerRelationship.TargetUri));
                    package.DeletePart(PackUriHelper.ResolvePartUri(ContentPart.Uri, objectRelationship.TargetUri));
                }
            }
        }

        // These kinds are chosen by type string rather than predicate. sectionMap stays null when
        // the part is absent, which disables the next two steps.
        relationship = ContentPart.GetRelationshipsByType(ResourceStringDecoder.GetString(508096195)).FirstOrDefault();
        Dictionary<string, BookmarkRange> sectionMap = null;
        if (relationship != null)
        {
            var part = getPart(relationship.TargetUri);
            SetCurrentPart(part);
            stream = part.GetStream();
            using (stream)
            {
                xDocument = XDocument.Load(stream);
                sectionMap = ReadSectionMap(xDocument);
            }
            if (ImportOptions.GetFlag())
            {
                foreach (var item in ProcessedImageIds)
                    if (part.RelationshipExists(item))
                        part.DeleteRelationship(item);
                ContentPart.DeleteRelationship(relationship.Id);
                package.DeletePart(PackUriHelper.ResolvePartUri(ContentPart.Uri, relationship.TargetUri));
            }
        }

        relationship = ContentPart.GetRelationshipsByType(ResourceStringDecoder.GetString(508096150)).FirstOrDefault();
        // Runs only when the previous step produced a map to link against.
        if (relationship != null && sectionMap != null)
        {
            var part = getPart(relationship.TargetUri);
            SetCurrentPart(part);
            stream = part.GetStream();
            using (stream)
            {
                xDocument = XDocument.Load(stream);
                LinkRelatedSections(xDocument, sectionMap);
            }
            if (ImportOptions.GetFlag())
            {
                ContentPart.DeleteRelationship(relationship.Id);
                package.DeletePart(PackUriHelper.ResolvePartUri(ContentPart.Uri, relationship.TargetUri));
            }
        }

        relationship = ContentPart.GetRelationshipsByType(ResourceStringDecoder.GetString(508094756)).FirstOrDefault();
        // Never parsed; removed only with the flag and only when a section map was read.
        if (ImportOptions.GetFlag() && relationship != null && sectionMap != null)
        {
            ContentPart.DeleteRelationship(relationship.Id);
            package.DeletePart(PackUriHelper.ResolvePartUri(ContentPart.Uri, relationship.TargetUri));
        }

        // Embedded reads stop here, so property parts and the nested document belong to the
        // top-level Read only.
        if (isEmbedded)
            return;

        relationship = package.GetRelationshipsByType(ResourceStringDecoder.GetString(508094960)).FirstOrDefault();
        if (relationship != null)
        {
            Uri corePropertiesPartUri = PackUriHelper.ResolvePartUri(relationship.SourceUri, relationship.TargetUri);
            using (Stream coreStream = package.GetPart(corePropertiesPartUri).GetStream())
            {
                XDocument corePropertiesDoc = XDocument.Load(coreStream, LoadOptions.PreserveWhitespace);
                ReadCoreProperties(corePropertiesDoc);
            }
            if (ImportOptions.GetFlag())
            {
                package.DeleteRelationship(relationship.Id);
                package.DeletePart(corePropertiesPartUri);
            }
        }

        relationship = package.GetRelationshipsByType(ResourceStringDecoder.GetString(508094860)).FirstOrDefault();
        // The second type string is a fallback, consulted only when the first finds nothing.
        if (relationship == null)
            relationship = package.GetRelationshipsByType(ResourceStringDecoder.GetString(508094506)).FirstOrDefault();
        if (relationship != null)
        {
            Uri appPropertiesPartUri = PackUriHelper.ResolvePartUri(relationship.SourceUri, relationship.TargetUri);
            using (Stream appStream = package.GetPart(appPropertiesPartUri).GetStream())
            {
                XDocument appPropertiesDoc = XDocument.Load(appStream, LoadOptions.PreserveWhitespace);
                ReadExtendedProperties(appPropertiesDoc);
            }
            if (ImportOptions.GetFlag())
            {
                package.DeleteRelationship(relationship.Id);
                package.DeletePart(appPropertiesPartUri);
            }
        }

        relationship = package.GetRelationshipsByType(ResourceStringDecoder.GetString(508094715)).FirstOrDefault();
        if (relationship != null)
        {
            Uri customPropertiesPartUri = PackUriHelper.ResolvePartUri(relationship.SourceUri, relationship.TargetUri);
            using (Stream customStream = package.GetPart(customPropertiesPartUri).GetStream())
            {
                XDocument customPropertiesDoc = XDocument.Load(customStream, LoadOptions.PreserveWhitespace);
                ReadCustomProperties(customPropertiesDoc);
            }
            if (ImportOptions.GetFlag())
            {
                package.DeleteRelationship(relationship.Id);
                package.DeletePart(customPropertiesPartUri);
            }
        }

        // A separate reader is used so its ResetState does not clear this reader's state. It
        // shares the same package, so with the flag its deletions also change this package. Its
        // unknown-content flag is ORed in so Read keeps the raw bytes if either reader found some.
        PackageRelationship embeddedDoc = ContentPart.GetRelationshipsByType(ResourceStringDecoder.GetString(508094615)).FirstOrDefault();
        if (embeddedDoc != null)
        {
            Uri embeddedPackageUri = PackUriHelper.ResolvePartUri(embeddedDoc.SourceUri, embeddedDoc.TargetUri);

            DocumentReader2 reader = new DocumentReader2();
            document.SetParentDocument(reader.ExtractFromPackage(package, package.GetPart(embeddedPackageUri), ImportOptions));
            _hasUnknownContent |= reader._hasUnknownContent;
        }
    }

    /// <summary>
    /// Reads a part of an already open package, as the nested document, instead of opening a
    /// stream. Both branches run ProcessParts(true) and ReadDataSources. With the flag, XML parts
    /// still internally related to the root part are rewritten through ReplaceTextValues. Returns a
    /// new DocumentModel and does not close the package.
    /// </summary>
    private DocumentModel ExtractFromPackage(Package sourcePackage, PackagePart rootPart, ReaderOptions options)
    {
        ResetState();
        ImportOptions = options;
        document = new DocumentModel();
        // Set right after creation, the same as in Read, so both entry points start the model
        // alike.
        document.GetNumberingDefinitions().SetVersion(14);
        package = sourcePackage;
        ContentPart = rootPart;
        if (options.GetFlag())
        {
            ProcessParts(true);
            ReadDataSources();
            // Runs after ProcessParts, so relationships it deleted are no longer listed here.
            foreach (var part in ContentPart.GetRelationships().Where(Predicates.Instance.IsInternalTarget).Select(ResolveTargetPart).Where(Predicates.Instance.IsXmlPart))
            {
                using (Stream stream = part.GetStream())
                {
                    XDocument xDocument = XDocument.Load(stream);
                    if (xDocument.Root != null)
                        ReplaceTextValues(xDocument.Root);
                    // Truncating before Save keeps trailing bytes of longer old content from
                    // surviving after shorter new XML.
                    stream.SetLength(0);
                    xDocument.Save(stream);
                    stream.Flush();
                }
            }
        }
        else
        {
            ProcessParts(true);
            ReadDataSources();
        }
        return document;
    }

    /// <summary>
    /// Copies the whole source into a MemoryStream because the package is opened read-write. The
    /// source is read to its end but not disposed. The cast throws if options is not a
    /// ReaderOptions.
    /// </summary>
    public DocumentModel Read(Stream source, IProcessingOptions options)
    {
        ResetState();
        ImportOptions = (ReaderOptions)options;
        document = new DocumentModel();
        document.GetNumberingDefinitions().SetVersion(14);
        using (var memoryStream = new MemoryStream())
        {
            source.CopyTo(memoryStream);
            if (ImportOptions.GetFlag())
            {
                // package is disposed at the end of this block, which writes the deletions and
                // rewrites back into memoryStream before ToArray reads it below.
                using (package = Package.Open(memoryStream, FileMode.Open, FileAccess.ReadWrite))
                {
                    LoadRootPart();
                    ProcessParts(false);
                    WriteRootDocument();
                    foreach (var part in ContentPart.GetRelationships().Where(Predicates.Instance.IsInternallyTargeted).Select(ResolveRelatedPart).Where(Predicates.Instance.IsXmlContentPart))
                    {
                        using (Stream stream = part.GetStream())
                        {
                            XDocument xDocument = XDocument.Load(stream);
                            if (xDocument.Root != null)
                                ReplaceTextValues(xDocument.Root);
                            stream.SetLength(0);
                            xDocument.Save(stream);
                            stream.Flush();
                        }
                    }
                }
                // The package bytes are kept only when unknown content was found here or in a
                // nested reader. Those bytes already reflect this read's deletions and rewrites.
                if (_hasUnknownContent)
                    document.GetFootnotes().Data = memoryStream.ToArray();
            }
            else
            {
                // Without the flag nothing is deleted or rewritten, although the package is still
                // opened read-write.
                using (package = Package.Open(memoryStream, FileMode.Open, FileAccess.ReadWrite))
                {
                    LoadRootPart();
                    ProcessParts(false);
                    WriteRootDocument();
                }
            }
            // The returned model keeps no reference to memoryStream, which is disposed on return;
            // only the copied byte array may remain in it.
            return document;
        }
    }
}
