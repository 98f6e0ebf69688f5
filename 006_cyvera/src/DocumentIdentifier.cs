/// <summary>
/// Wraps a PDF array whose item 0 holds a permanent identifier and item 1 a current one, and
/// exposes both as raw bytes or as Guids. Create returns the wrapper that
/// NodeExtensions.GetOrCreate yields for the array, and the constructor attaches that wrapper to
/// the array. The byte readers fall back to the bytes of Guid.Empty when an item is missing or is
/// not a string. The Guid readers also return Guid.Empty when the bytes cannot form a Guid, because
/// the Guid constructor needs exactly 16 bytes.
/// </summary>
internal sealed class DocumentIdentifier : ObjectBase
{
    private readonly PdfArray array;

    private DocumentIdentifier(PdfArray array)
    {
        this.array = array;
        this.array.Attach(this);
    }

    internal override ObjectOwner Elements()
    {
        return this.array;
    }

    public System.Guid PermanentId()
    {
        try
        {
            return new System.Guid(PermanentIdBytes());
        }
        catch
        {
            return System.Guid.Empty;
        }
    }

    public byte[] PermanentIdBytes()
    {
        PdfString value = ArrayAccess.GetItem(this.array, 0, true, ObjectKind.String) as PdfString;
        if (value == null)
        {
            System.Guid empty = System.Guid.Empty;
            return empty.ToByteArray();
        }

        return System.Linq.Enumerable.ToArray<byte>(value);
    }

    public System.Guid CurrentId()
    {
        try
        {
            return new System.Guid(CurrentIdBytes());
        }
        catch
        {
            return System.Guid.Empty;
        }
    }

    public void SetCurrentId(System.Guid id)
    {
        // Both Guid.Empty and a value equal to the permanent id are rejected with
        // ArgumentException.
        if (id.Equals(System.Guid.Empty) || id.Equals(this.PermanentId()))
        {
            throw new System.ArgumentException(ResourceStringDecoder.GetString(508450679));
        }

        if (this.Elements().Count >= 2)
        {
            this.array[1] = PdfString.FromBytes(id.ToByteArray(), PdfEncoding.Default);
            return;
        }

        // With one item this appends the id once. With an empty array it adds the id twice, so the
        // permanent item gets this id as well.
        while (this.Elements().Count < 2)
        {
            this.array.Add(PdfString.FromBytes(id.ToByteArray(), PdfEncoding.Default));
        }
    }

    public byte[] CurrentIdBytes()
    {
        PdfString value = ArrayAccess.GetItem(this.array, 1, true, ObjectKind.String) as PdfString;
        if (value == null)
        {
            System.Guid empty = System.Guid.Empty;
            return empty.ToByteArray();
        }

        return System.Linq.Enumerable.ToArray<byte>(value);
    }

    public override string ToString()
    {
        return string.Format(ResourceStringDecoder.GetString(508450594), this.PermanentId().ToString(ResourceStringDecoder.GetString(508096398)), this.CurrentId().ToString(ResourceStringDecoder.GetString(508096398)));
    }

    internal static DocumentIdentifier Create(PdfArray array)
    {
        return NodeExtensions.GetOrCreate<DocumentIdentifier>(array, () => new DocumentIdentifier(array));
    }
}
