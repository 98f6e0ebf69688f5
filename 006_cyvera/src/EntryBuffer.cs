/*
 * Holds a list filled with count new PacketHeader objects; a zero or negative count leaves it
 * empty.
 */
using System.Collections.Generic;

internal sealed class EntryBuffer
{
	public List<PacketHeader> Items = new List<PacketHeader>();

	public EntryBuffer(int count)
	{
		while (count > 0)
		{
			Items.Add(new PacketHeader());
			count--;
		}
	}

	public int GetCount()
	{
		return Items.Count;
	}
}
