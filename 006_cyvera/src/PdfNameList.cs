/*
 * Exposes the array stored under one key of a form field's dictionary as an editable string list.
 * The first add or insert creates the array, and clear drops the key entirely. A missing key and
 * an empty array are therefore distinct states, which IsEmpty and SetEmpty expose. Entries may be
 * strings or dictionaries, and dictionaries are read back as their IStyleItem path. Bit 0 of a
 * separate number entry is read and written through the flag-bit pair.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class PdfNameList : ListBase<string>
{
    private readonly FieldProvider field;

    internal PdfNameList(FieldProvider provider)
    {
        field = provider;
    }

    internal override ObjectOwner GetEntries()
    {
        return (PdfArray)DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(field), PdfName.OT, true, ObjectKind.Array);
    }

    internal override ObjectOwner CreateEntries()
    {
        PdfArray obj = PdfArray.Z();
        NodeExtensions.ToKa(field)[PdfName.OT] = obj;
        return obj;
    }

    private protected override int GetCount()
    {
        if (((ObjectBase)this).GetEntries() == null)
        {
            return 0;
        }
        return ((ObjectBase)this).GetEntries().Count;
    }

    private protected override bool IsReadOnlyCore()
    {
        return false;
    }

    public bool IsEmpty()
    {
        // True only when the key is missing. An empty array, such as one left after removing every
        // item, counts as not empty.
        return ((ObjectBase)this).GetEntries() == null;
    }

    public void SetEmpty(bool empty)
    {
        if (empty)
        {
            NodeExtensions.ToKa(field).Remove(PdfName.OT);
        }
        else if (((ObjectBase)this).GetEntries() == null)
        {
            // An existing array is kept as it is, items included.
            NodeExtensions.ToKa(field)[PdfName.OT] = PdfArray.Z();
        }
    }

    public bool GetFlagBit()
    {
        // A missing entry falls back to PdfNumber.u.
        return (DictionaryAccess.GetValueOrDefault<PdfNumber>(NodeExtensions.ToKa(field), PdfName.VT, PdfNumber.u).Z() & 1) != 0;
    }

    public void SetFlagBit(bool value)
    {
        int flags = DictionaryAccess.GetValueOrDefault<PdfNumber>(NodeExtensions.ToKa(field), PdfName.VT, PdfNumber.u).Z();
        // -2 has every bit set except bit 0, so clearing keeps the other flags: 7 becomes 6, and
        // setting turns 6 into 7.
        NodeExtensions.ToKa(field)[PdfName.VT] = PdfNumber.Z(value ? (flags | 1) : (flags & -2));
    }

    private protected override IEnumerable<string> EnumerateStrings()
    {
        PdfArray entries = ((ObjectBase)this).GetEntries() as PdfArray;
        if (entries == null)
        {
            yield break;
        }

        // Snapshots of the change counter and the length; a change to either during enumeration
        // throws.
        int version = enm;
        int count = entries.Count;
        for (var index = 0; index < count; index++)
        {
            if (version != enm || count != entries.Count)
            {
                throw ExceptionFactory.InvalidOperation();
            }

            PdfObject item = ArrayAccess.C(entries, index, ObjectKind.String, ObjectKind.Dictionary);
            yield return ((item is PdfDictionary dictionary) ? IStyleItem.CreateFrom(dictionary).BuildPath() : item.ToString());
        }
    }

    private protected override string GetStringAt(int index)
    {
        PdfArray entries = NodeExtensions.CqToBa(this);
        if (entries == null)
        {
            throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508163307));
        }

        PdfObject item = ArrayAccess.C(entries, index, ObjectKind.String, ObjectKind.Dictionary);
        return ((item is PdfDictionary dictionary) ? IStyleItem.CreateFrom(dictionary).BuildPath() : item.ToString());
    }

    private protected override void AddString(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            // Empty strings are rejected with the same exception as null.
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508163318));
        }

        if (!(((ObjectBase)this).GetEntries() is PdfArray entries))
        {
            entries = (PdfArray)CreateEntries();
        }

        entries.Add(PdfString.FromText(value));
    }

    private protected override void InsertString(int index, string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508163265));
        }

        if (!(((ObjectBase)this).GetEntries() is PdfArray entries))
        {
            // With no array the list is empty, so position 0 is the only valid insert.
            if (index != 0)
            {
                throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508163276));
            }

            entries = (PdfArray)CreateEntries();
        }

        entries.Insert(index, PdfString.FromText(value));
    }

    private protected override void RemoveStringAt(int index)
    {
        PdfArray entries = NodeExtensions.CqToBa(this);
        if (entries == null)
        {
            throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508163287));
        }

        entries.RemoveAt(index);
    }

    private protected override void ClearItems()
    {
        // Removes the key rather than emptying the array, so IsEmpty becomes true.
        NodeExtensions.ToKa(field).Remove(PdfName.OT);
    }

    public void AddName(IStyleItem item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508163234));
        }

        // Stores the item's path, the same form that dictionary entries are read back as.
        Add(item.BuildPath());
    }
}
