/*
 * Reads a fixed 14-byte segment header from Source at PayloadOffset as soon as an instance is
 * built, and formats the parsed fields as bracketed multi-line text. A static constructor sets the
 * base class's shared ErrorCode. That value then holds for every user of the static field once
 * SegmentHeader is first touched.
 */
using System;
using System.Text;

internal sealed class SegmentHeader : StreamHeaderReader
{
	internal long Offset;

	internal long Size;

	internal int Checksum;

	internal short Version;

	internal short Flags;

	internal bool IsCompressed;

	internal bool IsLast;

	static SegmentHeader()
	{
		StreamHeaderReader.ErrorCode = 69686472;
	}

	public SegmentHeader(InputStream stream, int kind)
		: base(stream, kind)
	{
		// Parsing runs in the constructor, so a new instance is already filled; calling ReadHeader
		// again re-reads from the same position.
		ReadHeader();
	}
	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder(ResourceStringDecoder.GetString(508290484)).Append(StreamHeaderReader.LineBreak).Append(ResourceStringDecoder.GetString(508296919));
		stringBuilder.Append(ResourceStringDecoder.GetString(508290443)).Append(Convert.ToString(Offset)).Append(ResourceStringDecoder.GetString(508184828));
		stringBuilder.Append(ResourceStringDecoder.GetString(508290458)).Append(Convert.ToString(Size)).Append(StreamHeaderReader.LineBreak)
			.Append(ResourceStringDecoder.GetString(508296919));
		stringBuilder.Append(ResourceStringDecoder.GetString(508290152)).Append(Convert.ToString(Checksum)).Append(ResourceStringDecoder.GetString(508184828));
		stringBuilder.Append(ResourceStringDecoder.GetString(508290163)).Append(Convert.ToString(Version)).Append(ResourceStringDecoder.GetString(508184828));
		stringBuilder.Append(ResourceStringDecoder.GetString(508290175)).Append(Convert.ToString(Flags)).Append(StreamHeaderReader.LineBreak)
			.Append(ResourceStringDecoder.GetString(508296919));
		// Each flag is shown as one of two fixed strings chosen by its value.
		stringBuilder.Append(ResourceStringDecoder.GetString(508290121)).Append(new StringBuilder(IsCompressed ? ResourceStringDecoder.GetString(508290098) : ResourceStringDecoder.GetString(508290084)).ToString());
		stringBuilder.Append(ResourceStringDecoder.GetString(508290110)).Append(new StringBuilder(IsLast ? ResourceStringDecoder.GetString(508290281) : ResourceStringDecoder.GetString(508290065)).ToString()).Append(ResourceStringDecoder.GetString(508290297))
			.Append(']');
		return stringBuilder.ToString();
	}

	internal void ReadHeader()
	{
		// Layout: bytes 0-3 give Offset, 4-7 Size, 8-9 Checksum, 10 Version and 11 Flags. Byte 12
		// marks the segment compressed only when it is zero, and byte 13 marks it last only when
		// it is exactly one.
		byte[] buffer = new byte[14];
		Source.Seek(PayloadOffset);
		Source.Read(buffer, 0, 14);
		Offset = ByteReader.ReadInt32(buffer, 0);
		Size = ByteReader.ReadInt32(buffer, 4);
		Checksum = ByteReader.ReadUInt16(buffer, 8);
		Version = (short)(buffer[10] & 0xFF);
		Flags = (short)(buffer[11] & 0xFF);
		IsCompressed = buffer[12] == 0;
		IsLast = buffer[13] == 1;
	}
}
