/*
 * Keeps an element's attributes in insertion order and reports additions, replacements and
 * removals through the owner's FireEvent. Attributes are found either by qualified name or by
 * local name plus namespace, and only the first match is used. New attributes go through Adopt,
 * which claims them for this collection and refuses attributes held elsewhere.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

internal sealed class LinkedItemCollection : yC, IEnumerable<ChildNode2>, IEnumerable
{
    private readonly List<XmlAttribute> attributes;

    /// <summary>
    /// The owner is held weakly, so once it is collected, changes still apply but no events are
    /// raised.
    /// </summary>
    private readonly WeakReference<ElementBase2> owner;

    public LinkedItemCollection(ElementBase2 owner)
    {
        attributes = new List<XmlAttribute>();
        this.owner = new WeakReference<ElementBase2>(owner);
    }

    public ChildNode2 this[string name]
    {
        get
        {
            return FindByName(name);
        }
    }

    /// <summary>
    /// An out-of-range index returns null rather than throwing.
    /// </summary>
    public ChildNode2 ItemAt(int index)
    {
        if (index < 0 || index >= attributes.Count)
        {
            return null;
        }

        return attributes[index];
    }

    public int Count()
    {
        return attributes.Count;
    }

    /// <summary>
    /// Appends directly, without Adopt and without an event, so the attribute's parent is not set
    /// here.
    /// </summary>
    internal void Add(XmlAttribute attribute)
    {
        attributes.Add(attribute);
    }

    /// <summary>
    /// FireEvent receives the old value before the new one; removals pass null as the new value.
    /// </summary>
    internal void NotifyChanged(XmlAttribute attribute, string value, string oldValue)
    {
        ElementBase2 target;
        if (owner.TryGetTarget(out target))
        {
            target.FireEvent(attribute.LocalName(), attribute.Namespace(), oldValue, value);
        }
    }

    /// <summary>
    /// The parent is cleared before the event fires. With suppressEvent false the event reports the
    /// removed value as old and null as new.
    /// </summary>
    internal ChildNode2 RemoveByName(string name, bool suppressEvent)
    {
        for (int i = 0; i < attributes.Count; i++)
        {
            if (IntConverter.Z(name, attributes[i].QualifiedName()))
            {
                XmlAttribute attribute = attributes[i];
                attributes.RemoveAt(i);
                attribute.Parent(null);
                if (!suppressEvent)
                {
                    NotifyChanged(attribute, null, attribute.Value());
                }

                return attribute;
            }
        }

        return null;
    }

    internal ChildNode2 RemoveNamed(string name)
    {
        return RemoveByName(name, false);
    }

    internal ChildNode2 RemoveByKeys(string namespaceUri, string localName, bool suppressEvent)
    {
        for (int i = 0; i < attributes.Count; i++)
        {
            if (IntConverter.Z(localName, attributes[i].LocalName()) && IntConverter.Z(namespaceUri, attributes[i].Namespace()))
            {
                XmlAttribute attribute = attributes[i];
                attributes.RemoveAt(i);
                attribute.Parent(null);
                if (!suppressEvent)
                {
                    NotifyChanged(attribute, null, attribute.Value());
                }

                return attribute;
            }
        }

        return null;
    }

    /// <summary>
    /// Passes false, so this removal does raise the change event.
    /// </summary>
    internal ChildNode2 RemoveByKeysQuiet(string namespaceUri, string localName)
    {
        return RemoveByKeys(namespaceUri, localName, false);
    }

    public ChildNode2 FindByName(string name)
    {
        for (int i = 0; i < attributes.Count; i++)
        {
            if (IntConverter.Z(name, attributes[i].QualifiedName()))
            {
                return attributes[i];
            }
        }

        return null;
    }

    public ChildNode2 FindByKeys(string namespaceUri, string localName)
    {
        for (int i = 0; i < attributes.Count; i++)
        {
            if (IntConverter.Z(localName, attributes[i].LocalName()) && IntConverter.Z(namespaceUri, attributes[i].Namespace()))
            {
                return attributes[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Matches node.u against each QualifiedName(). A match is replaced in place and returned. With
    /// no match the attribute is appended and null is returned. When Adopt returns null, nothing
    /// changes and null is returned.
    /// </summary>
    public ChildNode2 Replace(ChildNode2 node)
    {
        XmlAttribute attribute = Adopt(node);
        if (attribute != null)
        {
            string name = node.u;
            for (int i = 0; i < attributes.Count; i++)
            {
                if (IntConverter.Z(name, attributes[i].QualifiedName()))
                {
                    XmlAttribute previous = attributes[i];
                    attributes[i] = attribute;
                    previous.Parent(null);
                    NotifyChanged(attribute, attribute.Value(), previous.Value());
                    return previous;
                }
            }

            attributes.Add(attribute);
            NotifyChanged(attribute, attribute.Value(), null);
        }

        return null;
    }

    /// <summary>
    /// Like Replace, but matches node.Z and node.y against LocalName() and Namespace(), and can
    /// suppress the event.
    /// </summary>
    public ChildNode2 Upsert(ChildNode2 node, bool suppressEvent)
    {
        XmlAttribute attribute = Adopt(node);
        if (attribute != null)
        {
            string localName = node.Z;
            string namespaceUri = node.y;
            for (int i = 0; i < attributes.Count; i++)
            {
                if (IntConverter.Z(localName, attributes[i].LocalName()) && IntConverter.Z(namespaceUri, attributes[i].Namespace()))
                {
                    XmlAttribute previous = attributes[i];
                    attributes[i] = attribute;
                    previous.Parent(null);
                    if (!suppressEvent)
                    {
                        NotifyChanged(attribute, attribute.Value(), previous.Value());
                    }

                    return previous;
                }
            }

            attributes.Add(attribute);
            if (!suppressEvent)
            {
                NotifyChanged(attribute, attribute.Value(), null);
            }
        }

        return null;
    }

    public ChildNode2 Lookup(ChildNode2 node)
    {
        return Upsert(node, false);
    }

    /// <summary>
    /// Removes the named attribute and returns it, raising the change event; a missing name throws
    /// NotFound.
    /// </summary>
    public ChildNode2 GetByName(string name)
    {
        ChildNode2 node = RemoveNamed(name);
        if (node == null)
        {
            throw new DomException(ExceptionCode.NotFound);
        }

        return node;
    }

    /// <summary>
    /// Removes by namespace and local name, with the event, and throws NotFound when nothing
    /// matches.
    /// </summary>
    public ChildNode2 GetByKeys(string namespaceUri, string localName)
    {
        ChildNode2 node = RemoveByKeysQuiet(namespaceUri, localName);
        if (node == null)
        {
            throw new DomException(ExceptionCode.NotFound);
        }

        return node;
    }

    /// <summary>
    /// Enumerates the live list, so adding or removing attributes during enumeration makes
    /// List&lt;T&gt; throw InvalidOperationException.
    /// </summary>
    public IEnumerator<ChildNode2> GetEnumerator()
    {
        return attributes.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return attributes.GetEnumerator();
    }

    /// <summary>
    /// A node that is not an XmlAttribute returns null. So does an attribute this collection
    /// already owns, which makes re-adding it a no-op. An attribute with another parent throws
    /// InUseAttribute. Otherwise the attribute is claimed before the caller searches, so it stays
    /// claimed whether it replaces an entry or is appended.
    /// </summary>
    private XmlAttribute Adopt(ChildNode2 node)
    {
        XmlAttribute attribute = node as XmlAttribute;
        if (attribute != null)
        {
            if (ReferenceEquals(attribute.Parent(), this))
            {
                return null;
            }

            if (attribute.Parent() != null)
            {
                throw new DomException(ExceptionCode.InUseAttribute);
            }

            attribute.Parent(this);
        }

        return attribute;
    }
}
