/*
 * Decompresses zlib-wrapped or raw deflate data as a resumable state machine. Callers give
 * compressed bytes to SetInput and pull output through Inflate. Decode advances one step at a
 * time: header, optional preset dictionary id, block headers, stored or Huffman-coded blocks, then
 * the Adler-32 trailer. It returns false when it needs more input or has nothing left to do.
 * Decoded bytes land in an output window, and Inflate copies them out and feeds them to the
 * running checksum. When the header announces a preset dictionary, decoding halts until
 * SetDictionary supplies bytes whose checksum matches the id.
 */
using System;

sealed class Inflater
{
    const int DecodeHeaderState = 0;
    const int DecodeDictionaryState = 1;
    const int DecodeBlocksState = 2;
    const int DecodeStoredLength1State = 3;
    const int DecodeStoredLength2State = 4;
    const int DecodeStoredState = 5;
    const int DecodeDynamicHeaderState = 6;
    const int DecodeHuffmanState = 7;
    const int DecodeHuffmanLengthBitsState = 8;
    const int DecodeHuffmanDistanceState = 9;
    const int DecodeHuffmanDistanceBitsState = 10;
    const int DecodeChecksumState = 11;
    const int FinishedState = 12;

    /// <summary>
    /// Holds one of the constants above. Each Decode call dispatches on it, and a step cut short by
    /// missing input leaves it set so the next call resumes at that step.
    /// </summary>
    int _state;

    // Adler-32 checksum read from the stream
    int _accumulator;

    /// <summary>
    /// Bits still to read for the current step: 32 for the dictionary id or the trailer, or the
    /// extra bits of a length or distance code.
    /// </summary>
    int _neededBits;
    /// <summary>
    /// The match in progress is kept across calls, so a match split over input buffers can still
    /// complete.
    /// </summary>
    int _length;
    int _distance;
    /// <summary>
    /// Bytes left to copy from the current stored block.
    /// </summary>
    int _uncompressedLength;
    /// <summary>
    /// Set from bit 0 of a block header and checked at the next block boundary to move to the
    /// trailer or finish.
    /// </summary>
    bool _finalBlock;

    long _totalOut;
    long _totalIn;
    /// <summary>
    /// True for raw deflate, which has no zlib header and no trailer, so decoding starts at block
    /// headers and ends after the final block.
    /// </summary>
    bool _noHeader;
    BitBuffer _inputBuffer;
    InflateWindow _outputWindow;
    /// <summary>
    /// A new reader is created for each dynamic block.
    /// </summary>
    DynamicTableReader _dynamicHeader;
    HuffmanTable _literalTable;
    HuffmanTable _distanceTable;
    /// <summary>
    /// Running Adler-32 of the bytes copied out by Inflate; it is also used once to verify a preset
    /// dictionary and is reset afterwards.
    /// </summary>
    Adler32Checksum _checkSum;

    public Inflater() : this(false)
    {
    }

    public Inflater(bool noHeader)
    {
        _noHeader = noHeader;
        _checkSum = new Adler32Checksum();
        _inputBuffer = new BitBuffer();
        _outputWindow = new InflateWindow();
        _state = noHeader ? DecodeBlocksState : DecodeHeaderState;
    }

    /// <summary>
    /// Base lengths for symbols 257 to 285, indexed by symbol - 257, with extra bits from
    /// s_LengthExtraBits added. Symbol 266 has base 13 with 1 extra bit, giving length 13 or 14,
    /// and symbol 285 is exactly 258.
    /// </summary>
    static readonly int[] s_LengthStarts = new[]
                                          {
                                              3, 4, 5, 6, 7, 8, 9, 10, 11, 13, 15, 17, 19, 23, 27, 31, 35, 43,
                                              51, 59, 67, 83, 99, 115, 131, 163, 195, 227, 258
                                          };

    static readonly int[] s_LengthExtraBits = new[]
                                             {
                                                 0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3,
                                                 4, 4, 4, 4, 5, 5, 5, 5, 0
                                             };

    /// <summary>
    /// Base distances for codes 0 to 29, with extra bits from s_DistanceExtraBits. Code 4 is base 5
    /// with 1 extra bit (5 or 6), and code 29 is base 24577 with 13 extra bits, reaching 32768.
    /// </summary>
    static readonly int[] s_DistanceStarts = new[]
                                            {
                                                1, 2, 3, 4, 5, 7, 9, 13, 17, 25, 33, 49, 65, 97, 129, 193,
                                                257, 385, 513, 769, 1025, 1537, 2049, 3073, 4097, 6145,
                                                8193, 12289, 16385, 24577
                                            };

    static readonly int[] s_DistanceExtraBits = new[]
                                               {
                                                   0, 0, 0, 0, 1, 1, 2, 2, 3, 3, 4, 4,
                                                   5, 5, 6, 6, 7, 7, 8, 8, 9, 9, 10, 10, 11, 11, 12, 12, 13, 13
                                               };

    /// <summary>
    /// Returns to the starting state for a new stream and keeps the header mode chosen at
    /// construction. _accumulator and _neededBits are left as they are, because each is refilled
    /// before it is read.
    /// </summary>
    public void Reset()
    {
        _state = _noHeader ? DecodeBlocksState : DecodeHeaderState;

        _totalIn = 0;
        _totalOut = 0;

        _inputBuffer.Reset();
        _outputWindow.Reset();
        _dynamicHeader = null;
        _literalTable = null;
        _distanceTable = null;
        _finalBlock = false;

        _checkSum.Reset();
    }

    /// <summary>
    /// Returns false without consuming anything when fewer than 16 bits are available.
    /// </summary>
    bool DecodeHeader()
    {
        int header = _inputBuffer.PeekBits(16);

        if (header < 0)
        {
            return false;
        }

        _inputBuffer.DropBits(16);

        // The two header octets are stored most significant byte first; as a 16 bit number
        // they must be a multiple of 31.
        header = ((header << 8) | (header >> 8)) & 0xffff;

        // The bit buffer gives the first byte in the low eight bits, hence the swap above. Bytes
        // 0x78 0x9C peek as 0x9C78, swap to 0x789C = 30876 = 31 × 996, and pass this check.
        if ((header % 31) != 0)
        {
            throw new Exception(ResourceStringDecoder.GetString(508137477));
        }

        // The compression method must be deflate
        if ((header & 0x0f00) != Deflater.DeflatedMethod << 8)
        {
            throw new Exception(ResourceStringDecoder.GetString(508137699));
        }

        // If bit 5 of the flags is set, the Adler-32 checksum of a preset dictionary follows
        if ((header & 0x20) == 0)
        {
            _state = DecodeBlocksState;
        }
        else
        {
            _state = DecodeDictionaryState;
            _neededBits = 32;
        }

        return true;
    }

    /// <summary>
    /// Reads the 32-bit dictionary id one byte at a time, most significant first. Returns false
    /// both when input runs short and when the id is complete. In the second case the state stays
    /// DecodeDictionaryState with _neededBits at 0, which IsNeedingDictionary reports, so decoding
    /// waits for SetDictionary.
    /// </summary>
    bool DecodeDictionary()
    {
        while (_neededBits > 0)
        {
            int b = _inputBuffer.PeekBits(8);

            if (b < 0)
            {
                return false;
            }

            _inputBuffer.DropBits(8);

            _accumulator = (_accumulator << 8) | b;
            _neededBits -= 8;
        }

        return false;
    }

    /// <summary>
    /// Decodes symbols only while at least 258 bytes of window space remain, so one more maximal
    /// match always fits. Returns true when space runs low or the block ends, so Decode is called
    /// again. Returns false when bits run out mid-symbol, with the partial step's state saved for
    /// resumption.
    /// </summary>
    bool DecodeHuffman()
    {
        int symbol;
        int freeByteSpace = _outputWindow.GetFreeSpace();

        // The largest match is 258 bytes
        while (freeByteSpace >= 258)
        {
            switch (_state)
            {
                case DecodeHuffmanState:
                    // Literal bytes go straight to the output window
                    while (((symbol = _literalTable.GetSymbol(_inputBuffer)) & ~0xff) == 0)
                    {
                        _outputWindow.WriteByte(symbol);

                        if (--freeByteSpace < 258)
                        {
                            return true;
                        }
                    }

                    // Symbols 0 to 255 are literals and were written by the loop above. A negative
                    // symbol means not enough bits, 256 ends the block, and 257 or above starts a
                    // length.
                    if (symbol < 257)
                    {
                        if (symbol < 0)
                        {
                            return false;
                        }

                        // End of block; a new block header follows
                        _distanceTable = null;
                        _literalTable = null;

                        _state = DecodeBlocksState;

                        return true;
                    }

                    // A symbol past 285 indexes beyond the tables; the resulting exception is
                    // replaced by a decoding error.
                    try
                    {
                        _length = s_LengthStarts[symbol - 257];
                        _neededBits = s_LengthExtraBits[symbol - 257];
                    }
                    catch (Exception)
                    {
                        throw new Exception(ResourceStringDecoder.GetString(508137668));
                    }

                    goto case DecodeHuffmanLengthBitsState;

                case DecodeHuffmanLengthBitsState:

                    // Length can have 0 extra bits associated with it
                    if (_neededBits > 0)
                    {
                        // The state is recorded before peeking, so a shortfall resumes here with
                        // _length already holding the base value.
                        _state = DecodeHuffmanLengthBitsState;
                        int bits = _inputBuffer.PeekBits(_neededBits);

                        if (bits < 0)
                        {
                            return false;
                        }

                        _inputBuffer.DropBits(_neededBits);
                        _length += bits;
                    }

                    // Set before reading the distance symbol, so running out of bits there resumes
                    // at the distance step.
                    _state = DecodeHuffmanDistanceState;
                    goto case DecodeHuffmanDistanceState;

                case DecodeHuffmanDistanceState:
                    symbol = _distanceTable.GetSymbol(_inputBuffer);

                    if (symbol < 0)
                    {
                        return false;
                    }

                    // Distance codes 30 and 31 fall outside the tables and are turned into a
                    // decoding error.
                    try
                    {
                        _distance = s_DistanceStarts[symbol];
                        _neededBits = s_DistanceExtraBits[symbol];
                    }
                    catch (Exception)
                    {
                        throw new Exception(ResourceStringDecoder.GetString(508137634));
                    }

                    goto case DecodeHuffmanDistanceBitsState;

                case DecodeHuffmanDistanceBitsState:

                    // Like with length, the distance can have 0 extra bits associated with it
                    if (_neededBits > 0)
                    {
                        _state = DecodeHuffmanDistanceBitsState;
                        int bits = _inputBuffer.PeekBits(_neededBits);

                        if (bits < 0)
                        {
                            return false;
                        }

                        _inputBuffer.DropBits(_neededBits);
                        _distance += bits;
                    }

                    // The length/distance pair constitutes a match; copy those bytes within the window
                    _outputWindow.CopyFromWindow(_length, _distance);

                    // Counts the match against free space: with 300 bytes free, a 258-byte match
                    // leaves 42, which ends the loop.
                    freeByteSpace -= _length;

                    _state = DecodeHuffmanState;

                    // Leaves the switch only; the while condition then checks space again before
                    // the next literal.
                    break;
                default:
                    throw new Exception(ResourceStringDecoder.GetString(508137662));
            }
        }

        return true;
    }

    /// <summary>
    /// Reads the 4-byte trailer most significant byte first and compares it with the checksum of
    /// the bytes copied out so far. A mismatch throws. A match moves to FinishedState, and the
    /// method returns false either way because no further step remains.
    /// </summary>
    bool DecodeChecksum()
    {
        while (_neededBits > 0)
        {
            int bits = _inputBuffer.PeekBits(8);

            if (bits < 0)
            {
                return false;
            }

            _inputBuffer.DropBits(8);
            _accumulator = (_accumulator << 8) | bits;
            _neededBits -= 8;
        }

        if ((int)_checkSum.GetValue() != _accumulator)
        {
            throw new Exception(
                ResourceStringDecoder.GetString(508137626) + ((int)_checkSum.GetValue()).ToString() +
                ResourceStringDecoder.GetString(508138365) + _accumulator.ToString());
        }

        _state = FinishedState;

        return false;
    }

    /// <summary>
    /// Performs one step for the current state. True means progress was made and another call may
    /// produce more output. False means more input or a dictionary is needed, or the stream is
    /// done.
    /// </summary>
    bool Decode()
    {
        switch (_state)
        {
            case DecodeHeaderState:
                return DecodeHeader();

            case DecodeDictionaryState:
                return DecodeDictionary();

            case DecodeChecksumState:
                return DecodeChecksum();

            case DecodeBlocksState:
                // At the end of the final block, raw streams finish at once, while zlib streams
                // skip to a byte boundary and read the 4-byte trailer.
                if (_finalBlock)
                {
                    if (_noHeader)
                    {
                        _state = FinishedState;
                        return false;
                    }

                    _inputBuffer.SkipToByteBoundary();
                    _neededBits = 32;
                    _state = DecodeChecksumState;
                    return true;
                }

                // In the three header bits, bit 0 marks the final block and bits 1 to 2 give the
                // type: 0 stored, 1 fixed tables, 2 dynamic tables, 3 rejected. The value 0b011 is
                // a final block with fixed tables.
                int blockType = _inputBuffer.PeekBits(3);

                if (blockType < 0)
                {
                    return false;
                }

                _inputBuffer.DropBits(3);

                if ((blockType & 1) != 0)
                {
                    _finalBlock = true;
                }

                switch (blockType >> 1)
                {
                    case 0:
                        // Stored data starts on a byte boundary, so the rest of the current byte
                        // is discarded.
                        _inputBuffer.SkipToByteBoundary();
                        _state = DecodeStoredLength1State;
                        break;
                    case 1:
                        _literalTable = HuffmanTable.DefaultLiterals;
                        _distanceTable = HuffmanTable.DefaultDistances;
                        _state = DecodeHuffmanState;
                        break;
                    case 2:
                        _dynamicHeader = new DynamicTableReader();
                        _state = DecodeDynamicHeaderState;
                        break;
                    default:
                        throw new Exception(ResourceStringDecoder.GetString(508138313) + blockType.ToString());
                }

                return true;

            case DecodeStoredLength1State:
                {
                    int storedLength;
                    // A stored block gives a 16-bit length followed by its ones' complement;
                    // length 5 must be followed by 0xFFFA.
                    _uncompressedLength = storedLength = _inputBuffer.PeekBits(16);

                    if (storedLength < 0)
                    {
                        return false;
                    }

                    _inputBuffer.DropBits(16);
                    // Set before falling through, so missing input for the complement resumes at
                    // that step with the length already saved.
                    _state = DecodeStoredLength2State;
                }

                goto case DecodeStoredLength2State;

            case DecodeStoredLength2State:
                {
                    int complement = _inputBuffer.PeekBits(16);

                    if (complement < 0)
                    {
                        return false;
                    }

                    _inputBuffer.DropBits(16);

                    if (complement != (_uncompressedLength ^ 0xffff))
                    {
                        throw new Exception(ResourceStringDecoder.GetString(508138275));
                    }

                    _state = DecodeStoredState;
                }

                goto case DecodeStoredState;

            case DecodeStoredState:
                {
                    // Copies as many bytes as the window and the input allow. A long block
                    // therefore takes several calls, each one lowering _uncompressedLength.
                    int copied = _outputWindow.ReadFrom(_inputBuffer, _uncompressedLength);
                    _uncompressedLength -= copied;

                    if (_uncompressedLength == 0)
                    {
                        _state = DecodeBlocksState;
                        return true;
                    }

                    // Continues while input remains; otherwise returns false to ask for more.
                    return !_inputBuffer.IsNeedingInput();
                }

            case DecodeDynamicHeaderState:
                // The reader keeps its own progress, so after a false result the next call resumes
                // it with the same instance.
                if (!_dynamicHeader.Read(_inputBuffer))
                {
                    return false;
                }

                _literalTable = _dynamicHeader.BuildLiteralTable();
                _distanceTable = _dynamicHeader.BuildDistanceTable();
                _state = DecodeHuffmanState;

                goto case DecodeHuffmanState;

            case DecodeHuffmanState:
            case DecodeHuffmanLengthBitsState:
            case DecodeHuffmanDistanceState:
            case DecodeHuffmanDistanceBitsState:
                return DecodeHuffman();

            case FinishedState:
                return false;

            default:
                throw new Exception(ResourceStringDecoder.GetString(508138243));
        }
    }

    /// <summary>
    ///  Sets the preset dictionary; its checksum must match the one read from the stream.
    /// </summary>
    public void SetDictionary(byte[] inputBuffer)
    {
        SetDictionary(inputBuffer, 0, inputBuffer.Length);
    }

    /// <summary>
    ///  Sets the preset dictionary; its checksum must match the one read from the stream.
    /// </summary>
    public void SetDictionary(byte[] inputBuffer, int offset, int length)
    {
        if (inputBuffer == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508138470));
        }

        if (offset < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508138481));
        }

        if (length < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508138492));
        }

        // Allowed only while halted after the complete 32-bit dictionary id has been read.
        if (!IsNeedingDictionary())
        {
            throw new InvalidOperationException(ResourceStringDecoder.GetString(508138439));
        }

        // The supplied bytes must hash to the id from the stream. The checksum is then reset, so
        // the trailer check covers only the decompressed output.
        _checkSum.Update(inputBuffer, offset, length);

        if ((int)_checkSum.GetValue() != _accumulator)
        {
            throw new Exception(ResourceStringDecoder.GetString(508138406));
        }

        // Start over
        _checkSum.Reset();

        // Primes the window with the dictionary so back-references can reach it, then resumes at
        // block headers.
        _outputWindow.SetWindow(inputBuffer, offset, length);

        _state = DecodeBlocksState;
    }

    /// <summary>
    ///  Sets the compressed input to be decompressed.
    /// </summary>
    public void SetInput(byte[] inputBuffer)
    {
        SetInput(inputBuffer, 0, inputBuffer.Length);
    }

    /// <summary>
    ///  Sets the compressed input to be decompressed.
    /// </summary>
    public void SetInput(byte[] inputBuffer, int offset, int length)
    {
        _inputBuffer.SetInput(inputBuffer, offset, length);
        // Counts every byte given in, including bytes not yet consumed; GetTotalInput subtracts
        // the unread remainder.
        _totalIn += length;
    }

    /// <summary>
    /// Decompresses into the supplied buffer
    /// </summary>
    /// <param name="data">The data.</param>
    /// <returns>The number of bytes written.</returns>
    public int Inflate(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508138369));
        }

        return Inflate(data, 0, data.Length);
    }

    /// <summary>
    /// Decompresses into the supplied buffer, using the offset and count
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="offset">The zero-based starting position.</param>
    /// <param name="length">The maximum number of bytes to write.</param>
    /// <returns>The number of bytes written.</returns>
    public int Inflate(byte[] data, int offset, int length)
    {
        if (data == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508138380));
        }

        if (length < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508138391), ResourceStringDecoder.GetString(508138082));
        }

        if (offset < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508138049), ResourceStringDecoder.GetString(508138060));
        }

        if ((offset + length) > data.Length)
        {
            throw new ArgumentException(ResourceStringDecoder.GetString(508138028));
        }

        // A zero-length request still runs one Decode step unless finished, letting header or
        // dictionary processing advance without producing output.
        if (length == 0)
        {
            if (!Finished())
            {
                Decode();
            }

            return 0;
        }

        int bytesWritten = 0;

        // Alternates between draining the window into data, which is skipped in the checksum
        // state, and decoding further. It stops when data is full, or when Decode makes no
        // progress and no drainable output remains.
        do
        {
            if (_state != DecodeChecksumState)
            {
                int count = _outputWindow.Read(data, offset, length);

                if (count > 0)
                {
                    // The checksum covers only bytes actually handed to the caller, in output
                    // order.
                    _checkSum.Update(data, offset, count);

                    offset += count;
                    bytesWritten += count;
                    _totalOut += count;
                    length -= count;

                    if (length == 0)
                    {
                        break;
                    }
                }
            }
        }
        while (Decode() || (_outputWindow.GetAvailable() > 0 && _state != DecodeChecksumState));

        return bytesWritten;
    }

    public bool NeedsInput()
    {
        return _inputBuffer.IsNeedingInput();
    }

    public bool IsNeedingDictionary()
    {
        return _state == DecodeDictionaryState && _neededBits == 0;
    }

    /// <summary>
    /// Requires both the final state and an empty window, so output still waiting in the window
    /// counts as unfinished.
    /// </summary>
    public bool Finished()
    {
        return _state == FinishedState && _outputWindow.GetAvailable() == 0;
    }

    /// <summary>
    /// While waiting for a dictionary, returns the id read from the stream instead of the running
    /// checksum.
    /// </summary>
    public int GetAdler()
    {
        if (!IsNeedingDictionary())
        {
            return (int)_checkSum.GetValue();
        }

        return _accumulator;
    }

    public long GetTotalOutput()
    {
        return _totalOut;
    }

    public long GetTotalInput()
    {
        // If 100 bytes were given and 12 are still unread, this returns 88.
        return _totalIn - GetRemainingInput();
    }

    public int GetRemainingInput()
    {
        return _inputBuffer.GetAvailableBytes();
    }
}
