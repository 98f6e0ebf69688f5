/*
 * Wraps a page-tree node dictionary (Type Pages, Kids, Count) and presents every DestinationObject
 * leaf beneath it, at any depth, as one flat IList. Enumeration walks the child list depth first
 * and descends into nested nodes. Each index-based call turns a flat index into the leaf's real
 * parent and its position in that parent's child list, then inserts or removes there. InsertItem
 * and MoveItem work on copies made by WithParent, which deep-copies a subtree into a document
 * along with its Resources, MediaBox, CropBox and Rotate entries. Count and the indexer re-walk
 * the tree on every call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

internal sealed class ColorSpace : ShapeElement2, IList<DestinationObject>, ICollection<DestinationObject>, IEnumerable<DestinationObject>, IEnumerable
{
	#region Fields

	/// <summary>
	/// Holds this node's direct children. Every insert and remove in the subtree ends up in some
	/// node's child list.
	/// </summary>
	ItemCollection7 childList;

	#endregion

	#region Constructors and Destructors

	/// <summary>
	/// Private: instances come from Create, which reuses the wrapper already tied to a dictionary,
	/// or from CreateDefault.
	/// </summary>
	ColorSpace(PdfDictionary dictionary)
		: base((dictionary))
	{
		this.childList = new ItemCollection7(this);
	}

	#endregion

	#region Public Properties

	/// <summary>
	/// Counts leaves by walking the whole subtree rather than reading the stored Count entry, so
	/// each call is linear in the number of leaves.
	/// </summary>
	public int Count
	{
		get
		{
			return Enumerable.Count<DestinationObject>((this.AsEnumerable()));
		}
	}

	public DestinationObject this[int index]
	{
		get
		{
			// A negative index, or one past the last leaf, falls through to the exception.
			if (index >= 0)
			{
				foreach (var item in this)
				{
					if (index-- == 0)
					{
						return item;
					}
				}
			}

			throw new ArgumentOutOfRangeException((ResourceStringDecoder.GetString(508450537)));
		}
		set
		{
			// Replacing an existing position removes first, so the new item lands where the old
			// one was. An index equal to Count appends, and InsertAt rejects anything larger.
			if (index < this.Count)
			{
				this.RemoveAt(index);
			}

			this.InsertAt(index, value);
		}
	}
	#endregion

	#region Public Methods and Operators

	public ItemCollection7 GetChildList()
	{
		return this.childList;
	}

	#endregion

	#region Explicit Interface Properties

	bool ICollection<DestinationObject>.IsReadOnly
	{
		get
		{
			return ((ObjectBase)this).Source().IsReadOnly;
		}
	}
	#endregion

	#region Explicit Interface Methods

	void ICollection<DestinationObject>.Add(DestinationObject item)
	{
		this.InsertAt(this.Count, item);
	}

	void IList<DestinationObject>.Insert(int index, DestinationObject item)
	{
		this.InsertAt(index, item);
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.AsEnumerable().GetEnumerator();
	}
	#endregion

	#region Methods

	/// <summary>
	/// Any child that is not a DestinationObject is cast to a nested node and expanded in place;
	/// for children A, N(B, C), D the sequence is A, B, C, D.
	/// </summary>
	internal IEnumerable<DestinationObject> AsEnumerable()
	{
		var node = this;

		foreach (var child in node.GetChildList().ItemSequence())
		{
			if (child is DestinationObject)
			{
				yield return (DestinationObject)child;
			}
			else
			{
				foreach (var descendant in ((ColorSpace)child).AsEnumerable())
				{
					yield return descendant;
				}
			}
		}
	}

	/// <summary>
	/// Maps a flat index to a parent and local position. With leaves A, N(B, C), D, index 2 finds
	/// C, so the parent is N and the local index is 1, and the item goes into N before C. Index 4
	/// finds the last leaf D, and the item goes just after D in D's parent.
	/// </summary>
	void InsertAt(int index, DestinationObject item)
	{
		var count = this.Count;

		if (index < 0 || index > count)
		{
			throw new ArgumentOutOfRangeException((ResourceStringDecoder.GetString(508450548)));
		}

		ColorSpace parent;

		if (index < count)
		{
			var existing = this.AsEnumerable().Skip(index).First();
			parent = ((ShapeElement2)existing).GetParent();
			index = NodeExtensions.FindFirstIndex<ShapeElement2>(parent.GetChildList().ItemSequence(), element => Object.ReferenceEquals(element, existing));
		}
		else if (count > 0)
		{
			var last = this.AsEnumerable().Skip(count - 1).First();
			parent = ((ShapeElement2)last).GetParent();

			// Insert at the end of the previous item's parent
			index = NodeExtensions.FindFirstIndex<ShapeElement2>(parent.GetChildList().ItemSequence(), element => Object.ReferenceEquals(element, last)) + 1;
		}
		else
		{
			// An empty subtree allows only index 0 here, and the item becomes this node's first
			// child.
			parent = this;
		}

		parent.GetChildList().Insert(index, item);
	}

	/// <summary>
	/// Adds delta to this node's Count entry, counting a missing entry as zero, then repeats on
	/// each ancestor until GetParent returns null. Delta 1 on a node holding 3 under a root holding
	/// 10 gives 4 and 11.
	/// </summary>
	internal void SetRotation(int delta)
	{
		NodeExtensions.ToKa((ObjectBase)this)[PdfName.Count] = PdfNumber.FromValue(DictionaryAccess.GetValueOrDefault<PdfNumber>(NodeExtensions.ToKa((ObjectBase)this), PdfName.Count, PdfNumber.Zero).GetValue() + delta);

		base.GetParent()?.SetRotation(delta);
	}
	public DestinationObject AddNew()
	{
		return this.InsertNew(this.Count);
	}

	public DestinationObject Append(DestinationObject item)
	{
		return this.InsertItem(this.Count, item);
	}

	/// <summary>
	/// Always removes the first leaf, and each pass re-counts the subtree.
	/// </summary>
	public void Clear()
	{
		while (this.Count > 0)
		{
			this.RemoveAt(0);
		}
	}

	public bool Contains(DestinationObject item)
	{
		return this.IndexOf(item) != -1;
	}

	/// <summary>
	/// Writes leaves in enumeration order from arrayIndex on, without checking the array's length
	/// beforehand.
	/// </summary>
	public void CopyTo(DestinationObject[] array, int arrayIndex)
	{
		foreach (var item in this)
		{
			array[arrayIndex++] = item;
		}
	}

	public IEnumerator<DestinationObject> GetEnumerator()
	{
		return this.AsEnumerable().GetEnumerator();
	}

	/// <summary>
	/// Matches by reference, so an equal but distinct object is not found. Contains and Remove
	/// treat -1 as absent.
	/// </summary>
	public int IndexOf(DestinationObject item)
	{
		return NodeExtensions.FindFirstIndex<DestinationObject>(this.AsEnumerable(), candidate => Object.ReferenceEquals(candidate, item));
	}

	public DestinationObject InsertNew(int index)
	{
		var item = DestinationObject.CreateDefault();

		this.InsertAt(index, item);

		return item;
	}

	/// <summary>
	/// Inserts a copy made for this node's writable document, never item itself, and returns that
	/// copy.
	/// </summary>
	public DestinationObject InsertItem(int index, DestinationObject item)
	{
		if (item == null)
		{
			throw new ArgumentNullException((ResourceStringDecoder.GetString(508450559)));
		}

		var copy = (DestinationObject)item.WithParent(((ChangeTracker)((ObjectBase)this).Source()).EnsureWritable(), true);

		this.InsertAt(index, copy);

		// These checks run only after the copy has joined the tree. Values the copy now reports
		// from its new position are compared with the original's and overwritten where they
		// differ.
		if (!Object.Equals(copy.GetFallbackBounds(), item.GetFallbackBounds()))
		{
			copy.SetFrame(item.GetFallbackBounds());
		}

		if (!Object.Equals(((ShapeElement2)copy).GetBounds(), ((ShapeElement2)item).GetBounds()))
		{
			copy.SetBounds(((ShapeElement2)item).GetBounds());
		}

		if (copy.GetRotation() != item.GetRotation())
		{
			((ShapeElement2)copy).SetRotation(item.GetRotation());
		}

		return copy;
	}

	/// <summary>
	/// Moves by inserting a copy and then deleting the original, so the item at the new position is
	/// a different object; with A, B, C, MoveItem(2, 0) gives C', A, B.
	/// </summary>
	public void MoveItem(int fromIndex, int toIndex)
	{
		if (fromIndex == toIndex)
		{
			return;
		}

		var item = this[fromIndex];
		this.InsertItem(toIndex > fromIndex ? toIndex + 1 : toIndex, item);
		this.Remove(item);
	}

	public bool Remove(DestinationObject item)
	{
		var index = this.IndexOf(item);

		if (index == -1)
		{
			return false;
		}

		this.RemoveAt(index);

		return true;
	}

	/// <summary>
	/// Removes from the leaf's own parent, which may be a nested node rather than this one. An
	/// invalid index throws in the indexer.
	/// </summary>
	public void RemoveAt(int index)
	{
		var item = this[index];

		((ShapeElement2)item).GetParent().GetChildList().Remove(item);
	}

	/// <summary>
	/// Builds a fresh node without a MediaBox and ties it to document. It copies the four entries
	/// below when found, then copies every child recursively. Once Resources has been copied here,
	/// children are copied with inherit set to false.
	/// </summary>
	internal override ShapeElement2 WithParent(Document2 document, bool inherit = true)
	{
		PdfDictionary target, source;

		var copy = ColorSpace.CreateDefault(false);

		source = NodeExtensions.ToKa((ObjectBase)this);
		target = NodeExtensions.ToKa((ObjectBase)copy);

		((ChangeTracker)target).GetData().Accept(document);

		if (DictionaryAccess.GetIndirectValue(source, PdfName.Resources, true, new[] { ObjectKind.Dictionary }) is PdfDictionary resources)
		{
			inherit = false;
			target[PdfName.Resources] = ScopeExtensions.ApplyScope((ChangeTracker)resources, document).CopyWithFlag(false);
		}

		if (DictionaryAccess.GetIndirectValue(source, PdfName.MediaBox, true, new[] { ObjectKind.Array }) is PdfArray mediaBox)
		{
			target[PdfName.MediaBox] = ScopeExtensions.ApplyScope((ChangeTracker)mediaBox, document).CopyWithFlag(false);
		}

		if (DictionaryAccess.GetIndirectValue(source, PdfName.CropBox, true, new[] { ObjectKind.Array }) is PdfArray cropBox)
		{
			target[PdfName.CropBox] = ScopeExtensions.ApplyScope((ChangeTracker)cropBox, document).CopyWithFlag(false);
		}

		if (DictionaryAccess.GetIndirectValue(source, PdfName.Rotate, true, new[] { ObjectKind.Number }) is PdfNumber rotate)
		{
			target[PdfName.Rotate] = rotate;
		}

		foreach (ShapeElement2 child in this.GetChildList())
		{
			copy.GetChildList().Add(child.WithParent(document, inherit));
		}

		return copy;
	}

	/// <summary>
	/// Returns the wrapper already associated with dictionary and creates one only on first
	/// request, so each dictionary maps to one node object.
	/// </summary>
	internal static ColorSpace Create(PdfDictionary dictionary)
	{
		return NodeExtensions.GetOrCreate<ColorSpace>((ObjectOwner)dictionary, () => new ColorSpace(dictionary));
	}

	/// <summary>
	/// Creates an empty node with no kids and Count zero. It gets a MediaBox of the document's
	/// default page size only when withMediaBox is true.
	/// </summary>
	internal static ColorSpace CreateDefault(bool withMediaBox)
	{
		var dictionary = PdfDictionary.CreateNew();

		dictionary.ResolveData();
		dictionary[PdfName.Type] = PdfName.Pages;
		dictionary[PdfName.Kids] = PdfArray.Create();
		dictionary[PdfName.Count] = PdfNumber.Zero;

		if (withMediaBox)
		{
			dictionary[PdfName.MediaBox] = NodeExtensions.ToBa((ObjectBase)Box.FromSize(Document2.PageSize));
		}

		return new ColorSpace(dictionary);
	}
	#endregion
}
