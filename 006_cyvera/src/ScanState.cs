/*
 * Plain mutable holder of per-scan fields and a link to the owning PacketHeader; it has no
 * behaviour.
 */
#nullable disable

#nullable enable
internal sealed class ScanState
{
  public int Index;
  public uint Start;
  public uint End;
  public int Width;
  public int Height;
  public int Depth;
  public bool IsMarked;
  public int Level;
  public byte Flags;
  public PacketHeader Owner;
}
