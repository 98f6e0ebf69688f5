/// <summary>
/// Compresses input in deflate style. SetInput hands over a buffer, and CompressLoop repeatedly
/// refills a 64 KiB window through FillWindow. It then runs the mode that SetLevel chose, which is
/// stored (0), greedy (1) or lazy (2), and that mode passes literals, matches and blocks to
/// huffman. Earlier repeats are found through hash chains: head holds the newest position for each
/// hash, and previous links each position to the one before it. Positions start at 1, so 0 in both
/// tables means empty.
/// </summary>
internal sealed class DeflateCompressor : UJ {
    private Adler32Checksum adler;
    /// <summary>
    /// Window position where the bytes not yet passed to huffman begin.
    /// </summary>
    private int blockStart;
    private int compressionFunction;
    private int goodLength;
    private short[] head;
    private DeflateEncoder huffman;
    private byte[] inputBuffer;
    private int inputEnd;
    private int inputOffset;
    private int insertHash;
    private int lookahead;
    private int matchLength;
    private int matchStart;
    private int maxChain;
    private int maxLazy;
    private int niceLength;
    private eJ pending;
    private short[] previous;
    /// <summary>
    /// Used only in lazy mode: the byte at stringStart - 1 is still owed, either as a literal or as
    /// the start of a match.
    /// </summary>
    private bool previousAvailable;
    private CJ strategy;
    private int stringStart;
    private int totalIn;
    private byte[] window;

    /// <summary>
    /// In lazy mode, a 3-byte match that lies farther back than this distance is dropped.
    /// </summary>
    private static int TooFar = 4096;

    public DeflateCompressor(eJ pending) {
        this.pending = pending;
        this.huffman = new DeflateEncoder(pending);
        adler = new Adler32Checksum();
        this.window = new byte[65536];
        head = new short[32768];
        this.previous = new short[32768];
        blockStart = this.stringStart = 1;
    }

    public bool CompressLoop(bool flush, bool finish) {
        bool progress;
        do {
            this.FillWindow();
            // A flush is honoured only once all supplied input is in the window; the loop's single
            // & calls iar() even when progress is false.
            bool canFlush = flush && this.inputOffset == this.inputEnd;
            switch (compressionFunction) {
            case 0:
                progress = this.DeflateStored(canFlush, finish);
                break;
            case 1:
                progress = this.DeflateFast(canFlush, finish);
                break;
            case 2:
                progress = this.DeflateSlow(canFlush, finish);
                break;
            default:
                throw new System.InvalidOperationException(ResourceStringDecoder.GetString(508151652));
            }
        } while (this.pending.iar() & progress);
        return progress;
    }

    private bool DeflateFast(bool flush, bool finish) {
        // Without a flush, it runs only while 262 or more bytes are buffered; otherwise it returns
        // false and CompressLoop stops.
        if (this.lookahead >= 262 | flush) {
            while (this.lookahead >= 262 | flush) {
                // Under a flush with nothing left to read, the remaining bytes become one block,
                // which is final if finish is set.
                if (this.lookahead == 0) {
                    this.huffman.FlushBlock(this.window, blockStart, this.stringStart - blockStart, finish);
                    blockStart = this.stringStart;
                    return false;
                }
                // 65274 is 65536 - 262, so sliding at this point keeps room for a full lookahead.
                if (this.stringStart > 65274) {
                    this.SlideWindow();
                }
                if (this.lookahead >= 3) {
                    int hashHead = InsertString();
                    // Searches only a non-empty chain, only when the strategy allows matches, and
                    // only within 32506 bytes, which is 32768 - 262.
                    if (hashHead != 0 && this.strategy != CJ.HuffmanOnly && this.stringStart - hashHead <= 32506 && this.FindLongestMatch(hashHead)) {
                        this.huffman.AddMatch(this.stringStart - this.matchStart, this.matchLength);
                        this.lookahead -= this.matchLength;
                        // Short matches insert every covered position into the chains; longer ones
                        // skip ahead and only reseed the hash. Example: a 4-byte match at 100
                        // inserts 101, 102 and 103 and leaves stringStart at 104.
                        if (this.matchLength <= this.maxLazy && this.lookahead >= 3) {
                            while (--this.matchLength > 0) {
                                this.stringStart++;
                                InsertString();
                            }
                            this.stringStart++;
                        } else {
                            this.stringStart += this.matchLength;
                            if (this.lookahead >= 2) {
                                this.UpdateHash();
                            }
                        }
                        // Resets to 2 so that the next search starts with no length to beat.
                        this.matchLength = 2;
                        // When huffman is full, the block ends at stringStart. It is final only if
                        // finish is set and lookahead is empty, and in that case returning false
                        // ends CompressLoop.
                        if (this.huffman.IsFull()) {
                            bool lastBlock = finish && this.lookahead == 0;
                            this.huffman.FlushBlock(this.window, blockStart, this.stringStart - blockStart, lastBlock);
                            blockStart = this.stringStart;
                            return !lastBlock;
                        }
                        continue;
                    }
                }
                this.huffman.AddLiteral(this.window[this.stringStart] & 255);
                this.stringStart++;
                this.lookahead--;
                if (this.huffman.IsFull()) {
                    bool lastBlock = finish && this.lookahead == 0;
                    this.huffman.FlushBlock(this.window, blockStart, this.stringStart - blockStart, lastBlock);
                    blockStart = this.stringStart;
                    return !lastBlock;
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Lazy matching: a match is held for one step and emitted only if the next position finds
    /// nothing longer; otherwise the held byte becomes a literal.
    /// </summary>
    private bool DeflateSlow(bool flush, bool finish) {
        if (this.lookahead >= 262 | flush) {
            while (this.lookahead >= 262 | flush) {
                if (this.lookahead == 0) {
                    if (this.previousAvailable) {
                        this.huffman.AddLiteral(this.window[this.stringStart - 1] & 255);
                    }
                    this.previousAvailable = false;
                    this.huffman.FlushBlock(this.window, blockStart, this.stringStart - blockStart, finish);
                    blockStart = this.stringStart;
                    return false;
                }
                if (this.stringStart >= 65274) {
                    this.SlideWindow();
                }
                // Saved first because FindLongestMatch overwrites matchStart and matchLength, and
                // it starts from matchLength, so only a longer match can replace the held one.
                int previousMatch = this.matchStart;
                int previousLength = this.matchLength;
                if (this.lookahead >= 3) {
                    int hashHead = InsertString();
                    // Only short results are discarded. With Filtered, any new match of 5 bytes or
                    // fewer becomes 2; otherwise a 3-byte match more than TooFar back becomes 2.
                    if (this.strategy != CJ.HuffmanOnly && hashHead != 0 && this.stringStart - hashHead <= 32506 && this.FindLongestMatch(hashHead) && this.matchLength <= 5) {
                        if (this.strategy == CJ.Filtered || (this.matchLength == 3 && this.stringStart - this.matchStart > TooFar)) {
                            this.matchLength = 2;
                        }
                    }
                }
                // The distance counts from stringStart - 1, where the held match began. Example: a
                // held length of 3 at stringStart 50 covers 49 to 51, inserts 51 and ends at 52.
                if (previousLength >= 3 && this.matchLength <= previousLength) {
                    this.huffman.AddMatch(this.stringStart - 1 - previousMatch, previousLength);
                    previousLength -= 2;
                    do {
                        this.stringStart++;
                        this.lookahead--;
                        if (this.lookahead >= 3) {
                            InsertString();
                        }
                    } while (--previousLength > 0);
                    this.stringStart++;
                    this.lookahead--;
                    this.previousAvailable = false;
                    this.matchLength = 2;
                } else {
                    if (this.previousAvailable) {
                        this.huffman.AddLiteral(this.window[this.stringStart - 1] & 255);
                    }
                    this.previousAvailable = true;
                    this.stringStart++;
                    this.lookahead--;
                }
                if (this.huffman.IsFull()) {
                    // A held byte stays out of this block and goes into the next one, and the
                    // block is final only when nothing is held.
                    int length = this.stringStart - blockStart;
                    if (this.previousAvailable) {
                        length--;
                    }
                    bool lastBlock = finish && this.lookahead == 0 && !this.previousAvailable;
                    this.huffman.FlushBlock(this.window, blockStart, length, lastBlock);
                    blockStart += length;
                    return !lastBlock;
                }
            }
            return true;
        }
        return false;
    }

    private bool DeflateStored(bool flush, bool finish) {
        if (!flush && this.lookahead == 0) {
            return false;
        }
        this.stringStart += this.lookahead;
        this.lookahead = 0;
        int storedLength = this.stringStart - blockStart;
        // Stored mode takes all buffered bytes and keeps accumulating unless it is flushing, the
        // block reaches UJ.C bytes, or the block reaches 32506 bytes while starting below 32768,
        // which is the half that SlideWindow overwrites.
        if (storedLength < UJ.C && (blockStart >= 32768 || storedLength < 32506) && !flush) {
            return true;
        }
        bool lastBlock = finish;
        // A block capped at UJ.C bytes is never final; the remaining bytes go into the next call.
        if (storedLength > UJ.C) {
            storedLength = UJ.C;
            lastBlock = false;
        }
        this.huffman.WriteStoredBlock(this.window, blockStart, storedLength, lastBlock);
        blockStart += storedLength;
        return !lastBlock;
    }

    public void FillWindow() {
        if (this.stringStart >= 65274) {
            this.SlideWindow();
        }
        while (this.lookahead < 262 && this.inputOffset < this.inputEnd) {
            // Copies up to the end of the window, capped by the remaining input. Example:
            // stringStart 1, lookahead 0 and 100000 pending bytes copy 65535 bytes.
            int more = 65536 - this.lookahead - this.stringStart;
            if (more > this.inputEnd - this.inputOffset) {
                more = this.inputEnd - this.inputOffset;
            }
            System.Array.Copy(this.inputBuffer, this.inputOffset, this.window, this.stringStart + this.lookahead, more);
            this.adler.Update(this.inputBuffer, this.inputOffset, more);
            this.inputOffset += more;
            this.totalIn += more;
            this.lookahead += more;
        }
        // Reseeds the rolling hash from the two bytes at stringStart.
        if (this.lookahead >= 3) {
            this.UpdateHash();
        }
    }

    private bool FindLongestMatch(int currentMatch) {
        int chainLength = this.maxChain;
        int nice = this.niceLength;
        short[] chain = this.previous;
        int scan = this.stringStart;
        int bestEnd = this.stringStart + this.matchLength;
        // The search must beat matchLength, so scanEnd1 and scanEnd are the bytes at the end of
        // that length.
        int bestLength = System.Math.Max(this.matchLength, 2);
        int limit = System.Math.Max(this.stringStart - 32506, 0);
        int stringEnd = this.stringStart + 258 - 1;
        byte scanEnd1 = this.window[bestEnd - 1];
        byte scanEnd = this.window[bestEnd];
        // If the existing length is already good, the chain budget is quartered; nice is capped by
        // lookahead because longer results would be clipped anyway.
        if (bestLength >= this.goodLength) {
            chainLength >>= 2;
        }
        if (nice > this.lookahead) {
            nice = this.lookahead;
        }
        do {
            // Checks the two bytes that end the best length first, then the first two bytes, so
            // most candidates are rejected after four reads.
            if (this.window[currentMatch + bestLength] == scanEnd && this.window[currentMatch + bestLength - 1] == scanEnd1 && this.window[currentMatch] == this.window[scan] && this.window[currentMatch + 1] == this.window[scan + 1]) {
                int match = currentMatch + 2;
                scan += 2;
                // Compares eight bytes per pass. scan starts at stringStart + 2 and stops at
                // stringStart + 258 at most, which caps a match at 258 bytes.
                while (this.window[++scan] == this.window[++match] &&
                       this.window[++scan] == this.window[++match] &&
                       this.window[++scan] == this.window[++match] &&
                       this.window[++scan] == this.window[++match] &&
                       this.window[++scan] == this.window[++match] &&
                       this.window[++scan] == this.window[++match] &&
                       this.window[++scan] == this.window[++match] &&
                       this.window[++scan] == this.window[++match] &&
                       scan < stringEnd) {
                }
                if (scan > bestEnd) {
                    this.matchStart = currentMatch;
                    bestEnd = scan;
                    bestLength = scan - this.stringStart;
                    if (bestLength >= nice) {
                        break;
                    }
                    scanEnd1 = this.window[bestEnd - 1];
                    scanEnd = this.window[bestEnd];
                }
                scan = this.stringStart;
            }
        } while ((currentMatch = chain[currentMatch & 32767] & 65535) > limit && --chainLength != 0);
        // The scan may have compared bytes past lookahead, hence the clip; success needs at least
        // 3 bytes.
        this.matchLength = System.Math.Min(bestLength, this.lookahead);
        return this.matchLength >= 3;
    }

    private int InsertString() {
        short match;
        // The 15-bit mask keeps each byte in the hash for three inserts. Example: bytes 65, 66 and
        // 67 give an UpdateHash value of 2146 and a hash of 3075.
        int hash = (this.insertHash << 5 ^ this.window[this.stringStart + 2]) & 32767;
        // Links this position to the old chain head and makes it the new head; the old head it
        // returns is 0 when the chain was empty.
        this.previous[this.stringStart & 32767] = match = head[hash];
        head[hash] = (short)this.stringStart;
        this.insertHash = hash;
        return match & 65535;
    }

    public bool IsInputFinished() {
        return this.inputEnd == this.inputOffset;
    }

    /// <summary>
    /// Leaves compressionFunction, the tuning values, strategy, the window bytes and the input
    /// fields unchanged.
    /// </summary>
    public void Reset() {
        this.huffman.Reset();
        adler.Reset();
        blockStart = this.stringStart = 1;
        this.lookahead = 0;
        this.totalIn = 0;
        this.previousAvailable = false;
        this.matchLength = 2;
        for (int index = 0; index < 32768; ++index) {
            this.head[index] = 0;
        }
        for (int index = 0; index < 32768; ++index) {
            this.previous[index] = 0;
        }
    }

    public void ResetAdler() {
        this.adler.Reset();
    }

    public void SetDictionary(byte[] buffer, int offset, int length) {
        // The checksum covers the whole dictionary, but only its last 32506 bytes are kept, and a
        // dictionary under 3 bytes is not kept at all.
        this.adler.Update(buffer, offset, length);
        if (length >= 3) {
            if (length > 32506) {
                offset += length - 32506;
                length = 32506;
            }
            // Hashes each copied position, then moves blockStart past them so they are never
            // output. A 5-byte dictionary inserts three positions and advances stringStart by 5.
            System.Array.Copy(buffer, offset, this.window, this.stringStart, length);
            this.UpdateHash();
            length--;
            while (--length > 0) {
                this.InsertString();
                this.stringStart++;
            }
            this.stringStart += 2;
            this.blockStart = this.stringStart;
        }
    }

    public void SetInput(byte[] buffer, int offset, int count) {
        // New input is refused while any earlier input remains unconsumed.
        if (this.inputOffset < this.inputEnd) {
            throw new System.InvalidOperationException(ResourceStringDecoder.GetString(508151676));
        }
        int end = offset + count;
        // A negative count, or an offset + count that wraps negative, makes end less than offset
        // and is rejected.
        if (0 > offset || offset > end || end > buffer.Length) {
            throw new System.ArgumentOutOfRangeException();
        }
        // Only the reference is kept and FillWindow reads from it later, so the buffer must stay
        // unchanged until IsInputFinished is true.
        this.inputBuffer = buffer;
        this.inputOffset = offset;
        this.inputEnd = end;
    }

    public void SetLevel(int level) {
        this.goodLength = UJ.u[level];
        this.maxLazy = UJ.U[level];
        this.niceLength = UJ.b[level];
        this.maxChain = UJ.y[level];
        // Before switching modes, pending bytes are finished in the old mode. Stored mode writes
        // them and seeds the hash it never maintained, fast mode flushes them, and lazy mode emits
        // its held byte, flushes and clears its state.
        if (UJ.Z[level] != this.compressionFunction) {
            switch (this.compressionFunction) {
                case 0: {
                    if (this.stringStart > this.blockStart) {
                        this.huffman.WriteStoredBlock(this.window, this.blockStart, this.stringStart - this.blockStart, false);
                        this.blockStart = this.stringStart;
                    }
                    this.UpdateHash();
                    break;
                }
                case 1: {
                    if (this.stringStart > this.blockStart) {
                        this.huffman.FlushBlock(this.window, this.blockStart, this.stringStart - this.blockStart, false);
                        this.blockStart = this.stringStart;
                    }
                    break;
                }
                case 2: {
                    if (this.previousAvailable) {
                        this.huffman.AddLiteral(this.window[this.stringStart - 1] & 255);
                    }
                    if (this.stringStart > this.blockStart) {
                        this.huffman.FlushBlock(this.window, this.blockStart, this.stringStart - this.blockStart, false);
                        this.blockStart = this.stringStart;
                    }
                    this.previousAvailable = false;
                    this.matchLength = 2;
                    break;
                }
            }
            this.compressionFunction = UJ.Z[level];
        }
    }

    private void SlideWindow() {
        // Shifts the window content and all positions down by 32768; hash entries that would go
        // negative become 0, the empty marker.
        System.Array.Copy(this.window, 32768, this.window, 0, 32768);
        this.matchStart -= 32768;
        this.stringStart -= 32768;
        this.blockStart -= 32768;
        for (int index = 0; index < 32768; ++index) {
            int value = this.head[index] & 65535;
            this.head[index] = value >= 32768 ? (short)(value - 32768) : (short)0;
        }
        for (int index = 0; index < 32768; ++index) {
            int value = this.previous[index] & 65535;
            this.previous[index] = value >= 32768 ? (short)(value - 32768) : (short)0;
        }
    }

    private void UpdateHash() {
        this.insertHash = this.window[this.stringStart] << 5 ^ this.window[this.stringStart + 1];
    }

    public int GetAdler() {
        return (int)this.adler.Value;
    }

    public CJ GetStrategy() {
        return this.strategy;
    }

    public void SetStrategy(CJ value) {
        this.strategy = value;
    }

    public int GetTotalInput() {
        return this.totalIn;
    }
}
