/// <summary>
/// Interns bbe items by hash code. The first item stored under a hash is returned for every later
/// item with that hash, and only that first item is told of this table through nsh.
/// </summary>
internal sealed class InternTable : System.Collections.IEnumerable, System.Collections.Generic.IEnumerable<bbe> {
	private readonly System.Collections.Generic.Dictionary<int, bbe> entries;

	public InternTable() {
		entries = new System.Collections.Generic.Dictionary<int, bbe>();
	}

	public bbe Intern(bbe item) {
		int key = item.GetHashCode();

		if (entries.TryGetValue(key, out bbe existing)) {
			return existing;
		}

		item.nsh(this);

		entries[key] = item;

		return item;
	}

	/// <summary>
	/// Removes whatever entry holds this item's hash code, even when it is a different object with
	/// an equal hash.
	/// </summary>
	public void Evict(bbe item) {
		entries.Remove(item.GetHashCode());
	}

	System.Collections.Generic.IEnumerator<bbe> System.Collections.Generic.IEnumerable<bbe>.GetEnumerator() {
		return entries.Values.GetEnumerator();
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
		return entries.Values.GetEnumerator();
	}
}
