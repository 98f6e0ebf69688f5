/*
 * Walks a stream of length-prefixed boxes and records where each box of one type starts and how
 * long it is. Parse must run first: it checks a fixed signature, reads an opening box, and then
 * fills the offset and size lists that GetOffsets, GetFirstOffset and GetFirstSize read. One
 * header box type must appear exactly once, before any recorded box. A successful Parse has always
 * recorded at least one box. isValid tells whether the opening signature matched.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class Mp4BoxReader
{
    private InputStream input;

    private ArrayList offsets;

    private ArrayList sizes;

    public bool isValid;

    public Mp4BoxReader(InputStream input)
    {
        this.input = input;
    }

    /// <summary>
    /// Each stored position is unboxed as int and then widened to long, so the list must hold ints
    /// as RecordSample adds them.
    /// </summary>
    public long[] GetOffsets()
    {
        int count = offsets.Count;
        long[] array = new long[count];
        for (int i = 0; i < count; i++)
        {
            array[i] = (int)offsets[i];
        }

        return array;
    }

    public int GetFirstOffset()
    {
        return (int)offsets[0];
    }

    public int GetFirstSize()
    {
        return (int)sizes[0];
    }

    public void Parse()
    {
        int boxType;
        int boxLength;
        long extendedLength = 0L;
        int position;
        bool headerFound = false;
        bool lastBox = false;
        try
        {
            // The three values are compared in order, and reading stops at the first mismatch. On
            // a mismatch the stream is rewound and checked with tMFgZ. A value of -177 marks the
            // input as not this format: isValid is set false and the stream is rewound to 0 so
            // another reader can start at the beginning. Any other value throws.
            if (input.tMFgC() != 12 || input.tMFgC() != 1783636000 || input.tMFgC() != 218793738)
            {
                input.eMFgZ(0);
                if (((tM)input).tMFgZ() != -177)
                {
                    throw new Exception(ResourceStringDecoder.GetString(508063108));
                }

                isValid = false;
                input.eMFgZ(0);
                return;
            }

            isValid = true;
            if (!ReadFileType())
            {
                throw new Exception(ResourceStringDecoder.GetString(508062792));
            }

            // Each box starts with a 4-byte length, which counts the header, and a 4-byte type.
            // For example, a box at 100 with length 40 ends at 140; if eMFgu() is 140 it is the
            // last box.
            while (!lastBox)
            {
                position = input.eMFgZ();
                boxLength = input.tMFgC();
                if (position + boxLength == input.eMFgu())
                {
                    lastBox = true;
                }

                boxType = input.tMFgC();
                // Length 0 means the box runs to eMFgu(). The length is recomputed from the
                // current position, after the 8-byte header.
                if (boxLength == 0)
                {
                    lastBox = true;
                    boxLength = input.eMFgu() - input.eMFgZ();
                }
                else if (boxLength == 1)
                {
                    extendedLength = ((tM)input).tMFgu();
                    throw new IOException(ResourceStringDecoder.GetString(508062774));
                }

                // The 1785737832 box must come before any 1785737827 box and may appear only once;
                // breaking either rule throws. Unknown types are logged in hex at level 2 and
                // skipped.
                switch (boxType)
                {
                    case 1785737827:
                        if (!headerFound)
                        {
                            throw new Exception(ResourceStringDecoder.GetString(508062731));
                        }

                        RecordSample(position, boxLength, extendedLength);
                        break;
                    case 1785737832:
                        if (headerFound)
                        {
                            throw new Exception(ResourceStringDecoder.GetString(508062941));
                        }

                        ValidateSample(position, boxLength, extendedLength);
                        headerFound = true;
                        break;
                    case 1685074537:
                        OnFreeBox(boxLength);
                        break;
                    case 2020437024:
                        OnTrackBox(boxLength);
                        break;
                    case 1970628964:
                        OnHandlerBox(boxLength);
                        break;
                    case 1969843814:
                        OnDataBox(boxLength);
                        break;
                    case 1920099697:
                        OnEditBox(boxLength);
                        break;
                    default:
                        Logger.iww().wMFgZ(2, ResourceStringDecoder.GetString(508062868) + Convert.ToString(boxType, 16));
                        break;
                }

                // Seeking to position + boxLength means a handler does not need to consume its
                // box; the seek is skipped after the last box.
                if (!lastBox)
                {
                    input.eMFgZ(position + boxLength);
                }
            }
        }
        catch (EndOfStreamException)
        {
            throw new Exception(ResourceStringDecoder.GetString(508063599));
        }

        if (offsets == null || offsets.Count == 0)
        {
            throw new Exception(ResourceStringDecoder.GetString(508063530));
        }
    }

    /// <summary>
    /// Reads the opening box. After its 8-byte header, two 4-byte fields are read and ignored,
    /// which leaves (length - 16) / 4 list values; length 24 scans 2 of them. Returns true if any
    /// value equals 1785737760. A different box type returns false, and length 0 or 1 throws.
    /// </summary>
    public bool ReadFileType()
    {
        bool found = false;
        input.eMFgZ();
        int length = input.tMFgC();
        if (length == 0)
        {
            throw new Exception(ResourceStringDecoder.GetString(508063716));
        }

        if (input.tMFgC() != 1718909296)
        {
            return false;
        }

        if (length == 1)
        {
            ((tM)input).tMFgu();
            throw new IOException(ResourceStringDecoder.GetString(508062774));
        }

        input.tMFgC();
        input.tMFgC();
        for (int remaining = (length - 16) / 4; remaining > 0; remaining--)
        {
            if (input.tMFgC() == 1785737760)
            {
                found = true;
            }
        }

        return found;
    }

    public bool ValidateSample(long position, int length, long extendedLength)
    {
        if (length == 0)
        {
            throw new Exception(ResourceStringDecoder.GetString(508063685));
        }

        return true;
    }

    /// <summary>
    /// Records the current stream position, not the position argument. Since the header has already
    /// been read, that is the start of the box content. A box at 200 with length 1000 records
    /// offset 208 and size 1000, the full box length. Both lists are created lazily with capacity
    /// 10.
    /// </summary>
    public bool RecordSample(long position, int length, long extendedLength)
    {
        int item = input.eMFgZ();
        if (offsets == null)
        {
            offsets = ArrayList.Synchronized(new ArrayList(10));
        }

        offsets.Add(item);
        if (sizes == null)
        {
            sizes = ArrayList.Synchronized(new ArrayList(10));
        }

        sizes.Add(length);
        return true;
    }

    public void OnFreeBox(int length)
    {
    }

    public void OnTrackBox(int length)
    {
    }

    public void OnHandlerBox(int length)
    {
    }

    public void OnDataBox(int length)
    {
    }

    public void OnEditBox(int length)
    {
    }
}
