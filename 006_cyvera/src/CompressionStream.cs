/// <summary>
/// Holds the shared buffer cursors for a deflate or inflate run and hands each call to the
/// DeflateState or InflateState it owns. A caller fills InputBuffer, InputOffset and InputAvailable
/// plus OutputBuffer, OutputOffset and RemainingOut, calls an Init method, makes repeated
/// processing calls, then calls the matching End, which drops the state object. Every operation
/// made while its state object is missing returns -2 instead of throwing. The state objects call
/// back into ReadInput and CopyPendingOutput to move bytes, which advance the cursors and the
/// TotalIn and TotalOut counters.
/// </summary>
internal sealed class CompressionStream
{
    public byte[] InputBuffer;

    public int InputOffset;

    public int InputAvailable;

    public long TotalIn;

    public byte[] OutputBuffer;

    public int OutputOffset;

    public int RemainingOut;

    public long TotalOut;

    public string ErrorMessage;

    internal InflateState Inflater;

    internal DeflateState Deflater;

    internal int State;

    /// <summary>
    /// Running checksum. ReadInput updates it over each block of consumed input only while
    /// Inflater.NoHeader is 0.
    /// </summary>
    public long Checksum;

    /// <summary>
    /// Created eagerly with the stream and cleared by Release.
    /// </summary>
    internal Checksummer Checksummer = new Checksummer();

    public CompressionStream()
    {
    }

    public int InitDeflate()
    {
        // Passes 15 as the bits argument to InitDeflateLevel.
        return this.InitDeflateLevel(15);
    }

    public int Deflate()
    {
        if (this.Deflater == null)
        {
            return -2;
        }

        return this.Deflater.Sync(this);
    }

    public int InitDeflateLevel(int bits)
    {
        // Any existing Deflater is replaced without its End being called first.
        this.Deflater = new DeflateState();
        return this.Deflater.Initialize(this, bits);
    }

    public int DeflateWithFlush(int flush)
    {
        if (this.Deflater == null)
        {
            return -2;
        }

        return this.Deflater.Process(this, flush);
    }

    public int EndDeflate()
    {
        if (this.Deflater == null)
        {
            return -2;
        }

        // End runs before the field is cleared, so the state can finish. Afterward, every deflate
        // call returns -2 until the next Init.
        int result = this.Deflater.End(this);
        this.Deflater = null;
        return result;
    }

    public int FlushDeflate()
    {
        if (this.Deflater == null)
        {
            return -2;
        }

        return this.Deflater.SyncPoint(this);
    }

    public int DeflateInput(byte[] dictionary, int length)
    {
        if (this.Deflater == null)
        {
            return -2;
        }

        return this.Deflater.SetDictionary(this, dictionary, length);
    }

    public int InitInflate(int level)
    {
        // Passes 15 as the bits argument, along with the given level.
        return this.InitInflateWindow(level, 15);
    }

    public int InitInflateWindow(int level, int bits)
    {
        this.Inflater = new InflateState();
        return this.Inflater.Initialize(this, level, bits);
    }

    public int Inflate(int flush)
    {
        if (this.Inflater == null)
        {
            return -2;
        }

        return this.Inflater.Process(this, flush);
    }

    public int EndInflate()
    {
        if (this.Inflater == null)
        {
            return -2;
        }

        // Same teardown as EndDeflate: finish first, then clear the field so later inflate calls
        // return -2.
        int result = this.Inflater.End();
        this.Inflater = null;
        return result;
    }

    public int InflateFlush(int level, int strategy)
    {
        if (this.Inflater == null)
        {
            return -2;
        }

        return this.Inflater.SetParameters(this, level, strategy);
    }

    public int InflateInput(byte[] dictionary, int length)
    {
        if (this.Inflater == null)
        {
            return -2;
        }

        return this.Inflater.SetDictionary(this, dictionary, length);
    }

    internal void CopyPendingOutput()
    {
        // Copies min(Pending, RemainingOut) bytes. Example: with Pending 10 and RemainingOut 4,
        // four bytes are copied, Pending drops to 6 and PendingOut moves ahead by 4, so the next
        // call resumes there. This method reads Inflater, so Inflater must be set.
        int length = this.Inflater.Pending;
        if (length > this.RemainingOut)
        {
            length = this.RemainingOut;
        }

        if (length == 0)
        {
            return;
        }

        System.Buffer.BlockCopy(this.Inflater.PendingBuffer, this.Inflater.PendingOut, OutputBuffer, this.OutputOffset, length);
        this.OutputOffset += length;
        this.Inflater.PendingOut += length;
        this.TotalOut += length;
        this.RemainingOut -= length;
        this.Inflater.Pending -= length;
        // Once everything is drained, the read index returns to the start of PendingBuffer so that
        // the next batch fills from offset 0.
        if (this.Inflater.Pending == 0)
        {
            this.Inflater.PendingOut = 0;
        }
    }

    /// <summary>
    /// Moves up to size bytes from the input cursor into buffer at start, and returns the count, or
    /// 0 when no input is left.
    /// </summary>
    internal int ReadInput(byte[] buffer, int start, int size)
    {
        int length = InputAvailable;
        if (length > size)
        {
            length = size;
        }

        if (length == 0)
        {
            return 0;
        }

        InputAvailable -= length;
        // The checksum is taken over the same bytes, from the same offset, before the copy
        // advances InputOffset. This reads Inflater.NoHeader, so Inflater must be set.
        if (this.Inflater.NoHeader == 0)
        {
            this.Checksum = this.Checksummer.Update(this.Checksum, InputBuffer, InputOffset, length);
        }

        System.Buffer.BlockCopy(InputBuffer, InputOffset, buffer, start, length);
        InputOffset += length;
        TotalIn += length;
        return length;
    }

    public void Release()
    {
        // Drops the buffers, the message and the checksummer. It neither ends nor clears Deflater
        // or Inflater.
        InputBuffer = null;
        OutputBuffer = null;
        this.ErrorMessage = null;
        this.Checksummer = null;
    }
}
