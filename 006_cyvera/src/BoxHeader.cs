/// <summary>
/// Eight-byte box header: Size is read from the four bytes at offset, and TypeCode from the next
/// four.
/// </summary>
internal sealed class BoxHeader : Box2
{
    public int Size;
    public int TypeCode;
    public int Position;

    protected internal BoxHeader(int type, byte[] data, int offset, int length)
        : base(type, data, offset, length)
    {
        Size = ByteReader.ReadInt32(data, offset);
        TypeCode = ByteReader.ReadInt32(data, offset + 4);
    }
}
