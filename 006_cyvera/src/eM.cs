/// <summary>
/// Byte source that StuffedBitReader reads from when it is given no MemoryStream: eMFgZ returns
/// the next byte, or -1 at the end. Written from that caller.
/// </summary>
internal abstract class eM
{
    public abstract int eMFgZ();
}
