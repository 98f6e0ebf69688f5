/// <summary>
/// Immutable record of a range within a byte buffer, with compression and encryption flags and an
/// optional filter level (encryption defaults to false, the level to null). Nothing here checks
/// that offset and length fit the buffer, and GetData returns the stored array itself, so callers
/// apply Offset and Length.
/// </summary>
internal sealed class StreamInfo2
{
    private readonly byte[] data;
    private readonly bool compressed;
    private readonly bool encrypted;
    private readonly int offset;
    private readonly int length;
    private readonly FilterLevel? version;

    public StreamInfo2(byte[] data, int offset, int length, bool compressed, bool encrypted = false, FilterLevel? version = default)
    {
        this.data = data;
        this.compressed = compressed;
        this.encrypted = encrypted;
        this.offset = offset;
        this.length = length;
        this.version = version;
    }

    public bool IsCompressed()
    {
        return compressed;
    }

    public bool IsEncrypted()
    {
        return encrypted;
    }

    public int Offset()
    {
        return offset;
    }

    public int Length()
    {
        return length;
    }

    public FilterLevel? Version()
    {
        return version;
    }

    public byte[] GetData()
    {
        return data;
    }
}
