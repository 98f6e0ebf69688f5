/*
 * Turns XML elements into document-model objects, dispatching on each child element's local name
 * and matching it against decoded resource strings. A lazily built nine-level palette is cached in
 * the shared context field and registered in the bindings dictionary. The label, part and
 * object-reference readers each take a number from the document context to build their name, read
 * their children, and register the finished object back into that context. The form-field readers
 * build checkbox, drop-down or text properties for a FieldElement. Embedded documents are loaded
 * through package relationships, and plain-text field codes are rewritten so that their first word
 * becomes the field type.
 */
using System;
using System.Collections.Generic;
using System.IO.Packaging;
using System.Xml.Linq;
using System.Linq;
using X = System.Xml.Linq;
using PrivovanSoft.Document;

internal sealed partial class DocumentReader2 : IStreamReader {
    /// <summary>
    /// Builds the palette once and caches it in this.context, so every later call returns that same
    /// instance. The loop finds the first index whose formatted key is not yet in bindings. Because
    /// index is post-incremented, the palette name is formatted with the next index. If keys for 0
    /// and 1 exist, the loop tries 0, then 1, then 2. headerKey is formatted with 2, while the
    /// palette name is formatted with 3.
    /// </summary>
    private ColorPalette GetDefaultPalette()
    {
        // Return the cached palette so the bindings lookup and the level setup run only once.
        if (this.context != null) return this.context;

        int index = 0;
        string headerKey;
        do
        {
            headerKey = string.Format(ResourceStringDecoder.GetString(508245753), index++);
        }
        while (this.bindings.ContainsKey(headerKey));

        this.context = new ColorPalette(string.Format(ResourceStringDecoder.GetString(508099439), index));
        ((DocumentComponent)this.context).Z((IDocumentContext)this.document);

        // The key found above was absent from bindings, so this adds a new entry and leaves
        // existing bindings untouched.
        this.bindings[headerKey] = this.context;

        // Levels 0 through 8 get the same style, alignment and u(1) call, so the code relies on
        // iid() holding at least nine entries. Level n uses 36*(n+1) points. That value is passed
        // negated to b, plain to Z, and inside the LayoutKey.
        this.context.iid()[0].Z(ParagraphStyle.Normal);
        this.context.iid()[0].Z(Alignment5.Left);
        this.context.iid()[0].Z(ParagraphAlignment.Left);
        this.context.iid()[0].u(1);
        // Each level takes its own decoded string.
        this.context.iid()[0].Z(ResourceStringDecoder.GetString(508099394));
        this.context.iid()[0].jlt().b(-36d);
        this.context.iid()[0].jlt().Z(36d);
        // The LayoutKey carries the same 36 as the two calls above, tagged as ColorMode2.Point.
        this.context.iid()[0].jlt().ioo().Z(new LayoutKey(36d, ColorMode2.Point));

        this.context.iid()[1].Z(ParagraphStyle.Normal);
        this.context.iid()[1].Z(Alignment5.Left);
        this.context.iid()[1].Z(ParagraphAlignment.Left);
        this.context.iid()[1].u(1);
        this.context.iid()[1].Z(ResourceStringDecoder.GetString(508099404));
        this.context.iid()[1].jlt().b(-72d);
        this.context.iid()[1].jlt().Z(72d);
        this.context.iid()[1].jlt().ioo().Z(new LayoutKey(72d, ColorMode2.Point));

        this.context.iid()[2].Z(ParagraphStyle.Normal);
        this.context.iid()[2].Z(Alignment5.Left);
        this.context.iid()[2].Z(ParagraphAlignment.Left);
        this.context.iid()[2].u(1);
        this.context.iid()[2].Z(ResourceStringDecoder.GetString(508099414));
        this.context.iid()[2].jlt().b(-108d);
        this.context.iid()[2].jlt().Z(108d);
        this.context.iid()[2].jlt().ioo().Z(new LayoutKey(108d, ColorMode2.Point));

        this.context.iid()[3].Z(ParagraphStyle.Normal);
        this.context.iid()[3].Z(Alignment5.Left);
        this.context.iid()[3].Z(ParagraphAlignment.Left);
        this.context.iid()[3].u(1);
        this.context.iid()[3].Z(ResourceStringDecoder.GetString(508099360));
        // For level 3: 36*4 = 144, so b gets -144 and Z and the LayoutKey get 144.
        this.context.iid()[3].jlt().b(-144d);
        this.context.iid()[3].jlt().Z(144d);
        this.context.iid()[3].jlt().ioo().Z(new LayoutKey(144d, ColorMode2.Point));

        this.context.iid()[4].Z(ParagraphStyle.Normal);
        this.context.iid()[4].Z(Alignment5.Left);
        this.context.iid()[4].Z(ParagraphAlignment.Left);
        this.context.iid()[4].u(1);
        this.context.iid()[4].Z(ResourceStringDecoder.GetString(508099370));
        this.context.iid()[4].jlt().b(-180d);
        this.context.iid()[4].jlt().Z(180d);
        this.context.iid()[4].jlt().ioo().Z(new LayoutKey(180d, ColorMode2.Point));

        this.context.iid()[5].Z(ParagraphStyle.Normal);
        this.context.iid()[5].Z(Alignment5.Left);
        this.context.iid()[5].Z(ParagraphAlignment.Left);
        this.context.iid()[5].u(1);
        this.context.iid()[5].Z(ResourceStringDecoder.GetString(508099380));
        this.context.iid()[5].jlt().b(-216d);
        this.context.iid()[5].jlt().Z(216d);
        this.context.iid()[5].jlt().ioo().Z(new LayoutKey(216d, ColorMode2.Point));

        this.context.iid()[6].Z(ParagraphStyle.Normal);
        this.context.iid()[6].Z(Alignment5.Left);
        this.context.iid()[6].Z(ParagraphAlignment.Left);
        this.context.iid()[6].u(1);
        this.context.iid()[6].Z(ResourceStringDecoder.GetString(508099390));
        this.context.iid()[6].jlt().b(-252d);
        this.context.iid()[6].jlt().Z(252d);
        this.context.iid()[6].jlt().ioo().Z(new LayoutKey(252d, ColorMode2.Point));

        this.context.iid()[7].Z(ParagraphStyle.Normal);
        this.context.iid()[7].Z(Alignment5.Left);
        this.context.iid()[7].Z(ParagraphAlignment.Left);
        this.context.iid()[7].u(1);
        this.context.iid()[7].Z(ResourceStringDecoder.GetString(508099336));
        this.context.iid()[7].jlt().b(-288d);
        this.context.iid()[7].jlt().Z(288d);
        this.context.iid()[7].jlt().ioo().Z(new LayoutKey(288d, ColorMode2.Point));

        this.context.iid()[8].Z(ParagraphStyle.Normal);
        this.context.iid()[8].Z(Alignment5.Left);
        this.context.iid()[8].Z(ParagraphAlignment.Left);
        this.context.iid()[8].u(1);
        this.context.iid()[8].Z(ResourceStringDecoder.GetString(508099346));
        this.context.iid()[8].jlt().b(-324d);
        this.context.iid()[8].jlt().Z(324d);
        // The last level, 8, reaches 36*9 = 324 points.
        this.context.iid()[8].jlt().ioo().Z(new LayoutKey(324d, ColorMode2.Point));

        return this.context;
    }

    /// <summary>
    /// Children with unrecognised names are ignored. i stays null unless a matching child is found.
    /// If a name repeats, the later value overwrites the scalar settings and ReadEntry runs again
    /// for each entry child.
    /// </summary>
    private LabelNode ReadLabel(X.XElement n, out string i) {
        // The name is a decoded prefix plus the context's current Z() value as text: if Z()
        // returns 5, the prefix gets "5" appended.
        LabelNode result = new LabelNode(ResourceStringDecoder.GetString(508099356) + this.document.GetContext().Z().ToString());
        i = null;

        foreach (X.XElement e in n.Elements())
        {
            string s = e.Name.LocalName;
            if (s == ResourceStringDecoder.GetString(508172591))
                result.Z(XmlValueReader.t<string>(e, XmlNamespaces.eto));
            else if (s == ResourceStringDecoder.GetString(508099560))
                i = XmlValueReader.t<string>(e, XmlNamespaces.eto);
            else if (s == ResourceStringDecoder.GetString(508087021))
                this.ReadEntry(e, result.GetPayload());
        }

        // The label is registered only after all its children are read, so the context receives a
        // fully populated object.
        this.document.GetContext().Z((DocumentComponent)result, true);
        return result;
    }

    /// <summary>
    /// Reads the same name, id and entry children as ReadLabel. A body child is also read into
    /// ljv() through ReadBody.
    /// </summary>
    private DocumentPart ReadDocumentPart(X.XElement n, out string i) {
        DocumentPart result = new DocumentPart(ResourceStringDecoder.GetString(508099356) + this.document.GetContext().Z().ToString());
        i = null;

        foreach (X.XElement e in n.Elements())
        {
            string s = e.Name.LocalName;
            if (s == ResourceStringDecoder.GetString(508172591))
                result.Z(XmlValueReader.t<string>(e, XmlNamespaces.eto));
            else if (s == ResourceStringDecoder.GetString(508099560))
                i = XmlValueReader.t<string>(e, XmlNamespaces.eto);
            else if (s == ResourceStringDecoder.GetString(508087021))
                this.ReadEntry(e, result.lju());
            else if (s == ResourceStringDecoder.GetString(508087011))
            {
                // Of ReadBody's outputs only the link is used here. The two trailing arguments are
                // passed as null.
                BodyResult body; GroupLink link; FieldState2 state; ChildElement2 child;
                this.ReadBody(e, result.ljv(), out body, out link, out state, out child, null, null);
                // result.Z(link) runs once for each body child that yields a non-null link.
                if (link != null) result.Z(link);
            }
        }

        this.document.GetContext().Z((DocumentComponent)result, true);
        return result;
    }

    /// <summary>
    /// Follows the same steps as ReadDocumentPart and also produces a DocumentPart registered in
    /// the context.
    /// </summary>
    private DocumentPart ReadAlternatePart(X.XElement n, out string i) {
        DocumentPart result = new DocumentPart(ResourceStringDecoder.GetString(508099356) + this.document.GetContext().Z().ToString());
        i = null;

        foreach (X.XElement e in n.Elements())
        {
            string s = e.Name.LocalName;
            if (s == ResourceStringDecoder.GetString(508172591))
                result.Z(XmlValueReader.t<string>(e, XmlNamespaces.eto));
            else if (s == ResourceStringDecoder.GetString(508099560))
                i = XmlValueReader.t<string>(e, XmlNamespaces.eto);
            else if (s == ResourceStringDecoder.GetString(508087021))
                this.ReadEntry(e, result.lju());
            else if (s == ResourceStringDecoder.GetString(508087011))
            {
                BodyResult body; GroupLink link; FieldState2 state; ChildElement2 child;
                this.ReadBody(e, result.ljv(), out body, out link, out state, out child, null, null);
                if (link != null) result.Z(link);
            }
        }

        this.document.GetContext().Z((DocumentComponent)result, true);
        return result;
    }

    private ObjectReference ReadObjectReference(X.XElement n, out string i) {
        // The number is read once and used only to build the name.
        int index = this.document.GetContext().Z();
        ObjectReference result = new ObjectReference(ResourceStringDecoder.GetString(508099356) + index.ToString());
        i = null;

        foreach (X.XElement e in n.Elements())
        {
            string s = e.Name.LocalName;
            if (s == ResourceStringDecoder.GetString(508172591))
                result.Z(XmlValueReader.t<string>(e, XmlNamespaces.eto));
            else if (s == ResourceStringDecoder.GetString(508099560))
                i = XmlValueReader.t<string>(e, XmlNamespaces.eto);
            else if (s == ResourceStringDecoder.GetString(508087021))
                this.ReadEntry(e, result.ici());
            else if (s == ResourceStringDecoder.GetString(508087011))
                this.ReadCommon(e, result.icj());
            else if (s == ResourceStringDecoder.GetString(508086977))
                this.ReadFlags(e, result.icl());
            else if (s == ResourceStringDecoder.GetString(508086967))
                this.ReadElements(e, result.icm(), null);
            else if (s == ResourceStringDecoder.GetString(508086857))
            {
                // Fill properties are read into a fresh TextState, and only its Styles() result is
                // handed to the reference.
                TextState textState = new TextState();
                this.ReadFillProperties(e, textState);
                result.Z(textState.Styles());
            }
            else if (s == ResourceStringDecoder.GetString(508099574))
            {
                // The key comes from an attribute. A container is created only when icn().keu
                // reports the key as absent. For a duplicate key the first element wins, and later
                // elements with that key are skipped without being parsed.
                FieldName key = XmlValueReader.U<FieldName>(e, XmlNamespaces.eto, ResourceStringDecoder.GetString(508172695));
                if (!result.icn().keu(key))
                {
                    // The container is added to the collection before ParseContainer fills it.
                    ContainerShape container = new ContainerShape(key);
                    result.icn().Z(container);
                    this.ParseContainer(e, container);
                }
            }
        }

        this.document.GetContext().Z((DocumentComponent)result, true);
        return result;
    }

    /// <summary>
    /// The new section is appended to the body section list before the caller fills it, so it keeps
    /// its position even if filling stops early.
    /// </summary>
    private Section2 CreateSection() {
        Section2 result = new Section2(this.document);
        this.document.GetBodySection().Add(result);
        return result;
    }

    /// <summary>
    /// Resolves a relative URI against ContentPart.Uri. It checks PartExists first because
    /// Package.GetPart throws for a missing part; a missing part returns null instead.
    /// </summary>
    private PackagePart ResolvePart(Uri rPartUri) {
        Uri partUri = PackUriHelper.ResolvePartUri(ContentPart.Uri, rPartUri);
        if (!package.PartExists(partUri)) return null;
        return package.GetPart(partUri);
    }

    /// <summary>
    /// Later children overwrite earlier ones: a size child followed by a null child leaves the
    /// value null.
    /// </summary>
    private void ReadCheckBoxProperties(FieldBoolProperties checkBox, X.XElement n) {
        foreach (X.XElement e in n.Elements())
        {
            string s = e.Name.LocalName;
            // The integer is halved with 2.0, so odd values keep their fraction: 21 becomes 10.5
            // and 20 becomes 10.0.
            if (s == ResourceStringDecoder.GetString(508167185))
                checkBox.Z((double?)(XmlValueReader.t<int>(e, XmlNamespaces.eto) / 2.0));
            else if (s == ResourceStringDecoder.GetString(508099527))
                checkBox.Z((double?)null);
            else if (s == ResourceStringDecoder.GetString(508182784))
                checkBox.Z(XmlValueReader.t<bool>(e, XmlNamespaces.eto));
            else if (s == ResourceStringDecoder.GetString(508194745))
                checkBox.Z((bool?)XmlValueReader.t<bool>(e, XmlNamespaces.eto));
        }
    }

    /// <summary>
    /// The int? cast and the plain int choose different Z overloads, so the two children set
    /// different properties.
    /// </summary>
    private void ReadDropDownProperties(FieldIntProperties entry, X.XElement n) {
        foreach (X.XElement e in n.Elements())
        {
            string s = e.Name.LocalName;
            if (s == ResourceStringDecoder.GetString(508099542))
                entry.Z((int?)XmlValueReader.t<int>(e, XmlNamespaces.eto));
            else if (s == ResourceStringDecoder.GetString(508182784))
                entry.Z(XmlValueReader.t<int>(e, XmlNamespaces.eto));
            else if (s == ResourceStringDecoder.GetString(508099491))
            {
                string value = XmlValueReader.t<string>(e, XmlNamespaces.eto);
                // Null or empty list values are skipped, so the list can be shorter than the
                // number of list children.
                if (!string.IsNullOrEmpty(value))
                    entry.idz().Add(value);
            }
        }
    }

    /// <summary>
    /// When the reader yields null for the int? child, int.MaxValue is stored in its place.
    /// </summary>
    private void ReadTextInputProperties(FieldTextProperties item, X.XElement n) {
        foreach (X.XElement e in n.Elements())
        {
            string s = e.Name.LocalName;
            if (s == ResourceStringDecoder.GetString(508172695))
                item.Z(XmlValueReader.t<FieldColor>(e, XmlNamespaces.eto));
            else if (s == ResourceStringDecoder.GetString(508182784))
                item.Z(XmlValueReader.t<string>(e, XmlNamespaces.eto));
            else if (s == ResourceStringDecoder.GetString(508099507))
                item.Z(XmlValueReader.t<int?>(e, XmlNamespaces.eto) ?? int.MaxValue);
            else if (s == ResourceStringDecoder.GetString(508188746))
                item.u(XmlValueReader.t<string>(e, XmlNamespaces.eto));
        }
    }

    /// <summary>
    /// Shared settings are collected into locals while one of three child kinds creates the typed
    /// properties object. The settings are applied after the loop, so their order relative to the
    /// type child does not matter. If several type children appear, the last one replaces the
    /// earlier object. If none appears, null is returned and the collected settings are dropped.
    /// </summary>
    private FormField ReadFormField(FieldElement field, X.XElement n) {
        FormField result;
        string s;

        string name = null;
        bool enabled = false;
        bool calcOnExit = false;
        string entryMacro = null;
        string exitMacro = null;
        string helpText = null;
        bool helpTextIsLiteral = false;
        string statusText = null;
        bool statusTextIsLiteral = false;

        result = null;
        foreach (X.XElement e in n.Elements())
        {
            s = e.Name.LocalName;
            if (s == ResourceStringDecoder.GetString(508172591))
                name = XmlValueReader.t<string>(e, XmlNamespaces.eto);
            else if (s == ResourceStringDecoder.GetString(508186364))
                enabled = XmlValueReader.t<bool>(e, XmlNamespaces.eto);
            else if (s == ResourceStringDecoder.GetString(508099459))
                calcOnExit = XmlValueReader.t<bool>(e, XmlNamespaces.eto);
            else if (s == ResourceStringDecoder.GetString(508099476))
                entryMacro = XmlValueReader.t<string>(e, XmlNamespaces.eto);
            else if (s == ResourceStringDecoder.GetString(508099190))
                exitMacro = XmlValueReader.t<string>(e, XmlNamespaces.eto);
            else if (s == ResourceStringDecoder.GetString(508099158))
            {
                helpText = XmlValueReader.t<string>(e, XmlNamespaces.eto);
                // The literal flag is set only when the type attribute exactly equals the decoded
                // value. A missing or different value leaves the flag false.
                string type = XmlValueReader.U<string>(e, XmlNamespaces.eto, ResourceStringDecoder.GetString(508172695));
                if (!string.IsNullOrEmpty(type) && type == ResourceStringDecoder.GetString(508099073))
                    helpTextIsLiteral = true;
            }
            else if (s == ResourceStringDecoder.GetString(508099173))
            {
                statusText = XmlValueReader.t<string>(e, XmlNamespaces.eto);
                string type = XmlValueReader.U<string>(e, XmlNamespaces.eto, ResourceStringDecoder.GetString(508172695));
                if (!string.IsNullOrEmpty(type) && type == ResourceStringDecoder.GetString(508099073))
                    statusTextIsLiteral = true;
            }
            else if (s == ResourceStringDecoder.GetString(508099109))
            {
                result = new FieldBoolProperties(field);
                this.ReadCheckBoxProperties((FieldBoolProperties)result, e);
            }
            else if (s == ResourceStringDecoder.GetString(508099124))
            {
                result = new FieldIntProperties(field);
                this.ReadDropDownProperties((FieldIntProperties)result, e);
            }
            else if (s == ResourceStringDecoder.GetString(508099142))
            {
                result = new FieldTextProperties(field);
                this.ReadTextInputProperties((FieldTextProperties)result, e);
            }
        }

        // Applied only when a typed object was created, since FormField has no instance otherwise.
        if (result != null)
        {
            result.y(name);
            result.u(enabled);
            result.Z(calcOnExit);
            result.Z(entryMacro);
            result.u(exitMacro);
            result.C(helpText);
            result.C(helpTextIsLiteral);
            result.U(statusText);
            result.y(statusTextIsLiteral);
        }
        return result;
    }

    private DocumentModel LoadEmbeddedDocument(X.XElement element) {
        // Returns null straight away when the relationship id attribute is missing or empty.
        string rId = XmlValueReader.U<string>(element, XmlNamespaces.etq, ResourceStringDecoder.GetString(508172874));
        if (string.IsNullOrEmpty(rId)) return null;

        DocumentModel image = null;
        if (this.SourcePart != null && this.SourcePart.RelationshipExists(rId))
        {
            PackageRelationship rel = this.SourcePart.GetRelationship(rId);
            // Options are derived from the target URI string. When they are null nothing is
            // loaded, but the id may still be recorded below.
            IProcessingOptions options = IProcessingOptions.Z(rel.TargetUri.OriginalString, null);
            if (options != null)
            {
                switch (rel.TargetMode)
                {
                    // An internal target is read from the package part's stream, which the using
                    // block disposes after loading. A missing part or a failed load leaves image
                    // null.
                    case TargetMode.Internal:
                        PackagePart part = this.ResolvePart(rel.TargetUri);
                        if (part != null)
                        using (System.IO.Stream stream = part.GetStream())
                            try { image = DocumentModel.Load(stream, options); }
                            catch (Exception) { }
                        break;
                    case TargetMode.External:
                        // An external target is loaded only when it is an absolute file URI. Any
                        // exception leaves image null.
                        if (rel.TargetUri.IsAbsoluteUri && rel.TargetUri.IsFile)
                        {
                            try { image = DocumentModel.Load(rel.TargetUri.OriginalString, options); }
                            catch { }
                        }
                        break;
                }
            }
            // The id is recorded whenever the relationship exists and the option flag is set, even
            // if nothing was loaded.
            if (this.ImportOptions.u())
                this.ProcessedImageIds.Add(rId);
        }
        return image;
    }

    /// <summary>
    /// Spaces are trimmed only when the text differs from one decoded value and the attribute read
    /// from namespace A is missing or empty. Only ' ' is trimmed, so tabs survive: "  abc " becomes
    /// "abc".
    /// </summary>
    private TextElement2 CreateTextElement(X.XElement n) {
        string v = n.Value;
        string z = XmlValueReader.U<string>(n, XmlNamespaces.A, ResourceStringDecoder.GetString(508189577));
        if (v != ResourceStringDecoder.GetString(508186923) && string.IsNullOrEmpty(z))
            v = v.Trim(new char[] { ' ' });

        TextElement2 text = new TextElement2(this.document);
        text.Z(v.ToCharArray(), true, true);
        return text;
    }

    /// <summary>
    /// Only field type 0 with at least one child is processed. The first run of consecutive
    /// TextElement2 children is joined and removed, and the format of the last removed text is
    /// kept.
    /// </summary>
    private void NormalizeFieldCode(FieldElement c) {
        if (c.GetFieldType() != 0 || c.GetChildren().Count == 0) return;
        int index;
        BodyResult oldFormat = null;
        System.Text.StringBuilder fieldStr = new System.Text.StringBuilder();

        for (index = 0; index < c.GetChildren().Count; index++)
        {
            if (c.GetChildren()[index] is TextElement2)
            {
                while (true)
                {
                    TextElement2 text = (TextElement2)c.GetChildren()[index];
                    fieldStr.Append(text.iik().ToString());
                    oldFormat = text.iij();
                    c.GetChildren().RemoveAt(index);

                    // Stop at the end of the children or at the first child that is not text, so
                    // only one contiguous run is merged.
                    if (index >= c.GetChildren().Count) break;
                    if (!(c.GetChildren()[index] is TextElement2)) break;
                }
                // The outer loop ends here, so index still points where the removed run began and
                // the rewritten text goes back there.
                break;
            }
        }
        string str = fieldStr.ToString();

        try
        {
            // For the text "  abc def", trimming gives "abc def" and pos is 3. If "abc" parses as
            // a FieldType name, matched case-insensitively, the type is set and str becomes "
            // def". If parsing throws, str stays "abc def". An empty string makes Enum.Parse
            // throw, so the type is then unchanged.
            str = str.Trim(new char[] { ' ' });
            int pos = str.IndexOf(' ');
            if (pos == -1) pos = str.Length;
            string type = str.Substring(0, pos);
            c.SetFieldType((FieldType)Enum.Parse(typeof(FieldType), type, true));
            str = str.Remove(0, type.Length);
        }
        catch { }

        // With no text children str is empty and nothing is inserted. Otherwise the remainder,
        // with its leading space, is reinserted and given the last run's format when one was
        // found.
        if (str.Length > 0)
        {
            TextElement2 newContent = new TextElement2(this.document, str);
            if (oldFormat != null)
                newContent.Z(oldFormat.krp());

            c.GetChildren().Insert(index, newContent);
        }
    }

    /// <summary>
    /// Once the matching child is seen, a null read becomes false. With no matching child the value
    /// stays null and the default properties are left alone.
    /// </summary>
    private FieldElement ReadCheckBoxField(X.XElement n) {
        bool? value = null;

        foreach (X.XElement e in n.Elements())
        {
            if (e.Name.LocalName == ResourceStringDecoder.GetString(508194745))
            {
                value = XmlValueReader.t<bool?>(e, XmlNamespaces.x) ?? false;
            }
        }

        FieldElement result = new FieldElement(this.document, FieldType.FormCheckBox);
        if (value.HasValue)
            (result.GetBehavior() as FieldBoolProperties).Z((bool?)value.Value);

        return result;
    }

    /// <summary>
    /// The first attribute may be null and is stored as is. Each child passing the predicate adds
    /// exactly one list entry. The first attribute is used unless it is null or empty, then the
    /// second, then an empty string. Unlike ReadDropDownProperties, this keeps empty entries.
    /// </summary>
    private FieldElement ReadDropDownField(X.XElement n) {
        FieldElement result = new FieldElement(this.document, FieldType.FormDropDown);
        FieldIntProperties entry = (FieldIntProperties)result.GetBehavior();

        entry.Z(XmlValueReader.U<int?>(n, XmlNamespaces.eto, ResourceStringDecoder.GetString(508099088)));
        foreach (X.XElement e in n.Elements().Where(Predicates.Instance.IsHyperlinkElement))
        {
            string s = XmlValueReader.U<string>(e, XmlNamespaces.eto, ResourceStringDecoder.GetString(508099296));
            if (string.IsNullOrEmpty(s))
                s = XmlValueReader.U<string>(e, XmlNamespaces.eto, ResourceStringDecoder.GetString(508172735));
            entry.idz().Add((s == null) ? string.Empty : s);
        }
        return result;
    }

    /// <summary>
    /// The element is not read; a bare FormText field is returned.
    /// </summary>
    private FieldElement ReadTextField(X.XElement n) {
        return new FieldElement(this.document, FieldType.FormText);
    }

    /// <summary>
    /// Behaves like ReadTextField and returns a new FormText field without reading the element.
    /// </summary>
    private FieldElement ReadTextInputField(X.XElement n) {
        return new FieldElement(this.document, FieldType.FormText);
    }
}
