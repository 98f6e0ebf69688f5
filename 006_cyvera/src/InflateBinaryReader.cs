/*
 * Decompresses a wrapped stream on demand as a BinaryReader. Compressed bytes are pulled into a
 * 512-byte buffer and fed to an Inflater, which writes decoded bytes straight into the caller's
 * array. The constructor used chooses plain or window-size decoding. That choice, kept in
 * WindowMode, picks the inflate call on every read. The flush mode goes to each inflate call and
 * can be changed between reads.
 */
using System;
using System.IO;

internal sealed class InflateBinaryReader : BinaryReader
{
    // Flush mode passed to the decoder.
    protected int FlushMode;

    // The read buffer.
    protected byte[] Buffer;

    // Indicates if the decoder was set up with an explicit window size.
    protected bool WindowMode;

    // The underlying input stream.
    internal Stream Input;

    // Indicates if the end of the input stream has been reached.
    internal bool EndOfInput;

    // The inflator supplied with this InputStream.
    protected Inflater Decoder = new Inflater();

    // Size of read buffer.
    protected int BufferSize = 512;

    protected byte[] SingleByte = new byte[1];
    public InflateBinaryReader(Stream stream)
        : base(stream)
    {
        // ResetBuffer must run first: it allocates the buffer that Decoder.NextIn is pointed at,
        // and it sets the flush mode to 0.
        this.ResetBuffer();
        this.Input = stream;
        Decoder.Init();
        this.WindowMode = false;
        Decoder.NextIn = this.Buffer;
        Decoder.NextInIndex = 0;
        Decoder.AvailIn = 0;
    }

    public InflateBinaryReader(Stream stream, int windowBits)
        : base(stream)
    {
        this.ResetBuffer();
        this.Input = stream;
        Decoder.InitWithWindow(windowBits);
        this.WindowMode = true;
        Decoder.NextIn = this.Buffer;
        Decoder.NextInIndex = 0;
        Decoder.AvailIn = 0;
    }

    internal void ResetBuffer()
    {
        this.FlushMode = 0;
        this.Buffer = new byte[this.BufferSize];
    }

    public int GetFlushMode()
    {
        return this.FlushMode;
    }

    public void SetFlushMode(int mode)
    {
        this.FlushMode = mode;
    }

    public long GetTotalIn()
    {
        return Decoder.TotalIn;
    }

    public long GetTotalOut()
    {
        return Decoder.TotalOut;
    }

    public override int Read()
    {
        // Decodes one byte. A result of 0 or less, including the -1 end marker, becomes -1;
        // otherwise the value is 0 to 255.
        if (this.ReadDecoded(this.SingleByte, 0, 1) <= 0)
        {
            return -1;
        }

        return this.SingleByte[0] & 0xFF;
    }

    /// <summary>
    /// Points the decoder's output at the caller's range, then loops until at least one byte is
    /// written or inflate returns a non-zero status. Each pass first refills the input buffer if
    /// the decoder used it all. Example: count 100 and the decoder leaves AvailOut at 60, so 40 is
    /// returned. If input is exhausted and nothing was written, -1 is returned.
    /// </summary>
    public int ReadDecoded(byte[] buffer, int offset, int count)
    {
        if (count == 0)
        {
            return 0;
        }

        Decoder.NextOut = buffer;
        Decoder.NextOutIndex = offset;
        Decoder.AvailOut = count;
        int status;
        do
        {
            if (Decoder.AvailIn == 0 && !this.EndOfInput)
            {
                Decoder.NextInIndex = 0;
                // A -1 from the read marks end of input. AvailIn is reset to 0 so the decoder
                // never sees a negative length.
                Decoder.AvailIn = StreamHelper.Read(this.Input, this.Buffer, 0, this.BufferSize);
                if (Decoder.AvailIn == -1)
                {
                    Decoder.AvailIn = 0;
                    this.EndOfInput = true;
                }
            }

            if (this.WindowMode)
            {
                status = Decoder.InflateWithWindow(this.FlushMode);
            }
            else
            {
                status = Decoder.Inflate(this.FlushMode);
            }

            // After input ends, status -5 is reported as end of data (-1) instead of an error.
            if (this.EndOfInput && status == -5)
            {
                return -1;
            }

            // Any status other than 0 or 1 throws, with the decoder's message appended to a
            // mode-specific prefix.
            if (status != 0 && status != 1)
            {
                throw new InflateException((this.WindowMode ? ResourceStringDecoder.GetString(508051283) : ResourceStringDecoder.GetString(508193565)) + ResourceStringDecoder.GetString(508051292) + Decoder.Message);
            }

            if (this.EndOfInput && Decoder.AvailOut == count)
            {
                return -1;
            }
        }
        while (Decoder.AvailOut == count && status == 0);
        return count - Decoder.AvailOut;
    }

    /// <summary>
    /// Skip decodes into a throwaway array of at most 512 bytes, so a single call skips no more
    /// than that. Example: Skip(2000) skips up to 512. It returns what ReadDecoded returns, which
    /// can be fewer bytes or -1 at end.
    /// </summary>
    public long Skip(long count)
    {
        int size = 512;
        if (count < size)
        {
            size = (int)count;
        }

        byte[] scratch = new byte[size];
        return this.ReadDecoded(scratch, 0, scratch.Length);
    }

    /// <summary>
    /// Only the wrapped stream is closed here.
    /// </summary>
    public override void Close()
    {
        this.Input.Close();
    }
}
