/*
 * Finds child elements by exact XName first and, only when that finds nothing, by local name
 * alone, so a namespace difference does not prevent a match. The private filter classes hold the
 * name used by the fallback predicate.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

internal static class XmlExtensions
{
    private sealed class ElementsFilter
    {
        public XName localName;

        internal bool MatchesLocalName(XElement element)
        {
            return element.Name.LocalName == this.localName.LocalName;
        }
    }

    private sealed class FirstElementFilter
    {
        public XName localName;

        internal bool MatchesLocalName(XElement element)
        {
            return element.Name.LocalName == this.localName.LocalName;
        }
    }

    internal static IEnumerable<XElement> ElementsByLocalName(this XContainer container, XName name)
    {
        ElementsFilter filter = new ElementsFilter();
        filter.localName = name;
        IEnumerable<XElement> enumerable = null;
        enumerable = container.Elements(filter.localName);
        // Any() runs the exact query once; the returned sequence stays deferred and is read when
        // enumerated, and exact and local-name matches are never mixed.
        if (!enumerable.Any())
        {
            enumerable = container.Elements().Where(filter.MatchesLocalName);
        }
        return enumerable;
    }

    internal static XElement FirstElementByLocalName(this XContainer container, XName name)
    {
        FirstElementFilter filter = new FirstElementFilter();
        filter.localName = name;
        XElement xElement = null;
        xElement = container.Elements(filter.localName).FirstOrDefault();
        if (xElement == null)
        {
            xElement = container.Elements().FirstOrDefault(filter.MatchesLocalName);
        }
        return xElement;
    }
}
