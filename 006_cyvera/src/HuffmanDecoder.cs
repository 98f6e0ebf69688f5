/// <summary>
/// Plain data holder: a HuffmanTable plus fixed-size count, offset, symbol and byte arrays,
/// allocated per instance.
/// </summary>
internal sealed class HuffmanDecoder
{
  public HuffmanTable Tree;
  public int[] LengthCounts = new int[18];
  public int[] Offsets = new int[17];
  public int[] Symbols = new int[256];
  public byte[] Buffer = new byte[256];
}
