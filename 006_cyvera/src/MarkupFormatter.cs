/// <summary>
/// Builds markup text for elements, attributes, doctype declarations, processing instructions and
/// comments, with fixed delimiters fetched from ResourceStringDecoder. One shared Instance is
/// exposed. Element and attribute text is built in a builder from
/// StringBuilderHelper.AcquireBuilder and turned into the result by ReleaseBuilder. FormatElement
/// calls FormatAttribute once per attribute, while EscapeText and EscapeName serve character data.
/// </summary>
internal sealed class MarkupFormatter : IMarkupFormatter
{
    public MarkupFormatter() {}

    public static readonly IMarkupFormatter Instance = new MarkupFormatter();

    public string FormatOpenTag(IElement element, bool selfClosing)
    {
        string prefix = element.Prefix;
        string name = element.LocalName;

        // Prefix and local name are joined with the same decoded separator that NormalizeNamespace
        // and XmlAttribute.QualifiedName use.
        string fullName = !(string.IsNullOrEmpty(prefix))
                            ? string.Concat(prefix, ResourceStringDecoder.GetString(508184633), name)
                            : name;

        // Gives text only for an element with children that is not written self-closing; otherwise
        // it returns empty, the case in which FormatElement appends its own marker before '>'.
        if (!selfClosing && ((Container)element).HasChildNodes)
            return string.Concat(ResourceStringDecoder.GetString(508212616), fullName, ResourceStringDecoder.GetString(508186941));
        else
            return string.Empty;
    }

    public string FormatDeclaration(DocumentTypeNode node)
    {
        string publicId = node.PublicId;
        string systemId = node.SystemId;

        // There are three cases. When both ids are empty, nothing is added. When only the public
        // id is empty, the system-only form is used. When a public id is present, both ids are
        // written, even if the system id is empty.
        string externalId = string.IsNullOrEmpty(publicId) && string.IsNullOrEmpty(systemId)
            ? string.Empty
            : string.Concat(ResourceStringDecoder.GetString(508186923), string.IsNullOrEmpty(publicId)
                ? string.Concat(ResourceStringDecoder.GetString(508235810), systemId, ResourceStringDecoder.GetString(508212304))
                : string.Concat(new string[] { ResourceStringDecoder.GetString(508235859), publicId, ResourceStringDecoder.GetString(508212264), systemId, ResourceStringDecoder.GetString(508212304) }));

        return string.Concat(ResourceStringDecoder.GetString(508212654), node.Name, externalId, ResourceStringDecoder.GetString(508186941));
    }

    public string FormatElement(IElement element, bool selfClosing)
    {
        string prefix = element.Prefix;

        System.Text.StringBuilder content;
        content = StringBuilderHelper.AcquireBuilder();

        content.Append('<');
        if (!(string.IsNullOrEmpty(prefix)))
        {
            content.Append(prefix).Append(':');
        }
        content.Append(element.LocalName);

        // Each attribute is preceded by a single space, so an element with no attributes gets
        // none.
        foreach (ChildNode2 attribute in element.Attributes)
        {
            content.Append(' ').Append(FormatAttribute(attribute));
        }
        // The marker is added exactly when FormatOpenTag would return empty, so an element gets
        // either this marker or that text, never both.
        if (selfClosing || !((Container)element).HasChildNodes)
        {
            content.Append(ResourceStringDecoder.GetString(508235825));
        }

        content.Append('>');
        return StringBuilderHelper.ReleaseBuilder(content);
    }

    public string FormatProcessingInstruction(ProcessingInstructionNode instruction)
    {
        // Target and data are joined by the same decoded separator that precedes the external id
        // in a doctype.
        string content = string.Concat(instruction.Target, ResourceStringDecoder.GetString(508186923), ((ICharacterData)instruction).Data);
        return string.Concat(ResourceStringDecoder.GetString(508212671), content, ResourceStringDecoder.GetString(508166460));
    }

    public string FormatComment(CommentNode comment)
    {
        return string.Concat(ResourceStringDecoder.GetString(508195097), ((ICharacterData)comment).Data, ResourceStringDecoder.GetString(508195300));
    }

    public string GetName(ICharacterData node) => node.Data;

    /// <summary>
    /// Unlike GetName, which returns the raw data, this returns the data escaped by EscapeText.
    /// </summary>
    public string EscapeName(ICharacterData node) => EscapeText(node.Data);

    protected string FormatAttribute(ChildNode2 attribute)
    {
        System.Text.StringBuilder content;
        string namespaceURI = attribute.Namespace;
        string localName = attribute.LocalName;
        string attributeValue = attribute.Value;
        content = StringBuilderHelper.AcquireBuilder();
        // The name form depends on the namespace. With no namespace it is the local name alone.
        // The XML and XLink namespaces get their fixed prefixes. The xmlns namespace goes through
        // NormalizeNamespace, and any other namespace falls back to the attribute's qualified
        // name.
        if (string.IsNullOrEmpty(namespaceURI))
        {
            content.Append(localName);
        }
        else if (IntConverter.Is(namespaceURI, NamespaceNames.XmlUri))
        {
            content.Append(NamespaceNames.XmlPrefix).Append(':').Append(localName);
        }
        else if (IntConverter.Is(namespaceURI, NamespaceNames.XLinkUri))
        {
            content.Append(NamespaceNames.XLinkPrefix).Append(':').Append(localName);
        }
        else if (IntConverter.Is(namespaceURI, NamespaceNames.XmlNsUri))
        {
            content.Append(NormalizeNamespace(localName));
        }
        else
        {
            content.Append(attribute.QualifiedName);
        }
        content.Append('=').Append('"');
        // In values, &, no-break space, < and the double quote are replaced, while > is kept as
        // is, unlike in EscapeText.
        for (int i = 0; i < attributeValue.Length; i++)
        {
            switch (attributeValue[i])
            {
                case '&':
                    content.Append(ResourceStringDecoder.GetString(508212625)); break;
                case '\u00A0':
                    content.Append(ResourceStringDecoder.GetString(508235834)); break;
                case '<':
                    content.Append(ResourceStringDecoder.GetString(508212341)); break;
                case '"':
                    content.Append(ResourceStringDecoder.GetString(508212637)); break;
                default:
                    content.Append(attributeValue[i]); break;
            }
        }
        return StringBuilderHelper.ReleaseBuilder(content.Append('"'));
    }

    public static string EscapeText(string text)
    {
        System.Text.StringBuilder content;
        content = StringBuilderHelper.AcquireBuilder();
        // Replaces &, no-break space, > and <; quotes stay as they are, because this serves text,
        // not attribute values.
        for (int i = 0; i < text.Length; i++)
        {
            switch (text[i])
            {
                case '&': content.Append(ResourceStringDecoder.GetString(508212625)); break;
                case '\u00A0':
                    content.Append(ResourceStringDecoder.GetString(508235834)); break;
                case '>': content.Append(ResourceStringDecoder.GetString(508212330)); break;
                case '<': content.Append(ResourceStringDecoder.GetString(508212341)); break;
                default:
                    content.Append(text[i]); break;
            }
        }
        return StringBuilderHelper.ReleaseBuilder(content);
    }

    public static string NormalizeNamespace(string name)
    {
        // A name equal to XmlNsPrefix is returned unchanged. Any other name, such as "svg",
        // becomes XmlNsPrefix, then the separator, then "svg".
        if (name == NamespaceNames.XmlNsPrefix) return name;
        return NamespaceNames.XmlNsPrefix + ResourceStringDecoder.GetString(508184633) + name;
    }
}
