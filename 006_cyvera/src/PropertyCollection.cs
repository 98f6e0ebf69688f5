/*
 * Presents the Schema dictionary of the owning object as an editable list of name and field pairs,
 * and creates that dictionary on the first add. Every member reads the Schema entry fresh from the
 * owner, so nothing is cached and a missing Schema behaves as an empty collection. The Type key is
 * hidden from enumeration and cannot be added or removed. Only entries that resolve to
 * dictionaries are listed. Setting a value by key removes the old entry and then adds the new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

internal sealed class PropertyCollection : ListBase<KeyValuePair<PdfName, TypedValue>>, IList, ICollection, IEnumerable, IList<KeyValuePair<PdfName, TypedValue>>, ICollection<KeyValuePair<PdfName, TypedValue>>, IEnumerable<KeyValuePair<PdfName, TypedValue>> {
    private readonly ViewerPreferences owner;

    internal PropertyCollection(ViewerPreferences owner) {
        this.owner = owner;
    }

    [SpecialName]
    internal override ObjectOwner GetOwner() => null;

    private protected override int CountEntries() {
        // Counts by enumerating the whole filtered schema each time, so Type and non-dictionary
        // entries are not counted.
        return Enumerable.Count<KeyValuePair<PdfName, TypedValue>>(this.EnumerateItems());
    }

    private protected override bool IsReadOnlyCore() {
        return false;
    }

    public TypedValue this[PdfName key] {
        get {
            if (key == null) {
                throw new ArgumentNullException(ResourceStringDecoder.GetString(508449766));
            }

            PdfDictionary schema = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.Schema, true, new ObjectKind[]{ ObjectKind.Dictionary
            }) as PdfDictionary;
            if (schema != null) {
                PdfDictionary field = DictionaryAccess.GetIndirectValue(schema, key, true, new ObjectKind[]{ ObjectKind.Dictionary
                }) as PdfDictionary;
                if (field != null) {
                    return TypedValue.FromStore(field);
                }
            }

            // A missing Schema, a missing key or an entry that is not a dictionary all give null
            // rather than an exception.
            return null;
        }
        set {
            if (value == null) {
                throw new ArgumentNullException(ResourceStringDecoder.GetString(508449777));
            }

            // Removing first lets the add act as a replace; for a new key the removal just returns
            // false.
            this.RemoveKey(key);
            this.AddEntry(new KeyValuePair<PdfName, TypedValue>(key, value));
        }
    }

    private protected override IEnumerable<KeyValuePair<PdfName, TypedValue>> EnumerateItems() {
        PdfDictionary schema = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.Schema, true, new ObjectKind[]{ ObjectKind.Dictionary
        }) as PdfDictionary;
        if (schema == null) {
            return Enumerable.Empty<KeyValuePair<PdfName, TypedValue>>();
        }

        return Enumerable.Select(
            Enumerable.Where((IEnumerable<NamedReference2>)schema, entry => !PdfName.Type.Equals(entry.GetName()) && entry.GetOptions().Resolve() is PdfDictionary),
            entry => new KeyValuePair<PdfName, TypedValue>(entry.GetName(), TypedValue.FromStore((PdfDictionary)entry.GetOptions().Resolve())));
    }

    private protected override void InsertEntryFailure(int index, KeyValuePair<PdfName, TypedValue> item) {
        throw ExceptionFactory.NotSupported();
    }

    private protected override void InsertItem(int index, KeyValuePair<PdfName, TypedValue> item) {
        // Only an index equal to Count is accepted, which makes Insert at the end the same as Add.
        if (index != Count) {
            throw ExceptionFactory.NotSupported();
        }

        this.AddEntry(item);
    }

    private protected override void AddEntry(KeyValuePair<PdfName, TypedValue> entry) {
        if (entry.Key == null) {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508450622));
        }

        if (entry.Value == null) {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508450568));
        }

        if (entry.Key.Equals(PdfName.Type)) {
            throw new ArgumentException(ResourceStringDecoder.GetString(508449788));
        }

        PdfDictionary schema = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.Schema, true, new ObjectKind[]{ ObjectKind.Dictionary
        }) as PdfDictionary;
        if (schema == null) {
            // The Schema dictionary is created lazily on the first add and stored on the owner
            // through CopyWithFlag(true).
            schema = PdfDictionary.Create();
            NodeExtensions.ToKa(this.owner)[PdfName.Schema] = schema.CopyWithFlag(true);
        }

        // Stores the value's underlying data when GetData returns one, otherwise the value's own
        // node.
        schema.Add(entry.Key, ((ChangeTracker)NodeExtensions.ToKa(entry.Value)).GetData() ?? NodeExtensions.ToKa(entry.Value));
    }

    private protected override void RemoveItemAt(int index) {
        // The index refers to the filtered enumeration order, so the key is looked up through the
        // list before it is removed from the schema.
        KeyValuePair<PdfName, TypedValue> keyValuePair = base[index];
        ((PdfDictionary)DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.Schema, true, new ObjectKind[]{ ObjectKind.Dictionary
        })).Remove(keyValuePair.Key);
    }

    public KeyValuePair<PdfName, TypedValue> CreateEntry(FieldCode kind, string name) {
        if (string.IsNullOrEmpty(name)) {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508449754));
        }

        // The same name string is used for the key and to create the field; null or empty names
        // throw before anything is built.
        KeyValuePair<PdfName, TypedValue> keyValuePair = new KeyValuePair<PdfName, TypedValue>(PdfName.FromString(name), TypedValue.Create(kind, name));
        this.AddEntry(keyValuePair);
        return keyValuePair;
    }

    public bool ContainsKey(PdfName key) {
        if (key == null) {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508449701));
        }

        PdfDictionary schema = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.Schema, true, new ObjectKind[]{ ObjectKind.Dictionary
        }) as PdfDictionary;
        // Checks the raw schema, so unlike enumeration it also reports the Type key and entries
        // that are not dictionaries.
        return schema != null && schema.ContainsKey(key);
    }

    public bool RemoveKey(PdfName key) {
        if (key == null) {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508449712));
        }

        // Type is never removed, and without a Schema there is nothing to remove, so both cases
        // return false.
        if (!PdfName.Type.Equals(key)) {
            PdfDictionary schema = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this.owner), PdfName.Schema, true, new ObjectKind[]{ ObjectKind.Dictionary
            }) as PdfDictionary;
            if (schema != null) {
                return schema.Remove(key);
            }
        }

        return false;
    }
}
