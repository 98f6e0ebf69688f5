internal abstract partial class ByteWriter
{
	private byte[] buffer;

	private int position;

	private int remaining;

	protected ByteWriter()
	{
	}

	/// <summary>
	/// Stores the low 8 bits of value and advances. When the last free slot is filled it calls
	/// KmFgZ, and a false result from that call is passed back to the caller.
	/// </summary>
	public virtual bool WriteByte(int value)
	{
		buffer[position] = (byte)value;
		position++;
		if (--remaining == 0 && !KmFgZ())
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Must run before WriteByte. For a 10-byte array and offset 4, writing starts at index 4 with
	/// 6 slots remaining.
	/// </summary>
	protected void Attach(byte[] target, int offset)
	{
		buffer = target;
		remaining = target.Length - offset;
		position = offset;
	}

	protected int Remaining()
	{
		return remaining;
	}

	public abstract void Complete();

	protected abstract bool KmFgZ();
}
