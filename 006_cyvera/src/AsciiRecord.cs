/*
 * Parses a tag record made of two 4-byte integers followed by a zero-terminated ASCII label.
 * ToString prints the label.
 */
using System;
using System.Text;

internal sealed class AsciiRecord : Box2
{
	public int Major;

	public int Minor;

	public byte[] Label;

	protected internal AsciiRecord(int tag, byte[] data, int offset, int length)
		: base(tag, data, offset, length)
	{
		Major = ByteReader.jvj(data, offset);
		offset += 4;
		Minor = ByteReader.jvj(data, offset);
		offset += 4;
		int num = 0;
		// Counts bytes up to the first zero. A zero byte must occur inside data, otherwise
		// indexing runs past the array and throws.
		while (data[offset + num] != 0)
		{
			num++;
		}
		Label = new byte[num];
		Array.Copy(data, offset, Label, 0, num);
	}

	public override string ToString()
	{
		return ResourceStringDecoder.GetString(508184617) + base.ToString() + ResourceStringDecoder.GetString(508268866) + Encoding.ASCII.GetString(Label, 0, Label.Length) + ResourceStringDecoder.GetString(508268875);
	}
}
