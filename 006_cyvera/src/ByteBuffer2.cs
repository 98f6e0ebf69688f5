/*
 * A byte queue over one array: reads consume from position up to end, and Append adds bytes after
 * end. When the tail runs out of room, Append compacts the array or replaces it. ReadByte throws
 * at the end, while TryReadByte returns -1.
 */
using System;
using System.IO;

internal sealed class ByteBuffer2
{
	private byte[] buffer;

	private int end;

	private int position;

	public ByteBuffer2(byte[] data)
	{
		buffer = data;
		end = data.Length;
	}

	public ByteBuffer2(byte[] data, int offset, int count)
	{
		buffer = data;
		position = offset;
		end = offset + count;
	}

	/// <summary>
	/// With null data the current array is kept. A negative offset extends the readable window by
	/// count past the old end. Any other offset sets the window to offset..offset+count.
	/// </summary>
	public void SetBuffer(byte[] data, int offset, int count)
	{
		if (data == null)
		{
			if (count < 0 || end + count > buffer.Length)
			{
				throw new ArgumentException();
			}
			if (offset < 0)
			{
				position = end;
				end += count;
				return;
			}
			end = offset + count;
			position = offset;
			return;
		}
		else if (offset < 0 || count < 0 || offset + count > data.Length)
		{
			throw new ArgumentException();
		}
		buffer = data;
		end = offset + count;
		position = offset;
	}

	public void Append(byte[] data, int offset, int count)
	{
		// Locks on the instance, but only Append takes the lock; reads and SetBuffer do not.
		lock (this)
		{
			if (count < 0 || offset < 0 || count + offset > data.Length)
			{
				throw new ArgumentException();
			}
			if (end + count <= buffer.Length)
			{
				Array.Copy(data, offset, buffer, end, count);
				end += count;
			}
			else
			{
				// With no room left at the tail, the unread bytes move to index 0 if they fit
				// together with count; otherwise a new array of exactly that size replaces the old
				// one. Example: position 6, end 10, length 10, count 3. The 4 unread bytes move to
				// 0..3 and the new bytes land at 4..6.
				if (end - position + count <= buffer.Length)
				{
					Array.Copy(buffer, position, buffer, 0, end - position);
				}
				else
				{
					byte[] array = buffer;
					buffer = new byte[end - position + count];
					Array.Copy(array, position, buffer, 0, end - position);
				}
				end -= position;
				position = 0;
				Array.Copy(data, offset, buffer, end, count);
				end += count;
			}
		}
	}

	public int ReadByte()
	{
		if (position < end)
		{
			// Masking gives 0..255, which leaves -1 free as TryReadByte's end marker.
			return buffer[position++] & 0xFF;
		}
		throw new EndOfStreamException();
	}

	public int TryReadByte()
	{
		if (position < end)
		{
			return buffer[position++] & 0xFF;
		}
		return -1;
	}
}
