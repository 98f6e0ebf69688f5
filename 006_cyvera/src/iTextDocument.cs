/*
 * Extension helpers that test the descendants of each given element against a filter, in the order
 * the elements are supplied, passing scope to every Matches call.
 */
using System.Collections.Generic;

internal static class iTextDocument
{
	public static IElement FindDescendant(this IFilter filter, IEnumerable<IElement> elements, IElement scope)
	{
		foreach (IElement element in elements)
		{
			foreach (IElement descendant in NodeOps.GetDescendants<IElement>((Container)element))
			{
				if (filter.Matches(descendant, scope))
				{
					// Returns the first match, so later descendants and later elements are not
					// searched.
					return descendant;
				}
			}
		}
		return null;
	}

	public static IHtmlCollection<IElement> FindAllDescendants(this IFilter filter, IEnumerable<IElement> elements, IElement scope)
	{
		List<IElement> result = new List<IElement>();
		iTextDocument.CollectDescendants(filter, elements, scope, result);
		return new NodeList3<IElement>(result);
	}

	public static bool IsMatchedBy(this IFilter filter, IElement element)
	{
		// Uses the root of the element's owner as the scope, or null when the element itself is
		// null.
		return filter.Matches(element, element != null ? ((Container)element).Owner.RootElement : null);
	}

	private static void CollectDescendants(this IFilter filter, IEnumerable<IElement> elements, IElement scope, List<IElement> result)
	{
		foreach (IElement element in elements)
		{
			foreach (IElement descendant in NodeOps.GetDescendants<IElement>((Container)element))
			{
				if (filter.Matches(descendant, scope))
				{
					result.Add(descendant);
				}
			}
		}
	}
}
