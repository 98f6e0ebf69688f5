/*
 * Decodes prefix codes from a byte buffer into a circular output window, and can stop and resume
 * across calls through a saved state number. Initialize stores the two lookup tables. Decode then
 * runs a state machine over local copies of the bit buffer, input cursor and write position, taken
 * from the StreamContext and InputBuffer and written back before every return. When there is
 * enough input and output room, Decode hands off to DecodeFast, which decodes many symbols without
 * per-byte checks. Each table entry spans three ints: a flag word, the number of bits the code
 * uses up, and a value.
 */
using System;
using System.Text;

internal sealed class InflateCodes
{
    /// <summary>
    /// Resumable step: 0 tries the fast path and then starts a literal/length lookup, 1 walks that
    /// table, 2 reads length extra bits, 3 walks the distance table, 4 reads distance extra bits, 5
    /// copies, 6 writes one literal, 7 and 8 finish with 1, 9 fails with -3. Any other value
    /// returns -2.
    /// </summary>
    internal int State;
    /// <summary>
    /// Bytes still to copy in state 5. It is decremented per byte, so a resumed call copies only
    /// what remains.
    /// </summary>
    internal int CopyLength;
    /// <summary>
    /// Table, base offset and bit count of the lookup in progress. They live in fields so that a
    /// call which runs out of input mid-code can resume the same lookup, including one in a nested
    /// table.
    /// </summary>
    internal int[] ActiveTable;
    internal int ActiveBase;
    internal int ActiveBits;
    /// <summary>
    /// Holds the byte between state 1 and state 6, so it survives a return while the window is
    /// full.
    /// </summary>
    internal int LiteralValue;
    /// <summary>
    /// Extra-bit count taken from the low four bits of an entry. It is added to CopyLength in state
    /// 2 and to Distance in state 4.
    /// </summary>
    internal int ExtraBits;
    internal int Distance;
    internal byte LiteralBits;
    internal byte DistanceBits;
    internal int[] LiteralTable;
    internal int LiteralBase;
    internal int[] DistanceTable;
    internal int DistanceBase;

    internal InflateCodes()
    {
    }

    /// <summary>
    /// Must be called before Decode for each table set. It resets State to 0 and drops ActiveTable,
    /// so no lookup left over from earlier is resumed.
    /// </summary>
    internal void Initialize(int literalBits, int distanceBits, int[] literalTable, int literalBase, int[] distanceTable, int distanceBase)
    {
        this.State = 0;
        this.LiteralBits = (byte)literalBits;
        this.DistanceBits = (byte)distanceBits;
        this.LiteralTable = literalTable;
        this.LiteralBase = literalBase;
        this.DistanceTable = distanceTable;
        this.DistanceBase = distanceBase;
        this.ActiveTable = null;
    }

    /// <summary>
    /// Runs the state machine until it needs more input or output room, finishes, or fails. Every
    /// exit stores the cursors and returns context.u(result). If input is empty at the first
    /// refill, the incoming result is what gets passed to context.u.
    /// </summary>
    internal int Decode(StreamContext context, int result)
    {
        InputBuffer input;
        int writePos, bitCount, nextIn;
        int bitBuffer = 0;
        bitCount = 0;
        nextIn = 0;

        input = context.m;
        nextIn = input.chr;
        int availableIn = input.cht;

        bitBuffer = context.p;
        bitCount = context.k;
        writePos = context.E;
        // Contiguous free bytes ahead of writePos. Below context.x the run stops one byte short of
        // it; otherwise it runs to context.d. Example with x=4 and d=32: writePos 2 gives 4-2-1=1,
        // and writePos 10 gives 32-10=22.
        int space = writePos < context.x ? context.x - writePos - 1 : context.d - writePos;

        while (true)
        {
            int need, tableIndex, entry, copyFrom;

            switch (this.State)
            {
                case 0:
                    // The fast path is entered only with at least 258 bytes of room and 10 input
                    // bytes, because DecodeFast refills and writes without per-byte checks. The
                    // locals are stored first, since DecodeFast reads its state from context and
                    // input, and they are reloaded afterwards.
                    if (space >= 258 && availableIn >= 10)
                    {
                        context.p = bitBuffer;
                        context.k = bitCount;
                        input.cht = availableIn;
                        // input.chu grows by the bytes consumed since input.chr was last stored.
                        // This must happen before input.chr is overwritten, and the same order is
                        // kept at every exit.
                        input.chu += nextIn - input.chr;
                        input.chr = nextIn;
                        context.E = writePos;
                        result = this.DecodeFast((int)this.LiteralBits, (int)this.DistanceBits, this.LiteralTable, this.LiteralBase, this.DistanceTable, this.DistanceBase, context, input);
                        nextIn = input.chr;
                        availableIn = input.cht;
                        bitBuffer = context.p;
                        bitCount = context.k;
                        writePos = context.E;
                        space = writePos < context.x ? context.x - writePos - 1 : context.d - writePos;
                        if (result != 0)
                        {
                            // DecodeFast returns 1 for an entry with bits 32 and 64 set, which
                            // leads to state 7, and -3 for an invalid code, which leads to state
                            // 9. On 0 the slow path starts a fresh literal/length lookup.
                            this.State = (result == 1) ? 7 : 9;
                            continue;
                        }
                    }

                    this.ActiveBits = this.LiteralBits;
                    this.ActiveTable = this.LiteralTable;
                    this.ActiveBase = this.LiteralBase;
                    this.State = 1;

                    goto case 1;
                case 1:
                    need = this.ActiveBits;
                    // Loads whole bytes into bitBuffer above the bits already held until need bits
                    // are present. With no input left, every local is saved and the call returns,
                    // leaving State at 1 so the next call repeats this lookup.
                    while (bitCount < need)
                    {
                        if (availableIn != 0)
                        {
                            result = 0;
                        }
                        else
                        {
                            context.p = bitBuffer;
                            context.k = bitCount;
                            input.cht = availableIn;
                            input.chu += nextIn - input.chr;
                            input.chr = nextIn;
                            context.E = writePos;
                            return context.u(result);
                        }
                        availableIn--;
                        bitBuffer |= ((input.chq[nextIn++] & 0xff) << bitCount);
                        bitCount += 8;
                    }

                    // Each entry spans three ints, so the index is (ActiveBase + masked bits) * 3.
                    // Example: ActiveBase 5 with masked value 3 gives 24, so the flag word is at
                    // 24, the bit count at 25 and the value at 26. Only the entry's own bit count
                    // is dropped, which may be fewer than need.
                    tableIndex = (this.ActiveBase + (bitBuffer & BitMasks.Z[need])) * 3;

                    bitBuffer >>= this.ActiveTable[tableIndex + 1];
                    bitCount -= this.ActiveTable[tableIndex + 1];

                    entry = this.ActiveTable[tableIndex];

                    // A zero flag word means the value slot holds a literal byte.
                    if (entry == 0)
                    {
                        this.LiteralValue = this.ActiveTable[tableIndex + 2];
                        this.State = 6;
                        continue;
                    }

                    // Bit 16 means the value slot holds a length base, with its extra-bit count in
                    // the low four bits.
                    if ((entry & 16) != 0)
                    {
                        this.ExtraBits = entry & 15;
                        this.CopyLength = this.ActiveTable[tableIndex + 2];
                        this.State = 2;
                        continue;
                    }

                    // Without bit 64 the entry links to a nested table. The flag word becomes the
                    // next bit count, and the base becomes this entry's position plus its value:
                    // index 24 with value 40 gives base 8+40=48. State stays 1.
                    if ((entry & 64) == 0)
                    {
                        this.ActiveBits = entry;
                        this.ActiveBase = tableIndex / 3 + this.ActiveTable[tableIndex + 2];
                        continue;
                    }

                    // Bits 32 and 64 together end decoding through state 7.
                    if ((entry & 32) != 0)
                    {
                        this.State = 7;
                        continue;
                    }

                    // Any other entry is invalid. State 9 stays set, so later calls also return
                    // -3, and input.M receives a message.
                    this.State = 9;
                    input.M = ResourceStringDecoder.GetString(508050707);
                    result = -3;

                    context.p = bitBuffer;
                    context.k = bitCount;
                    input.cht = availableIn;
                    input.chu += nextIn - input.chr;
                    input.chr = nextIn;
                    context.E = writePos;
                    return context.u(result);
                case 2:
                    need = this.ExtraBits;
                    // Same refill as state 1; if input runs out, State stays 2 so the extra bits
                    // are read on the next call.
                    while (bitCount < need)
                    {
                        if (availableIn != 0)
                        {
                            result = 0;
                        }
                        else
                        {
                            context.p = bitBuffer;
                            context.k = bitCount;
                            input.cht = availableIn;
                            input.chu += nextIn - input.chr;
                            input.chr = nextIn;
                            context.E = writePos;
                            return context.u(result);
                        }
                        availableIn--;
                        bitBuffer |= ((input.chq[nextIn++] & 0xff) << bitCount);
                        bitCount += 8;
                    }

                    // Adds the extra bits to the base length, e.g. base 11 plus extra bits of
                    // value 2 gives 13, and then switches the lookup to the distance table.
                    this.CopyLength += (bitBuffer & BitMasks.Z[need]);
                    bitBuffer >>= need;
                    bitCount -= need;

                    this.ActiveBits = this.DistanceBits;
                    this.ActiveTable = this.DistanceTable;
                    this.ActiveBase = this.DistanceBase;

                    this.State = 3;

                    goto case 3;
                case 3:
                    need = this.ActiveBits;
                    while (bitCount < need)
                    {
                        if (availableIn != 0)
                        {
                            result = 0;
                        }
                        else
                        {
                            context.p = bitBuffer;
                            context.k = bitCount;
                            input.cht = availableIn;
                            input.chu += nextIn - input.chr;
                            input.chr = nextIn;
                            context.E = writePos;
                            return context.u(result);
                        }
                        availableIn--;
                        bitBuffer |= ((input.chq[nextIn++] & 0xff) << bitCount);
                        bitCount += 8;
                    }

                    tableIndex = (this.ActiveBase + (bitBuffer & BitMasks.Z[need])) * 3;

                    bitBuffer >>= this.ActiveTable[tableIndex + 1];
                    bitCount -= this.ActiveTable[tableIndex + 1];

                    entry = this.ActiveTable[tableIndex];

                    // The distance table has no literal or end entries here. Only bit 16 (a
                    // distance base plus extra-bit count) or a nested-table link is accepted, and
                    // everything else fails with -3.
                    if ((entry & 16) != 0)
                    {
                        this.ExtraBits = entry & 15;
                        this.Distance = this.ActiveTable[tableIndex + 2];
                        this.State = 4;
                        continue;
                    }
                    if ((entry & 64) == 0)
                    {
                        this.ActiveBits = entry;
                        this.ActiveBase = tableIndex / 3 + this.ActiveTable[tableIndex + 2];
                        continue;
                    }

                    this.State = 9;
                    input.M = ResourceStringDecoder.GetString(508050933);
                    result = -3;

                    context.p = bitBuffer;
                    context.k = bitCount;
                    input.cht = availableIn;
                    input.chu += nextIn - input.chr;
                    input.chr = nextIn;
                    context.E = writePos;
                    return context.u(result);
                case 4:
                    need = this.ExtraBits;
                    while (bitCount < need)
                    {
                        if (availableIn != 0)
                        {
                            result = 0;
                        }
                        else
                        {
                            context.p = bitBuffer;
                            context.k = bitCount;
                            input.cht = availableIn;
                            input.chu += nextIn - input.chr;
                            input.chr = nextIn;
                            context.E = writePos;
                            return context.u(result);
                        }
                        availableIn--;
                        bitBuffer |= ((input.chq[nextIn++] & 0xff) << bitCount);
                        bitCount += 8;
                    }

                    this.Distance += (bitBuffer & BitMasks.Z[need]);
                    bitBuffer >>= need;
                    bitCount -= need;

                    this.State = 5;

                    goto case 5;
                case 5:
                    // The source lies Distance bytes behind writePos in the circular window, and a
                    // negative offset wraps by adding context.d. Example: d=32, writePos 3 and
                    // Distance 5 give -2, then 30. copyFrom is recomputed from the saved writePos
                    // each time this state is entered.
                    copyFrom = writePos - this.Distance;
                    while (copyFrom < 0)
                    {
                        copyFrom += context.d;
                    }

                    while (this.CopyLength != 0)
                    {
                        // With no contiguous room, writePos first wraps to 0 if it sits at
                        // context.d and context.x is not 0. Otherwise context.u is called and the
                        // room recomputed. If there is still none, the call saves and returns with
                        // State 5, so the copy resumes later.
                        if (space == 0)
                        {
                            if (writePos == context.d && context.x != 0)
                            {
                                writePos = 0;
                                space = writePos < context.x ? context.x - writePos - 1 : context.d - writePos;
                            }
                            if (space == 0)
                            {
                                context.E = writePos;
                                result = context.u(result);
                                writePos = context.E;
                                space = writePos < context.x ? context.x - writePos - 1 : context.d - writePos;

                                if (writePos == context.d && context.x != 0)
                                {
                                    writePos = 0;
                                    space = writePos < context.x ? context.x - writePos - 1 : context.d - writePos;
                                }
                                if (space == 0)
                                {
                                    context.p = bitBuffer;
                                    context.k = bitCount;
                                    input.cht = availableIn;
                                    input.chu += nextIn - input.chr;
                                    input.chr = nextIn;
                                    context.E = writePos;
                                    return context.u(result);
                                }
                            }
                        }

                        // Copying one byte at a time makes an overlapping source repeat the bytes
                        // just written. copyFrom wraps to 0 when it reaches context.d.
                        context.I[writePos++] = context.I[copyFrom++];
                        space--;

                        if (copyFrom == context.d)
                        {
                            copyFrom = 0;
                        }
                        this.CopyLength--;
                    }
                    this.State = 0;
                    continue;
                case 6:
                    // Same room handling as the copy loop. If the call returns here, the byte is
                    // kept in LiteralValue and State stays 6.
                    if (space == 0)
                    {
                        if (writePos == context.d && context.x != 0)
                        {
                            writePos = 0;
                            space = writePos < context.x ? context.x - writePos - 1 : context.d - writePos;
                        }
                        if (space == 0)
                        {
                            context.E = writePos;
                            result = context.u(result);
                            writePos = context.E;
                            space = writePos < context.x ? context.x - writePos - 1 : context.d - writePos;

                            if (writePos == context.d && context.x != 0)
                            {
                                writePos = 0;
                                space = writePos < context.x ? context.x - writePos - 1 : context.d - writePos;
                            }
                            if (space == 0)
                            {
                                context.p = bitBuffer;
                                context.k = bitCount;
                                input.cht = availableIn;
                                input.chu += nextIn - input.chr;
                                input.chr = nextIn;
                                context.E = writePos;
                                return context.u(result);
                            }
                        }
                    }

                    result = 0;

                    context.I[writePos++] = (byte)this.LiteralValue;
                    space--;

                    this.State = 0;
                    continue;
                case 7:
                    // A whole byte held beyond the decoded bits is given back to the input. With
                    // bitCount 11, the count drops to 3 and the cursor moves back one byte. At
                    // most one byte is returned here.
                    if (bitCount > 7)
                    {
                        bitCount -= 8;
                        availableIn++;
                        nextIn--;
                    }

                    context.E = writePos;
                    result = context.u(result);
                    writePos = context.E;
                    space = writePos < context.x ? context.x - writePos - 1 : context.d - writePos;

                    // If context.x still differs from context.E after context.u, the call returns
                    // with State 7 so finishing is retried on the next call. Otherwise it moves on
                    // to state 8.
                    if (context.x != context.E)
                    {
                        context.p = bitBuffer;
                        context.k = bitCount;
                        input.cht = availableIn;
                        input.chu += nextIn - input.chr;
                        input.chr = nextIn;
                        context.E = writePos;
                        return context.u(result);
                    }
                    this.State = 8;

                    goto case 8;
                case 8:
                    // State 8 stays set, so every later call returns 1 again.
                    result = 1;

                    context.p = bitBuffer;
                    context.k = bitCount;
                    input.cht = availableIn;
                    input.chu += nextIn - input.chr;
                    input.chr = nextIn;
                    context.E = writePos;
                    return context.u(result);
                case 9:
                    // State 9 is terminal; each later call returns -3 as well.
                    result = -3;

                    context.p = bitBuffer;
                    context.k = bitCount;
                    input.cht = availableIn;
                    input.chu += nextIn - input.chr;
                    input.chr = nextIn;
                    context.E = writePos;
                    return context.u(result);
                default:
                    result = -2;

                    context.p = bitBuffer;
                    context.k = bitCount;
                    input.cht = availableIn;
                    input.chu += nextIn - input.chr;
                    input.chr = nextIn;
                    context.E = writePos;
                    return context.u(result);
            }
        }
    }

    /// <summary>
    /// Decodes literals and copies in a tight loop while at least 258 bytes of room and 10 input
    /// bytes remain. It uses only the tables passed in and leaves State untouched. It returns 0
    /// when the loop condition fails, 1 for an entry with bits 32 and 64, and -3 for an invalid
    /// code. Every exit gives back unused whole bytes and stores the cursors.
    /// </summary>
    internal int DecodeFast(int literalBits, int distanceBits, int[] literalTable, int literalBase, int[] distanceTable, int distanceBase, StreamContext context, InputBuffer input)
    {
        int bitCount, copyCount, writePos, entry, copyFrom, bitBuffer, availableIn;
        int nextIn = input.chr;
        availableIn = input.cht;

        bitBuffer = context.p;
        bitCount = context.k;

        writePos = context.E;
        int tableIndex;

        int[] table;

        int index, space = (writePos < context.x ? context.x - writePos - 1 : context.d - writePos);
        int tableBase, distance;

        int mask_bits_A = BitMasks.Z[literalBits];
        int mask_bits_B = BitMasks.Z[distanceBits];

        do
        {
            // Tops the buffer up to at least 20 bits without testing availableIn. It relies on the
            // caller's check and the loop condition that availableIn is at least 10.
            while (bitCount < 20)
            {
                availableIn--;

                bitBuffer |= ((input.chq[nextIn++] & 0xff) << bitCount);

                bitCount += 8;
            }

            index = bitBuffer & mask_bits_A;
            table = literalTable;
            tableBase = literalBase;

            tableIndex = (tableBase + index) * 3;
            // A literal in the first-level table is written directly and ends this symbol.
            if ((entry = table[tableIndex]) == 0)
            {
                bitBuffer >>= table[tableIndex + 1];
                bitCount -= table[tableIndex + 1];

                context.I[writePos++] = (byte)table[tableIndex + 2];
                space--;
            }
            else
            {
                while (true)
                {
                    bitBuffer >>= table[tableIndex + 1];
                    bitCount -= table[tableIndex + 1];

                    // The length is its base plus the extra bits. Then the buffer is refilled to
                    // at least 15 bits for the distance code.
                    if ((entry & 16) != 0)
                    {
                        entry &= 15;
                        copyCount = table[tableIndex + 2] + (bitBuffer & BitMasks.Z[entry]);
                        bitBuffer >>= entry;
                        bitCount -= entry;

                        while (bitCount < 15)
                        {
                            availableIn--;
                            bitBuffer |= ((input.chq[nextIn++] & 0xff) << bitCount);
                            bitCount += 8;
                        }

                        index = bitBuffer & mask_bits_B;
                        table = distanceTable;
                        tableBase = distanceBase;
                        tableIndex = (tableBase + index) * 3;
                        entry = table[tableIndex];

                        while (true)
                        {
                            bitBuffer >>= table[tableIndex + 1];
                            bitCount -= table[tableIndex + 1];
                            // Distance entry: extra bits are read, refilling if needed. space is
                            // then reduced by the whole copy before any byte moves.
                            if ((entry & 16) != 0)
                            {
                                entry &= 15;

                                while (bitCount < entry)
                                {
                                    availableIn--;

                                    bitBuffer |= ((input.chq[nextIn++] & 0xff) << bitCount);

                                    bitCount += 8;
                                }
                                distance = table[tableIndex + 2] + (bitBuffer & BitMasks.Z[entry]);

                                bitBuffer >>= entry;
                                bitCount -= entry;

                                space -= copyCount;

                                // When the source does not wrap, the first two bytes are copied
                                // here and the rest after the branch, which assumes copyCount is
                                // at least two. A distance of 1 is copied byte by byte, since
                                // Array.Copy treats overlapping ranges as if copying from a
                                // snapshot and would not repeat the byte just written.
                                if (writePos >= distance)
                                {
                                    copyFrom = writePos - distance;
                                    if (writePos - copyFrom > 0 && 2 > (writePos - copyFrom))
                                    {
                                        context.I[writePos++] = context.I[copyFrom++];
                                        context.I[writePos++] = context.I[copyFrom++];
                                        copyCount -= 2;
                                    }
                                    else
                                    {
                                        Array.Copy(context.I, copyFrom, context.I, writePos, 2);
                                        writePos += 2;
                                        copyFrom += 2;
                                        copyCount -= 2;
                                    }
                                }
                                else
                                {
                                    // A source before the window start wraps by adding context.d,
                                    // and entry is reused as the number of bytes left before
                                    // context.d. If the copy is longer, those bytes go first and
                                    // copyFrom restarts at 0. Example: d=32, writePos 3, distance
                                    // 5, copyCount 6 give copyFrom 30, so bytes come from 30 and
                                    // 31, then four from 0.
                                    copyFrom = writePos - distance;
                                    do
                                    {
                                        copyFrom += context.d;
                                    } while (copyFrom < 0);
                                    entry = context.d - copyFrom;
                                    if (copyCount > entry)
                                    {
                                        copyCount -= entry;
                                        if (writePos - copyFrom > 0 && entry > (writePos - copyFrom))
                                        {
                                            do
                                            {
                                                context.I[writePos++] = context.I[copyFrom++];
                                            } while (--entry != 0);
                                        }
                                        else
                                        {
                                            Array.Copy(context.I, copyFrom, context.I, writePos, entry);
                                            writePos += entry;
                                            copyFrom += entry;
                                            entry = 0;
                                        }
                                        copyFrom = 0;
                                    }
                                }

                                // The remainder is copied byte by byte whenever the source is
                                // fewer bytes behind writePos than the count, so repeated patterns
                                // are reproduced; otherwise a single Array.Copy is used. Example:
                                // writePos 10, copyFrom 8 and count 5 repeat the two bytes at 8
                                // and 9.
                                if (writePos - copyFrom > 0 && copyCount > (writePos - copyFrom))
                                {
                                    do
                                    {
                                        context.I[writePos++] = context.I[copyFrom++];
                                    } while (--copyCount != 0);
                                }
                                else
                                {
                                    Array.Copy(context.I, copyFrom, context.I, writePos, copyCount);
                                    writePos += copyCount;
                                    copyFrom += copyCount;
                                    copyCount = 0;
                                }
                                break;
                            }
                            else if ((entry & 64) == 0)
                            {
                                // Nested distance table: the index moves on by the entry's value
                                // plus the bits masked by the entry's bit count, still relative to
                                // tableBase.
                                index += table[tableIndex + 2];
                                index += (bitBuffer & BitMasks.Z[entry]);
                                tableIndex = (tableBase + index) * 3;
                                entry = table[tableIndex];
                                continue;
                            }
                            else
                            {
                                input.M = ResourceStringDecoder.GetString(508050933);

                                // Whole bytes that were loaded but not decoded go back to the
                                // input, capped at the bytes taken in this call. Example: bitCount
                                // 21 after five bytes consumed gives min(2, 5)=2, so the cursor
                                // moves back two bytes and bitCount becomes 5.
                                copyCount = input.cht - availableIn;
                                copyCount = ((bitCount >> 3) < copyCount) ? (bitCount >> 3) : copyCount;
                                availableIn += copyCount;
                                nextIn -= copyCount;
                                bitCount -= (copyCount << 3);
                                context.p = bitBuffer;
                                context.k = bitCount;
                                input.cht = availableIn;
                                input.chu += nextIn - input.chr;
                                input.chr = nextIn;
                                context.E = writePos;

                                return -3;
                            }
                        }
                        break;
                    }
                    else if ((entry & 64) == 0)
                    {
                        // Nested literal/length table. A literal found there is written and ends
                        // the symbol; any other entry goes back through the flag tests.
                        index += table[tableIndex + 2];
                        index += (bitBuffer & BitMasks.Z[entry]);
                        tableIndex = (tableBase + index) * 3;
                        if ((entry = table[tableIndex]) == 0)
                        {
                            bitBuffer >>= table[tableIndex + 1];
                            bitCount -= table[tableIndex + 1];

                            context.I[writePos++] = (byte)table[tableIndex + 2];
                            space--;
                            break;
                        }
                        continue;
                    }
                    else if ((entry & 32) != 0)
                    {
                        // Bits 32 and 64 end decoding with 1, after the same byte give-back as the
                        // other exits.
                        copyCount = input.cht - availableIn;
                        copyCount = ((bitCount >> 3) < copyCount) ? (bitCount >> 3) : copyCount;
                        availableIn += copyCount;
                        nextIn -= copyCount;
                        bitCount -= (copyCount << 3);
                        context.p = bitBuffer;
                        context.k = bitCount;
                        input.cht = availableIn;
                        input.chu += nextIn - input.chr;
                        input.chr = nextIn;
                        context.E = writePos;
                        return 1;
                    }
                    else
                    {
                        // Any other entry is invalid: input.M gets a message and -3 is returned.
                        input.M = ResourceStringDecoder.GetString(508050707);

                        copyCount = input.cht - availableIn;
                        copyCount = ((bitCount >> 3) < copyCount) ? (bitCount >> 3) : copyCount;
                        availableIn += copyCount;
                        nextIn -= copyCount;
                        bitCount -= (copyCount << 3);
                        context.p = bitBuffer;
                        context.k = bitCount;
                        input.cht = availableIn;
                        input.chu += nextIn - input.chr;
                        input.chr = nextIn;
                        context.E = writePos;

                        return -3;
                    }
                }
                continue;
            }
        } while (space >= 258 && availableIn >= 10);

        // The loop stops once room or input falls below the thresholds. Decode then continues byte
        // by byte from a fresh lookup.
        copyCount = input.cht - availableIn;
        copyCount = ((bitCount >> 3) < copyCount) ? (bitCount >> 3) : copyCount;
        availableIn += copyCount;
        nextIn -= copyCount;
        bitCount -= (copyCount << 3);
        context.p = bitBuffer;
        context.k = bitCount;
        input.cht = availableIn;
        input.chu += nextIn - input.chr;
        input.chr = nextIn;
        context.E = writePos;

        return 0;
    }
}
