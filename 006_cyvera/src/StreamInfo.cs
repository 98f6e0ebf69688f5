/*
 * Parses a record of three 32-bit integers followed by Count 16-bit entries, and offers helpers
 * that scale integers to and from fractions.
 */
#nullable disable
using System;
using System.Text;

#nullable enable
internal sealed class StreamInfo : Box2
{
  public int Version;
  public int Checksum;
  public int Count;
  public int[] Entries;

  protected internal StreamInfo(int type, byte[] vtBuf, int offset, int length)
    : base(type, vtBuf, offset, length)
  {
    this.Version = ByteReader.ReadInt32(vtBuf, offset);
    this.Checksum = ByteReader.ReadInt32(vtBuf, offset + 4);
    this.Count = ByteReader.ReadInt32(vtBuf, offset + 8);
    // The bound uses long arithmetic so a huge Count cannot overflow; Count 3 at offset 0 needs 18
    // bytes.
    if (this.Count < 0 || (long) offset + 12L + (long) this.Count * 2L > (long) vtBuf.Length)
      throw new IndexOutOfRangeException();
    this.Entries = new int[this.Count];
    for (int index = 0; index < this.Count; ++index)
      this.Entries[index] = (int) ByteReader.ReadInt16(vtBuf, offset + 12 + index * 2) & (int) ushort.MaxValue;
  }

  private static readonly string newLine = Environment.NewLine;

  public override string ToString()
  {
    return new StringBuilder("VariationAxisRecord[").Append(base.ToString()).Append(" axisTag=").Append(Convert.ToString(this.Count)).Append(" (").Append(Convert.ToString(this.Entries.Length)).Append(" user coords) ").Append(']').ToString();
  }

  public static double GetShortName(int value) => (double) value / (double) ushort.MaxValue;

  public static short FromNormalized(double value)
  {
    // Inverse of GetShortName with rounding: 1.0 gives 65535, which the short cast stores as -1,
    // and the unsigned mask above reads back as 65535.
    return (short) Math.Floor(value * (double) ushort.MaxValue + 0.5);
  }

  /// <summary>
  /// Divides by 256, so 640 gives 2.5.
  /// </summary>
  public static double GetLongName(int value) => (double) value / 256.0;

  public int GetEntry(int index) => this.Entries[index];
}
