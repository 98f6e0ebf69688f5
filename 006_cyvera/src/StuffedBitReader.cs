/*
 * Reads bits most significant first from either an eM source or a MemoryStream, chosen by the
 * constructor. When a byte is 0xFF, the following byte is fetched at once into marker. That byte
 * then supplies only its low 7 bits, so one bit is skipped after each 0xFF.
 */
using System.IO;

internal sealed class StuffedBitReader
{
    internal eM source;
    internal MemoryStream memory;
    internal bool isStream;
    internal int current;
    internal int bitsLeft;
    internal int marker;

    internal StuffedBitReader(eM source)
    {
        this.source = source;
        this.isStream = false;
    }

    internal StuffedBitReader(MemoryStream memory)
    {
        this.memory = memory;
        this.isStream = true;
    }

    internal int ReadBit()
    {
        if (this.bitsLeft == 0)
        {
            this.Fill();
        }
        this.bitsLeft--;
        return (this.current >> this.bitsLeft) & 1;
    }

    internal int ReadBits(int count)
    {
        if (count <= this.bitsLeft)
        {
            return (this.current >> (this.bitsLeft -= count)) & ((1 << count) - 1);
        }
        // Otherwise it drains the buffered bits, refills and repeats. With 3 bits left and count
        // 10, it takes those 3, refills to 8, then appends the top 7 bits, for 10 bits in all.
        int result = 0;
        do
        {
            result <<= this.bitsLeft;
            count -= this.bitsLeft;
            result |= this.ReadBits(this.bitsLeft);
            this.Fill();
        }
        while (count > this.bitsLeft);
        result <<= count;
        result |= (this.current >> (this.bitsLeft -= count)) & ((1 << count) - 1);
        return result;
    }

    internal void Reset()
    {
        // current is set to 0 rather than left as it was, so the next Fill reads a fresh byte
        // instead of replaying the saved marker.
        this.current = 0;
        this.bitsLeft = 0;
    }

    /// <summary>
    /// isStream keeps the value the constructor set, so this changes what is read only when the
    /// reader was built from an eM.
    /// </summary>
    internal void ResetSource(eM source)
    {
        this.source = source;
        this.current = 0;
        this.bitsLeft = 0;
    }

    internal void ResetStream(MemoryStream memory)
    {
        this.memory = memory;
        this.current = 0;
        this.bitsLeft = 0;
    }

    private void Fill()
    {
        if (this.current != 255)
        {
            this.current = this.NextByte();
            this.bitsLeft = 8;
            if (this.current == 255)
            {
                this.marker = this.NextByte();
            }
        }
        else
        {
            this.current = this.marker;
            this.bitsLeft = 7;
        }
    }

    private int NextByte()
    {
        return this.isStream ? this.memory.ReadByte() : this.source.eMFgZ();
    }
}
