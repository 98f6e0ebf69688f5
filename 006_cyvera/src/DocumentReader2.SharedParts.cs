using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml.Linq;

internal sealed partial class DocumentReader2 : IStreamReader
{
    #region Shared package access
    /// <summary>
    /// Dispatches on the local name of each top-level child of the part and copies the matching
    /// values onto the reader's fields or onto objects the document returns. Children whose names
    /// match none of the branches are skipped without error. A document with no root element leaves
    /// all state unchanged.
    /// </summary>
    private void ReadDocumentSettings(XDocument source)
    {
        if (source.Root == null)
            return;
        foreach (var element in source.Root.Elements())
        {
            var localName = element.Name.LocalName;
            if (localName == ResourceStringDecoder.GetString(508093384))
            {
                // Builds a new color map rather than editing colorsByKind in place. Every slot is
                // read from the old map and the new one replaces it only at the end, so two
                // attributes that point at each other's keys swap correctly. For example, if
                // Background1 names Text1 and Text1 names Background1, the new map holds the two
                // old colors exchanged, whereas in-place writes would copy one color into both
                // slots.
                var colors = new Dictionary<ColorKey, ArgbColor>();
                // An absent or unparsable attribute yields null, and the "?? key" fallback then
                // maps the slot to its own current color. The remap therefore only sees theme
                // colors if the theme part was read into colorsByKind before this runs.
                var key = XmlValueReader.ReadAttribute<ColorKey?>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508085486));
                colors[ColorKey.Background1] = this.colorsByKind[key ?? ColorKey.Background1];
                key = XmlValueReader.ReadAttribute<ColorKey?>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508085500));
                colors[ColorKey.Text1] = this.colorsByKind[key ?? ColorKey.Text1];
                key = XmlValueReader.ReadAttribute<ColorKey?>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508085450));
                colors[ColorKey.Background2] = this.colorsByKind[key ?? ColorKey.Background2];
                key = XmlValueReader.ReadAttribute<ColorKey?>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508085464));
                colors[ColorKey.Text2] = this.colorsByKind[key ?? ColorKey.Text2];
                key = XmlValueReader.ReadAttribute<ColorKey?>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508085414));
                colors[ColorKey.Accent1] = this.colorsByKind[key ?? ColorKey.Accent1];
                key = XmlValueReader.ReadAttribute<ColorKey?>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508085428));
                colors[ColorKey.Accent2] = this.colorsByKind[key ?? ColorKey.Accent2];
                key = XmlValueReader.ReadAttribute<ColorKey?>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508086074));
                colors[ColorKey.Accent3] = this.colorsByKind[key ?? ColorKey.Accent3];
                key = XmlValueReader.ReadAttribute<ColorKey?>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508086020));
                colors[ColorKey.Accent4] = this.colorsByKind[key ?? ColorKey.Accent4];
                key = XmlValueReader.ReadAttribute<ColorKey?>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508086220));
                colors[ColorKey.Accent5] = this.colorsByKind[key ?? ColorKey.Accent5];
                key = XmlValueReader.ReadAttribute<ColorKey?>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508086195));
                colors[ColorKey.Accent6] = this.colorsByKind[key ?? ColorKey.Accent6];
                key = XmlValueReader.ReadAttribute<ColorKey?>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508093169));
                colors[ColorKey.Hyperlink] = this.colorsByKind[key ?? ColorKey.Hyperlink];
                key = XmlValueReader.ReadAttribute<ColorKey?>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508093178));
                colors[ColorKey.FollowedHyperlink] = this.colorsByKind[key ?? ColorKey.FollowedHyperlink];
                // Only the twelve keys assigned above survive the swap. Any other entry held in
                // the old map is dropped.
                this.colorsByKind = colors;
            }
            else if (localName == ResourceStringDecoder.GetString(508093407))
            {
                // The element's own value and two of its attributes each name a culture. Each one
                // is applied independently and only when present.
                var primary = XmlValueReader.ReadValue<String>(element, XmlNamespaces.WordMain);
                if (!String.IsNullOrEmpty(primary))
                {
                    // An unknown culture name makes the constructor throw. The empty catch
                    // swallows this, so the field keeps whatever culture it already held.
                    try
                    {
                        this.primaryCulture = new CultureInfo(primary);
                    }
                    catch
                    {
                    }
                }

                var secondary = XmlValueReader.ReadAttribute<String>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508099818));
                if (!String.IsNullOrEmpty(secondary))
                {
                    try
                    {
                        this.secondaryCulture = new CultureInfo(secondary);
                    }
                    catch
                    {
                    }
                }

                var fallback = XmlValueReader.ReadAttribute<String>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508084488));
                if (!String.IsNullOrEmpty(fallback))
                {
                    try
                    {
                        this.fallbackCulture = new CultureInfo(fallback);
                    }
                    catch
                    {
                    }
                }
            }
            else if (localName == ResourceStringDecoder.GetString(508193909))
            {
                // The percentage may carry a trailing percent sign, which is trimmed before
                // parsing. For example "150%" becomes 150, while text that still fails to parse,
                // such as "abc", falls back to 100.
                var percent = XmlValueReader.ReadAttribute<String>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508093123));
                Int32 zoom;
                if (!String.IsNullOrEmpty(percent))
                {
                    percent = percent.TrimEnd(new Char[] {'%'});
                    zoom = 100;
                    if (!Int32.TryParse(percent, out zoom))
                        zoom = 100;
                    // The zoom percent is written only when the attribute is present. The zoom
                    // type on the next line is written every time, getting the enum's default
                    // value when no value is found.
                    this.document.GetNumberingDefinitions().SetZoomPercent(zoom);
                }

                this.document.GetNumberingDefinitions().SetZoomType(XmlValueReader.ReadValue<ZoomType?>(element, XmlNamespaces.WordMain).GetValueOrDefault());
            }
            else if (localName == ResourceStringDecoder.GetString(508093319))
            {
                // Branches like this one treat the element's mere presence as switching the flag
                // on and read none of its content.
                this.document.GetNumberingDefinitions().SetTrackRevisions(true);
            }
            else if (localName == ResourceStringDecoder.GetString(508093340))
            {
                // The stored value is an integer in twips and is converted to points. For example,
                // 720 twips becomes 36 points at 20 twips per point.
                this.document.GetNumberingDefinitions().SetDefaultTabStop(UnitConverter.Convert((Double) XmlValueReader.ReadValue<Int32>(element, XmlNamespaces.WordMain), LengthUnit.Twip, LengthUnit.Point));
            }
            else if (localName == ResourceStringDecoder.GetString(508093041))
            {
                this.document.GetNumberingDefinitions().SetCharacterSpacingControl(XmlValueReader.ReadValue<SpacingControl?>(element, XmlNamespaces.WordMain).GetValueOrDefault());
            }
            else if (localName == ResourceStringDecoder.GetString(508093007))
            {
                this.document.GetNumberingDefinitions().SetEvenAndOddHeaders(true);
            }
            else if (localName == ResourceStringDecoder.GetString(508093363))
            {
                this.document.GetNumberingDefinitions().SetMirrorMargins(true);
            }
            else if (localName == ResourceStringDecoder.GetString(508092967))
            {
                // Walks the children of this element. Three recognized names set fixed flags and
                // the fourth sets a numeric mode, so a later child can override an earlier one
                // through the shared SetCompatibilityMode.
                foreach (var child in element.Elements())
                {
                    var childName = child.Name.LocalName;
                    if (childName == ResourceStringDecoder.GetString(508093137))
                    {
                        this.document.GetNumberingDefinitions().SetCompatibilityMode(false);
                    }
                    else if (childName == ResourceStringDecoder.GetString(508093112))
                    {
                        this.document.GetNumberingDefinitions().SetModernSpacing(false);
                    }
                    else if (childName == ResourceStringDecoder.GetString(508093087))
                    {
                        this.document.GetNumberingDefinitions().SetLegacyLayout(true);
                    }
                    else if (childName == ResourceStringDecoder.GetString(508095869))
                    {
                        // The Int32 overload of SetCompatibilityMode is used only when the child's
                        // name attribute equals one specific decoded value. Other values of that
                        // attribute are ignored.
                        if (XmlValueReader.ReadAttribute<String>(child, XmlNamespaces.WordMain
                                , ResourceStringDecoder.GetString(508172591)) == ResourceStringDecoder.GetString(508095825))
                            this.document.GetNumberingDefinitions().SetCompatibilityMode(XmlValueReader.ReadValue<Int32>(child, XmlNamespaces.WordMain));
                    }
                }
            }
            else if (localName == ResourceStringDecoder.GetString(508092980))
            {
                // The object returned by GetFontTable carries the flags, and its Body property is
                // the protection record that the hash and salt attributes below fill in.
                var editorState = this.document.GetFontTable();
                var protection = editorState.Body;
                // The Boolean and Int32 attribute reads assign a value even when the attribute is
                // missing, so every field here is overwritten each time this element appears.
                editorState.SetDirty(XmlValueReader.ReadAttribute<Boolean>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508095785)));
                editorState.SetStyle(XmlValueReader.ReadAttribute<ProtectionKind?>(element, XmlNamespaces.WordMain
                    , ResourceStringDecoder.GetString(508095803)).GetValueOrDefault());
                editorState.SetLocked(XmlValueReader.ReadAttribute<Boolean>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508095750)));
                // This branch and the next both copy the same seven attribute names into a
                // protection object, but each writes to a different owner.
                protection.ProviderType = XmlValueReader.ReadAttribute<String>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508095767));
                protection.AlgorithmClass = XmlValueReader.ReadAttribute<String>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508095983));
                protection.AlgorithmType = XmlValueReader.ReadAttribute<String>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508095945));
                protection.AlgorithmSid = XmlValueReader.ReadAttribute<Int32>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508095906));
                protection.SpinCount = XmlValueReader.ReadAttribute<Int32>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508095930));
                protection.HashValue = XmlValueReader.ReadAttribute<String>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508095887));
                protection.SaltValue = XmlValueReader.ReadAttribute<String>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508095898));
            }
            else if (localName == ResourceStringDecoder.GetString(508092941))
            {
                // This branch fills the protection object owned by the layout settings instead of
                // the one reached through GetFontTable.
                this.document.GetLayoutSettings().SetRecommended(XmlValueReader.ReadAttribute<Boolean>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508095589)));
                var protection = this.document.GetLayoutSettings().Protection;
                protection.ProviderType = XmlValueReader.ReadAttribute<String>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508095767));
                protection.AlgorithmClass = XmlValueReader.ReadAttribute<String>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508095983));
                protection.AlgorithmType = XmlValueReader.ReadAttribute<String>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508095945));
                protection.AlgorithmSid = XmlValueReader.ReadAttribute<Int32>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508095906));
                protection.SpinCount = XmlValueReader.ReadAttribute<Int32>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508095930));
                protection.HashValue = XmlValueReader.ReadAttribute<String>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508095887));
                protection.SaltValue = XmlValueReader.ReadAttribute<String>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508095898));
            }
            else if (localName == ResourceStringDecoder.GetString(508099015))
            {
                // The footnote and endnote branches share ReadFlags and differ only in which
                // properties object receives the values.
                this.ReadFlags(element, this.document.GetNumberingDefinitions().GetFootnoteProperties());
            }
            else if (localName == ResourceStringDecoder.GetString(508099057))
            {
                var footnoteProperties = this.document.GetNumberingDefinitions().GetFootnoteProperties();
                Nullable<Int32> start = XmlValueReader.ReadValue<Nullable<Int32>>(element, XmlNamespaces.WordMain);
                // A missing or unparsable start value sets the start number to 0 rather than
                // leaving the previous number in place.
                footnoteProperties.SetStartNumber(start.GetValueOrDefault(0));
            }
            else if (localName == ResourceStringDecoder.GetString(508098907))
            {
                this.ReadFlags(element, this.document.GetNumberingDefinitions().GetEndnoteProperties());
            }
            else if (localName == ResourceStringDecoder.GetString(508099032))
            {
                var endnoteProperties = this.document.GetNumberingDefinitions().GetEndnoteProperties();
                Nullable<Int32> start = XmlValueReader.ReadValue<Nullable<Int32>>(element, XmlNamespaces.WordMain);
                endnoteProperties.SetStartNumber(start.GetValueOrDefault(0));
            }
            else if (localName == ResourceStringDecoder.GetString(508093155))
            {
                // Collects name/value pairs from the matching child elements into the document's
                // variable map.
                foreach (var variable in XmlExtensions.ElementsByLocalName(element, XmlNamespaces.WordMain.GetName(ResourceStringDecoder.GetString(508095607))))
                {
                    var name = XmlValueReader.ReadAttribute<String>(variable, XmlNamespaces.WordMain
                        , ResourceStringDecoder.GetString(508172591));
                    // Entries whose name is blank or whitespace are skipped. A repeated name
                    // overwrites the earlier value, so the last occurrence wins.
                    if (!String.IsNullOrWhiteSpace(name))
                    {
                        this.document.GetNumberingDefinitions().GetVariables()[name] = XmlValueReader.ReadValue<String>(variable, XmlNamespaces.WordMain);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills colorsByKind from a scheme element, using each child's local name as the key and that
    /// child's first element as the color.
    /// </summary>
    private void ReadThemeColors(XElement scheme)
    {
        foreach (var entry in scheme.Elements())
        {
            // A child name that does not parse as a ColorKey yields the enum's default value, and
            // entries equal to ColorKey.None are skipped.
            var key = XmlValueReader.Parse<ColorKey?>(entry.Name.LocalName).GetValueOrDefault();
            if (key != ColorKey.None)
            {
                // When the entry has no child element, null is passed on, and what ParseColor
                // returns in that case decides the stored color.
                var colorElement = entry.Elements().FirstOrDefault();
                this.colorsByKind[key] = this.ParseColor(colorElement, XmlNamespaces.DrawingColor, false);
            }
        }
    }

    /// <summary>
    /// Stores one typeface per recognized entry into one of two field sets. The major flag picks
    /// the first field of each pair and its absence picks the second, and entries with other names
    /// are ignored.
    /// </summary>
    private void ReadThemeFonts(XElement fonts, Boolean major)
    {
        foreach (var entry in fonts.Elements())
        {
            // This overload takes no namespace, unlike the attribute reads elsewhere in the file.
            // A missing attribute stores whatever the reader returns, which may overwrite an
            // earlier value.
            var typeface = XmlValueReader.ReadAttribute<String>(entry, ResourceStringDecoder.GetString(508095556));
            var localName = entry.Name.LocalName;
            if (localName == ResourceStringDecoder.GetString(508095571))
            {
                if (major)
                    this.defaultLabel = typeface;
                else
                    this.RelationshipBase = typeface;
            }
            else if (localName == ResourceStringDecoder.GetString(508095583))
            {
                if (major)
                    this.basePath = typeface;
                else
                    this.contentType = typeface;
            }
            else if (localName == ResourceStringDecoder.GetString(508187686))
            {
                if (major)
                    this.BaseUri = typeface;
                else
                    this._pendingText = typeface;
            }
        }
    }

    /// <summary>
    /// Reads the theme part. It locates one container element and sends its color, format and font
    /// sections to the readers below.
    /// </summary>
    private void LoadTableDefinitions(XDocument source)
    {
        if (source.Root == null)
            return;
        // Returns without changing anything when either the root or this container element is
        // missing.
        var themeElements = XmlExtensions.FirstElementByLocalName(source.Root, XName.Get(ResourceStringDecoder.GetString(508095528), XmlNamespaces.DrawingMain.NamespaceName));
        if (themeElements == null)
            return;
        foreach (var element in themeElements.Elements())
        {
            var localName = element.Name.LocalName;
            if (localName == ResourceStringDecoder.GetString(508095548))
            {
                this.ReadThemeColors(element);
            }
            else if (localName == ResourceStringDecoder.GetString(508095500))
            {
                var fills = XmlExtensions.FirstElementByLocalName(element, XName.Get(ResourceStringDecoder.GetString(508095725), XmlNamespaces.DrawingMain.NamespaceName));
                if (fills != null)
                {
                    // Each fill child is read through ReadInline into a fresh ContentBuilder and
                    // appended. The list order therefore follows document order, so an index into
                    // primaryItems matches the child's position.
                    foreach (var fill in fills.Elements())
                    {
                        var builder = this.ReadInline(fill, new ContentBuilder());
                        this.primaryItems.Add(builder);
                    }
                }

                var lines = XmlExtensions.FirstElementByLocalName(element, XName.Get(ResourceStringDecoder.GetString(508095680), XmlNamespaces.DrawingMain.NamespaceName));
                if (lines != null)
                {
                    // Only children with the matching line name are read, each as paragraph
                    // properties into a new Rule appended to handles.
                    foreach (var line in XmlExtensions.ElementsByLocalName(lines, XName.Get(ResourceStringDecoder.GetString(508098431), XmlNamespaces.DrawingMain.NamespaceName)))
                    {
                        var rule = new Rule();
                        this.ReadParagraphProperties(line, rule);
                        this.handles.Add(rule);
                    }
                }

                var backgrounds = XmlExtensions.FirstElementByLocalName(element, XName.Get(ResourceStringDecoder.GetString(508095697), XmlNamespaces.DrawingMain.NamespaceName));
                // The continue only skips the rest of this one section. The loop goes on with the
                // remaining theme sections.
                if (backgrounds == null)
                    continue;
                foreach (var background in backgrounds.Elements())
                {
                    var builder = this.ReadInline(background, new ContentBuilder());
                    this.items.Add(builder);
                }
            }
            else if (localName == ResourceStringDecoder.GetString(508095516))
            {
                // The major and minor groups are read separately. If either is absent, its font
                // fields keep their previous values.
                var majorFonts = XmlExtensions.FirstElementByLocalName(element, XName.Get(ResourceStringDecoder.GetString(508095654), XmlNamespaces.DrawingMain.NamespaceName));
                if (majorFonts != null)
                {
                    this.ReadThemeFonts(majorFonts, true);
                }

                var minorFonts = XmlExtensions.FirstElementByLocalName(element, XName.Get(ResourceStringDecoder.GetString(508095670), XmlNamespaces.DrawingMain.NamespaceName));
                if (minorFonts != null)
                {
                    this.ReadThemeFonts(minorFonts, false);
                }
            }
        }
    }

    /// <summary>
    /// Resets and fills the document-wide default character and paragraph formats from the defaults
    /// element.
    /// </summary>
    private void ReadStyleEntries(XElement defaults)
    {
        foreach (var element in defaults.Elements())
        {
            var localName = element.Name.LocalName;
            if (localName == ResourceStringDecoder.GetString(508095622))
            {
                // A fresh format is installed before looking for the properties child. Meeting
                // this element therefore clears any earlier defaults even when it has no
                // properties to read.
                this.document.SetCharacterFormat(new BodyResult());
                var runProperties = XmlExtensions.FirstElementByLocalName(element, XName.Get(ResourceStringDecoder.GetString(508087021)
                    , XmlNamespaces.WordMain.NamespaceName));
                if (runProperties == null)
                    continue;
                this.ReadEntry(runProperties, this.document.GetCharacterFormat());
            }
            else if (localName == ResourceStringDecoder.GetString(508095639))
            {
                // The paragraph defaults follow the same reset-then-read pattern, read through
                // ReadCommon.
                this.document.SetParagraphFormat(new ParagraphFormat());
                var paragraphProperties = XmlExtensions.FirstElementByLocalName(element, XName.Get(ResourceStringDecoder.GetString(508087011)
                    , XmlNamespaces.WordMain.NamespaceName));
                if (paragraphProperties != null)
                {
                    this.ReadCommon(paragraphProperties, this.document.GetParagraphFormat());
                }
            }
        }
    }

    /// <summary>
    /// Reads the styles part in two passes. The first builds each component and records its
    /// base-name link, and the second resolves the links after every component exists, so a base
    /// that appears later in the part is still found.
    /// </summary>
    private void ReadCellStyles(XDocument source)
    {
        // Each pending entry pairs a component at index 0 with its base name at index 1, and the
        // casts in the second pass rely on that layout.
        var pendingLinks = new List<Object[]>();
        foreach (var element in source.Root.Elements())
        {
            var localName = element.Name.LocalName;
            if (localName == ResourceStringDecoder.GetString(508096360))
            {
                this.ReadStyleEntries(element);
                continue;
            }

            if (localName != ResourceStringDecoder.GetString(508172772))
                continue;
            var id = XmlValueReader.ReadAttribute<String>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508096333));
            // Entries with an empty id, or an id already in itemsByName from this or an earlier
            // read, are skipped, so the first definition of an id wins.
            if (String.IsNullOrEmpty(id) || this.itemsByName.ContainsKey(id))
                continue;
            var kind = XmlValueReader.ReadAttribute<Nullable<ComponentKey>>(element, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508172695));
            if (!kind.HasValue)
                continue;
            // A missing default attribute counts as false.
            var isDefault = XmlValueReader.ReadAttribute<Nullable<Boolean>>(element, XmlNamespaces.WordMain
                , ResourceStringDecoder.GetString(508182784)).GetValueOrDefault(false);
            DocumentComponent component;
            String baseName;
            // Only three kinds produce a component. For any other kind the continue inside the
            // switch moves on to the next element without registering anything.
            switch (kind.Value)
            {
                case ComponentKey.Paragraph:
                    component = this.ReadParagraphStyle(element, out baseName);
                    break;
                case ComponentKey.Character:
                    component = this.ReadCharacterStyle(element, out baseName);
                    break;
                case ComponentKey.Table:
                    component = this.ReadTableStyle(element, out baseName);
                    break;
                default:
                    continue;
            }

            // Registering the id before moving on lets later elements with the same id hit the
            // duplicate check above.
            this.itemsByName.Add(id, component);
            if (!String.IsNullOrEmpty(baseName))
            {
                pendingLinks.Add(new Object[] {component, baseName});
            }

            // The default flag is applied only when true and is never cleared here.
            if (isDefault)
            {
                component.SetDefault(true);
            }
        }

        // A link is applied only when the base id exists and the base has the same kind as the
        // component. Otherwise the component is left without a base.
        foreach (var link in pendingLinks)
        {
            var component = (DocumentComponent) link[0];
            var baseName = (String) link[1];
            DocumentComponent baseComponent;
            if (this.itemsByName.TryGetValue(baseName, out baseComponent) && component.GetKind() == baseComponent.GetKind())
            {
                component.SetBaseComponent(baseComponent);
            }
        }
    }

    /// <summary>
    /// Reads note-like entries whose element name matches the given kind. Two special type values
    /// are read into the document's separator containers, and every other entry becomes a
    /// CompositeElement stored in target under its id.
    /// </summary>
    private void LoadNamedRanges(XDocument source, Dictionary<String, CompositeElement> target, MapKind kind)
    {
        var matcher = new LocalNameMatcher();
        matcher.Kind = kind;
        // The matcher caches its delegate in Predicate so the filter reuses the same instance.
        var notes = System.Linq.Enumerable.Where(source.Root.Elements()
            , matcher.Predicate ?? (matcher.Predicate = new Func<XElement, Boolean>(matcher.Matches)));
        foreach (var note in notes)
        {
            var id = XmlValueReader.ReadAttribute<String>(note, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508172874));
            if (String.IsNullOrWhiteSpace(id))
                continue;
            var type = XmlValueReader.ReadAttribute<String>(note, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508172695));
            // The footnote and endnote separator branches differ only in which container the kind
            // picks. Both clear that container before reading, so only the last matching entry's
            // content remains in it.
            if (type == ResourceStringDecoder.GetString(508094236))
            {
                // The stack is cleared and seeded with a single container so that ReadBlockContent
                // starts from that container alone, with nothing left over from the previous
                // entry.
                this.containerStack.Clear();
                if (matcher.Kind == MapKind.Footnote)
                    this.containerStack.Push(this.document.GetNumberingDefinitions().GetFootnoteSeparator());
                else
                    this.containerStack.Push(this.document.GetNumberingDefinitions().GetEndnoteSeparator());

                this.containerStack.Peek().Clear();
                var reader = new ElementReader(this, note);
                this.ReadBlockContent(reader);
                continue;
            }

            if (type == ResourceStringDecoder.GetString(508093973))
            {
                this.containerStack.Clear();
                if (matcher.Kind == MapKind.Footnote)
                    this.containerStack.Push(this.document.GetNumberingDefinitions().GetFootnoteContinuationSeparator());
                else
                    this.containerStack.Push(this.document.GetNumberingDefinitions().GetEndnoteContinuationSeparator());

                this.containerStack.Peek().Clear();
                var reader = new ElementReader(this, note);
                this.ReadBlockContent(reader);
                continue;
            }

            // Ordinary entries get a new element under their id. A repeated id replaces the
            // earlier element in target.
            var element = new CompositeElement(this.document, matcher.Kind, Array.Empty<BlockNode>());
            target[id] = element;
            this.containerStack.Clear();
            this.containerStack.Push(element.Children());
            var contentReader = new ElementReader(this, note);
            this.ReadBlockContent(contentReader);
        }
    }

    /// <summary>
    /// Builds a BookmarkRange for each entry with a new, non-empty id, fills it with the entry's
    /// block content, registers it in _bookmarkRanges and the document's pages, and returns a map
    /// from paragraph id to range for LinkRelatedSections.
    /// </summary>
    private Dictionary<String, BookmarkRange> ReadSectionMap(XDocument source)
    {
        var byParagraphId = new Dictionary<String, BookmarkRange>();
        var entries = System.Linq.Enumerable.Where(source.Root.Elements(), Predicates.ParagraphPredicate ?? (Predicates.ParagraphPredicate = new Func<XElement, Boolean>(Predicates.Instance.IsParagraphElement)));
        foreach (var entry in entries)
        {
            var id = XmlValueReader.ReadAttribute<String>(entry, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508172874));
            // An id that is empty or already in _bookmarkRanges skips the entry entirely, so it is
            // neither read nor added to pages.
            if (String.IsNullOrEmpty(id) || this._bookmarkRanges.ContainsKey(id))
            {
                continue;
            }

            var range = new BookmarkRange(this.document);
            range.SetAuthor(XmlValueReader.ReadAttribute<String>(entry, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508212969)));
            range.SetInitials(XmlValueReader.ReadAttribute<String>(entry, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508096347)));
            DateTime date;
            // The date is parsed with the invariant culture and adjusted to UTC. For text that
            // does not parse, the range's date is simply never set.
            if (DateTime.TryParse(XmlValueReader.ReadAttribute<String>(entry, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508212473)), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out date))
            {
                range.SetDate(date);
            }

            // Block content goes into the range's own block list, with the stack reset so nothing
            // from an earlier entry carries over.
            this.containerStack.Clear();
            this.containerStack.Push(range.GetBlocks());
            var reader = new ElementReader(this, entry);
            this.ReadBlockContent(reader);
            // Only the last paragraph's id is recorded. The returned map is how
            // LinkRelatedSections matches entries back to ranges.
            var paragraph = System.Linq.Enumerable.LastOrDefault(XmlExtensions.ElementsByLocalName(entry
                , XName.Get(ResourceStringDecoder.GetString(508180334), XmlNamespaces.WordMain.NamespaceName)));
            if (paragraph != null)
            {
                var paragraphId = XmlValueReader.ReadAttribute<String>(paragraph, XmlNamespaces.Word2010
                    , ResourceStringDecoder.GetString(508096298));
                if (!String.IsNullOrEmpty(paragraphId))
                {
                    byParagraphId[paragraphId] = range;
                }
            }

            // Uses the indexer, although the duplicate check above ensures the id is new at this
            // point.
            this._bookmarkRanges[id] = range;
            this.document.GetPages().Add(range);
        }

        return byParagraphId;
    }

    /// <summary>
    /// Reads a second part whose entries refer to ranges by paragraph id. It sets each matched
    /// range's parent and done flag.
    /// </summary>
    private void LinkRelatedSections(XDocument source, Dictionary<String, BookmarkRange> byParagraphId)
    {
        foreach (var entry in System.Linq.Enumerable.Where(source.Root.Elements(), Predicates.TablePredicate ?? (Predicates.TablePredicate = new Func<XElement, Boolean>(Predicates.Instance.IsTableElement))))
        {
            // The id is read from a different namespace than the one ReadSectionMap used to record
            // it, and entries whose id was not recorded are ignored.
            var paragraphId = XmlValueReader.ReadAttribute<String>(entry, XmlNamespaces.Word2012, ResourceStringDecoder.GetString(508096298));
            BookmarkRange range;
            if (paragraphId != null && byParagraphId.TryGetValue(paragraphId, out range))
            {
                var parentId = XmlValueReader.ReadAttribute<String>(entry, XmlNamespaces.Word2012, ResourceStringDecoder.GetString(508096311));
                BookmarkRange parent;
                // The parent is set only when the parent id is present and was recorded. Otherwise
                // the range keeps its current parent.
                if (!String.IsNullOrEmpty(parentId) && byParagraphId.TryGetValue(parentId, out parent))
                {
                    range.SetParent(parent);
                }

                // A missing attribute yields the Boolean reader's value for absence, which is
                // written as well.
                range.SetDone(XmlValueReader.ReadAttribute<Boolean>(entry, XmlNamespaces.Word2012, ResourceStringDecoder.GetString(508096266)));
            }
        }
    }

    /// <summary>
    /// Reads the main content part's body into the root container and then applies trailing section
    /// settings and the page background. Depending on the import options, it can also strip the
    /// part afterwards.
    /// </summary>
    private void WriteRootDocument()
    {
        var stream = this.ContentPart.GetStream();
        try
        {
            var xml = XDocument.Load(stream);
            var body = XmlExtensions.FirstElementByLocalName(xml.Root
                , XName.Get(ResourceStringDecoder.GetString(508167725), XmlNamespaces.WordMain.NamespaceName));
            if (body == null)
                return;
            // The current part is set before block reading, presumably so that relationship ids
            // met while reading resolve against this part.
            this.SetCurrentPart(this.ContentPart);
            this.containerStack.Clear();
            this.containerStack.Push(this.GetRootContainer().GetBlocks());
            var reader = new ElementReader(this, body);
            this.ReadBlockContent(reader);
            // A secondary result from the reader carries section settings that are copied or
            // cloned onto the last body section. The reader's objects are therefore not shared
            // with the document.
            if (reader.GetSecondaryResult() != null)
            {
                var section = System.Linq.Enumerable.Last<Section2>(this.document.GetBodySection());
                section.SetPageSetup(reader.GetSecondaryResult().GetPageSetup().Copy());
                section.SetBorders(reader.GetSecondaryResult().GetBorders().Clone());
                section.SetColumns(reader.GetSecondaryResult().GetColumns().Clone());
                // The section first takes clones of the reader's own parts.
                foreach (PartContainer part in reader.GetSecondaryResult().GetParts())
                {
                    section.GetParts().Add(part.Clone(true));
                }

                // Any part kind the section still lacks is then cloned from the previous section.
                // For example, if the reader supplied only one kind, the others come from the
                // section before.
                if (section.GetPrevious() != null)
                {
                    foreach (PartContainer inherited in ((Section2) section.GetPrevious()).GetParts())
                    {
                        if (section.GetParts()[inherited.GetKind()] == null)
                        {
                            section.GetParts().Add(inherited.Clone(true));
                        }
                    }
                }
            }

            // Background handling needs at least one body section and always targets the first
            // one.
            var background = XmlExtensions.FirstElementByLocalName(xml.Root, XName.Get(ResourceStringDecoder.GetString(508195268)
                , XmlNamespaces.WordMain.NamespaceName));
            if (background != null && this.document.GetBodySection().Count > 0)
            {
                var firstSection = System.Linq.Enumerable.First<Section2>(this.document.GetBodySection());
                var vmlBackground = XmlExtensions.FirstElementByLocalName(background, XName.Get(ResourceStringDecoder.GetString(508195268)
                    , XmlNamespaces.Vml.NamespaceName));
                // A nested element with a fill child is applied as a fill. Otherwise the color
                // computed from the background element is used, but only when it is not empty.
                if (vmlBackground != null)
                {
                    var fill = XmlExtensions.FirstElementByLocalName(vmlBackground, XName.Get(ResourceStringDecoder.GetString(508185775)
                        , XmlNamespaces.Vml.NamespaceName));
                    if (fill != null)
                    {
                        this.ApplyFill(fill, firstSection.GetPageSettings().GetBackground());
                    }
                }
                else
                {
                    var color = this.ComputeEffectiveColor(background);
                    if (!color.IsEmpty())
                    {
                        firstSection.GetPageSettings().GetBackground().WithStyle(color);
                    }
                }
            }

            // When the options ask for read content to be removed, relationships for processed
            // images that pass HasContentRelation are deleted, and the part is rewritten with an
            // empty root.
            if (this.ImportOptions.ShouldRemoveReadContent() && xml.Root != null)
            {
                foreach (var relationshipId in System.Linq.Enumerable.Where(this.ProcessedImageIds, new Func<String, Boolean>(this.HasContentRelation)))
                {
                    this.ContentPart.DeleteRelationship(relationshipId);
                }

                xml.Root.RemoveNodes();
                // The stream is truncated before saving so that no bytes of the longer original
                // content remain after the new, shorter XML.
                stream.SetLength(0);
                xml.Save(stream);
                stream.Flush();
            }
        }
        finally
        {
            // The finally block disposes the stream on every path, including the early return when
            // no body is found.
            if (stream != null)
                ((IDisposable) stream).Dispose();
        }
    }

    /// <summary>
    /// Reads entries from one container in the content part into PackageItem objects stored in the
    /// document's mail-merge map under their names, each with its own block content. It shares the
    /// load, read and optional strip pattern of WriteRootDocument.
    /// </summary>
    private void ReadDataSources()
    {
        var stream = this.ContentPart.GetStream();
        try
        {
            var xml = XDocument.Load(stream);
            var container = XmlExtensions.FirstElementByLocalName(xml.Root
                , XName.Get(ResourceStringDecoder.GetString(508096277), XmlNamespaces.WordMain.NamespaceName));
            if (container == null)
                return;
            this.SetCurrentPart(this.ContentPart);
            // Entries without a body child are skipped before any item is created.
            foreach (var entry in XmlExtensions.ElementsByLocalName(container
                         , XName.Get(ResourceStringDecoder.GetString(508093695), XmlNamespaces.WordMain.NamespaceName)))
            {
                var body = XmlExtensions.FirstElementByLocalName(entry
                    , XName.Get(ResourceStringDecoder.GetString(508096484), XmlNamespaces.WordMain.NamespaceName));
                if (body == null)
                    continue;
                // All property values are optional, and an item whose properties child is missing
                // keeps its defaults apart from the name fallback below.
                var item = new PackageItem(this.document);
                var properties = XmlExtensions.FirstElementByLocalName(entry, XName.Get(ResourceStringDecoder.GetString(508096502)
                    , XmlNamespaces.WordMain.NamespaceName));
                if (properties != null)
                {
                    var category = XmlExtensions.FirstElementByLocalName(properties, XName.Get(ResourceStringDecoder.GetString(508089209)
                        , XmlNamespaces.WordMain.NamespaceName));
                    if (category != null)
                    {
                        item.SetCategory(XmlValueReader.ReadChildValue<String>(category, ResourceStringDecoder.GetString(508172591), XmlNamespaces.WordMain));
                        item.SetGallery(XmlValueReader.ReadChildValue<String>(category, ResourceStringDecoder.GetString(508096454), XmlNamespaces.WordMain));
                    }

                    item.SetName(XmlValueReader.ReadChildValue<String>(properties, ResourceStringDecoder.GetString(508172591), XmlNamespaces.WordMain));
                    item.SetDescription(XmlValueReader.ReadChildValue<String>(properties, ResourceStringDecoder.GetString(508089160), XmlNamespaces.WordMain));
                    item.SetGuid(XmlValueReader.ReadChildValue<String>(properties, ResourceStringDecoder.GetString(508096468), XmlNamespaces.WordMain));
                    // The style is resolved by name through the document context. A result that is
                    // not a DocumentPart becomes null through the as cast.
                    item.SetStyle(this.document.GetContext().FindComponent(XmlValueReader.ReadChildValue<String>(properties, ResourceStringDecoder.GetString(508172772), XmlNamespaces.WordMain)) as DocumentPart);
                    var types = XmlExtensions.FirstElementByLocalName(properties, XName.Get(ResourceStringDecoder.GetString(508096479)
                        , XmlNamespaces.WordMain.NamespaceName));
                    if (types != null)
                    {
                        item.SetAllTypes(XmlValueReader.ReadAttribute<Boolean>(types, XmlNamespaces.WordMain, ResourceStringDecoder.GetString(508185842)));
                        // The cached predicate and selector delegates filter the children and
                        // project each to a string, and each result is appended in document order.
                        foreach (var type in System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(types.Elements(), Predicates.SectionPredicate ?? (Predicates.SectionPredicate = new Func<XElement, Boolean>(Predicates.Instance.IsSectionElement)))
                                     , Predicates.ValueSelector ?? (Predicates.ValueSelector = new Func<XElement, String>(Predicates.Instance.ReadAttributeText))))
                        {
                            item.GetTypes().Add(type);
                        }
                    }

                    var behaviors = XmlExtensions.FirstElementByLocalName(properties, XName.Get(ResourceStringDecoder.GetString(508096427)
                        , XmlNamespaces.WordMain.NamespaceName));
                    if (behaviors != null)
                    {
                        foreach (var behavior in System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(behaviors.Elements(), Predicates.CommentPredicate ?? (Predicates.CommentPredicate = new Func<XElement, Boolean>(Predicates.Instance.IsCommentElement)))
                                     , Predicates.TextSelector ?? (Predicates.TextSelector = new Func<XElement, String>(Predicates.Instance.ReadValueText))))
                        {
                            item.GetBehaviors().Add(behavior);
                        }
                    }
                }

                // An unnamed item gets a decoded prefix followed by the map's current count. For
                // example, with three entries already stored, the suffix is "3".
                if (String.IsNullOrEmpty(item.GetName()))
                {
                    item.SetName(ResourceStringDecoder.GetString(508096443) + this.document.GetMailMerge().Count.ToString());
                }

                // Storing by indexer means a later item with the same name replaces the earlier
                // one.
                this.document.GetMailMerge()[item.GetName()] = item;
                this.containerStack.Clear();
                this.containerStack.Push(item.GetBlocks());
                var reader = new ElementReader(this, body);
                this.ReadBlockContent(reader);
            }

            // Uses HasPartRelation instead of HasContentRelation to choose which processed image
            // relationships to delete, then truncates and rewrites the part just as
            // WriteRootDocument does.
            if (this.ImportOptions.ShouldRemoveReadContent() && xml.Root != null)
            {
                foreach (var relationshipId in System.Linq.Enumerable.Where(this.ProcessedImageIds, new Func<String, Boolean>(this.HasPartRelation)))
                {
                    this.ContentPart.DeleteRelationship(relationshipId);
                }

                xml.Root.RemoveNodes();
                stream.SetLength(0);
                xml.Save(stream);
                stream.Flush();
            }
        }
        finally
        {
            if (stream != null)
                ((IDisposable) stream).Dispose();
        }
    }

    /// <summary>
    /// Loads a font part after XOR-ing its first 32 bytes with a 16-byte key derived from the GUID
    /// text in key. It returns null on any failure, including an unparsable GUID, data shorter than
    /// 32 bytes, or a load error.
    /// </summary>
    private FontFile2 DeobfuscatePart(PackagePart part, String name, String key)
    {
        try
        {
            using (Stream s = part.GetStream())
            {
                var blob = new EmbeddedBlob();
                // A MemoryStream is copied directly. Other streams are read in a loop until the
                // buffer is full or a read returns nothing, and any unread tail stays zero.
                if (s is MemoryStream)
                {
                    var memory = s as MemoryStream;
                    blob.Data = memory.ToArray();
                }
                else
                {
                    blob.Data = new Byte[s.Length];
                    var offset = 0;
                    while (offset < blob.Data.Length)
                    {
                        var read = s.Read(blob.Data, offset, blob.Data.Length - offset);
                        if (read <= 0)
                            break;
                        offset += read;
                    }
                }

                // The GUID is parsed and formatted again, and its first 32 characters are read as
                // 16 hexadecimal byte pairs. Formatted text without hex digits in those positions
                // throws and ends in the null result.
                var keyBytes = new Byte[16];
                var keyText = Guid.Parse(key).ToString(ResourceStringDecoder.GetString(508096398));
                for (var i = 0;
                     i < keyBytes.Length;
                     i++)
                {
                    keyBytes[i] = Convert.ToByte(keyText.Substring(i * 2, 2), 16);
                }

                // The key is applied in reverse byte order and reused twice: index = 15 - (j %
                // 16), so bytes 0 and 16 use key byte 15, and bytes 15 and 31 use key byte 0.
                for (var j = 0;
                     j < 32;
                     j++)
                {
                    var index = keyBytes.Length - (j % keyBytes.Length) - 1;
                    blob.Data[j] ^= keyBytes[index];
                }

                // The loader receives a factory over the blob rather than the part stream, so it
                // reads the altered bytes.
                return FontFile2.Load(new Func<Stream>(blob.OpenStream), null, false);
            }
        }
        catch
        {
            // The catch block turns every exception into a null result, and callers get no
            // indication of the cause.
            return null;
        }
    }
    #endregion
}
