/*
 * Writes markup DOM nodes back out as text: start and end tags, attributes, text, comments and
 * declarations, with fixed delimiters fetched from ResourceStringDecoder. Element output is split
 * in two, so a caller writes Serialize(element), then the children, then SerializeEndTag with the
 * same selfClosing flag. Builders come from StringBuilderHelper.Obtain and every path passes each
 * one to ToPool once, which also produces the returned string. No per-call state is kept in
 * fields.
 */
using System.Text;

internal class MarkupSerializer : ElementFormat2
{
    public MarkupSerializer()
    {
    }

    /// <summary>
    /// Shared instance typed as ElementFormat2. Sharing it is possible because every method obtains
    /// its own builder and the class stores nothing between calls.
    /// </summary>
    public static readonly ElementFormat2 Instance = new MarkupSerializer();

    public virtual string Serialize(TextNode3 text)
    {
        // Data is placed between two decoded delimiters with no escaping, unlike SerializeName,
        // which runs EscapeText.
        return string.Concat(ResourceStringDecoder.GetString(508195097), ((ICharacterData)text).Data, ResourceStringDecoder.GetString(508195300));
    }

    public virtual string Serialize(DeclarationNode declaration)
    {
        // Empty or null public and system ids add nothing, so only the name sits between the
        // decoded delimiters.
        string ids = MarkupSerializer.QualifyName(declaration.PublicId, declaration.SystemId);
        return string.Concat(ResourceStringDecoder.GetString(508212654), declaration.Name, ids, ResourceStringDecoder.GetString(508186941));
    }

    public virtual string Serialize(CommentNode comment)
    {
        // The comment's Name comes first, then a decoded separator, then its Data. All of it is
        // wrapped in decoded delimiters without escaping.
        string content = string.Concat(comment.Name, ResourceStringDecoder.GetString(508186923), ((ICharacterData)comment).Data);
        return string.Concat(ResourceStringDecoder.GetString(508212671), content, ResourceStringDecoder.GetString(508186941));
    }

    public virtual string GetName(ICharacterData node)
    {
        // Returns the raw data. Use SerializeName when the text must have its markup characters
        // escaped.
        return node.Data;
    }

    public virtual string SerializeName(ICharacterData node)
    {
        return MarkupSerializer.EscapeText(node.Data);
    }

    /// <summary>
    /// selfClosing is not read here and the tag always ends with '&gt;'; only SerializeEndTag acts
    /// on the flag. Example: prefix svg, local name rect and attribute width with value 5 give
    /// &lt;svg:rect width="5"&gt;.
    /// </summary>
    public virtual string Serialize(IElement element, bool selfClosing)
    {
        StringBuilder builder = StringBuilderHelper.Obtain();
        builder.Append('<');
        if (!string.IsNullOrEmpty(element.Prefix))
        {
            // The prefix and ':' are written only when the prefix is non-empty, so unprefixed
            // elements use the bare local name.
            builder.Append(element.Prefix).Append(':');
        }

        builder.Append(element.LocalName);
        foreach (ChildNode2 attribute in element.Attributes)
        {
            builder.Append(' ').Append(SerializeAttribute(attribute));
        }

        builder.Append('>');
        return StringBuilderHelper.ToPool(builder);
    }

    public virtual string SerializeEndTag(IElement element, bool selfClosing)
    {
        string prefix = element.Prefix;
        string localName = element.LocalName;
        string name = !string.IsNullOrEmpty(prefix) ? string.Concat(prefix, ResourceStringDecoder.GetString(508184633), localName) : localName;
        // With selfClosing set, no end tag is written and an empty string comes back. Otherwise
        // the prefixed name goes between decoded delimiters.
        if (!selfClosing)
        {
            return string.Concat(ResourceStringDecoder.GetString(508212616), name, ResourceStringDecoder.GetString(508186941));
        }

        return string.Empty;
    }

    protected virtual string SerializeAttribute(ChildNode2 attribute)
    {
        StringBuilder builder = StringBuilderHelper.Obtain();
        MarkupSerializer.AppendAttributeName(attribute, builder);
        // An attribute with a null Value is written as a bare name with no '=' or quotes. An empty
        // string still produces name="".
        if (attribute.Value != null)
        {
            builder.Append('=').Append('"');
            AppendAttributeValue(attribute, builder);
            return StringBuilderHelper.ToPool(builder.Append('"'));
        }

        return StringBuilderHelper.ToPool(builder);
    }

    internal static void AppendAttributeName(ChildNode2 attribute, StringBuilder builder)
    {
        // Checked in order: no namespace writes the local name alone. The XML and XLink namespaces
        // get their fixed prefixes. The xmlns namespace goes through QualifyDefault. Any other
        // namespace falls back to the attribute's stored Name.
        string namespaceUri = attribute.NamespaceUri;
        string localName = attribute.LocalName;
        if (string.IsNullOrEmpty(namespaceUri))
        {
            builder.Append(localName);
            return;
        }

        if (IntConverter.Is(namespaceUri, NameOptions.XmlUri))
        {
            builder.Append(NameOptions.XmlPrefix).Append(':').Append(localName);
            return;
        }

        if (IntConverter.Is(namespaceUri, NameOptions.XLinkUri))
        {
            builder.Append(NameOptions.XLinkPrefix).Append(':').Append(localName);
            return;
        }

        if (IntConverter.Is(namespaceUri, NameOptions.XmlNsUri))
        {
            builder.Append(MarkupSerializer.QualifyDefault(localName));
            return;
        }

        builder.Append(attribute.Name);
    }

    internal static void AppendAttributeValue(ChildNode2 attribute, StringBuilder builder)
    {
        // A null value is treated as empty. Only '&', no-break space and '"' are replaced; '<' and
        // '>' are copied as they are. Each continue skips the plain append below.
        string value = attribute.Value ?? string.Empty;
        for (int i = 0; i < value.Length; i++)
        {
            switch (value[i])
            {
                case '&':
                    builder.Append(ResourceStringDecoder.GetString(508212625));
                    continue;
                case '\u00A0':
                    builder.Append(ResourceStringDecoder.GetString(508228043));
                    continue;
                case '"':
                    builder.Append(ResourceStringDecoder.GetString(508212637));
                    continue;
            }

            builder.Append(value[i]);
        }
    }

    /// <summary>
    /// Escapes '&amp;', no-break space, '&gt;' and '&lt;', but leaves quotes as they are, because
    /// text content is not enclosed in quotes. text must not be null, since its Length is read
    /// directly.
    /// </summary>
    public static string EscapeText(string text)
    {
        StringBuilder builder = StringBuilderHelper.Obtain();
        for (int i = 0; i < text.Length; i++)
        {
            switch (text[i])
            {
                case '&':
                    builder.Append(ResourceStringDecoder.GetString(508212625));
                    continue;
                case '\u00A0':
                    builder.Append(ResourceStringDecoder.GetString(508228043));
                    continue;
                case '>':
                    builder.Append(ResourceStringDecoder.GetString(508212330));
                    continue;
                case '<':
                    builder.Append(ResourceStringDecoder.GetString(508212341));
                    continue;
            }

            builder.Append(text[i]);
        }

        return StringBuilderHelper.ToPool(builder);
    }

    /// <summary>
    /// Four cases: both ids empty gives an empty string; only a public id or only a system id uses
    /// its own decoded opener and closer; both ids are joined with a decoded separator between
    /// them.
    /// </summary>
    public static string QualifyName(string publicId, string systemId)
    {
        if (string.IsNullOrEmpty(publicId) && string.IsNullOrEmpty(systemId))
        {
            return string.Empty;
        }

        if (string.IsNullOrEmpty(systemId))
        {
            return ResourceStringDecoder.GetString(508212288) + publicId + ResourceStringDecoder.GetString(508212304);
        }

        if (string.IsNullOrEmpty(publicId))
        {
            return ResourceStringDecoder.GetString(508212312) + systemId + ResourceStringDecoder.GetString(508212304);
        }

        return ResourceStringDecoder.GetString(508212288) + publicId + ResourceStringDecoder.GetString(508212264) + systemId + ResourceStringDecoder.GetString(508212304);
    }

    public static string QualifyDefault(string name)
    {
        // When the local name equals XmlNsPrefix it is returned alone; otherwise it is prefixed
        // with XmlNsPrefix and a decoded separator.
        if (name == NameOptions.XmlNsPrefix)
        {
            return name;
        }

        return NameOptions.XmlNsPrefix + ResourceStringDecoder.GetString(508184633) + name;
    }
}
