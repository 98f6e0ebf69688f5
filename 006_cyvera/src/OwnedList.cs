/*
 * List of TV items owned by a ClipRegion, where each item records the list that holds it through
 * item.Z(list). An item whose Z() already reports a list is rejected, so it must be removed from
 * that list first. Removal, replacement and Clear reset the item's record to null. Each change
 * calls the owner's QOFgZ() before touching the items. IsReadOnly comes from the last LayerElement
 * in the owner's Z(false) sequence. ApplyTransform maps each item's ism() value and its points
 * through a matrix.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

internal sealed class OwnedList : IList<TV>, ICollection<TV>, IEnumerable<TV>, IEnumerable
{
	private readonly ClipRegion owner;

	private readonly List<TV> items;

	internal OwnedList(ClipRegion owner)
	{
		this.owner = owner;
		this.items = new List<TV>();
	}

	internal ClipRegion GetOwner()
	{
		return this.owner;
	}

	public int Count
	{
		get
		{
			return this.items.Count;
		}
	}

	bool ICollection<TV>.IsReadOnly
	{
		get
		{
			// Read-only only when that last element is a LayerElement whose jzk() returns true.
			LayerElement layer = ((Element2)this.GetOwner()).Z(false).LastOrDefault() as LayerElement;
			return layer != null && layer.jzk();
		}
	}

	public TV this[int index]
	{
		get
		{
			return this.items[index];
		}
		set
		{
			if (value == null)
			{
				throw new ArgumentNullException(ResourceStringDecoder.GetString(508157943));
			}
			if (value.Z() != null)
			{
				throw ExceptionFactory.InvalidOperationFormattedA(new object[] { ResourceStringDecoder.GetString(508157890), ResourceStringDecoder.GetString(508157907) });
			}
			((Element2)this.GetOwner()).QOFgZ();
			// The replaced item is detached before the new one is stored and attached.
			this.items[index].Z((OwnedList)null);
			this.items[index] = value;
			value.Z(this);
		}
	}

	public void Add(TV item)
	{
		this.Insert(this.Count, item);
	}

	public void Insert(int index, TV item)
	{
		if (item == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508157870));
		}
		if (item.Z() != null)
		{
			throw ExceptionFactory.InvalidOperationFormattedA(new object[] { ResourceStringDecoder.GetString(508157890), ResourceStringDecoder.GetString(508157907) });
		}
		((Element2)this.GetOwner()).QOFgZ();
		// Ownership is recorded after the item is inserted.
		this.items.Insert(index, item);
		item.Z(this);
	}

	public void RemoveAt(int index)
	{
		((Element2)this.GetOwner()).QOFgZ();
		this[index].Z((OwnedList)null);
		this.items.RemoveAt(index);
	}

	public bool Remove(TV item)
	{
		((Element2)this.GetOwner()).QOFgZ();
		if (this.items.Remove(item))
		{
			item.Z((OwnedList)null);
			return true;
		}
		return false;
	}

	public void Clear()
	{
		// An empty list returns without calling QOFgZ().
		if (this.Count == 0)
		{
			return;
		}
		((Element2)this.GetOwner()).QOFgZ();
		foreach (TV item in this.items)
		{
			item.Z((OwnedList)null);
		}
		this.items.Clear();
	}

	public bool Contains(TV item)
	{
		return this.items.Contains(item);
	}

	public int IndexOf(TV item)
	{
		return this.items.IndexOf(item);
	}

	public void CopyTo(TV[] array, int arrayIndex)
	{
		this.items.CopyTo(array, arrayIndex);
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.items.GetEnumerator();
	}

	public IEnumerator<TV> GetEnumerator()
	{
		return this.items.GetEnumerator();
	}

	public void ApplyTransform(Matrix matrix)
	{
		foreach (TV item in this.items)
		{
			item.Z(matrix.Z(item.ism()));
			for (int i = 0; i < item.isl().Count; i++)
			{
				vV point = item.isl()[i];
				// Points whose laa() is true carry three values, each of which is transformed;
				// other points carry one.
				item.isl()[i] = (point.laa() ? new vV(matrix.Z(point.u()), matrix.Z(point.C()), matrix.Z(point.Z())) : new vV(matrix.Z(point.Z())));
			}
		}
	}
}
