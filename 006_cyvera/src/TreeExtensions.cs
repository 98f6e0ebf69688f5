/*
 * Element search helpers over a node list and its subtrees. Queries given a selector string parse
 * it with the parser service of the first node's owner, or of the scope when the list is empty.
 * SelectorEngine then matches it against the list's elements, with the scope reduced to an
 * element. The other queries walk the tree themselves, testing each element before its children.
 * They collect elements by class tokens, local name, namespace and tag, or a prebuilt filter.
 * Results are wrapped in an HtmlCollection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal static class TreeExtensions
{
    public static IElement FindItem(this INodeList nodes, string selector, Container scope)
    {
        // The scope becomes an element, the document element or a host's host element, or null. If
        // the list is empty and that is null, no filter is built and null is returned. A selector
        // that fails to parse throws.
        IElement element = GetElement(scope);
        IFilter filter = CreateFilter(nodes, element, selector);
        if (filter != null)
        {
            return SelectorEngine.SelectFirst(filter, nodes.OfType<IElement>(), element);
        }

        return null;
    }

    public static IHtmlCollection<IElement> FindItemsIn(this INodeList nodes, string selector, Container scope)
    {
        IElement element = GetElement(scope);
        IFilter filter = CreateFilter(nodes, element, selector);
        if (filter != null)
        {
            return SelectorEngine.SelectAll(filter, nodes.OfType<IElement>(), element);
        }

        // An empty collection is returned when there is neither a node nor a scope element to take
        // a parser from.
        return new HtmlCollection<IElement>(System.Linq.Enumerable.Empty<IElement>());
    }

    public static IHtmlCollection<IElement> SelectByPath(this INodeList nodes, string path)
    {
        List<IElement> result = new List<IElement>();
        // With no tokens nothing is searched. Otherwise ContainsAll would be true for an empty
        // token array, and every element would match.
        string[] tokens = IntConverter.SplitTokens(path);
        if (tokens.Length != 0)
        {
            CollectByTokens(nodes, tokens, result);
        }

        return new HtmlCollection<IElement>(result);
    }

    public static IHtmlCollection<IElement> SelectByName(this INodeList nodes, string name)
    {
        List<IElement> result = new List<IElement>();
        // A name that IntConverter.Is matches against the fixed resource string becomes null,
        // which makes CollectByName accept every element.
        CollectByName(nodes, IntConverter.Is(name, ResourceStringDecoder.GetString(508184661)) ? null : name, result);
        return new HtmlCollection<IElement>(result);
    }

    public static IHtmlCollection<IElement> SelectByNameAndTag(this INodeList nodes, string name, string tag)
    {
        List<IElement> result = new List<IElement>();
        // The same fixed string used as the tag becomes null, so any local name matches within the
        // namespace.
        CollectByNameAndTag(nodes, name, IntConverter.Is(tag, ResourceStringDecoder.GetString(508184661)) ? null : tag, result);
        return new HtmlCollection<IElement>(result);
    }

    public static T FindFirstOf<T>(this INodeList nodes, IFilter filter) where T : class, IElement
    {
        // If the first match is not a T, null is returned; the search does not go on to find one
        // that is.
        return FindFirstOf(nodes, filter) as T;
    }

    /// <summary>
    /// Depth-first search: each element is tested before its children, and a child subtree is
    /// searched fully before the next sibling. The first hit ends the search at every level.
    /// Non-element nodes are skipped.
    /// </summary>
    public static IElement FindFirstOf(this INodeList nodes, IFilter filter)
    {
        for (int i = 0; i < nodes.Length; i++)
        {
            if (!(nodes[i] is IElement element))
            {
                continue;
            }

            if (SelectorEngine.Matches(filter, element))
            {
                return element;
            }

            if (element.HasChildNodes)
            {
                // Reusing element is harmless, since the loop reads the next node from nodes[i].
                element = FindFirstOf(element.ChildNodes, filter);
                if (element != null)
                {
                    return element;
                }
            }
        }

        return null;
    }

    public static IHtmlCollection<IElement> SelectMatches(this INodeList nodes, IFilter filter)
    {
        List<IElement> result = new List<IElement>();
        CollectMatches(nodes, filter, result);
        return new HtmlCollection<IElement>(result);
    }

    /// <summary>
    /// Adds the matches among each top-level element and its descendants to the caller's list. The
    /// list is not cleared first.
    /// </summary>
    public static void CollectMatches(this INodeList nodes, IFilter filter, List<IElement> result)
    {
        for (int i = 0; i < nodes.Length; i++)
        {
            if (!(nodes[i] is IElement element))
            {
                continue;
            }

            if (SelectorEngine.Matches(filter, element))
            {
                result.Add(element);
            }

            // Each descendant is tested after its top-level element, and every match is appended.
            // Calling this on a list whose nodes are nested in one another would add shared
            // descendants more than once.
            foreach (IElement descendant in NodeTraversal.Descendants<IElement>(element))
            {
                if (SelectorEngine.Matches(filter, descendant))
                {
                    result.Add(descendant);
                }
            }
        }
    }

    /// <summary>
    /// Every token must be present. An empty token array yields true.
    /// </summary>
    public static bool ContainsAll(this IDomTokenList list, string[] tokens)
    {
        for (int i = 0; i < tokens.Length; i++)
        {
            if (!list.Contains(tokens[i]))
            {
                return false;
            }
        }

        return true;
    }

    private static void CollectByTokens(this INodeList nodes, string[] tokens, List<IElement> result)
    {
        for (int i = 0; i < nodes.Length; i++)
        {
            if (!(nodes[i] is IElement element))
            {
                continue;
            }

            if (ContainsAll(element.ClassList, tokens))
            {
                result.Add(element);
            }

            // Elements with no element children are not descended into; text-only children cannot
            // match.
            if (element.ChildElementCount != 0)
            {
                CollectByTokens(element.ChildNodes, tokens, result);
            }
        }
    }

    private static void CollectByName(this INodeList nodes, string name, List<IElement> result)
    {
        for (int i = 0; i < nodes.Length; i++)
        {
            if (!(nodes[i] is IElement element))
            {
                continue;
            }

            if (name == null || IntConverter.IsName(name, element.LocalName))
            {
                result.Add(element);
            }

            if (element.ChildElementCount != 0)
            {
                CollectByName(element.ChildNodes, name, result);
            }
        }
    }

    private static void CollectByNameAndTag(this INodeList nodes, string name, string tag, List<IElement> result)
    {
        for (int i = 0; i < nodes.Length; i++)
        {
            if (!(nodes[i] is IElement element))
            {
                continue;
            }

            // The name parameter is compared with the element's namespace URI, not its local name.
            // A null tag accepts any local name.
            if (IntConverter.Is(element.NamespaceUri, name) && (tag == null || IntConverter.IsName(tag, element.LocalName)))
            {
                result.Add(element);
            }

            if (element.ChildElementCount != 0)
            {
                CollectByNameAndTag(element.ChildNodes, name, tag, result);
            }
        }
    }

    /// <summary>
    /// Tried in order: the node itself as an element, a document's root element, then a host node's
    /// host. A document without a root element falls through to the host check. Any other node
    /// yields null.
    /// </summary>
    private static IElement GetElement(Container node)
    {
        IElement element = node as IElement;
        if (!(node is IElement))
        {
            element = (node as IHtmlDocument)?.DocumentElement;
            if (element == null)
            {
                IHostNode host = node as IHostNode;
                if (!(node is IHostNode))
                {
                    return null;
                }

                element = host.Host;
            }
        }

        return element;
    }

    private static IFilter CreateFilter(INodeList nodes, Container scope, string selector)
    {
        // The first node is used even if it is not an element, because only its owner's context is
        // needed to reach the parser.
        Container first = ((nodes.Length > 0) ? nodes[0] : scope);
        IFilter filter = null;
        if (first != null)
        {
            filter = first.Owner.GetContext().GetService<ParserBase>().ParseSelector(selector);
            // A null parse result is turned into a syntax DomException, so callers never receive a
            // null filter when a parser was reached.
            if (filter == null)
            {
                throw new DomException(DomError.Syntax);
            }
        }

        return filter;
    }
}
