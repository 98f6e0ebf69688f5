/*
 * Reads a table of fixed 4-byte entries from the stream region between PayloadOffset and
 * EndOffset. Each entry yields a 16-bit value from its first bytes and single bytes at offsets 2
 * and 3. The constructor loads every entry eagerly, so the accessors and ToString only index into
 * the stored list and never touch the stream again.
 */
using System;
using System.Collections;
using System.Text;

internal sealed class IndexTable : StreamHeaderReader
{
	private int entryCount;

	/// <summary>
	/// A synchronized ArrayList of 4-byte arrays, one per entry, in stream order.
	/// </summary>
	private ArrayList entries = ArrayList.Synchronized(new ArrayList(10));

	public IndexTable(InputStream stream, int offset)
		: base(stream, offset)
	{
		ReadEntries();
	}

	static IndexTable()
	{
		// ErrorCode is a static on the base class, so this assignment affects every
		// StreamHeaderReader, and the last subclass to initialise sets the value.
		StreamHeaderReader.ErrorCode = 1668112752;
	}

	public int GetEntryCount()
	{
		return entryCount;
	}

	internal void ReadEntries()
	{
		// The entry count is the payload length divided by 4; a 16-byte payload gives 4 entries.
		entryCount = (EndOffset - PayloadOffset) / 4;
		// Seeks to the payload start so the 4-byte reads that follow are sequential.
		Source.eMFgZ(PayloadOffset);
		for (int i = PayloadOffset; i < EndOffset; i += 4)
		{
			byte[] item = new byte[4];
			Source.eMFgZ(item, 0, 4);
			entries.Add(item);
		}
	}

	public int GetMessage(int index)
	{
		// The mask keeps the low 16 bits of ByteReader.jvi's result, giving 0..65535. The index
		// must be below GetEntryCount, or the list throws.
		return ByteReader.jvi((byte[])entries[index], 0) & 0xFFFF;
	}

	public short GetType(int index)
	{
		// The byte is masked to 0..255 before widening, so the short is never negative.
		return (short)(((byte[])entries[index])[2] & 0xFF);
	}

	public short GetFlags(int index)
	{
		return (short)(((byte[])entries[index])[3] & 0xFF);
	}

	public override string ToString()
	{
		// Writes the count and then, for every entry, the same three fields the public getters
		// return, decoded the same way.
		StringBuilder stringBuilder = new StringBuilder(ResourceStringDecoder.GetString(508290528)).Append(ResourceStringDecoder.GetString(508296919));
		stringBuilder.Append(ResourceStringDecoder.GetString(508290556)).Append(Convert.ToString(entryCount));
		IEnumerator enumerator = entries.GetEnumerator();
		while (enumerator.MoveNext())
		{
			byte[] array = (byte[])enumerator.Current;
			stringBuilder.Append(StreamHeaderReader.LineBreak).Append(ResourceStringDecoder.GetString(508296919)).Append(ResourceStringDecoder.GetString(508290510))
				.Append(Convert.ToString(ReadMessage(array)))
				.Append(ResourceStringDecoder.GetString(508184828));
			stringBuilder.Append(ResourceStringDecoder.GetString(508290522)).Append(Convert.ToString(ReadType(array))).Append(ResourceStringDecoder.GetString(508184828));
			stringBuilder.Append(ResourceStringDecoder.GetString(508290471)).Append(Convert.ToString(ReadFlags(array)));
		}
		stringBuilder.Append(']');
		return stringBuilder.ToString();
	}

	private int ReadMessage(byte[] entry)
	{
		return ByteReader.jvi(entry, 0) & 0xFFFF;
	}

	private short ReadType(byte[] entry)
	{
		return (short)(entry[2] & 0xFF);
	}

	private short ReadFlags(byte[] entry)
	{
		return (short)(entry[3] & 0xFF);
	}
}
