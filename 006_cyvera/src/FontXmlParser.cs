/*
 * Turns an XML string into a FontInfo, or null when it cannot. TryParse normalises the code and
 * type arguments and loads the XML. When an argument is unknown, it takes the kind from the root
 * element name, the code from the document, and, for secondary kind, the type from the document.
 * ReadRecord then pulls five values through XPath, and CreateInfo formats them into name, key,
 * title and description using the prefix and date tables. The static tables are filled once in the
 * static constructor and only read afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

internal static partial class FontXmlParser
{
    /// <summary>
    /// Its keys are the codes accepted for FontKind.Primary; FindCode also tests text segments
    /// against them.
    /// </summary>
    private static Dictionary<string, string> primaryCodes;

    /// <summary>
    /// Codes accepted for FontKind.Secondary; two of its keys also appear in primaryCodes.
    /// </summary>
    private static Dictionary<string, string> secondaryCodes;

    /// <summary>
    /// Maps the text of FindType's node to one of the three knownTypes strings.
    /// </summary>
    private static Dictionary<string, string> typeNames;

    /// <summary>
    /// Keyed by the first attribute value of the date node; the value is the exact pattern
    /// DateTime.ParseExact must match.
    /// </summary>
    private static Dictionary<string, string> dateFormats;

    /// <summary>
    /// Keyed by the record type read from the document; an unlisted type makes CreateInfo throw,
    /// and TryParse turns that into null.
    /// </summary>
    private static Dictionary<string, string> prefixes;

    /// <summary>
    /// Type arguments accepted unchanged for secondary kind; these are the same strings as the
    /// values in typeNames.
    /// </summary>
    private static readonly string[] knownTypes;

    /// <summary>
    /// Runs once before first use; Dictionary.Add throws on a duplicate key, so the keys within
    /// each table must stay distinct.
    /// </summary>
    static FontXmlParser()
    {
        primaryCodes = new Dictionary<string, string>();
        secondaryCodes = new Dictionary<string, string>();
        typeNames = new Dictionary<string, string>();
        dateFormats = new Dictionary<string, string>();
        prefixes = new Dictionary<string, string>();
        knownTypes = new string[] { ResourceStringDecoder.GetString(508197983), ResourceStringDecoder.GetString(508460613), ResourceStringDecoder.GetString(508460632) };
        primaryCodes.Add(ResourceStringDecoder.GetString(508460589), ResourceStringDecoder.GetString(508460603));
        primaryCodes.Add(ResourceStringDecoder.GetString(508460778), ResourceStringDecoder.GetString(508460792));
        primaryCodes.Add(ResourceStringDecoder.GetString(508460712), ResourceStringDecoder.GetString(508460724));
        primaryCodes.Add(ResourceStringDecoder.GetString(508460703), ResourceStringDecoder.GetString(508459373));
        primaryCodes.Add(ResourceStringDecoder.GetString(508459356), ResourceStringDecoder.GetString(508459307));
        secondaryCodes.Add(ResourceStringDecoder.GetString(508460712), ResourceStringDecoder.GetString(508459292));
        secondaryCodes.Add(ResourceStringDecoder.GetString(508459486), ResourceStringDecoder.GetString(508459436));
        secondaryCodes.Add(ResourceStringDecoder.GetString(508459356), ResourceStringDecoder.GetString(508459120));
        typeNames.Add(ResourceStringDecoder.GetString(508459061), ResourceStringDecoder.GetString(508197983));
        typeNames.Add(ResourceStringDecoder.GetString(508459071), ResourceStringDecoder.GetString(508460613));
        typeNames.Add(ResourceStringDecoder.GetString(508459017), ResourceStringDecoder.GetString(508460632));
        dateFormats.Add(ResourceStringDecoder.GetString(508459027), ResourceStringDecoder.GetString(508459037));
        dateFormats.Add(ResourceStringDecoder.GetString(508459244), ResourceStringDecoder.GetString(508459254));
        prefixes.Add(ResourceStringDecoder.GetString(508459061), ResourceStringDecoder.GetString(508149518));
        prefixes.Add(ResourceStringDecoder.GetString(508459071), ResourceStringDecoder.GetString(508459209));
        prefixes.Add(ResourceStringDecoder.GetString(508459017), ResourceStringDecoder.GetString(508459228));
        prefixes.Add(ResourceStringDecoder.GetString(508459185), ResourceStringDecoder.GetString(508459195));
        prefixes.Add(ResourceStringDecoder.GetString(508459156), ResourceStringDecoder.GetString(508459166));
        prefixes.Add(ResourceStringDecoder.GetString(508459898), ResourceStringDecoder.GetString(508459844));
        prefixes.Add(ResourceStringDecoder.GetString(508459814), ResourceStringDecoder.GetString(508459824));
        prefixes.Add(ResourceStringDecoder.GetString(508459838), ResourceStringDecoder.GetString(508459784));
        prefixes.Add(ResourceStringDecoder.GetString(508459797), ResourceStringDecoder.GetString(508459824));
        prefixes.Add(ResourceStringDecoder.GetString(508459807), ResourceStringDecoder.GetString(508460009));
        prefixes.Add(ResourceStringDecoder.GetString(508460027), ResourceStringDecoder.GetString(508459973));
    }

    public static FontInfo? TryParse(string xml, FontKind kind, string code, string type, FontWeightKind weight)
    {
        // Null or empty XML gives null before any parsing.
        if (string.IsNullOrEmpty(xml))
        {
            return null;
        }

        // This runs outside the try, so a null code throws instead of giving null. Argument codes
        // are compared lowercased, while codes found by FindCode are used exactly as written.
        code = code.ToLower().Replace(ResourceStringDecoder.GetString(508186923), string.Empty);
        // The sentinel string that FindCode and FindType return on failure is left as is; any
        // other type is lowercased and hyphens and spaces become underscores, so "Foo Bar-x"
        // becomes "foo_bar_x".
        if (type != ResourceStringDecoder.GetString(508189138))
        {
            type = type.ToLower().Replace('-', '_').Replace(' ', '_');
        }

        try
        {
            XmlDocument document = new XmlDocument();
            // With no resolver, external resources referenced by the XML are not loaded.
            document.XmlResolver = null;
            document.LoadXml(xml);
            // Only an Unknown kind argument is replaced by the root-name check; if that also gives
            // Unknown, the parse ends.
            if (kind == FontKind.Unknown)
            {
                kind = DetectKind(document);
            }
            if (kind == FontKind.Unknown)
            {
                return null;
            }

            // A sentinel code, or one not listed for the resolved kind, is looked up in the
            // document instead; Extended kind keeps any code argument unchanged.
            if (code == ResourceStringDecoder.GetString(508189138))
            {
                code = FindCode(document);
                if (code == ResourceStringDecoder.GetString(508189138))
                {
                    return null;
                }
            }
            else if ((kind == FontKind.Primary && !primaryCodes.ContainsKey(code)) || (kind == FontKind.Secondary && !secondaryCodes.ContainsKey(code)))
            {
                code = FindCode(document);
                if (code == ResourceStringDecoder.GetString(508189138))
                {
                    return null;
                }
            }

            // For the first two primary codes, the weight argument is dropped and the default is
            // used.
            if (kind == FontKind.Primary)
            {
                if (code == ResourceStringDecoder.GetString(508460589) || code == ResourceStringDecoder.GetString(508460778))
                {
                    weight = default(FontWeightKind);
                }
            }

            // Only secondary kind checks the type; a type the document cannot map to a known one
            // also gives null.
            if (kind == FontKind.Secondary && !knownTypes.Contains(type))
            {
                type = FindType(document);
                if (type == ResourceStringDecoder.GetString(508189138))
                {
                    return null;
                }
            }

            // Missing nodes, an unknown date format key, an unparsable date or a type absent from
            // prefixes all throw inside ReadRecord or CreateInfo and end in the catch below.
            FontInfo info = CreateInfo(ReadRecord(document));
            info.Kind = kind;
            info.Weight = weight;
            info.Code = code;
            return info;
        }
        catch
        {
            // Every exception from loading through formatting becomes a null result.
            return null;
        }
    }

    /// <summary>
    /// Builds the display strings from one record. The prefix is looked up by record type, and the
    /// date is always printed with one fixed pattern, whatever format it was parsed from.
    /// </summary>
    private static FontInfo CreateInfo(FontRecord record)
    {
        string prefix = prefixes[record.Type];
        string date = record.Date.ToString(ResourceStringDecoder.GetString(508119607));
        string title, description, category, name;
        // There are three layouts. One type puts name, label and number in the title. Two types
        // lead with the number and use it as Name. Every other type leads with the name. The first
        // two branches share a category string and the third uses another.
        if (record.Type == ResourceStringDecoder.GetString(508459017))
        {
            title = record.Name + ResourceStringDecoder.GetString(508459990) + record.Label + ResourceStringDecoder.GetString(508459959) + record.Number;
            description = ResourceStringDecoder.GetString(508459908) + record.Name + ResourceStringDecoder.GetString(508459927) + date + ResourceStringDecoder.GetString(508459618) + record.Label + ResourceStringDecoder.GetString(508459959) + record.Number;
            category = ResourceStringDecoder.GetString(508459635);
            name = record.Name;
        }
        else if (record.Type == ResourceStringDecoder.GetString(508459061) || record.Type == ResourceStringDecoder.GetString(508459071))
        {
            title = record.Number + ResourceStringDecoder.GetString(508184973) + prefix + ResourceStringDecoder.GetString(508186923) + record.Label;
            description = prefix + ResourceStringDecoder.GetString(508186923) + record.Label + ResourceStringDecoder.GetString(508459585) + record.Number + ResourceStringDecoder.GetString(508459927) + date;
            category = ResourceStringDecoder.GetString(508459635);
            name = record.Number;
        }
        else
        {
            title = record.Name + ResourceStringDecoder.GetString(508184973) + prefix + ResourceStringDecoder.GetString(508186923) + record.Label;
            description = prefix + ResourceStringDecoder.GetString(508186923) + record.Label + ResourceStringDecoder.GetString(508459603) + date + ResourceStringDecoder.GetString(508459585) + record.Name;
            category = ResourceStringDecoder.GetString(508459553);
            name = record.Name;
        }
        // Key joins the prefix and the category with a fixed separator, so records of the same
        // type always share a Key.
        return new FontInfo { Name = name, Key = prefix + ResourceStringDecoder.GetString(508184828) + category, Title = title, Description = description };
    }

    /// <summary>
    /// Reads five values with fixed XPath queries. A query that finds nothing leaves node null, and
    /// the InnerText access throws. The number is the exception, because it has a second query to
    /// fall back on.
    /// </summary>
    private static FontRecord ReadRecord(XmlDocument document)
    {
        // Every root attribute is registered as a prefix under its local name, so the fixed XPath
        // queries can use the document's own prefixes. A default namespace declaration is skipped.
        XmlNamespaceManager namespaces = new XmlNamespaceManager(document.NameTable);
        foreach (XmlAttribute attribute in document.DocumentElement.Attributes)
        {
            if (attribute.LocalName != "xmlns")
            {
                namespaces.AddNamespace(attribute.LocalName, attribute.Value);
            }
        }

        XmlNode node = document.SelectSingleNode(ResourceStringDecoder.GetString(508459568), namespaces);
        string dateText = node.InnerText;
        // The date node's first attribute, by position, chooses the parse pattern; a date node
        // with no attributes throws here.
        string formatKey = node.Attributes[0].Value;
        DateTime date = DateTime.ParseExact(dateText, dateFormats[formatKey], CultureInfo.InvariantCulture);

        node = document.SelectSingleNode(ResourceStringDecoder.GetString(508459763), namespaces);
        string label = node.InnerText;

        node = document.SelectSingleNode(ResourceStringDecoder.GetString(508459736), namespaces);
        string name = node.InnerText;

        // The second query is tried only when the first finds no number node.
        node = document.SelectSingleNode(ResourceStringDecoder.GetString(508454241), namespaces);
        if (node == null)
        {
            node = document.SelectSingleNode(ResourceStringDecoder.GetString(508454185), namespaces);
        }
        string number = node.InnerText;

        node = document.SelectSingleNode(ResourceStringDecoder.GetString(508454383), namespaces);
        string type = node.InnerText;

        return new FontRecord { Name = name, Number = number, Type = type, Date = date, Label = label };
    }

    /// <summary>
    /// Uses the same namespace setup as ReadRecord, then maps the node text through typeNames.
    /// Unknown text gives the sentinel string, and a missing node throws into TryParse's catch.
    /// </summary>
    private static string FindType(XmlDocument document)
    {
        XmlNamespaceManager namespaces = new XmlNamespaceManager(document.NameTable);
        foreach (XmlAttribute attribute in document.DocumentElement.Attributes)
        {
            if (attribute.LocalName != "xmlns")
            {
                namespaces.AddNamespace(attribute.LocalName, attribute.Value);
            }
        }

        XmlNode node = document.SelectSingleNode(ResourceStringDecoder.GetString(508454362), namespaces);
        if (typeNames.ContainsKey(node.InnerText))
        {
            return typeNames[node.InnerText];
        }
        return ResourceStringDecoder.GetString(508189138);
    }

    /// <summary>
    /// Looks for the code in one of two nodes, then tests colon-separated segments of its text from
    /// the end.
    /// </summary>
    private static string FindCode(XmlDocument document)
    {
        XmlNamespaceManager namespaces = new XmlNamespaceManager(document.NameTable);
        foreach (XmlAttribute attribute in document.DocumentElement.Attributes)
        {
            if (attribute.LocalName != "xmlns")
            {
                namespaces.AddNamespace(attribute.LocalName, attribute.Value);
            }
        }

        XmlNode node = document.SelectSingleNode(ResourceStringDecoder.GetString(508453990), namespaces);
        if (node == null)
        {
            node = document.SelectSingleNode(ResourceStringDecoder.GetString(508453889), namespaces);
            if (node == null)
            {
                return ResourceStringDecoder.GetString(508189138);
            }
        }

        // For text "a:b:c", "c" is tried first and then "b"; "a" is never tried. Text with no
        // colon gives one segment, so only the first test runs.
        string[] parts = node.InnerText.Split(new char[] { ':' });
        if (primaryCodes.ContainsKey(parts[parts.Length - 1]) || secondaryCodes.ContainsKey(parts[parts.Length - 1]))
        {
            return parts[parts.Length - 1];
        }
        if (parts.Length > 1 && (primaryCodes.ContainsKey(parts[parts.Length - 2]) || secondaryCodes.ContainsKey(parts[parts.Length - 2])))
        {
            return parts[parts.Length - 2];
        }
        return ResourceStringDecoder.GetString(508189138);
    }

    /// <summary>
    /// Substring tests on the root's qualified name run in a fixed order, so a name matching both
    /// the first string and a later one counts as Primary.
    /// </summary>
    private static FontKind DetectKind(XmlDocument document)
    {
        string rootName = document.DocumentElement.Name;
        if (rootName.Contains(ResourceStringDecoder.GetString(508454053)))
        {
            return FontKind.Primary;
        }
        if (rootName.Contains(ResourceStringDecoder.GetString(508454016)))
        {
            return FontKind.Extended;
        }
        if (rootName.Contains(ResourceStringDecoder.GetString(508454044)))
        {
            return FontKind.Secondary;
        }
        return FontKind.Unknown;
    }

    /// <summary>
    /// Raw values collected by ReadRecord; Date is already parsed.
    /// </summary>
    private struct FontRecord
    {
        public string Name;

        public string Number;

        public string Label;

        public DateTime Date;

        public string Type;
    }

    /// <summary>
    /// Name, Key, Title and Description come from CreateInfo; TryParse sets Weight, Kind and Code
    /// afterwards.
    /// </summary>
    public struct FontInfo
    {
        public string Name;

        public string Key;

        public string Title;

        public string Description;

        public FontWeightKind Weight;

        public FontKind Kind;

        public string Code;
    }
}
