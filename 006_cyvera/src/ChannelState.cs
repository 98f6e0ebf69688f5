/// <summary>
/// Mutable record for one channel: packet header, index, length, two flags and four samples.
/// </summary>
internal sealed class ChannelState
{
    public bool IsActive;
    public PacketHeader Channel;
    public int Index;
    public int Length;
    public bool IsLocked;
    public sbyte[] Samples = new sbyte[4];
}
