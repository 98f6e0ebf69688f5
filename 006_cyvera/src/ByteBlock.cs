/// <summary>
/// Keeps a byte value and an int length beside a zero-filled byte array whose size comes from the
/// separate len argument.
/// </summary>
sealed class ByteBlock
{
    byte value;
    int length;
    byte[] data;

    internal ByteBlock(byte value, int length, int len)
    {
        this.value = value;
        this.length = length;
        this.data = new byte[len];
    }

    public byte GetValue() => value;
    public int GetLength() => this.length;
    public byte[] GetData() => this.data;
}
