/*
 * Holds an element's bookmark ranges. RemoveAt unlinks a range's scope and page-number reference
 * from their parents before dropping it, and ResolveEntry wraps content in a new range while the
 * list is empty.
 */
using System.Collections.Generic;

internal sealed class BookmarkRangeCollection : ElementListBase<BookmarkRange>
{
	internal BookmarkRangeCollection(ChildElement owner)
		: base(owner, new ElementKind2[] { ElementKind2.Bookmark })
	{
	}

	protected override void RemoveAt(int index)
	{
		BookmarkRange val = base[index];
		ObjectNode val2 = val.GetScope();
		if (val2 != null)
		{
			// Cleared first so the range never points at a node being detached.
			val.SetScope(null);
			if (((BlockElement)val2).Z() != null)
			{
				((BlockElement)val2).Z().Remove(val2);
			}
		}
		PageNumberReference val3 = val.GetMetadata();
		if (val3 != null)
		{
			val.SetMetadata(null);
			if (((BlockElement)val3).Z() != null)
			{
				((BlockElement)val3).Z().Remove(val3);
			}
		}
		base.RemoveAt(index);
	}

	internal override NodeRange ResolveEntry(ChildElement element, NodePosition position)
	{
		// Once any range exists, resolution is left to the base list.
		if (base.Count > 0)
		{
			return base.ResolveEntry(element, position);
		}
		if (element is BookmarkRange)
		{
			Add((BookmarkRange)element);
			return element.u();
		}
		if (element is BlockElement || element is BlockNode || element is ElementItem || element is ArrayNode)
		{
			// The new range shares the element's Z() parent and is then matched against the
			// element.
			BookmarkRange val = new BookmarkRange(element.Z());
			Add(val);
			return val.ResolveMatch(element, ((ChildElement)val).u().Z());
		}
		// Other element kinds are resolved by Z().
		return Z().E8Fgu(element, position);
	}
}
