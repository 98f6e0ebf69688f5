/*
 * Parses three 32-bit integers from data at offset, then copies Length2 - 1 following bytes into
 * its own payload array.
 */
using System;

internal sealed class PayloadBlock : Box2
{
	public int Flags;

	public int Count;

	public int Length2;

	public byte[] Payload2;

	protected internal PayloadBlock(int type, byte[] data, int offset, int size)
		: base(type, data, offset, size)
	{
		Flags = ByteReader.ReadInt32(data, offset);
		offset += 4;
		Count = ByteReader.ReadInt32(data, offset);
		offset += 4;
		Length2 = ByteReader.ReadInt32(data, offset);
		offset += 4;
		// Rejects a length below 1, or a payload longer than the bytes that remain. The
		// subtraction form avoids int overflow: Length2 of 5 needs 4 bytes left and copies 4.
		if (Length2 < 1 || offset > data.Length || Length2 - 1 > data.Length - offset)
		{
			throw new ArgumentOutOfRangeException(nameof(data));
		}
		Payload2 = new byte[Length2 - 1];
		Array.Copy(data, offset, Payload2, 0, Length2 - 1);
	}

	public override string ToString()
	{
		return ResourceStringDecoder.GetString(508184617) + base.ToString() + ResourceStringDecoder.GetString(508268866) + System.Text.Encoding.ASCII.GetString(Payload2) + ResourceStringDecoder.GetString(508268875);
	}
}
