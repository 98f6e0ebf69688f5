/*
 * Circular 32 KB byte window. position is the next write index masked to 32767, and count is how
 * many written bytes have not yet been read out. WriteByte, CopyFromWindow and ReadFrom add bytes
 * and throw once count would exceed 32768. Read drains the oldest pending bytes, and Reset empties
 * the window.
 */
using System;

internal sealed class InflateWindow
{
	private int position;

	private int count;

	private byte[] window = new byte[32768];

	public void WriteByte(int value)
	{
		if (this.count++ == 32768)
		{
			throw new InvalidOperationException(ResourceStringDecoder.GetString(508144168));
		}
		this.window[this.position++] = (byte)value;
		this.position &= 32767;
	}

	private void CopyWrapped(int source, int length, int distance)
	{
		while (length-- > 0)
		{
			this.window[this.position++] = this.window[source++];
			this.position &= 32767;
			source &= 32767;
		}
	}

	public void CopyFromWindow(int length, int distance)
	{
		this.count += length;
		if (this.count > 32768)
		{
			throw new InvalidOperationException(ResourceStringDecoder.GetString(508144168));
		}
		// Start of the back-reference, wrapped around the buffer: position 5 and distance 10 give
		// 32763.
		int source = (this.position - distance) & 32767;
		int border = 32768 - length;
		// The fast path applies only when neither the source nor the destination can run past the
		// end. When length exceeds distance the copy goes byte by byte, so distance 1 with length
		// 4 repeats the last byte four times.
		if (source <= border && this.position < border)
		{
			if (length <= distance)
			{
				Array.Copy(this.window, source, this.window, this.position, length);
				this.position += length;
				return;
			}
			while (length-- > 0)
			{
				this.window[this.position++] = this.window[source++];
			}
		}
		else
		{
			this.CopyWrapped(source, length, distance);
		}
	}

	public int ReadFrom(BitBuffer input, int length)
	{
		// Limited by the free space and by what input.u() reports. A read that crosses the buffer
		// end is split, and the second part is read only if the first filled the tail.
		length = Math.Min(Math.Min(length, 32768 - this.count), input.u());
		int tail = 32768 - this.position;
		int read;
		if (length > tail)
		{
			read = input.Z(this.window, this.position, tail);
			if (read == tail)
			{
				read += input.Z(this.window, 0, length - tail);
			}
		}
		else
		{
			read = input.Z(this.window, this.position, length);
		}
		this.position = ((this.position + read) & 32767);
		this.count += read;
		return read;
	}

	/// <summary>
	/// Allowed only while count is 0. A dictionary longer than 32768 bytes keeps only its last
	/// 32768. Only position moves, so these bytes serve as back-reference history rather than
	/// pending output.
	/// </summary>
	public void SetWindow(byte[] dictionary, int offset, int length)
	{
		if (dictionary == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508144186));
		}
		if (this.count > 0)
		{
			throw new InvalidOperationException();
		}
		if (length > 32768)
		{
			offset += length - 32768;
			length = 32768;
		}
		Array.Copy(dictionary, offset, this.window, 0, length);
		this.position = (length & 32767);
	}

	public int GetFreeSpace()
	{
		return 32768 - this.count;
	}

	public int GetAvailable()
	{
		return this.count;
	}

	public int Read(byte[] output, int offset, int length)
	{
		int end = this.position;
		if (length > this.count)
		{
			length = this.count;
		}
		else
		{
			// end is the index just past the requested bytes, counted from the oldest pending
			// byte.
			end = ((this.position - this.count + length) & 32767);
		}
		int copied = length;
		// A positive tail means the data wraps. Position 10, count 30 and length 30 give end 10
		// and tail 20, so 20 bytes are copied from index 32748 and then 10 from index 0.
		int tail = length - end;
		if (tail > 0)
		{
			Array.Copy(this.window, 32768 - tail, output, offset, tail);
			offset += tail;
			length = end;
		}
		Array.Copy(this.window, end - length, output, offset, length);
		this.count -= copied;
		if (this.count < 0)
		{
			throw new InvalidOperationException();
		}
		return copied;
	}

	public void Reset()
	{
		this.count = (this.position = 0);
	}
}
