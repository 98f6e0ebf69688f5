/*
 * Exposes the element descendants returned by one query on a document as an indexable sequence
 * that can also be searched by id. The constructor stores that sequence once. Indexing, id lookup,
 * counting and enumeration all read from it.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
///		Represents a collection of element nodes.
/// </summary>
internal sealed class ChildCollection : DocumentElementNodes, IHtmlCollection<IElement>, IEnumerable<IElement>
{
    readonly
    IEnumerable<IElement> vElements;

    public ChildCollection(
        IHtmlDocument parent
        )
    {
        // The parent document is cast to Container, so a document that does not implement it fails
        // here.
        vElements = NodeQueries.GetDescendants<IElement>((Container)parent, true, null);
    }

    public IElement this [int index]
    {
        get
        {
            return CoreExtensions.ElementAtOrThrow(vElements, index);
        }
    }

    public IElement NamedItem(string id)
    {
        return NodeQueries.GetElementById(vElements, id);
    }

    public int GetCount()
    {
        return vElements.Count();
    }

    #region IEnumerable<IElement> Members

    public IEnumerator<IElement> GetEnumerator()
    {
        return vElements.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return vElements.GetEnumerator();
    }
    #endregion
}
