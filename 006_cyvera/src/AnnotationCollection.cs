/*
 * Keeps a document's ManifestEntry items with unique names and single ownership. Inserting or
 * replacing sets the entry's owner to this collection, and removing or replacing clears it. An
 * entry that already has an owner is rejected. Names compare case-insensitively under the
 * invariant culture, and null names never clash.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

internal sealed class AnnotationCollection : Collection<ManifestEntry>
{
	internal AnnotationCollection(DocumentModel owner)
	{
		this.owner = owner;
	}

	internal DocumentModel GetOwner()
	{
		return this.owner;
	}

	/// <summary>
	/// Linear search. A null or empty name returns null, as does a miss.
	/// </summary>
	public ManifestEntry this[string name]
	{
		get
		{
			string searchName = name;
			if (string.IsNullOrEmpty(searchName))
			{
				return null;
			}
			return this.FirstOrDefault((ManifestEntry entry) => string.Equals(searchName, entry.GetName(), StringComparison.InvariantCultureIgnoreCase));
		}
	}

	protected override void InsertItem(int index, ManifestEntry item)
	{
		if (item == null)
		{
			throw new ArgumentNullException();
		}
		if (item.GetOwner() != null)
		{
			throw new ArgumentException(ResourceStringDecoder.GetString(508089343));
		}
		if (item.GetName() != null && this.Any((ManifestEntry entry) => string.Equals(entry.GetName(), item.GetName(), StringComparison.InvariantCultureIgnoreCase)))
		{
			throw new ArgumentException(ResourceStringDecoder.GetString(508089091));
		}
		item.SetOwner(this);
		base.InsertItem(index, item);
	}

	protected override void SetItem(int index, ManifestEntry item)
	{
		if (item == null)
		{
			throw new ArgumentNullException();
		}
		if (item.GetOwner() != null)
		{
			throw new ArgumentException(ResourceStringDecoder.GetString(508089343));
		}
		// The replaced entry is left out of the duplicate check, so it can be swapped for an entry
		// with the same name.
		ManifestEntry current = base[index];
		if (item.GetName() != null && this.Any((ManifestEntry entry) => entry != current && string.Equals(entry.GetName(), item.GetName(), StringComparison.InvariantCultureIgnoreCase)))
		{
			throw new ArgumentException(ResourceStringDecoder.GetString(508089091));
		}
		// The old entry is released before the new one takes ownership, so it can then be added
		// elsewhere.
		current.SetOwner(null);
		item.SetOwner(this);
		base.SetItem(index, item);
	}

	protected override void RemoveItem(int index)
	{
		base[index].SetOwner(null);
		base.RemoveItem(index);
	}

	protected override void ClearItems()
	{
		foreach (ManifestEntry entry in base.Items)
		{
			entry.SetOwner(null);
		}
		base.ClearItems();
	}

	private readonly DocumentModel owner;
}
