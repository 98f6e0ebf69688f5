/// <summary>
/// Reads big-endian integers and byte runs from a byte array using two coordinates: a fixed start
/// offset and a moving absolute position. The indexer, the methods ending in At, and CopyBytes
/// address bytes relative to the start and leave the position alone. ReadByte, ReadUInt16,
/// ReadInt32, ReadBytes and MatchBytes read at the absolute position and advance it. A child cursor
/// shares the parent's array, so a write through either indexer is visible to both.
/// </summary>
sealed class ByteCursor
{
    private byte[] compressedData;
    private int offset;
    private int max;

    public ByteCursor(byte[] buf)
    {
        this.compressedData = buf;
        this.offset = 0;
        this.max = 0;
    }

    /// <summary>
    /// The child starts at the parent's start offset plus offset_diff, not at the parent's current
    /// position, and its position begins there, so its GetConsumed starts at zero.
    /// </summary>
    public ByteCursor(ByteCursor buf, int offset_diff)
    {
        this.compressedData = buf.compressedData;
        this.offset = buf.offset + offset_diff;
        this.max = this.offset;
    }

    public byte this[int index]
    {
        get => this.compressedData[this.offset + index];
        set => this.compressedData[this.offset + index] = value;
    }

    /// <summary>
    /// GetLength counts bytes from the start offset to the array end, and GetConsumed is position
    /// minus start, so GetRemaining is the part of that span after the position.
    /// </summary>
    public int GetLength() => this.compressedData.Length - this.offset;
    public int GetRemaining() => this.GetLength() - this.GetConsumed();
    public int GetConsumed() => this.max - this.offset;
    /// <summary>
    /// Takes an absolute array index, not one relative to the start offset.
    /// </summary>
    public void SetPosition(int i) => this.max = i;
    public int GetPosition() => this.max;
    public int GetStart() => this.offset;
    public byte ReadByte() => this.compressedData[this.max++];

    public int ReadUInt16()
    {
        var n = this.compressedData[this.max] << 8 | this.compressedData[this.max + 1];
        this.max += 2;
        return n;
    }

    public int ReadUInt16At(int index)
    {
        var index_2 = this.offset + index;
        return this.compressedData[index_2] << 8 | this.compressedData[index_2 + 1];
    }

    public int ReadInt32()
    {
        // The value is built in an int, so a first byte of 0x80 or more gives a negative result.
        var n = this.compressedData[this.max] << 24 | this.compressedData[this.max + 1] << 16 | this.compressedData[this.max + 2] << 8 | this.compressedData[this.max + 3];
        this.max += 4;
        return n;
    }

    public int ReadInt32At(int index)
    {
        var index_2 = this.offset + index;
        return this.compressedData[index_2] << 24 | this.compressedData[index_2 + 1] << 16 | this.compressedData[index_2 + 2] << 8 | this.compressedData[index_2 + 3];
    }

    public uint ReadUInt32At(int index)
    {
        uint num;
        // With four or fewer bytes left from index, the loop path runs, and it gives the same word
        // when exactly four remain. The bytes present fill the high end and missing ones read as
        // zero, so two bytes 0x12 0x34 give 0x12340000. An index at or past the end returns 0.
        if (index + 4 < this.GetLength())
        {
            num = ((uint)this[index] << 24) | ((uint)this[index + 1] << 16) | ((uint)this[index + 2] << 8) | (uint)this[index + 3];
        }
        else
        {
            if (index >= this.GetLength())
            {
                return 0U;
            }
            num = 0U;
            for (int i = 0; i < this.GetLength() - index; i++)
            {
                num |= ((uint)this[index + i]) << ((3 - i) << 3);
            }
        }
        return num;
    }

    /// <summary>
    /// Reads like ReadUInt32At, but an index at or past the end returns true and leaves value
    /// untouched; otherwise it stores the word and returns false.
    /// </summary>
    public bool ReadUInt32OrEnd(int index, ref uint value)
    {
        uint num;
        if (index + 4 < this.GetLength())
        {
            num = ((uint)this[index] << 24) | ((uint)this[index + 1] << 16) | ((uint)this[index + 2] << 8) | (uint)this[index + 3];
        }
        else
        {
            if (index >= this.GetLength())
            {
                return true;
            }
            num = 0U;
            for (int i = 0; i < this.GetLength() - index; i++)
            {
                num |= ((uint)this[index + i]) << ((3 - i) << 3);
            }
        }
        value = num;
        return false;
    }

    public void ReadBytes(sbyte[] target, int count)
    {
        for (int i = 0; i < count; i++)
        {
            target[i] = (sbyte)this.ReadByte();
        }
    }

    public void ReadBytes(byte[] target, int count)
    {
        for (int i = 0; i < count; i++)
        {
            target[i] = this.ReadByte();
        }
    }

    public void ReadBytes(byte[] target, int start, int count)
    {
        for (int i = 0; i < count; i++)
        {
            target[start + i] = this.ReadByte();
        }
    }

    public void CopyBytes(int index, byte[] target, int start, int count)
    {
        for (int i = 0; i < count; i++)
        {
            target[start + i] = this[index + i];
        }
    }

    public void CopyBytes(int index, sbyte[] target, int start, int count)
    {
        for (int i = 0; i < count; i++)
        {
            target[start + i] = (sbyte)this[index + i];
        }
    }

    /// <summary>
    /// Consumes bytes as it compares and stops at the first mismatch, which leaves the position
    /// just past the mismatched byte.
    /// </summary>
    public bool MatchBytes(byte[] expected)
    {
        for (int i = 0; i < expected.Length; i++)
        {
            if (expected[i] != this.ReadByte())
            {
                return false;
            }
        }
        return true;
    }
}
