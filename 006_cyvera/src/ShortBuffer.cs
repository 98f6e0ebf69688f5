/// <summary>
/// Fixed 64-entry short array whose indexer reads and writes cells directly.
/// </summary>
internal sealed class ShortBuffer
{
    internal short[] cells = new short[64];

    public ShortBuffer()
    {
    }

    public short this[int index]
    {
        get 
        {
            return cells[index];
        }
        set 
        {
            cells[index] = value;
        }
    }
}
