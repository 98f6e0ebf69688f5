/// <summary>
/// Reads single bits, most significant first, from Source, loading a new byte whenever BitIndex
/// drops below zero. A byte that follows 0xFF yields only its low seven bits. HasMarkerAhead
/// returns true when the unread bits of the current byte differ from the same low bits of 85, or
/// when more input follows. ResetBits and AttachBuffer clear the state so the next read fetches a
/// fresh byte.
/// </summary>
internal sealed class JpegBitReader
{
	internal ByteBuffer2 Source;

	internal int CurrentByte;

	internal int BitIndex = -1;

	public int ReadBit()
	{
		if (BitIndex < 0)
		{
			if ((CurrentByte & 0xFF) != 255)
			{
				CurrentByte = Source.TryReadByte();
				BitIndex = 7;
			}
			else
			{
				CurrentByte = Source.TryReadByte();
				BitIndex = 6;
			}
		}
		return (CurrentByte >> BitIndex--) & 1;
	}

	public bool HasMarkerAhead()
	{
		if (BitIndex < 0 && (CurrentByte & 0xFF) == 255)
		{
			CurrentByte = Source.TryReadByte();
			BitIndex = 6;
		}
		if (BitIndex >= 0 && (CurrentByte & ((1 << BitIndex + 1) - 1)) != 85 >> 7 - BitIndex)
		{
			return true;
		}
		if (CurrentByte != -1)
		{
			if (CurrentByte == 255 && BitIndex == 0)
			{
				if ((Source.TryReadByte() & 0xFF) >= 128)
				{
					return true;
				}
			}
			else if (Source.TryReadByte() != -1)
			{
				return true;
			}
		}
		return false;
	}

	public JpegBitReader(ByteBuffer2 source)
	{
		Source = source;
	}

	internal void ResetBits()
	{
		CurrentByte = 0;
		BitIndex = -1;
	}

	internal void AttachBuffer(byte[] buffer, int offset, int length)
	{
		Source.SetBuffer(buffer, offset, length);
		CurrentByte = 0;
		BitIndex = -1;
	}
}
