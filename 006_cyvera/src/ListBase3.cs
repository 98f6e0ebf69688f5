/*
 * Base for lists over an ObjectOwner reached through a delegate that is called afresh on every
 * access, so nothing is cached between calls. A null owner reads as an empty, writable list.
 * Writes that need storage get it from the fallback delegate through GetFallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal abstract class ListBase3<T> : ListBase<T>, IList, ICollection, IEnumerable, IList<T>, ICollection<T>, IEnumerable<T>
{
	private protected readonly Func<ObjectOwner> sourceProvider;
	private readonly Func<ObjectOwner> fallbackProvider;

	private protected ListBase3(Func<ObjectOwner> sourceProvider, Func<ObjectOwner> fallbackProvider)
	{
		this.sourceProvider = sourceProvider;
		this.fallbackProvider = fallbackProvider;
	}

	internal override ObjectOwner Source
	{
		get
		{
			return this.sourceProvider();
		}
	}

	internal override ObjectOwner GetFallback()
	{
		return this.fallbackProvider();
	}

	private protected override bool IsReadOnlyCore()
	{
		ObjectOwner owner = this.sourceProvider();
		return owner != null && owner.IsReadOnly;
	}

	private protected override int GetCount()
	{
		ObjectOwner owner = this.sourceProvider();
		if (owner == null)
		{
			return 0;
		}

		return owner.Count;
	}

	private protected override void RemoveAtIndex(int index)
	{
		// Removal works on the array NodeExtensions.CqToBa finds for this list. With none there is
		// nothing to remove, so any index is out of range.
		PdfArray array = NodeExtensions.CqToBa(this);
		if (array == null)
		{
			throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508450699));
		}

		array.RemoveAt(index);
	}
}
