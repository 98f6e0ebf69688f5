/*
 * Plain mutable record of packet fields. The constructor sets nothing, so all fields start at
 * their defaults.
 */
using System;

internal sealed class PacketInfo {
    public int Index;
    public int Count;
    public ByteCursor Track;

    public int Channel;
    public int Flags;
    public uint Timestamp;

    public int Size;
    public PacketInfo()
    {
        return;
    }
}
