/// <summary>
/// Keeps a non-null byte array and returns a fresh copy from each GetBytes call, so callers cannot
/// change the stored bytes.
/// </summary>
internal sealed class ByteArrayHolder
{
    private byte[] bytes;

    public ByteArrayHolder(byte[] bytes)
    {
        if (bytes == null)
        {
            throw new System.ArgumentNullException(ResourceStringDecoder.GetString(508451321));
        }
        this.bytes = bytes;
    }

    public byte[] GetBytes()
    {
        return (byte[])bytes.Clone();
    }
}
