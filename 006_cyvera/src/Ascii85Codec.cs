/*
 * Decodes and encodes ASCII85 data for the PDF filter named by FilterName. Decoding stops at '~',
 * turns each five base-85 digits into four bytes and expands 'z' to four zero bytes. Encoding
 * packs four bytes into a 32-bit value and writes five digits, or 'z' for an all-zero group, and a
 * short final group of n bytes gets n + 1 digits.
 */
using System.IO;
using System.Linq;

internal sealed class Ascii85Codec : ObjectItem
{
  public Ascii85Codec()
  {
  }

  public override FilterLevel Level => FilterLevel.None;

  internal override PdfName FilterName => PdfName.VA;

  private protected override byte[] Ascii85Decode(byte[] data)
  {
    MemoryStream memoryStream = new MemoryStream();
    int length = 0;
    int[] numArray = new int[5];
    for (int index = 0; index < data.Length; ++index)
    {
      int num = (int) data[index];
      if (num == 126)
        break;
      // Characters for which PdfReader.Z returns true are skipped and leave the current group
      // unchanged.
      if (!PdfReader.Z(num, true))
      {
        // 'z' means four zero bytes only at a group boundary; inside a group it fails the range
        // check below and throws.
        if (num == 122 && length == 0)
        {
          memoryStream.WriteByte((byte) 0);
          memoryStream.WriteByte((byte) 0);
          memoryStream.WriteByte((byte) 0);
          memoryStream.WriteByte((byte) 0);
        }
        else
        {
          if (num < 33 || num > 117)
            throw new IOException(ResourceStringDecoder.GetString(508153763));
          // length counts the digits held in numArray for the current group and goes back to 0
          // after each full group.
          numArray[length] = num - 33;
          ++length;
          if (length == 5)
          {
            length = 0;
            int num1 = 0;
            // The int may wrap for large groups, but only its low 32 bits are written, so the four
            // bytes are unaffected.
            for (int index1 = 0; index1 < 5; ++index1)
              num1 = num1 * 85 + numArray[index1];
            memoryStream.WriteByte((byte) (num1 >> 24));
            memoryStream.WriteByte((byte) (num1 >> 16));
            memoryStream.WriteByte((byte) (num1 >> 8));
            memoryStream.WriteByte((byte) num1);
          }
        }
      }
    }
    // A short final group has its missing digits replaced by fixed constants and yields one byte
    // fewer than its digit count, e.g. three digits give two bytes; a single leftover digit writes
    // nothing.
    int num2 = 0;
    if (length == 2)
    {
      num2 = numArray[0] * 85 * 85 * 85 * 85 + numArray[1] * 85 * 85 * 85 + 85 * 85 * 85 + 7225 + 85;
      memoryStream.WriteByte((byte) (num2 >> 24));
    }
    else if (length == 3)
    {
      num2 = numArray[0] * 85 * 85 * 85 * 85 + numArray[1] * 85 * 85 * 85 + numArray[2] * 85 * 85 + 7225 + 85;
      memoryStream.WriteByte((byte) (num2 >> 24));
      memoryStream.WriteByte((byte) (num2 >> 16));
    }
    else if (length == 4)
    {
      num2 = numArray[0] * 85 * 85 * 85 * 85 + numArray[1] * 85 * 85 * 85 + numArray[2] * 85 * 85 + numArray[3] * 85 + 85;
      memoryStream.WriteByte((byte) (num2 >> 24));
      memoryStream.WriteByte((byte) (num2 >> 16));
      memoryStream.WriteByte((byte) (num2 >> 8));
    }
    return memoryStream.ToArray();
  }

  private void WriteGroup(ByteBuffer output, uint value, byte[] buffer, int count)
  {
    // Digits are produced from the last position backwards, then only the first count of them are
    // written.
    for (int index = buffer.Length - 1; index >= 0; --index)
    {
      buffer[index] = (byte) ((uint) (byte) ((uint) value % 85U) + 33U);
      value /= 85U;
    }
    for (int index = 0; index < count; ++index)
      output.Add(buffer[index]);
  }

  private protected override byte[] Ascii85Encode(byte[] data)
  {
    ByteBuffer byteCollection = new ByteBuffer();
    byte[] groupBuffer = new byte[5];
    int num1 = 0;
    uint num2 = 0;
    for (int index = 0; index < data.Length; ++index)
    {
      byte current = data[index];
      if (num1 >= 3)
      {
        uint num3 = num2 | (uint) current;
        if (num3 == 0U)
        {
          byteCollection.Add((byte) 122);
        }
        else
        {
          this.WriteGroup(byteCollection, num3, groupBuffer, groupBuffer.Length);
        }
        num2 = 0U;
        num1 = 0;
      }
      else
      {
        num2 |= (uint) current << 24 - num1 * 8;
        ++num1;
      }
    }
    if (num1 > 0)
      this.WriteGroup(byteCollection, num2, groupBuffer, num1 + 1);
    return byteCollection.ToArray<byte>();
  }
}
