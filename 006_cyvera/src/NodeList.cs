/*
 * Presents a chain of ImageSet entries, each a PDF dictionary, as an IList<ImageSet>. The head
 * dictionary, fetched through headGetter on each use, stores the first entry under PT and the last
 * under u0. Each linked entry stores that head under My, its predecessor under Fy and its
 * successor under Y2. Inserts and removals rewrite those keys and then call lkm() on the head,
 * while reads walk from the PT entry using lkj(). A head is created through headFactory only when
 * PrependItem or AppendItem finds none, and onEmpty runs when the entry being unlinked has no
 * neighbour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[ComVisible(false)]
internal sealed class NodeList : ListBase<ImageSet>, IList, ICollection, IEnumerable, IList<ImageSet>, ICollection<ImageSet>, IEnumerable<ImageSet>
{
	/// <summary>
	/// Called again on every use rather than cached, so a head made later by headFactory is picked
	/// up.
	/// </summary>
	private readonly Func<ImageSet> headGetter;

	/// <summary>
	/// Used only by PrependItem and AppendItem, when headGetter yields null.
	/// </summary>
	private readonly Func<ImageSet> headFactory;

	/// <summary>
	/// Called by Unlink when the removed entry has neither a predecessor nor a successor.
	/// </summary>
	private readonly Action onEmpty;

	internal NodeList(Func<ImageSet> headGetter, Func<ImageSet> headFactory, Action onEmpty)
	{
		this.headGetter = headGetter;
		this.headFactory = headFactory;
		this.onEmpty = onEmpty;
	}

	[SpecialName]
	internal override ObjectOwner ResolveNode()
	{
		ImageSet head = headGetter();
		if (head == null)
		{
			return null;
		}
		return NodeExtensions.ToKa((ObjectBase)head);
	}

	internal ImageSet CreateHead() => headGetter();

	/// <summary>
	/// Walks the whole chain on every call, so the cost grows with the number of entries.
	/// </summary>
	private protected override int CountItems() => Enumerable.Count(EnumerateItems());

	private protected override bool IsReadOnly() => false;

	/// <summary>
	/// Returns the entry stored under the head's PT key, where EnumerateItems starts; null when
	/// there is no head or the value read is not a PdfDictionary.
	/// </summary>
	public ImageSet PreviousNode()
	{
		PdfDictionary dictionary = ResolveNode() as PdfDictionary;
		object value = ((dictionary != null) ? DictionaryAccess.C(dictionary, PdfName.PT, true, new ObjectKind[1] { ObjectKind.Dictionary }) : null);
		PdfDictionary first = value as PdfDictionary;
		if (first == null)
		{
			return null;
		}
		return ImageSet.Z(first);
	}

	/// <summary>
	/// Returns the entry stored under the head's u0 key, which the relinking code keeps as the last
	/// entry; null under the same conditions as PreviousNode.
	/// </summary>
	public ImageSet NextNode()
	{
		PdfDictionary dictionary = ResolveNode() as PdfDictionary;
		object value = ((dictionary != null) ? DictionaryAccess.C(dictionary, PdfName.u0, true, new ObjectKind[1] { ObjectKind.Dictionary }) : null);
		PdfDictionary last = value as PdfDictionary;
		if (last == null)
		{
			return null;
		}
		return ImageSet.Z(last);
	}

	private protected override IEnumerable<ImageSet> EnumerateItems()
	{
		ImageSet item = PreviousNode();
		// enm is captured before the first step, and if it differs when the loop resumes, the walk
		// throws through ExceptionFactory.
		int version = enm;
		while (item != null)
		{
			if (version != enm)
			{
				throw ExceptionFactory.InvalidOperation();
			}
			yield return item;
			// lkj() is used as the successor step, and the walk ends when it returns null.
			item = item.lkj();
		}
	}

	private protected override void AddItem(ImageSet item)
	{
		AppendItem(item);
	}

	private protected override void InsertItemAt(int index, ImageSet item)
	{
		// Index 0 goes to PrependItem, which also copes with a missing head; any other index
		// inserts before the entry now at that index, so the new item takes it.
		if (index == 0)
		{
			PrependItem(item);
		}
		else
		{
			InsertBefore(this[index], item);
		}
	}

	/// <summary>
	/// Relinks around item. For A,B,C, removing B sets A.Y2 to C and C.Fy to A; removing A drops
	/// B's Fy and makes B the PT; removing C drops B's Y2 and makes B the u0.
	/// </summary>
	private void Unlink(ImageSet item)
	{
		PdfDictionary dictionary = (PdfDictionary)(object)ResolveNode();
		ImageSet previous = item.C();
		ImageSet next = item.lkj();
		if (previous == null)
		{
			if (next == null)
			{
				// The entry is the only one, so no links are rewritten here.
				onEmpty();
			}
			else
			{
				NodeExtensions.ToKa((ObjectBase)next).Remove(PdfName.Fy);
				dictionary[PdfName.PT] = NodeExtensions.ToKa((ObjectBase)next).yaFgZ(true);
			}
		}
		else if (next == null)
		{
			NodeExtensions.ToKa((ObjectBase)previous).Remove(PdfName.Y2);
			dictionary[PdfName.u0] = NodeExtensions.ToKa((ObjectBase)previous).yaFgZ(true);
		}
		else
		{
			NodeExtensions.ToKa((ObjectBase)previous)[PdfName.Y2] = NodeExtensions.ToKa((ObjectBase)next).yaFgZ(true);
			NodeExtensions.ToKa((ObjectBase)next)[PdfName.Fy] = NodeExtensions.ToKa((ObjectBase)previous).yaFgZ(true);
		}
		// Clearing My, Fy and Y2 lets the removed entry pass the My check when it is added again
		// later.
		PdfDictionary itemDictionary = NodeExtensions.ToKa((ObjectBase)item);
		itemDictionary.Remove(PdfName.My);
		itemDictionary.Remove(PdfName.Fy);
		itemDictionary.Remove(PdfName.Y2);
		// The ?. skips lkm() when headGetter now yields null.
		CreateHead()?.lkm();
	}

	private protected override void RemoveAt(int index)
	{
		Unlink(this[index]);
	}

	/// <summary>
	/// previous must already be in this list (its My is this head, same reference), and item must
	/// have no My; nulls throw ArgumentNullException, and the other failures throw through
	/// ExceptionFactory.
	/// </summary>
	public void InsertAfter(ImageSet previous, ImageSet item)
	{
		if (previous == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508450401));
		}
		if (item == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508450412));
		}
		PdfDictionary parent = (object)DictionaryAccess.C(NodeExtensions.ToKa((ObjectBase)previous), PdfName.My, true, new ObjectKind[1] { ObjectKind.Dictionary }) as PdfDictionary;
		if (parent == null || (object)parent != (object)ResolveNode())
		{
			throw ExceptionFactory.InvalidOperationFormattedB(new object[] { ResourceStringDecoder.GetString(508450423), ResourceStringDecoder.GetString(508450376) });
		}
		if (NodeExtensions.ToKa((ObjectBase)item).ContainsKey(PdfName.My))
		{
			throw ExceptionFactory.InvalidOperationFormattedA(new object[] { ResourceStringDecoder.GetString(508450423), ResourceStringDecoder.GetString(508450376) });
		}
		PdfDictionary dictionary = (PdfDictionary)(object)ResolveNode();
		ImageSet next = previous.lkj();
		// My is written first, which marks item as a member of this list.
		NodeExtensions.ToKa((ObjectBase)item)[PdfName.My] = dictionary.yaFgZ(true);
		// previous is the tail, so item becomes u0 and any stale Y2 is removed so the chain ends
		// at it.
		if (next == null)
		{
			NodeExtensions.ToKa((ObjectBase)previous)[PdfName.Y2] = NodeExtensions.ToKa((ObjectBase)item).yaFgZ(true);
			NodeExtensions.ToKa((ObjectBase)item)[PdfName.Fy] = NodeExtensions.ToKa((ObjectBase)previous).yaFgZ(true);
			NodeExtensions.ToKa((ObjectBase)item).Remove(PdfName.Y2);
			dictionary[PdfName.u0] = NodeExtensions.ToKa((ObjectBase)item).yaFgZ(true);
		}
		else
		{
			// For a middle insert, four links change (previous to item and item to next), and PT
			// and u0 stay as they were.
			NodeExtensions.ToKa((ObjectBase)item)[PdfName.Y2] = NodeExtensions.ToKa((ObjectBase)next).yaFgZ(true);
			NodeExtensions.ToKa((ObjectBase)next)[PdfName.Fy] = NodeExtensions.ToKa((ObjectBase)item).yaFgZ(true);
			NodeExtensions.ToKa((ObjectBase)previous)[PdfName.Y2] = NodeExtensions.ToKa((ObjectBase)item).yaFgZ(true);
			NodeExtensions.ToKa((ObjectBase)item)[PdfName.Fy] = NodeExtensions.ToKa((ObjectBase)previous).yaFgZ(true);
		}
		CreateHead().lkm();
	}

	/// <summary>
	/// Builds an entry with ImageSet.lkn(), passes title to u(), then links it through InsertAfter
	/// with the same checks.
	/// </summary>
	public ImageSet InsertNewAfter(ImageSet previous, string title)
	{
		ImageSet item = ImageSet.lkn();
		item.u(title);
		InsertAfter(previous, item);
		return item;
	}

	/// <summary>
	/// Mirror of InsertAfter: next must belong to this list, and item must carry no My.
	/// </summary>
	public void InsertBefore(ImageSet next, ImageSet item)
	{
		if (next == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508450339));
		}
		if (item == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508450350));
		}
		PdfDictionary parent = (object)DictionaryAccess.C(NodeExtensions.ToKa((ObjectBase)next), PdfName.My, true, new ObjectKind[1] { ObjectKind.Dictionary }) as PdfDictionary;
		if (parent == null || (object)parent != (object)ResolveNode())
		{
			throw ExceptionFactory.InvalidOperationFormattedB(new object[] { ResourceStringDecoder.GetString(508450423), ResourceStringDecoder.GetString(508450376) });
		}
		if (NodeExtensions.ToKa((ObjectBase)item).ContainsKey(PdfName.My))
		{
			throw ExceptionFactory.InvalidOperationFormattedA(new object[] { ResourceStringDecoder.GetString(508450423), ResourceStringDecoder.GetString(508450376) });
		}
		PdfDictionary dictionary = (PdfDictionary)(object)ResolveNode();
		ImageSet previous = next.C();
		NodeExtensions.ToKa((ObjectBase)item)[PdfName.My] = dictionary.yaFgZ(true);
		// next is the first entry, so item becomes PT and any stale Fy is removed.
		if (previous == null)
		{
			NodeExtensions.ToKa((ObjectBase)next)[PdfName.Fy] = NodeExtensions.ToKa((ObjectBase)item).yaFgZ(true);
			NodeExtensions.ToKa((ObjectBase)item)[PdfName.Y2] = NodeExtensions.ToKa((ObjectBase)next).yaFgZ(true);
			NodeExtensions.ToKa((ObjectBase)item).Remove(PdfName.Fy);
			dictionary[PdfName.PT] = NodeExtensions.ToKa((ObjectBase)item).yaFgZ(true);
		}
		else
		{
			NodeExtensions.ToKa((ObjectBase)item)[PdfName.Fy] = NodeExtensions.ToKa((ObjectBase)previous).yaFgZ(true);
			NodeExtensions.ToKa((ObjectBase)previous)[PdfName.Y2] = NodeExtensions.ToKa((ObjectBase)item).yaFgZ(true);
			NodeExtensions.ToKa((ObjectBase)next)[PdfName.Fy] = NodeExtensions.ToKa((ObjectBase)item).yaFgZ(true);
			NodeExtensions.ToKa((ObjectBase)item)[PdfName.Y2] = NodeExtensions.ToKa((ObjectBase)next).yaFgZ(true);
		}
		CreateHead().lkm();
	}

	public ImageSet InsertNewBefore(ImageSet next, string title)
	{
		ImageSet item = ImageSet.lkn();
		item.u(title);
		InsertBefore(next, item);
		return item;
	}

	/// <summary>
	/// On an empty list, item becomes both PT and u0, and a head is first made with headFactory if
	/// needed; otherwise it goes before the current first entry.
	/// </summary>
	public void PrependItem(ImageSet item)
	{
		if (item == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508450361));
		}
		if (NodeExtensions.ToKa((ObjectBase)item).ContainsKey(PdfName.My))
		{
			throw ExceptionFactory.InvalidOperationFormattedA(new object[] { ResourceStringDecoder.GetString(508450423), ResourceStringDecoder.GetString(508450376) });
		}
		ImageSet head = headGetter() ?? headFactory();
		PdfDictionary dictionary = NodeExtensions.ToKa((ObjectBase)head);
		if (PreviousNode() == null)
		{
			PdfDictionary itemDictionary = NodeExtensions.ToKa((ObjectBase)item);
			itemDictionary[PdfName.My] = dictionary.yaFgZ(true);
			// A sole entry has no neighbours, so leftover Fy and Y2 are cleared.
			itemDictionary.Remove(PdfName.Fy);
			itemDictionary.Remove(PdfName.Y2);
			dictionary[PdfName.PT] = itemDictionary.yaFgZ(true);
			dictionary[PdfName.u0] = itemDictionary.yaFgZ(true);
			CreateHead().lkm();
		}
		else
		{
			InsertBefore(PreviousNode(), item);
		}
	}

	public ImageSet PrependNew(string title)
	{
		ImageSet item = ImageSet.lkn();
		item.u(title);
		PrependItem(item);
		return item;
	}

	/// <summary>
	/// Like PrependItem but checked against u0; a non-empty list inserts after the current last
	/// entry.
	/// </summary>
	public void AppendItem(ImageSet item)
	{
		if (item == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508450308));
		}
		if (NodeExtensions.ToKa((ObjectBase)item).ContainsKey(PdfName.My))
		{
			throw ExceptionFactory.InvalidOperationFormattedA(new object[] { ResourceStringDecoder.GetString(508450423), ResourceStringDecoder.GetString(508450376) });
		}
		ImageSet head = headGetter() ?? headFactory();
		PdfDictionary dictionary = NodeExtensions.ToKa((ObjectBase)head);
		// Both PT and u0 are set together when the first item arrives, so either key signals
		// emptiness.
		if (NextNode() == null)
		{
			PdfDictionary itemDictionary = NodeExtensions.ToKa((ObjectBase)item);
			itemDictionary[PdfName.My] = dictionary.yaFgZ(true);
			itemDictionary.Remove(PdfName.Fy);
			itemDictionary.Remove(PdfName.Y2);
			dictionary[PdfName.PT] = itemDictionary.yaFgZ(true);
			dictionary[PdfName.u0] = itemDictionary.yaFgZ(true);
			CreateHead().lkm();
		}
		else
		{
			InsertAfter(NextNode(), item);
		}
	}

	/// <summary>
	/// Creates an entry, passes title to u(), appends it and returns it.
	/// </summary>
	public ImageSet AppendNew(string title)
	{
		ImageSet item = ImageSet.lkn();
		item.u(title);
		AppendItem(item);
		return item;
	}

	/// <summary>
	/// Removes the PT entry, or throws through ExceptionFactory when there is none.
	/// </summary>
	public void RemovePreviousNode()
	{
		if (PreviousNode() == null)
		{
			throw ExceptionFactory.InvalidOperationWithArgs(new object[] { ResourceStringDecoder.GetString(508450376) });
		}
		Unlink(PreviousNode());
	}

	/// <summary>
	/// Removes the u0 entry, or throws through ExceptionFactory when there is none.
	/// </summary>
	public void RemoveNextNode()
	{
		if (NextNode() == null)
		{
			throw ExceptionFactory.InvalidOperationWithArgs(new object[] { ResourceStringDecoder.GetString(508450376) });
		}
		Unlink(NextNode());
	}
}
