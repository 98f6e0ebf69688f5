/*
 * Wraps a PDF dictionary and exposes typed properties. The title is stored as a name directly in
 * that dictionary. Content bytes, creation and modification dates and a version number live in a
 * nested data dictionary under PdfName.ty. Each setter creates that nested dictionary with
 * PdfDictionary.kbu when it first needs it, and a null argument removes the entry instead. The
 * size and the read and write streams all go through the object returned by cwe.Z(). Wrap builds a
 * wrapper through NodeExtensions.GetOrCreate, while CreateNew starts from fresh XmlBinaryContent.
 */
using System;
using System.Collections.Generic;

internal sealed class DocumentProperties : ObjectBase
{
    DocumentProperties(PdfDictionary dictionary)
    {
        // cwe is the wrapped dictionary, and every getter and setter below reads or writes it or
        // the data dictionary nested under it.
        cwe = dictionary;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override ObjectOwner Underlying()
    {
        return cwe;
    }
    private PdfDictionary GetDataDictionary()
    {
        // The as cast yields null for any result that is not a PdfDictionary, and every caller
        // treats that null as "no data dictionary".
        return DictionaryAccess.GetIndirectValue(cwe, PdfName.ty, true, new ObjectKind[1] { ObjectKind.Dictionary }) as PdfDictionary;
    }

    public byte[] GetContent()
    {
        PdfDictionary data = GetDataDictionary();
        PdfString value = data == null ? null : DictionaryAccess.GetIndirectValue(data, PdfName.O9, true, new ObjectKind[1] { ObjectKind.String }) as PdfString;
        if (value == null)
        {
            return null;
        }

        // The returned array is a clone, so writing to it leaves the array from ToBytes untouched.
        return (byte[])value.ToBytes().Clone();
    }
    public void SetContent(byte[] content)
    {
        if (content == null)
        {
            // Null clears only this entry. The nested dictionary stays even when it becomes empty,
            // and a missing one is not created.
            GetDataDictionary()?.Remove(PdfName.O9);
            return;
        }

        if (GetDataDictionary() == null)
        {
            // Creating the nested dictionary first is what lets the indexer below work. Without it
            // GetDataDictionary returns null and the assignment throws a NullReferenceException.
            cwe[PdfName.ty] = PdfDictionary.kbu();
        }

        GetDataDictionary()[PdfName.O9] = PdfString.FromBytes(content, PdfEncoding.Default);
    }

    public int GetSize()
    {
        // Reads DeclaredLength from cwe.Z() and does not consult the nested data dictionary at
        // all.
        return cwe.Z().DeclaredLength();
    }

    public DateTimeOffset? GetCreated()
    {
        PdfDictionary data = GetDataDictionary();
        PdfString value = data == null ? null : DictionaryAccess.GetIndirectValue(data, PdfName.Cg, true, new ObjectKind[1] { ObjectKind.String }) as PdfString;
        if (value == null)
        {
            return null;
        }

        return value.ParseDate();
    }
    public void SetCreated(DateTimeOffset? created)
    {
        if (!created.HasValue)
        {
            GetDataDictionary()?.Remove(PdfName.Cg);
            return;
        }

        if (GetDataDictionary() == null)
        {
            cwe[PdfName.ty] = PdfDictionary.kbu();
        }

        GetDataDictionary()[PdfName.Cg] = PdfString.FromDate(created.Value);
    }

    public string GetTitle()
    {
        PdfName name = DictionaryAccess.GetIndirectValue(cwe, PdfName.bw, true, new ObjectKind[1] { ObjectKind.Name }) as PdfName;
        if (name == null)
        {
            return null;
        }

        // The title is read from the top dictionary as a name object, not a string, and is turned
        // into text with GetText.
        return name.GetText();
    }
    public void SetTitle(string title)
    {
        if (title == null)
        {
            cwe.Remove(PdfName.bw);
            return;
        }

        // Stores the title as a name built by PdfName.Z, so GetTitle finds it under the Name kind.
        cwe[PdfName.bw] = PdfName.Z(title);
    }

    public DateTimeOffset? GetModified()
    {
        PdfDictionary data = GetDataDictionary();
        PdfString value = data == null ? null : DictionaryAccess.GetIndirectValue(data, PdfName.q2, true, new ObjectKind[1] { ObjectKind.String }) as PdfString;
        if (value == null)
        {
            return null;
        }

        return value.ParseDate();
    }
    public void SetModified(DateTimeOffset? modified)
    {
        if (!modified.HasValue)
        {
            GetDataDictionary()?.Remove(PdfName.q2);
            return;
        }

        if (GetDataDictionary() == null)
        {
            cwe[PdfName.ty] = PdfDictionary.kbu();
        }

        GetDataDictionary()[PdfName.q2] = PdfString.FromDate(modified.Value);
    }

    public int? GetVersion()
    {
        PdfDictionary data = GetDataDictionary();
        PdfNumber number = data == null ? null : DictionaryAccess.GetIndirectValue(data, PdfName.yC, true, new ObjectKind[1] { ObjectKind.Number }) as PdfNumber;
        if (number == null)
        {
            return null;
        }

        return number.Z();
    }
    public void SetVersion(int? version)
    {
        if (!version.HasValue)
        {
            GetDataDictionary()?.Remove(PdfName.yC);
            return;
        }

        if (GetDataDictionary() == null)
        {
            cwe[PdfName.ty] = PdfDictionary.kbu();
        }

        // Same pattern as the other setters: a null version deletes the entry, and any value
        // creates the data dictionary if needed.
        GetDataDictionary()[PdfName.yC] = PdfNumber.Z(version.Value);
    }

    /// <summary>
    /// Opens the data stream for reading.
    /// </summary>
    /// <returns></returns>
    public System.IO.Stream OpenReadStream()
    {
        return cwe.Z().Open(OpenAccess.Read, OpenShare.None);
    }

    /// <summary>
    /// Opens the data stream for writing.
    /// </summary>
    /// <param name="compress">If true, the data will be flate encoded.</param>
    public System.IO.Stream OpenWriteStream(bool compress)
    {
        System.IO.Stream stream = cwe.Z().Open(OpenAccess.Write, OpenShare.None);
        // The filter list is cleared after opening the stream. Only Flate stays listed when
        // compress is true, and no filter stays listed when it is false.
        cwe.Z().Filters().Clear();
        if (compress)
        {
            cwe.Z().Filters().Z(FilterLevel.Flate);
        }

        return stream;
    }

    internal static DocumentProperties Wrap(PdfDictionary dictionary)
    {
        // Passes GetOrCreate a factory that can build a wrapper for this dictionary through the
        // private constructor.
        return NodeExtensions.GetOrCreate((ObjectOwner)dictionary, () => new DocumentProperties(dictionary));
    }

    internal static DocumentProperties CreateNew()
    {
        XmlBinaryContent content = XmlBinaryContent.CreateEmpty();
        // Calls yaFgu on the empty content before its owner dictionary is read and wrapped.
        content.yaFgu();
        PdfDictionary owner = content.Owner();

        // Sets PdfName.IU to PdfName.TB on the new dictionary; Wrap never sets this entry.
        owner[PdfName.IU] = PdfName.TB;

        return new DocumentProperties(owner);
    }
}
