/// <summary>
/// Pairs a byte array with a separate Length count.
/// </summary>
internal sealed class RawBlock
{
	public int Length;

	public byte[] Bytes;
}
