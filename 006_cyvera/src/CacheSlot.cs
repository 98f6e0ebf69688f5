/// <summary>
/// Mutable slot record; SlotCount gives zero while Slots is null, otherwise the array length.
/// </summary>
internal sealed class CacheSlot
{
	public long Stamp;

	public byte Marker;

	public int Used;

	public int Capacity;

	public int[] Slots;

	public object Owner;

	public int SlotCount()
	{
		if (Slots == null)
		{
			return 0;
		}
		return Slots.Length;
	}
}
