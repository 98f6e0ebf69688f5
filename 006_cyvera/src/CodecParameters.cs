/// <summary>
/// Holds codec state with no behavior: flags, an index, an entry table, counters, four data
/// buffers, eight coefficients and four bias values, all public fields.
/// </summary>
internal sealed class CodecParameters
{
	public bool IsEnabled;

	public bool IsLocked;

	public int Index;

	public EntryBuffer Table;

	public int Count;

	public int Offset;

	public DataBuffer PrimaryBuffer;

	public DataBuffer SecondaryBuffer;

	public DataBuffer TertiaryBuffer;

	public DataBuffer QuaternaryBuffer;

	public int Length;

	public bool IsReady;

	public sbyte[] Coefficients = new sbyte[8];

	public sbyte[] Bias = new sbyte[4];
}
