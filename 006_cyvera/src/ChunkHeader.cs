/// <summary>
/// Reads fixed fields from a byte array at offset and passes length to the base; the reads
/// overlap, with Length4 and StartRef both at offset + 4, and EndRef and Flags both at offset + 12.
/// </summary>
internal sealed class ChunkHeader : Box2
{
	public int Start2;

	public int Length4;

	public TagValue StartRef;

	public TagValue EndRef;

	public int Flags;

	protected internal ChunkHeader(int type, byte[] data, int offset, int length)
		: base(type, data, offset, length)
	{
		Start2 = ByteReader.ReadInt32(data, offset);
		Length4 = ByteReader.ReadInt32(data, offset + 4);
		StartRef = ByteReader.ReadTag(data, offset + 4);
		EndRef = ByteReader.ReadTag(data, offset + 12);
		Flags = ByteReader.ReadInt32(data, offset + 12);
	}
}
