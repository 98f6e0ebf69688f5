/*
 * Wraps a Dictionary built with the given key comparer, and adds a read-only flag and a per-entry
 * check that subclasses supply by overriding IsEntryValid. Reads pass straight to the inner
 * dictionary. Add, Clear and Remove throw NotSupportedException when read-only, and writes reject
 * null keys or values and entries that fail the check.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal abstract class ValidatedDictionary<TKey, TValue> : IDictionary<TKey, TValue>, ICollection<KeyValuePair<TKey, TValue>>, IEnumerable<KeyValuePair<TKey, TValue>>, IEnumerable
{
	private readonly bool isReadOnly;

	private readonly Dictionary<TKey, TValue> items;

	protected ValidatedDictionary(bool isReadOnly, IEqualityComparer<TKey> comparer)
	{
		this.items = new Dictionary<TKey, TValue>(comparer);
		this.isReadOnly = isReadOnly;
	}

	/// <summary>
	/// Seeds every key with the same value directly into the inner dictionary, skipping the null,
	/// read-only and IsEntryValid checks; a duplicate key throws from Dictionary.Add.
	/// </summary>
	protected ValidatedDictionary(Boolean isReadOnly, TKey[] keys, TValue value, IEqualityComparer<TKey> comparer) : this(isReadOnly, comparer)
	{
		foreach (TKey key in keys)
		{
			this.items.Add(key, value);
		}
	}

	/// <summary>
	/// The default accepts every entry; an override that returns false makes Add and the indexer
	/// setter throw ArgumentException.
	/// </summary>
	protected virtual Boolean IsEntryValid(TKey key, TValue value)
	{
		return true;
	}

	public int Count => this.items.Count;

	public TValue this[TKey key]
	{
		get
		{
			// A missing key throws KeyNotFoundException from the inner dictionary.
			return this.items[key];
		}
		set
		{
			// Null keys and values are refused here too, and an existing key is overwritten rather
			// than rejected as it is in Add.
			if (key == null || value == null)
			{
				throw new ArgumentNullException();
			}
			if (!this.IsEntryValid(key, value))
			{
				throw new ArgumentException(ResourceStringDecoder.GetString(508089270));
			}
			this.items[key] = value;
		}
	}

	public ICollection<TKey> Keys => this.items.Keys;

	public ICollection<TValue> Values => this.items.Values;

	Boolean ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly => this.isReadOnly;

	public void Add(KeyValuePair<TKey, TValue> item)
	{
		this.Add(item.Key, item.Value);
	}

	public void Add(TKey key, TValue value)
	{
		if (key == null || value == null)
		{
			throw new ArgumentNullException();
		}
		if (this.isReadOnly)
		{
			throw new NotSupportedException(ResourceStringDecoder.GetString(508088937));
		}
		if (!this.IsEntryValid(key, value))
		{
			throw new ArgumentException(ResourceStringDecoder.GetString(508089270));
		}
		this.items.Add(key, value);
	}

	public void Clear()
	{
		if (this.isReadOnly)
		{
			throw new NotSupportedException(ResourceStringDecoder.GetString(508088937));
		}
		this.items.Clear();
	}

	public bool Contains(KeyValuePair<TKey, TValue> item)
	{
		// Matches only when the key exists and the stored value's Equals accepts the given value.
		if (this.items.ContainsKey(item.Key) && this.items[item.Key].Equals(item.Value))
		{
			return true;
		}
		return false;
	}

	public Boolean ContainsKey(TKey key)
	{
		return this.items.ContainsKey(key);
	}

	public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
	{
		int position = arrayIndex;
		// Copies in enumeration order starting at arrayIndex; bounds are left to the array
		// indexer, which throws if the array is too short.
		foreach (KeyValuePair<TKey, TValue> current in this)
		{
			array[position++] = current;
		}
	}

	public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
	{
		return this.items.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.items.GetEnumerator();
	}

	public Boolean Remove(TKey key)
	{
		if (this.isReadOnly)
		{
			throw new NotSupportedException(ResourceStringDecoder.GetString(508088937));
		}
		return this.items.Remove(key);
	}

	Boolean ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
	{
		// When writable, the pair is removed only if both key and value match; when read-only, the
		// call goes on to Remove(TKey), which throws NotSupportedException.
		if (!this.isReadOnly && !this.Contains(item))
		{
			return false;
		}
		return this.Remove(item.Key);
	}

	public Boolean TryGetValue(TKey key, out TValue value)
	{
		return this.items.TryGetValue(key, out value);
	}
}
