/// <summary>
/// Mutable holder of an index, start, length, count, payload and flags byte.
/// </summary>
internal sealed class PendingItem
{
	public int Index;
	public int Start;
	public int Length;
	public int Count;
	public Bj Payload;
	public byte Flags;
	public PendingItem()
	{}
}
