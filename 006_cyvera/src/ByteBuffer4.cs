/// <summary>
/// Abstract base that owns a byte array sized at construction, reads single bytes by index and
/// leaves Length to subclasses.
/// </summary>
internal abstract class ByteBuffer4
{
	protected internal byte[] buffer;

	public virtual byte ReadByte(int index)
	{
		return buffer[index];
	}

	public abstract int Length();

	protected internal ByteBuffer4(int size)
	{
		buffer = new byte[size];
	}
}
