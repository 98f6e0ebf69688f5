/*
 * Reads WordprocessingML-style XML into the document model: run formatting and tracked-change
 * markers, section page setup, column layouts, header and footer references, footnote and endnote
 * settings, and numbering definitions. LoadDocument walks the root's children and sends two kinds
 * of element to ReadGroup and ReadLayout. ReadGroup registers a ColorPalette in the shared
 * bindings map, and ReadLayout later looks palettes up there and records GroupLink objects in
 * entries. Both fill level data through ReadSlotBinding, which hands nested run properties to
 * ReadEntry and ReadEntryChildren. ReadAttributes fills a section's PageSetup and header/footer
 * collection with help from ReadTimings, ResolveStyle and ReadFlags. The itemsByName and
 * charFormats lookups must already be filled when these readers run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;

internal sealed partial class DocumentReader2 : IStreamReader
{
    //
    //  Methods
    //
    private void ReadEntryChildren(XElement Element, BodyResult Properties, out ChildElement2 Change)
    {
        // Walks every child of a run-properties element once, in document order, and dispatches on
        // its local name; each matched child pushes one setting into Properties, and unmatched
        // children are ignored. Change is an output only for the four tracked-change children at
        // the end, and when several appear the last one replaces the earlier ones.
        String Name;
        int TempInt;
        string FontFName;
        // Holds the colour read from the Word2010 fill child. If that child comes first and yields
        // a colour, a later plain colour child is skipped; if it comes later, its SetColor
        // overwrites. Either way a non-empty fill colour ends up as the text colour.
        ArgbColor FillColor = ArgbColor.Empty;

        // Cleared first so callers get null when the element carries no tracked-change child.
        Change = null;

        foreach (XElement EleTextPropertiesChild in Element.Elements())
        {
            Name = EleTextPropertiesChild.Name.LocalName;

            // Shading is taken from ComputeEffectiveColor applied to the whole child, not from a
            // single attribute.
            if (Name == ResourceStringDecoder.GetString(508097428))
            {
                Properties.SetShading(ComputeEffectiveColor(EleTextPropertiesChild));
            }
            else if (Name == "b")
            {
                // Toggle pattern used by every boolean branch here: a child with no value means
                // on, so a bare element sets true, while an explicit false value turns the
                // property off.
                Properties.SetBold(XmlValueReader.GetValue<bool?>(EleTextPropertiesChild, XmlNamespaces.Main) ?? true);
            }
            else if (Name == ResourceStringDecoder.GetString(508100194))
            {
                Properties.SetBorder(ReadOutlineStyle(EleTextPropertiesChild));
            }
            else if (Name == ResourceStringDecoder.GetString(508100204))
            {
                Properties.SetCaps(XmlValueReader.GetValue<bool?>(EleTextPropertiesChild, XmlNamespaces.Main) ?? true);
            }
            else if (Name == ResourceStringDecoder.GetString(508186427))
            {
                // Skipped once a fill colour has been read, so the fill colour is not replaced by
                // this plainer colour.
                if (FillColor.IsEmpty())
                {
                    // Tries ReadFillColor first, then the child's own value, and finally
                    // ArgbColor.Empty, so TextColor always has a value and SetColor is called on
                    // every visit to this branch.
                    ArgbColor? TextColor = ReadFillColor(EleTextPropertiesChild);
                    if (!TextColor.HasValue)
                        TextColor = XmlValueReader.GetValue<ArgbColor?>(EleTextPropertiesChild, XmlNamespaces.Main) ?? ArgbColor.Empty;

                    Properties.SetColor(TextColor.Value);
                }
            }
            else if (Name == ResourceStringDecoder.GetString(508100215))
            {
                Properties.SetDoubleStrike(XmlValueReader.GetValue<bool?>(EleTextPropertiesChild, XmlNamespaces.Main) ?? true);
            }
            else if (Name == ResourceStringDecoder.GetString(508100165))
            {
                // Each of the four font slots follows the same rule: a theme attribute takes
                // precedence and is turned into a name by GetLocalizedText; only without one is
                // the explicit name attribute used.
                ThemeFont? AsciiTheme = XmlValueReader.GetAttribute<ThemeFont?>(EleTextPropertiesChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508100330));
                if (AsciiTheme.HasValue)
                    Properties.SetAsciiFont(GetLocalizedText(AsciiTheme.Value));
                else
                    Properties.SetAsciiFont(XmlValueReader.GetAttribute<string>(EleTextPropertiesChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508260254)));

                ThemeFont? HighAnsiTheme = XmlValueReader.GetAttribute<ThemeFont?>(EleTextPropertiesChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508100347));
                if (HighAnsiTheme.HasValue)
                    Properties.SetHighAnsiFont(GetLocalizedText(HighAnsiTheme.Value));
                else
                    Properties.SetHighAnsiFont(XmlValueReader.GetAttribute<string>(EleTextPropertiesChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508100300)));

                ThemeFont? ComplexTheme = XmlValueReader.GetAttribute<ThemeFont?>(EleTextPropertiesChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508100312));
                if (ComplexTheme.HasValue)
                    Properties.SetComplexScriptFont(GetLocalizedText(ComplexTheme.Value));
                else
                    Properties.SetComplexScriptFont(XmlValueReader.GetAttribute<string>(EleTextPropertiesChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508187686)));

                ThemeFont? EastAsianTheme = XmlValueReader.GetAttribute<ThemeFont?>(EleTextPropertiesChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508100262));
                if (EastAsianTheme.HasValue)
                    Properties.SetEastAsianFont(GetLocalizedText(EastAsianTheme.Value));
                else
                    Properties.SetEastAsianFont(XmlValueReader.GetAttribute<string>(EleTextPropertiesChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508084488)));

                // The hint is set only when the attribute parses, so a hint set earlier survives a
                // child without one.
                FontHint? Hint = XmlValueReader.GetAttribute<FontHint?>(EleTextPropertiesChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508100282));
                if (Hint.HasValue)
                    Properties.SetFontHint(Hint.Value);
            }
            else if (Name == ResourceStringDecoder.GetString(508100178))
            {
                //  Hidden text
                Properties.SetHidden(XmlValueReader.GetValue<bool?>(EleTextPropertiesChild, XmlNamespaces.Main) ?? true);
            }
            else if (Name == ResourceStringDecoder.GetString(508173717))
            {
                // The HighlightColor enum value goes through an explicit conversion to ArgbColor
                // before being stored.
                Properties.SetHighlight((ArgbColor)XmlValueReader.GetValue<HighlightColor>(EleTextPropertiesChild, XmlNamespaces.Main));
            }
            else if (Name == "i")
            {
                Properties.SetItalic(XmlValueReader.GetValue<bool?>(EleTextPropertiesChild, XmlNamespaces.Main) ?? true);
            }
            else if (Name == ResourceStringDecoder.GetString(508089587))
            {
                //  In half point
                Properties.SetKerning(XmlValueReader.GetValue<int>(EleTextPropertiesChild, XmlNamespaces.Main) / 2.0);
            }
            else if (Name == ResourceStringDecoder.GetString(508193058))
            {
                // All three setters run on every visit: the element's value gives the main
                // language and two attributes give the East Asian and bidi languages.
                Properties.SetLanguage(XmlValueReader.GetValue<string>(EleTextPropertiesChild, XmlNamespaces.Main));
                Properties.SetEastAsianLanguage(XmlValueReader.GetAttribute<string>(EleTextPropertiesChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508084488)));
                Properties.SetBidiLanguage(XmlValueReader.GetAttribute<string>(EleTextPropertiesChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508099818)));
            }
            else if (Name == ResourceStringDecoder.GetString(508197931))
            {
                Properties.SetOutline(XmlValueReader.GetValue<bool?>(EleTextPropertiesChild, XmlNamespaces.Main) ?? true);
            }
            else if (Name == ResourceStringDecoder.GetString(508100108))
            {
                // The fill colour sits in a Word2010-namespace descendant; its first child is
                // parsed by ParseColor, and an empty result leaves the current text colour
                // untouched.
                XElement Ele1 = XmlExtensions.FirstElementByLocalName(EleTextPropertiesChild, XName.Get(ResourceStringDecoder.GetString(508097645), XmlNamespaces.Word2010.NamespaceName));
                if (Ele1 != null)
                {
                    FillColor = ParseColor(Ele1.Elements().FirstOrDefault(), XmlNamespaces.Word2010, true);
                    if (!FillColor.IsEmpty())
                        Properties.SetColor(FillColor);
                }
            }
            else if (Name == ResourceStringDecoder.GetString(508190755))
            {
                //  In half point
                Properties.SetPosition(XmlValueReader.GetValue<int>(EleTextPropertiesChild, XmlNamespaces.Main) / 2.0);
            }
            else if (Name == ResourceStringDecoder.GetString(508185832))
            {
                Properties.SetRightToLeft(XmlValueReader.GetValue<bool?>(EleTextPropertiesChild, XmlNamespaces.Main) ?? true);
            }
            else if (Name == "w")
            {
                // A missing value counts as 100. Only results from 1 to 600 are stored: 150
                // becomes scale 150, while 700 or 0 is ignored and any earlier scale is kept.
                Percentage? CharacterSpacingScaling = XmlValueReader.GetValue<Percentage?>(EleTextPropertiesChild, XmlNamespaces.Main);

                TempInt = (int)(CharacterSpacingScaling ?? (Percentage)100);
                if (TempInt >= 1 && TempInt <= 600)
                    Properties.SetScale(TempInt);
            }
            else if (Name == ResourceStringDecoder.GetString(508084361))
            {
                //  In half point
                Properties.SetFontSize(XmlValueReader.GetValue<int>(EleTextPropertiesChild, XmlNamespaces.Main) / 2.0);
            }
            else if (Name == ResourceStringDecoder.GetString(508100140))
            {
                Properties.SetSmallCaps(XmlValueReader.GetValue<bool?>(EleTextPropertiesChild, XmlNamespaces.Main) ?? true);
            }
            else if (Name == ResourceStringDecoder.GetString(508099589))
            {
                // The value is divided by 20 to get points, so 30 becomes 1.5.
                Properties.SetSpacing(XmlValueReader.GetValue<int>(EleTextPropertiesChild, XmlNamespaces.Main) / 20.0);
            }
            else if (Name == ResourceStringDecoder.GetString(508180434))
            {
                Properties.SetStrike(XmlValueReader.GetValue<bool?>(EleTextPropertiesChild, XmlNamespaces.Main) ?? true);
            }
            else if (Name == ResourceStringDecoder.GetString(508100191))
            {
                // The value names a component in itemsByName. It is applied only when it exists
                // and is a character style; unknown names and other component kinds are ignored.
                FontFName = XmlValueReader.GetValue<string>(EleTextPropertiesChild, XmlNamespaces.Main);
                if (!string.IsNullOrEmpty(FontFName) && itemsByName.ContainsKey(FontFName))
                {
                    DocumentComponent Component = itemsByName[FontFName];
                    if (Component.Kind() == ComponentKey.CharacterStyle)
                        Properties.SetStyle(Component as LabelNode);
                }
            }
            else if (Name == ResourceStringDecoder.GetString(508100156))
            {
                // Only superscript and subscript set a flag; any other value sets neither flag and
                // does not clear one set by an earlier child.
                VerticalTextPosition? Position = XmlValueReader.GetValue<VerticalTextPosition?>(EleTextPropertiesChild, XmlNamespaces.Main);
                if (Position.HasValue)
                {
                    if (Position.Value == VerticalTextPosition.Superscript)
                        Properties.SetSuperscript(true);
                    else if (Position.Value == VerticalTextPosition.Subscript)
                        Properties.SetSubscript(true);
                }
            }
            else if (Name == "u")
            {
                // The underline kind and the underline colour are read independently, so a child
                // can supply either one alone.
                UnderlineKind? Underline = XmlValueReader.GetValue<UnderlineKind?>(EleTextPropertiesChild, XmlNamespaces.Main);
                if (Underline.HasValue)
                    Properties.SetUnderline(Underline.Value);

                // Same two-step lookup as the text colour, but without an Empty fallback, so the
                // underline colour is set only when one of the two sources yields a value.
                ArgbColor? UnderlineColor = ReadFillColor(EleTextPropertiesChild);
                if (!UnderlineColor.HasValue)
                    UnderlineColor = XmlValueReader.GetAttribute<ArgbColor?>(EleTextPropertiesChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508186427));

                if (UnderlineColor.HasValue)
                    Properties.SetUnderlineColor(UnderlineColor.Value);
            }
            else if (Name == ResourceStringDecoder.GetString(508179689))
            {
                // The four tracked-change branches differ only in their FieldState.
                // DateTime.TryParse uses the invariant culture and converts to UTC; if parsing
                // fails its result is discarded and Dt1 holds DateTime.MinValue.
                DateTime Dt1;
                DateTime.TryParse(XmlValueReader.GetAttribute<string>(EleTextPropertiesChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508212473)),
                    CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out Dt1);

                Change = new ChildElement2();
                Change.SetKind(FieldState.Inserted);
                Change.SetDate(Dt1);
                // A missing author attribute becomes an empty string rather than null.
                Change.SetAuthor(XmlValueReader.GetAttribute<string>(EleTextPropertiesChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508212969)) ?? string.Empty);

                // The context is built after Change exists so it can copy Change's revision,
                // keeping the two tied to the same revision value.
                FieldContext2 Context1 = new FieldContext2();
                Context1.SetKind(FieldState.Inserted);
                Context1.SetRevision(Change.GetRevision());
                Change.SetContext(Context1);
            }
            else if (Name == ResourceStringDecoder.GetString(508179699))
            {
                DateTime Dt2;
                DateTime.TryParse(XmlValueReader.GetAttribute<string>(EleTextPropertiesChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508212473)),
                    CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out Dt2);

                Change = new ChildElement2();
                Change.SetKind(FieldState.Deleted);
                Change.SetDate(Dt2);
                Change.SetAuthor(XmlValueReader.GetAttribute<string>(EleTextPropertiesChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508212969)) ?? string.Empty);

                FieldContext2 Context2 = new FieldContext2();
                Context2.SetKind(FieldState.Deleted);
                Context2.SetRevision(Change.GetRevision());
                Change.SetContext(Context2);
            }
            else if (Name == ResourceStringDecoder.GetString(508100123))
            {
                DateTime Dt3;
                DateTime.TryParse(XmlValueReader.GetAttribute<string>(EleTextPropertiesChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508212473)),
                    CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out Dt3);

                Change = new ChildElement2();
                Change.SetKind(FieldState.MovedFrom);
                Change.SetDate(Dt3);
                Change.SetAuthor(XmlValueReader.GetAttribute<string>(EleTextPropertiesChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508212969)) ?? string.Empty);

                FieldContext2 Context3 = new FieldContext2();
                Context3.SetKind(FieldState.MovedFrom);
                Context3.SetRevision(Change.GetRevision());
                Change.SetContext(Context3);
            }
            else if (Name == ResourceStringDecoder.GetString(508091619))
            {
                DateTime Dt4;
                DateTime.TryParse(XmlValueReader.GetAttribute<string>(EleTextPropertiesChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508212473)),
                    CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out Dt4);

                Change = new ChildElement2();
                Change.SetKind(FieldState.MovedTo);
                Change.SetDate(Dt4);
                Change.SetAuthor(XmlValueReader.GetAttribute<string>(EleTextPropertiesChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508212969)) ?? string.Empty);

                FieldContext2 Context4 = new FieldContext2();
                Context4.SetKind(FieldState.MovedTo);
                Context4.SetRevision(Change.GetRevision());
                Change.SetContext(Context4);
            }
        }
    }


    /// <summary>
    /// Reads run properties for callers that have no use for a tracked change; the change produced
    /// in Xyz is dropped.
    /// </summary>
    private void ReadEntry(XElement Element, BodyResult Properties)
    {
        ChildElement2 Xyz;
        ReadEntryChildren(Element, Properties, out Xyz);
    }


    /// <summary>
    /// Builds a ColumnLayout from a column-settings element, either as evenly sized columns or as
    /// one entry per listed column child. Widths and spacings are divided by 20 to get points.
    /// </summary>
    private ColumnLayout ReadTimings(XElement Element)
    {
        bool EqualWidth = XmlValueReader.GetAttribute<bool>(Element, XmlNamespaces.Main, ResourceStringDecoder.GetString(508100229));
        ColumnLayout Wp;
        int Index;

        IEnumerable<XElement> Columns = XmlExtensions.ElementsByLocalName(Element, XName.Get(ResourceStringDecoder.GetString(508179660), XmlNamespaces.Main.NamespaceName));
        // Count() walks the query once, and the foreach below walks it again, so both see the same
        // children.
        int Count = Columns.Count();

        // With the equal-width flag set, any column children are ignored; the count attribute
        // defaults to 1 and a single spacing value applies to all columns.
        if (EqualWidth || Count == 0)
        {
            Wp = new ColumnLayout(XmlValueReader.GetAttribute<int?>(Element, XmlNamespaces.Main, ResourceStringDecoder.GetString(508090658)) ?? 1);
            Wp.SetEqualWidth(true);
            Wp.SetSpacing(XmlValueReader.GetAttribute<int>(Element, XmlNamespaces.Main, ResourceStringDecoder.GetString(508189577)) / 20.0);
        }
        else
        {
            // One entry per child, filled in order: a child with width 4320 and spacing 720 gives
            // an entry of width 216 and spacing 36.
            Wp = new ColumnLayout(Count);
            Wp.SetEqualWidth(false);

            Index = 0;
            foreach (XElement Column in Columns)
            {
                Wp[Index].SetWidth(XmlValueReader.GetAttribute<int>(Column, XmlNamespaces.Main, ResourceStringDecoder.GetString(508089839)) / 20.0);
                Wp[Index++].SetSpacing(XmlValueReader.GetAttribute<int>(Column, XmlNamespaces.Main, ResourceStringDecoder.GetString(508189577)) / 20.0);
            }
        }

        // The separator flag is read on both paths.
        Wp.SetSeparator(XmlValueReader.GetAttribute<bool>(Element, XmlNamespaces.Main, ResourceStringDecoder.GetString(508100246)));

        return Wp;
    }


    /// <summary>
    /// Resolves a header or footer reference into a PartContainer placed in a HeaderFooterSlot, or
    /// returns null when the reference cannot be resolved.
    /// </summary>
    private PartContainer ResolveStyle(XElement Element, bool IsHeader)
    {
        HeaderFooterSlot Xyz;

        HeaderFooterKind Hal = XmlValueReader.GetAttribute<HeaderFooterKind>(Element, XmlNamespaces.Main, ResourceStringDecoder.GetString(508172695));

        if (IsHeader)
        {
            // A header uses the Hal value directly as its slot number.
            Xyz = (HeaderFooterSlot)Hal;
        }
        else
        {
            // A footer is shifted up by three, so a footer whose kind value is k lands in slot k+3
            // while the header of that kind uses slot k.
            Xyz = (HeaderFooterSlot)((int)Hal + 3);
        }
        // The reference is an attribute in the Relationships namespace and is looked up in
        // charFormats; a missing attribute or an unknown key gives null.
        string FName = XmlValueReader.GetAttribute<string>(Element, XmlNamespaces.Relationships, ResourceStringDecoder.GetString(508172874));


        if (string.IsNullOrEmpty(FName) || !charFormats.ContainsKey(FName))
            return null;

        // WithSlot attaches the computed slot to the container stored in charFormats.
        return charFormats[FName].WithSlot(Xyz);
    }


    /// <summary>
    /// Walks the children of a section-properties element and writes each recognised setting into
    /// the section's PageSetup, header/footer collection, or footnote and endnote properties;
    /// unrecognised children are ignored.
    /// </summary>
    private void ReadAttributes(XElement Element, FieldState2 Properties)
    {
        PageSetup Setup = Properties.GetPageSetup();

        string Name;

        // Shared with the header and footer branches below, which add parts directly into this
        // collection.
        PartContainerCollection Parts = Properties.GetHeaderFooters();

        foreach (XElement EleSectionChild in Element.Elements())
        {
            Name = EleSectionChild.Name.LocalName;

            if (Name == ResourceStringDecoder.GetString(508172695))
            {
                // A child without a value falls back to SectionStart.NextPage.
                Setup.SetLineNumbering(XmlValueReader.GetValue<SectionStart?>(EleSectionChild, XmlNamespaces.Main) ?? SectionStart.NextPage);
            }
            else if (Name == ResourceStringDecoder.GetString(508098923))
            {
                // A missing start attribute counts as 1. The next value is divided by 20, and the
                // remaining two are stored as read.
                Setup.SetStartNumber(XmlValueReader.GetAttribute<int?>(EleSectionChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508098989)) ?? 1);
                Setup.SetScale(XmlValueReader.GetAttribute<int>(EleSectionChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508099003)) / 20.0);
                Setup.SetMode(XmlValueReader.GetAttribute<LineNumberRestart>(EleSectionChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508085682)));
                Setup.SetColumnCount(XmlValueReader.GetAttribute<int>(EleSectionChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508185817)));
            }
            else if (Name == ResourceStringDecoder.GetString(508098912))
            {
                // Missing size attributes fall back to 16838 and 11906, which become 841.9 and
                // 595.3 after dividing by 20.
                Setup.SetHeight((XmlValueReader.GetAttribute<int?>(EleSectionChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508091538)) ?? 16838) / 20.0);
                Setup.SetOrientationRaw(XmlValueReader.GetAttribute<CopyMode>(EleSectionChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508098954)));
                Setup.SetWidth((XmlValueReader.GetAttribute<int?>(EleSectionChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508089839)) ?? 11906) / 20.0);
            }
            else if (Name == ResourceStringDecoder.GetString(508098859))
            {
                // Each of the seven margin attributes is read separately and divided by 20, so a
                // value of 1440 becomes 72.
                Setup.GetMargins().SetTop(XmlValueReader.GetAttribute<int>(EleSectionChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508184274)) / 20.0);
                Setup.GetMargins().SetRight(XmlValueReader.GetAttribute<int>(EleSectionChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508178937)) / 20.0);
                Setup.GetMargins().SetBottom(XmlValueReader.GetAttribute<int>(EleSectionChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508098967)) / 20.0);
                Setup.GetMargins().SetLeft(XmlValueReader.GetAttribute<int>(EleSectionChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508178886)) / 20.0);
                Setup.GetMargins().SetHeader(XmlValueReader.GetAttribute<int>(EleSectionChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508188676)) / 20.0);
                Setup.GetMargins().SetFooter(XmlValueReader.GetAttribute<int>(EleSectionChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508188687)) / 20.0);
                Setup.GetMargins().SetGutter(XmlValueReader.GetAttribute<int>(EleSectionChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508188629)) / 20.0);
            }
            else if (Name == ResourceStringDecoder.GetString(508098939))
            {
                // Delegates to ReadPageSetup, which fills the object returned by
                // Setup.GetFormatting().
                ReadPageSetup(EleSectionChild, Setup.GetFormatting());
            }
            else if (Name == ResourceStringDecoder.GetString(508098891))
            {
                // The first page number is set only when the attribute exists, so a child without
                // it leaves any earlier value in place.
                int? FirstNumber = XmlValueReader.GetAttribute<int?>(EleSectionChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508185817));
                if (FirstNumber.HasValue)
                    Setup.SetFirstPageNumber(FirstNumber);

                // The number format attribute falls back to ParagraphStyle.Default when it is
                // missing.
                Setup.SetSectionInfo(XmlValueReader.GetAttribute<ParagraphStyle?>(EleSectionChild, XmlNamespaces.Main, ResourceStringDecoder.GetString(508098660)) ?? ParagraphStyle.Default);
            }
            else if (Name == ResourceStringDecoder.GetString(508173075))
            {
                // The ColumnLayout built by ReadTimings is stored through SetPageBorders.
                Setup.SetPageBorders(ReadTimings(EleSectionChild));
            }
            else if (Name == ResourceStringDecoder.GetString(508098871))
            {
                // Only the child's presence is checked; its value is not read.
                Setup.SetMirrored(true);
            }
            else if (Name == ResourceStringDecoder.GetString(508098821))
            {
                PartContainer Header = ResolveStyle(EleSectionChild, true);
                // A reference is added only when ResolveStyle succeeds and its slot is still
                // empty, so the first reference for a slot wins and later duplicates are dropped.
                if (Header != null && Parts[Header.GetSlot()] == null)
                    Parts.Add(Header);
            }
            else if (Name == ResourceStringDecoder.GetString(508098843))
            {
                PartContainer Footer = ResolveStyle(EleSectionChild, false);
                if (Footer != null && Parts[Footer.GetSlot()] == null)
                    Parts.Add(Footer);
            }
            else if (Name == ResourceStringDecoder.GetString(508099015))
            {
                // Footnote and endnote children are read by the same ReadFlags routine, which
                // tells them apart by the kind of the NoteProperties it receives.
                ReadFlags(EleSectionChild, Properties.GetFootnoteProperties());
            }
            else if (Name == ResourceStringDecoder.GetString(508099057))
            {
                // A missing value gives an offset of 0.
                Properties.GetFootnoteProperties().SetOffset(XmlValueReader.GetValue<int?>(EleSectionChild, XmlNamespaces.Main) ?? 0);
            }
            else if (Name == ResourceStringDecoder.GetString(508098907))
            {
                ReadFlags(EleSectionChild, Properties.GetEndnoteProperties());
            }
            else if (Name == ResourceStringDecoder.GetString(508099032))
            {
                Properties.GetEndnoteProperties().SetOffset(XmlValueReader.GetValue<int?>(EleSectionChild, XmlNamespaces.Main) ?? 0);
            }
        }
    }


    /// <summary>
    /// Reads note position, number format, start number and restart rule into Properties. Values
    /// not allowed for the note's kind are skipped, so any earlier setting stays in place.
    /// </summary>
    private void ReadFlags(XElement Element, NoteProperties Properties)
    {
        ParagraphStyle Od;

        foreach (XElement SubEle in Element.Elements())
        {
            string Vp = SubEle.Name.LocalName;
            if (Vp == ResourceStringDecoder.GetString(508084383))
            {
                if (Properties.GetKind() == MapKind.Footnote)
                {
                    // Footnotes accept only BeneathText or PageBottom and default to PageBottom
                    // when the child has no value.
                    NotePosition Js = XmlValueReader.GetValue<NotePosition?>(SubEle, XmlNamespaces.Main) ?? NotePosition.PageBottom;

                    if (Js != NotePosition.BeneathText && Js != NotePosition.PageBottom)
                        continue;

                    Properties.SetPosition(Js);
                }
                else
                {
                    // Endnotes accept only SectionEnd or DocumentEnd and default to SectionEnd.
                    NotePosition Js = XmlValueReader.GetValue<NotePosition?>(SubEle, XmlNamespaces.Main) ?? NotePosition.SectionEnd;
                    if (Js != NotePosition.SectionEnd && Js != NotePosition.DocumentEnd)
                        continue;

                    Properties.SetPosition(Js);
                }
            }
            else if (Vp == ResourceStringDecoder.GetString(508098670))
            {
                // Only the six formats listed are stored; any other value reaches the default case
                // and is skipped.
                Od = XmlValueReader.GetValue<ParagraphStyle>(SubEle, XmlNamespaces.Main);
                switch (Od)
                {
                    case ParagraphStyle.Decimal:
                    case ParagraphStyle.LowerLetter:
                    case ParagraphStyle.UpperLetter:
                    case ParagraphStyle.LowerRoman:
                    case ParagraphStyle.UpperRoman:
                    case ParagraphStyle.Chicago:
                        Properties.SetNumberFormat(Od);
                        break;
                    default:
                        // Inside a switch in a loop, continue moves on to the next child element.
                        continue;
                }
            }
            else if (Vp == ResourceStringDecoder.GetString(508098683))
            {
                // A missing value counts as 1.
                Properties.SetStartNumber(XmlValueReader.GetValue<int?>(SubEle, XmlNamespaces.Main) ?? 1);
            }
            else if (Vp == ResourceStringDecoder.GetString(508098634))
            {
                // A missing value counts as Continuous. Endnotes reject EachPage, so for an
                // endnote that value leaves the earlier restart rule unchanged.
                NumberRestart Dr = XmlValueReader.GetValue<NumberRestart?>(SubEle, XmlNamespaces.Main) ?? NumberRestart.Continuous;

                if (Properties.GetKind() == MapKind.Endnote && Dr == NumberRestart.EachPage)
                    continue;

                Properties.SetRestart(Dr);
            }
        }
    }


    /// <summary>
    /// Maps a theme font slot to a font name. Major slots look in cultureNames and minor slots in
    /// _localizedNames. Latin and HighAnsi are keyed by primaryCulture, EastAsian by
    /// secondaryCulture, and the rest by fallbackCulture. When the culture is null or not found, a
    /// per-slot field is returned instead.
    /// </summary>
    private string GetLocalizedText(ThemeFont Font)
    {
        string Xyz;

        switch (Font)
        {
            case ThemeFont.MajorLatin:
            case ThemeFont.MajorHighAnsi:

                // A null primaryCulture short-circuits before TryGetValue, so the dictionary is
                // never queried with a null key.
                if (this.primaryCulture != null && this.cultureNames.TryGetValue(this.primaryCulture, out Xyz))
                    return Xyz;
                else
                    return this.defaultLabel;

            case ThemeFont.MajorEastAsian:

                if (this.secondaryCulture != null && this.cultureNames.TryGetValue(this.secondaryCulture, out Xyz))
                    return Xyz;
                else
                    return this.BaseUri;

            case ThemeFont.MajorComplexScript:

                if (this.fallbackCulture != null && this.cultureNames.TryGetValue(this.fallbackCulture, out Xyz))
                    return Xyz;
                else
                    return this.basePath;

            case ThemeFont.MinorLatin:
            case ThemeFont.MinorHighAnsi:

                if (this.primaryCulture != null && this._localizedNames.TryGetValue(this.primaryCulture, out Xyz))
                    return Xyz;
                else
                    return this.RelationshipBase;

            case ThemeFont.MinorEastAsian:

                if (this.secondaryCulture != null && this._localizedNames.TryGetValue(this.secondaryCulture, out Xyz))
                    return Xyz;
                else
                    return this._pendingText;

            // Covers MinorComplexScript and any other value not listed above.
            default:

                if (this.fallbackCulture != null && this._localizedNames.TryGetValue(this.fallbackCulture, out Xyz))
                    return Xyz;
                else
                    return this.contentType;
        }
    }


    /// <summary>
    /// Fills one numbering level in Level from the children of a level element. Part is set only
    /// when the level links to an existing paragraph style.
    /// </summary>
    private void ReadSlotBinding(XElement Element, StyleProperties Level, out DocumentPart Part)
    {
        // Assigned first, as the out parameter requires, so a level without a style link yields
        // null.
        Part = null;
        string Name;


        foreach (XElement SubSubDbEle in Element.Elements())
        {
            Name = SubSubDbEle.Name.LocalName;

            if (Name == ResourceStringDecoder.GetString(508185817))
            {
                Level.SetStartAt(XmlValueReader.GetValue<int>(SubSubDbEle, XmlNamespaces.Main));
            }
            else if (Name == ResourceStringDecoder.GetString(508098670))
            {
                Level.SetNumberFormat(XmlValueReader.GetValue<ParagraphStyle>(SubSubDbEle, XmlNamespaces.Main));
            }
            else if (Name == ResourceStringDecoder.GetString(508098611))
            {
                // A non-empty text value is used as given. Otherwise, if the boolean attribute is
                // set, a fixed decoded string is stored, and if neither holds the text stays
                // unchanged.
                string LevelText = XmlValueReader.GetValue<string>(SubSubDbEle, XmlNamespaces.Main);
                if (!string.IsNullOrEmpty(LevelText))
                    Level.SetText(LevelText);
                else if (XmlValueReader.GetAttribute<bool>(SubSubDbEle, XmlNamespaces.Main, ResourceStringDecoder.GetString(508179345)))
                    Level.SetText(ResourceStringDecoder.GetString(508098589));
            }
            else if (Name == ResourceStringDecoder.GetString(508098561))
            {
                Level.SetRestartLevel(XmlValueReader.GetValue<int>(SubSubDbEle, XmlNamespaces.Main));
            }
            else if (Name == ResourceStringDecoder.GetString(508098651))
            {
                Level.SetLegal(XmlValueReader.GetValue<bool>(SubSubDbEle, XmlNamespaces.Main));
            }
            else if (Name == ResourceStringDecoder.GetString(508098578))
            {
                Level.SetSuffix(XmlValueReader.GetValue<ParagraphAlignment>(SubSubDbEle, XmlNamespaces.Main));
            }
            else if (Name == ResourceStringDecoder.GetString(508098599))
            {
                Level.SetAlignment(XmlValueReader.GetValue<Alignment5>(SubSubDbEle, XmlNamespaces.Main));
            }
            else if (Name == ResourceStringDecoder.GetString(508087011))
            {
                // Nested paragraph properties are read into the object returned by
                // Level.Shading().
                ReadParagraphProperties(SubSubDbEle, Level.Shading());
            }
            else if (Name == ResourceStringDecoder.GetString(508087021))
            {
                // Nested run properties go through ReadEntry into the object returned by
                // Level.Borders(), and any tracked-change marker is dropped.
                ReadEntry(SubSubDbEle, Level.Borders());
            }
            else if (Name == ResourceStringDecoder.GetString(508099616))
            {
                // Only a paragraph-style component found in itemsByName is returned; if several
                // such children appear, the last match wins.
                String StyleId = XmlValueReader.GetValue<string>(SubSubDbEle, XmlNamespaces.Main);
                if (!string.IsNullOrEmpty(StyleId) && this.itemsByName.ContainsKey(StyleId))
                {
                    DocumentComponent LinkedStyle = itemsByName[StyleId];
                    if (LinkedStyle.Kind() == ComponentKey.ParagraphStyle)
                        Part = (DocumentPart)(object)LinkedStyle;
                }
            }
        }
    }


    /// <summary>
    /// Turns one numbering-instance element into a GroupLink stored in entries under its id, based
    /// on the palette its base reference names. It then applies per-level overrides.
    /// </summary>
    private void ReadLayout(XElement Element)
    {
        int Lvx;

        string Name;

        string NumId = XmlValueReader.GetAttribute<string>(Element, XmlNamespaces.Main, ResourceStringDecoder.GetString(508100591));

        // Without an id there is no key to store the result under, so the element is skipped.
        if (string.IsNullOrEmpty(NumId))
            return;

        XElement AbsNumBaseEle = XmlExtensions.FirstElementByLocalName(Element, XName.Get(ResourceStringDecoder.GetString(508098790), XmlNamespaces.Main.NamespaceName));

        if (AbsNumBaseEle == null)
            return;

        Name = XmlValueReader.GetValue<string>(AbsNumBaseEle, XmlNamespaces.Main);
        // The base reference must already be in bindings, which only ReadGroup fills. Because
        // LoadDocument reads elements in document order, an instance that appears before its group
        // is skipped.
        if (string.IsNullOrEmpty(Name) || !this.bindings.ContainsKey(Name))
            return;

        GroupLink SubTemp;

        XElement SectionPropertyEle, LvlStyleEle;

        GroupLink TempValu;
        StyleProperties FirstData;

        ColorPalette Palette = this.bindings[Name];
        SubTemp = new GroupLink();
        SubTemp.SetPalette(Palette);

        // Stored before the levels are read, and a repeated id replaces the earlier GroupLink.
        entries[NumId] = SubTemp;

        foreach (XElement SubEleTemp in XmlExtensions.ElementsByLocalName(Element, XName.Get(ResourceStringDecoder.GetString(508098810), XmlNamespaces.Main.NamespaceName)))
        {
            Lvx = XmlValueReader.GetAttribute<int>(SubEleTemp, XmlNamespaces.Main, ResourceStringDecoder.GetString(508100603));
            // Only level indices 0 to 8 are used; override children outside that range are
            // ignored.
            if (Lvx >= 0 && Lvx <= 8)
            {
                FirstData = SubTemp.GetLevels()[Lvx];

                LvlStyleEle = XmlExtensions.FirstElementByLocalName(SubEleTemp, XName.Get(ResourceStringDecoder.GetString(508098764), XmlNamespaces.Main.NamespaceName));
                if (LvlStyleEle != null)
                {
                    // The level element is read into the GroupLink's own level data. A linked
                    // paragraph style gets a copy of the link that carries this level index.
                    this.ReadSlotBinding(LvlStyleEle, FirstData, out DocumentPart BulletTemp2);

                    if (BulletTemp2 != null)
                    {
                        TempValu = SubTemp.CreateCopy();
                        TempValu.SetLevel(Lvx);
                        BulletTemp2.SetLink(TempValu);
                    }
                }

                // Read after the level element, so this start value overrides any start the level
                // element set.
                SectionPropertyEle = XmlExtensions.FirstElementByLocalName(SubEleTemp, XName.Get(ResourceStringDecoder.GetString(508098774), XmlNamespaces.Main.NamespaceName));
                if (SectionPropertyEle != null)
                    FirstData.SetStartAt(XmlValueReader.GetValue<int>(SectionPropertyEle, XmlNamespaces.Main));
            }
        }
    }


    /// <summary>
    /// Registers a palette for one group element under its name in bindings, reads its levels, and
    /// records style links in BaseNames so other groups can refer to it.
    /// </summary>
    private void ReadGroup(XElement Element, Dictionary<string, string> BaseNames)
    {
        ColorPalette XdbTemp;
        string Fname;

        String Name;

        GroupLink EleTemp;


        Name = XmlValueReader.GetAttribute<string>(Element, XmlNamespaces.Main, ResourceStringDecoder.GetString(508098790));


        if (string.IsNullOrEmpty(Name))
            return;

        XElement SubElement1;
        if ((SubElement1 = XmlExtensions.FirstElementByLocalName(Element, XName.Get(ResourceStringDecoder.GetString(508172591), XmlNamespaces.Main.NamespaceName))) != null)
        {
            Fname = XmlValueReader.GetValue<string>(SubElement1, XmlNamespaces.Main);
        }
        else
        {
            // Without a name child, the palette name is built from a fixed decoded prefix plus the
            // group's name.
            Fname = ResourceStringDecoder.GetString(508098730) + Name;
        }

        XdbTemp = new ColorPalette(Fname);
        XdbTemp.SetDocument(this.document);

        // Registered right away, so a later layout element can find it even if no level links a
        // style.
        bindings[Name] = XdbTemp;
        XElement SubElement2;
        if ((SubElement2 = XmlExtensions.FirstElementByLocalName(Element, XName.Get(ResourceStringDecoder.GetString(508098746), XmlNamespaces.Main.NamespaceName))) != null)
        {
            Fname = XmlValueReader.GetValue<string>(SubElement2, XmlNamespaces.Main);
            // BaseNames maps a style name to the first group that declared it; later groups using
            // the same name do not replace that entry.
            if (!string.IsNullOrEmpty(Fname) && !BaseNames.ContainsKey(Fname)) BaseNames.Add(Fname, Name);
        }

        XElement SubElement3;
        if ((SubElement3 = XmlExtensions.FirstElementByLocalName(Element, XName.Get(ResourceStringDecoder.GetString(508098698), XmlNamespaces.Main.NamespaceName))) != null)
        {
            Fname = XmlValueReader.GetValue<string>(SubElement3, XmlNamespaces.Main);
            // A group that refers to a style recorded earlier is redirected to that earlier
            // group's palette. Its own levels are still read into XdbTemp below, but XdbTemp is no
            // longer reachable through bindings.
            if (BaseNames.ContainsKey(Fname)) bindings[Name] = bindings[BaseNames[Fname]];
        }

        foreach (XElement Ele1 in XmlExtensions.ElementsByLocalName(Element, XName.Get(ResourceStringDecoder.GetString(508098764), XmlNamespaces.Main.NamespaceName)))
        {
            int Lvx = XmlValueReader.GetAttribute<int>(Ele1, XmlNamespaces.Main, ResourceStringDecoder.GetString(508100603));
            if (Lvx >= 0 && Lvx <= 8)
            {
                // Levels 0 to 8 are read straight into the palette. When a level links a paragraph
                // style, the style receives a GroupLink that points at this palette and level.
                this.ReadSlotBinding(Ele1, XdbTemp.GetLevels()[Lvx], out DocumentPart BulletTemp2);
                if (BulletTemp2 != null)
                {
                    // The palette is added to the document context only once, even if several
                    // levels link styles, and SetDocument(null) is called on it just before Add.
                    if (this.document.GetContext().Contains(XdbTemp) == false)
                    {
                        XdbTemp.SetDocument(null);
                        this.document.GetContext().Add(XdbTemp, true);
                    }

                    EleTemp = new GroupLink();
                    EleTemp.SetPalette(XdbTemp);
                    EleTemp.SetLevel(Lvx);
                    BulletTemp2.SetLink(EleTemp);
                }
            }
        }
    }


    /// <summary>
    /// Reads a numbering part by dispatching each root child to ReadGroup or ReadLayout and
    /// ignoring all other children. The BaseNames dictionary is created fresh here and shared by
    /// every ReadGroup call for this document.
    /// </summary>
    private void LoadDocument(XDocument Document)
    {
        Dictionary<string, string> Xyz = new Dictionary<string, string>();

        foreach (XElement EleSubZ in Document.Root.Elements())
        {
            string Name = EleSubZ.Name.LocalName;

            if (Name == ResourceStringDecoder.GetString(508098717))
            {
                this.ReadGroup(EleSubZ, Xyz);
            }
            else if (Name == ResourceStringDecoder.GetString(508090658))
            {
                ReadLayout(EleSubZ);
            }
        }
    }
}
