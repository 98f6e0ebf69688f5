/*
 * Holds a non-null byte array without copying it, and CopyData returns a new shallow copy on each
 * call.
 */
using System;

#region Structures

internal sealed class ByteBuffer3
{
    private byte[] data;
    public ByteBuffer3(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508452812));
        }
        this.data = data;
    }
    public byte[] CopyData()
    {
        return (byte[])data.Clone();
    }
}
#endregion
