/*
 * Gathers bytes of any length into fixed-size blocks and passes each full block to the
 * ICryptoTransform. Only a partial tail is kept between calls, and Finish hands that tail to
 * TransformFinalBlock. Clear and the finalizer zero the buffer.
 */
using System;
using System.Security.Cryptography;

internal sealed class BlockBuffer
{
    private ICryptoTransform transform;

    private byte[] buffer;

    private int blockSize;

    private int count;

    public BlockBuffer(ICryptoTransform transform) : this(transform, transform.InputBlockSize)
    {
    }

    public BlockBuffer(ICryptoTransform transform, int blockSize)
    {
        this.transform = transform;
        this.blockSize = blockSize;
        buffer = new byte[blockSize];
    }

    ~BlockBuffer()
    {
        Array.Clear(buffer, 0, blockSize);
    }

    public void Clear()
    {
        Array.Clear(buffer, 0, blockSize);
        count = 0;
    }

    public void Write(byte[] data)
    {
        WriteRange(data, 0, data.Length);
    }

    /// <summary>
    /// With blockSize 16, count 10 and length 30: 6 bytes fill the buffer, which is transformed; 24
    /// / 16 = 1 further block is transformed directly from data; the last 8 bytes become the new
    /// tail.
    /// </summary>
    public void WriteRange(byte[] data, int offset, int length)
    {
        int copied = Math.Min(blockSize - count, length);
        Buffer.BlockCopy(data, offset, buffer, count, copied);
        count += copied;
        if (count != blockSize)
        {
            return;
        }

        transform.TransformBlock(buffer, 0, blockSize, buffer, 0);
        int blocks = (length - copied) / blockSize;
        for (int i = 0; i < blocks; i++)
        {
            transform.TransformBlock(data, copied + offset, blockSize, buffer, 0);
            copied += blockSize;
        }

        count = length - copied;
        if (count > 0)
        {
            Buffer.BlockCopy(data, offset + copied, buffer, 0, count);
        }
    }

    public byte[] Finish()
    {
        return transform.TransformFinalBlock(buffer, 0, count);
    }
}
