namespace HashTables {
    using System;
    using System.Reflection;

    /// <summary>
    /// This class implements a hashtable, which maps integer keys to integer
    /// values. Entries that fall into the same bucket are kept in a collision list. <p>
    /// 
    /// The capacity is the number of <em>buckets</em> in the hash table. When the
    /// number of entries reaches the threshold, which is the capacity multiplied
    /// by the load factor, the table is rebuilt with a larger capacity. <p>
    /// 
    /// The initial capacity controls a tradeoff between wasted space and the
    /// need for <code>rehash</code> operations, which are time-consuming.
    /// </summary>
    [DefaultMember("Item")]
    internal class CustomHashtable {
        /// <summary>
        /// Hashtable buckets, each holding a collision list.
        /// </summary>
        private Entry[] buckets;

        /// <summary>
        /// Actual number of entries in the hashtable.
        /// </summary>
        private int entryCount;

        /// <summary>
        /// The number of entries at which the table is rehashed.
        /// </summary>
        private int threshold;

        /// <summary>
        /// The load factor of the hash table.
        /// </summary>
        private float loadFactor;

        /// <summary>
        /// Constructs a new, empty hashtable with the specified initial
        /// capacity and the specified load factor.
        /// </summary>
        /// <param name="initialCapacity">the initial capacity of the hashtable.</param>
        /// <param name="loadFactor">a number between 0.0 and a 1.0.</param>
        internal CustomHashtable(int initialCapacity, float loadFactor) {
            // Zero or negative capacity would make the modulo in every lookup divide by zero, so
            // both arguments must be positive. A load factor above 1.0 is accepted.
            if (initialCapacity <= 0 || loadFactor <= 0) {
                throw new System.ArgumentException();
            }
            this.loadFactor = loadFactor;
            this.buckets = new Entry[initialCapacity];
            // Truncated toward zero. For 101 buckets at 0.75 this gives 75. With 1 bucket at 0.75
            // it gives 0, so the first insert rehashes before storing anything.
            this.threshold = (int)(initialCapacity * loadFactor);
        }

        /// <summary>
        /// Constructs a new, empty hashtable with the specified initial
        /// capacity and default load factor.
        /// </summary>
        /// <param name="initialCapacity">the initial capacity of the hashtable.</param>
        internal CustomHashtable(int initialCapacity)
           : this(initialCapacity, 0.75f) {
        }

        /// <summary>
        /// Constructs a new <code>Hashtable</code> with default parameters.
        /// </summary>
        internal CustomHashtable()
           : this(101, 0.75f) {
        }


        /// <summary>
        /// Gets the number of entries in the hash table.
        /// </summary>
        /// <returns>the number of entries in the hash table.</returns>
        internal int Count() {
            return this.entryCount;
        }


        /// <summary>
        /// Tests if this hashtable maps no values to keys.
        /// </summary>
        /// <returns><tt>true</tt> if this hashtable maps no values to keys; 
        /// <tt>false</tt> otherwise.</returns>
        internal bool IsEmpty() {
            return this.entryCount == 0;
        }

        /// <summary>
        /// Returns <tt>true</tt> if this hashtable maps one or more keys to this value.
        /// </summary>
        /// <param name="value">value a value to search for.</param>
        /// <returns><tt>true</tt> if some key maps to the <tt>value</tt> argument.</returns>
        internal bool ContainsValue(int value) {
            // Values are not indexed, so this scans every bucket and chain; the cost grows with
            // capacity, not only with the entry count.
            Entry[] i = this.buckets;
            int j = i.Length;
            while (j-- > 0) {
                Entry e;
                for (e = i[j]; e != null; e = e.next) {
                    if (e.value == value) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Tests if the specified object is a key in this hashtable.
        /// </summary>
        /// <param name="key">possible key.</param>
        /// <returns><code>true</code> if the specified object is a key in this hashtable; 
        /// <code>false</code> otherwise.</returns>
        internal bool ContainsKey(int key) {
            Entry[] i = buckets;
            int j = key;
            // The key serves as its own hash. Masking off the sign bit keeps the index
            // non-negative: for key -1, 0x7FFFFFFF % 101 = 17.
            int p = ((j & 0x7FFFFFFF) % i.Length);
            for (Entry e = i[p];
                 e != null;
                 e = e.next) {
                // The hash equals the key here, so both tests agree. Keeping both keeps this
                // lookup matching the stored hash field that Rehash relies on.
                if ((e.hash == j) && (e.key == key)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the value to which the specified key is mapped in this hashtable.
        /// </summary>
        /// <param name="key">a key in the hashtable.</param>
        /// <returns>
        /// the value to which the key is mapped in this hashtable; <code>0</code> 
        /// if the key is not mapped to any value in this hashtable.</returns>  
        internal int GetValue(int key) {
            Entry[] i = buckets;
            int j = key;
            // Same bucket formula as ContainsKey, SetValue and Remove; all four must stay
            // identical or entries become unreachable.
            int p = ((j & 0x7FFFFFFF) % i.Length);
            for (Entry e = i[p];
                 e != null;
                 e = e.next) {
                if ((e.hash == j) && (e.key == key)) {
                    return e.value;
                }
            }
            // A missing key and a key mapped to 0 both return 0. Callers that need to tell them
            // apart must use ContainsKey.
            return 0;
        }

        /// <summary>
        /// Maps the specified <code>key</code> to the specified value in the hashtable.
        /// </summary>
        /// <param name="key">the hashtable key.</param>
        /// <param name="value">the value.</param>
        internal void SetValue(int key, int value) {
            // Checks whether an element with the same key already exists
            // in the hashtable.
            Entry[] i = buckets;
            int j = key;
            int p = ((j & 0x7FFFFFFF) % i.Length);
            for (Entry e = i[p];
                 e != null;
                 e = e.next) {
                // An existing key is overwritten in place, so duplicates never arise and the count
                // and threshold are untouched.
                if ((e.hash == j) && (e.key == key)) {
                    e.value = value;
                    return;
                }
            }

            // Rehash the table if the threshold is exceeded
            if (this.entryCount >= this.threshold) {
                this.Rehash();
                // Retried after growth because p was computed against the old bucket array. One
                // rehash raises the threshold, so this recursion normally ends after one level.
                this.SetValue(key, value);
                return;
            }

            // Creates the new entry.
            Entry n = new Entry();
            n.hash = j;
            n.key = key;
            n.value = value;
            // New entries go at the head of the chain, so the most recently added key in a bucket
            // is found first.
            n.next = buckets[p];
            this.buckets[p] = n;
            this.entryCount++;

        }
        /// <summary>
        /// Rehashes the content of the table into a bigger table.
        /// This method is called automatically when the hashtable's size exceeds 
        /// the threshold.
        /// </summary>
        protected void Rehash() {
            int tableLength = this.buckets.Length;
            Entry[] table = this.buckets;

            // Capacity grows as 2n + 1, keeping it odd: 101 becomes 203, with a new threshold of
            // (int)(203 * 0.75) = 152.
            int newCapacity = tableLength * 2 + 1;
            Entry[] newTable = new Entry[newCapacity];

            this.threshold = (int)(newCapacity * this.loadFactor);
            // The new array is installed before the moves. The loop works from the local copy of
            // the old array, so nothing is read from the new one.
            this.buckets = newTable;

            int count = tableLength;
            while (count-- > 0) {
                Entry old = table[count];
                while (old != null) {
                    Entry e = old;
                    // Read next before relinking, because the following line overwrites e.next for
                    // the new chain.
                    old = old.next;

                    // Entries are reused, not copied, and their order within a chain may reverse.
                    int index = (e.hash & 0x7FFFFFFF) % newCapacity;
                    e.next = newTable[index];
                    newTable[index] = e;
                }
            }
        }
        /// <summary>
        /// Removes the key (and its corresponding value) from this 
        /// hashtable. This method does nothing if the key is not in the hashtable.
        /// </summary>
        /// <param name="key">the key that needs to be removed.</param>
        /// <returns>the removed value, or <code>0</code> if the key was not found.</returns>
        internal int Remove(int key) {
            Entry[] table = this.buckets;
            int j = key;
            // Without a hit the table is left unchanged and 0 is returned, the same value as
            // removing a key that mapped to 0.
            int index = (j & 0x7FFFFFFF) % table.Length;
            Entry e = table[index];
            Entry prev = null;
            for (; e != null; e = e.next) {
                if ((e.hash == j) && (e.key == key)) {
                    // The head of a chain has no predecessor, so the bucket slot itself must be
                    // pointed past it.
                    if (prev != null) {
                        prev.next = e.next;
                    } else {
                        table[index] = e.next;
                    }
                    this.entryCount--;
                    int oldValue = e.value;
                    return oldValue;
                }
                prev = e;
            }
            return 0;
        }

        /// <summary>
        /// Clears this hashtable so that it contains no keys.
        /// </summary>
        internal void Clear() {
            Entry[] tab = this.buckets;
            // Capacity is kept; only the chains are dropped, so a grown table stays large after
            // clearing.
            for (int i = tab.Length; --i >= 0; ) {
                tab[i] = null;
            }
            this.entryCount = 0;
        }

        /// <summary>
        /// Creates a copy of this hashtable, including copies of its collision lists.
        /// This is a relatively expensive operation.
        /// </summary>
        /// <returns>a clone of the hashtable.</returns>
        internal CustomHashtable Clone() {
            // The default constructor allocates 101 buckets; the fields below replace them with a
            // copy sized like this table.
            CustomHashtable t = new CustomHashtable();
            t.entryCount = this.entryCount;
            t.loadFactor = this.loadFactor;
            t.threshold = this.threshold;
            t.buckets = new Entry[this.buckets.Length];
            for (int i = this.buckets.Length; i-- > 0; ) {
                // Chains are copied entry by entry, so later changes to either table do not affect
                // the other.
                t.buckets[i] = (this.buckets[i] != null)
                        ? this.buckets[i].CloneChain() : null;
            }
            return t;
        }

        /// <summary>
        /// Returns a sorted array of the keys in this hashtable.
        /// </summary>
        /// <returns>a sorted array of the keys in this hashtable.</returns>
        internal int[] GetSortedValues() {
            // CollectValues yields keys, so this returns the keys in ascending order.
            int[] keys = this.CollectValues();
            Array.Sort(keys);
            return keys;
        }

        /// <summary>
        /// Returns an array of the keys in this hashtable.
        /// </summary>
        /// <returns>an array of the keys in this hashtable.</returns>
        internal int[] CollectValues() {
            // Sized from entryCount, which must equal the number of chained entries or the writes
            // below overrun the array.
            int[] keys = new int[this.entryCount];
            int j = 0;
            int i = this.buckets.Length;
            Entry e = null;
            while (true) {
                if (e == null) {
                    // Advances downward to the next non-empty bucket once the current chain is
                    // exhausted. When buckets run out, e stays null and the outer loop ends.
                    do {
                        if (i-- <= 0) {
                            break;
                        }
                    } while ((e = this.buckets[i]) == null);
                }
                if (e == null) {
                    break;
                }
                Entry et = e;
                e = et.next;
                keys[j++] = et.key;
            }
            return keys;
        }

        /// <summary>
        /// Returns an enumerator over the entries in this hashtable.
        /// The returned enumerator implements the <code>MoveNext</code> 
        /// and <code>Next</code> methods.       
        /// </summary>
        /// <returns>an enumerator over the entries in this hashtable.</returns>
        internal TableEnumerator GetEnumerator() {
            // The enumerator holds the current bucket array. After a rehash it keeps walking the
            // old array, whose entries have been relinked into the new table.
            return new TableEnumerator(this.buckets);
        }

        /// <summary>
        /// Non public class in charge of implementing an iterator over the 
        /// entries of the hashtable.
        /// </summary>
        internal class TableEnumerator {
            /// <summary>
            /// Array of the current table entries.
            /// </summary>
            private Entry[] table;

            /// <summary>
            /// Current index.
            /// </summary>
            private int index;

            /// <summary>
            /// Current held entry.
            /// </summary>
            private Entry current;

            /// <summary>
            /// Instantiates a new Hashtable enumerator, over the specified table.
            /// </summary>
            /// <param name="table">The table that we will be iterating over.</param>
            internal TableEnumerator(Entry[] table) {
                this.table = table;
                // Buckets are visited from the last index down to 0.
                this.index = table.Length;
            }

            /// <summary>
            /// Returns <code>true</code> if the enumeration contains 
            /// more elements; <code>false</code> if its empty.
            /// </summary>
            /// <returns>
            /// <code>true</code> if the enumeration contains 
            /// more elements; <code>false</code> if its empty.
            /// </returns>
            internal bool MoveNext() {
                // MoveNext does not consume an entry: repeated calls return true on the same
                // pending entry until Next takes it.
                if (this.current != null) {
                    return true;
                }
                while (this.index-- > 0) {
                    if ((this.current = this.table[this.index]) != null) {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Returns the next element in the enumeration.
            /// </summary>
            /// <returns>the next element in the enumeration.</returns>
            /// <exception cref="InvalidOperationException">
            /// If there are no more elements
            /// </exception>
            internal Entry Next() {
                if (this.current == null) {
                    while ((this.index-- > 0) &&
                           ((this.current = this.table[this.index]) == null)) {
                    }
                }
                if (this.current != null) {
                    Entry e = this.current;
                    // Moves along the chain; when the chain ends, the next call resumes scanning
                    // from the saved index.
                    this.current = e.next;
                    return e;
                }
                throw new InvalidOperationException(StringDecoder.cz("SQBuAHQASABhAHMAaAB0AGEAYgBsAGUASQB0AGUAcgBhAHQAbwByAA=="));
            }
        }

        /// <summary>
        /// Hashtable bucket collision list entry.
        /// </summary>
        internal class Entry {
            /// <summary>
            /// The object's key's hashcode.
            /// </summary>
            internal int hash;

            /// <summary>
            /// The object's key.
            /// </summary>
            internal int key;

            /// <summary>
            /// The object that a key is mapping to.
            /// </summary>
            internal int value;

            /// <summary>
            /// The next entry in the collision list.
            /// </summary>
            internal Entry next;

            /// <summary>
            /// Gets the entry's key.
            /// </summary>
            /// <returns>the entry's key.</returns>
            internal int GetKey() {
                return this.key;
            }

            /// <summary>
            /// Gets the enrty's value.
            /// </summary>
            /// <returns>the entry's value.</returns>
            internal int GetValue() {
                return this.value;
            }


            protected internal Entry CloneChain() {
                Entry t = new Entry();
                t.hash = this.hash;
                t.key = this.key;
                t.value = this.value;
                // Recursive, so the stack depth grows with the chain length.
                t.next = (this.next != null) ? this.next.CloneChain() : null;
                return t;
            }
        }
    }
}
