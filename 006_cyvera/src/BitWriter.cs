/*
 * Packs values into a fixed-size byte array. WriteBits collects bits least-significant first in a
 * 32-bit buffer and moves them out two bytes at a time. The byte and integer writers append
 * directly at writePosition. ReadBytes and ToArray drain the array from readPosition and set both
 * positions back to zero once everything written has been taken. Pending bits reach the array only
 * through WriteBits, FlushBits or ReadBytes, so call FlushBits before any byte writes that must
 * come after the bits.
 */
using System;

internal class BitWriter
{
    private int bitCount = 0;

    private uint bitBuffer = 0u;

    protected byte[] bytes;

    private int writePosition = 0;

    private int readPosition = 0;

    public BitWriter()
        : this(4096)
    {
    }

    /// <summary>
    /// The array never grows and every write indexes it directly, so unread output must fit within
    /// capacity, which is 4096 by default.
    /// </summary>
    public BitWriter(int capacity)
    {
        bytes = new byte[capacity];
    }

    public void FlushBits()
    {
        if (bitCount > 0)
        {
            bytes[writePosition++] = (byte)bitBuffer;
            // More than eight pending bits need a second byte; with 11 bits pending, the low byte
            // is written first and then bits 8 to 10.
            if (bitCount > 8)
            {
                bytes[writePosition++] = (byte)(bitBuffer >> 8);
            }
        }
        bitBuffer = 0u;
        bitCount = 0;
    }

    public int ReadBytes(byte[] target, int offset, int count)
    {
        // A full pending byte is moved into the array before copying, so the reader can see it;
        // fewer than eight bits stay buffered.
        if (bitCount >= 8)
        {
            bytes[writePosition++] = (byte)bitBuffer;
            bitBuffer >>= 8;
            bitCount -= 8;
        }
        // Asking for more than is available returns only what is left and rewinds both positions;
        // for example, with read at 4, write at 10 and count 20, six bytes are copied and 6 is
        // returned.
        if (count > writePosition - readPosition)
        {
            count = writePosition - readPosition;
            Array.Copy(bytes, readPosition, target, offset, count);
            readPosition = 0;
            writePosition = 0;
            return count;
        }
        Array.Copy(bytes, readPosition, target, offset, count);
        readPosition += count;
        return count;
    }

    public void Reset()
    {
        readPosition = (writePosition = (bitCount = 0));
    }

    public byte[] ToArray()
    {
        byte[] result = new byte[writePosition - readPosition];
        Array.Copy(bytes, readPosition, result, 0, result.Length);
        readPosition = 0;
        writePosition = 0;
        return result;
    }

    public void WriteBits(int value, int count)
    {
        // value is shifted above the bits already held, so it must fit in count bits or its high
        // bits overlap later writes. For example, with 12 bits held, writing 7 more gives 19, two
        // bytes go out and 3 bits remain.
        bitBuffer |= (uint)(value << bitCount);
        bitCount += count;
        if (bitCount >= 16)
        {
            bytes[writePosition++] = (byte)bitBuffer;
            bytes[writePosition++] = (byte)(bitBuffer >> 8);
            bitBuffer >>= 16;
            bitCount -= 16;
        }
    }

    public void WriteBytes(byte[] source, int offset, int count)
    {
        Array.Copy(source, offset, bytes, writePosition, count);
        writePosition += count;
    }

    public void WriteByte(int value)
    {
        bytes[writePosition++] = (byte)value;
    }

    public void WriteInt32(int value)
    {
        bytes[writePosition++] = (byte)value;
        bytes[writePosition++] = (byte)(value >> 8);
        bytes[writePosition++] = (byte)(value >> 16);
        bytes[writePosition++] = (byte)(value >> 24);
    }

    public void WriteInt16(int value)
    {
        bytes[writePosition++] = (byte)value;
        bytes[writePosition++] = (byte)(value >> 8);
    }

    public void WriteInt16BigEndian(int value)
    {
        bytes[writePosition++] = (byte)(value >> 8);
        bytes[writePosition++] = (byte)value;
    }

    public int GetBitCount()
    {
        return bitCount;
    }

    public bool IsEmpty()
    {
        return writePosition == 0;
    }
}
