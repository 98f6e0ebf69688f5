/*
 * Loads a PDF file into a Document2. It checks the header, then finds and reads the
 * cross-reference data, either as tables or as streams, following each section's link to an
 * earlier one. If that fails and state.IsDirty() allows it, it rebuilds the data by scanning the
 * whole file. The entries table it fills maps object numbers to file offsets or object-stream
 * slots, and in-use entries hold a ContentStream whose LoadIndirect callback parses the object
 * when it is first needed. ReadObject and SkipNonContent form the object parser that the table,
 * stream and repair readers all call. SkipNonContent turns a number-number-keyword run into a
 * reference token and leaves its id in currentReference for ReadObject. Objects inside object
 * streams are parsed by a child loader that shares the same entries table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal sealed class PdfDocumentLoader : PdfReader
{
    /// <summary>
    /// Created in OpenDocument and handed to each ContentStream this loader creates, so that
    /// objects loaded later attach to the same document.
    /// </summary>
    private Document2 document;

    /// <summary>
    /// Set only when the trailer carries an encryption dictionary. ReadObject decrypts strings and
    /// stream bytes through it only when it is a StandardEncryption with DecryptFlags.Enabled set.
    /// </summary>
    private CryptoHandlerBase encryption;

    /// <summary>
    /// Written by SkipNonContent when it recognises a reference and read by ReadObject's Reference
    /// case, so no other token may be scanned between those two calls.
    /// </summary>
    private ObjectId currentReference;

    /// <summary>
    /// Indexed by object number. In-use entries hold a ContentStream, free entries hold a null
    /// payload, and an object-stream container's payload is replaced by an ObjectStreamInfo on
    /// first use. Child loaders share this same instance.
    /// </summary>
    private EntryTable2 entries;

    private long startXref;

    /// <summary>
    /// True while cross-reference data is being read or rebuilt. It lets ReadObject create expired
    /// placeholder entries for references met before their entry is known; RemoveExpired drops the
    /// placeholders that no later table fills.
    /// </summary>
    private bool isRepairing;

    private DocumentState state;

    /// <summary>
    /// Records whether the cross-reference data came from streams or from tables, and is passed on
    /// through DocumentOptions.
    /// </summary>
    private LoadState loadState;

    /// <summary>
    /// Offsets already followed in the cross-reference stream chain; a repeated offset means the
    /// chain loops, and reading stops with an IOException.
    /// </summary>
    private readonly HashSet<long> xrefStreamOffsets = new HashSet<long>();

    /// <summary>
    /// Child loader over an object stream's decoded bytes. It shares the owner's entries table, C
    /// value and state, so references it reads resolve against the same table.
    /// </summary>
    private PdfDocumentLoader(Stream stream, PdfDocumentLoader owner)
        : base(stream)
    {
        this.entries = owner.entries;
        this.C = owner.C;
        this.state = owner.state;
    }

    public PdfDocumentLoader(Stream stream, DocumentState state)
        : base(stream)
    {
        this.state = state;
        this.entries = new EntryTable2();
    }

    /// <summary>
    /// Maps the three characters read five past the header marker in OpenDocument to an ObjectType;
    /// a code that is not listed makes OpenDocument throw.
    /// </summary>
    public static readonly Dictionary<string, ObjectType> typeByCode = new Dictionary<string, ObjectType>
    {
        { ResourceStringDecoder.GetString(508166588), ObjectType.Version10 },
        { ResourceStringDecoder.GetString(508159997), ObjectType.Version11 },
        { ResourceStringDecoder.GetString(508162766), ObjectType.Version12 },
        { ResourceStringDecoder.GetString(508159943), ObjectType.Version13 },
        { ResourceStringDecoder.GetString(508159953), ObjectType.Version14 },
        { ResourceStringDecoder.GetString(508159963), ObjectType.Version15 },
        { ResourceStringDecoder.GetString(508159909), ObjectType.Version16 },
        { ResourceStringDecoder.GetString(508159919), ObjectType.Version17 },
        { ResourceStringDecoder.GetString(508166534), ObjectType.Version20 }
    };

    /// <summary>
    /// Searches backwards from the end in 1024-byte blocks for the last occurrence of the marker.
    /// Example: with base.u() at 5000, the first block starts at 3976; after a miss the next starts
    /// at 2961, overlapping the earlier block by 9 bytes so a marker split across the boundary is
    /// still found.
    /// </summary>
    private long FindStartXref()
    {
        int blockSize = 1024;
        long position = base.u() - blockSize;
        // The start is clamped to 1, and once a step drops the start to zero or below the loop
        // ends and the IOException is thrown.
        if (position < 1)
        {
            position = 1L;
        }
        while (position > 0)
        {
            base.Z(position);
            int index = jtv(blockSize).LastIndexOf(ResourceStringDecoder.GetString(508138918));
            if (index >= 0)
            {
                // The result is 9 bytes past where the match starts, so reading resumes just after
                // the marker text.
                return position + index + 9;
            }
            position = position - blockSize + 9;
        }
        throw new IOException(ResourceStringDecoder.GetString(508138700));
    }

    /// <summary>
    /// Reads one line into a bounded buffer, collapsing each run of tabs, form feeds and spaces
    /// into its first byte. Example: "a \t b" followed by a line end is stored as "a b". It stops
    /// at end of input, line feed or carriage return, and consumes a line feed that follows a
    /// carriage return. It returns false only when input ended and nothing was read, which is how
    /// RebuildXref and FindStreamLength detect the end.
    /// </summary>
    private bool ReadLine(ByteBuffer line, bool skipLeading)
    {
        int current;
        do
        {
            // Leading characters are dropped for as long as PdfReader.Z accepts them with the
            // given skipLeading flag.
            current = jtm();
        }
        while (PdfReader.Z(current, skipLeading));
        bool done = false;
        bool inSpace = false;
        while (!done)
        {
            switch (current)
            {
                case 9:
                case 12:
                case 32:
                    if (!inSpace)
                    {
                        inSpace = true;
                        line.Add((byte)current);
                    }
                    break;
                case -1:
                case 10:
                case 13:
                    done = true;
                    if (current == 13)
                    {
                        // A lone carriage return ends the line too. If the next character is not a
                        // line feed, the reader goes back so that character starts the next line.
                        long position = jtp();
                        if (jtm() != 10)
                        {
                            base.Z(position);
                        }
                    }
                    break;
                default:
                    inSpace = false;
                    line.Add((byte)current);
                    break;
            }
            // When the buffer reaches its capacity huo() the line is cut short. The loop below
            // then discards the rest of the line so the next call starts on a fresh line.
            if (done || line.Count == line.huo())
            {
                done = true;
            }
            else
            {
                current = jtm();
            }
        }
        if (line.Count == line.huo())
        {
            bool lineEnded = false;
            while (!lineEnded)
            {
                switch (current = jtm())
                {
                    case 13:
                        lineEnded = true;
                        long position2 = jtp();
                        if (jtm() != 10)
                        {
                            base.Z(position2);
                        }
                        break;
                    case -1:
                    case 10:
                        lineEnded = true;
                        break;
                }
            }
        }
        return current != -1 || line.Count != 0;
    }

    /// <summary>
    /// Reads cross-reference data from the offset named after the final marker. Streams are tried
    /// first and tables second. For tables, each trailer's link under PdfName.Fy is followed to
    /// older tables until the value -1 is reached. Because the newest section is read first and
    /// existing entries are never overwritten, newer entries take precedence. Any failure
    /// propagates to OpenDocument, which may fall back to RebuildXref.
    /// </summary>
    private void ReadCrossReference()
    {
        base.Z(FindStartXref());
        jtn();
        if (base.Z() != TokenKind.Number)
        {
            throw new IOException(ResourceStringDecoder.GetString(508138667));
        }
        startXref = this.C();
        try
        {
            isRepairing = true;
            // C is cleared so that ReadXrefStream stores the dictionary of the first, newest
            // stream it reads.
            this.C = null;
            try
            {
                xrefStreamOffsets.Clear();
                if (ReadXrefStream(startXref))
                {
                    loadState = LoadState.CrossReferenceStream;
                    return;
                }
            }
            catch
            {
            }
            this.C = null;
            entries.Reset();
            loadState = LoadState.CrossReferenceTable;
            long current = startXref;
            this.C = ReadXrefTable(current);
            PdfDictionary trailer = this.C;
            HashSet<long> visitedTables = new HashSet<long> { current };
            while (true)
            {
                int previous = DictionaryAccess.Z<PdfNumber>(trailer, PdfName.Fy, PdfNumber.Z(-1)).Z();
                if (previous == -1)
                {
                    return;
                }
                // A table offset seen twice means the links form a cycle, which would otherwise
                // loop forever.
                if (!visitedTables.Add(previous))
                {
                    throw new IOException(ResourceStringDecoder.GetString(508138648));
                }
                current = previous;
                trailer = ReadXrefTable(current);
            }
        }
        finally
        {
            isRepairing = false;
            // Runs on success and on failure, so placeholders created for references that no
            // section defined never survive.
            entries.RemoveExpired();
        }
    }

    /// <summary>
    /// Parses one cross-reference table at offset: subsections of a first number and a count, then
    /// one line per object made of an offset, a generation and a keyword. It then parses the
    /// trailer dictionary that follows, grows entries to the size it declares, and, when the
    /// trailer names a stream offset under PdfName.gd, merges that stream's entries. It returns the
    /// trailer so the caller can follow its link to the previous table.
    /// </summary>
    private PdfDictionary ReadXrefTable(long offset)
    {
        base.Z(offset);
        SkipNonContent();
        if (!NameComparer.Z(jtq(), PdfReader.y))
        {
            this.Z(ResourceStringDecoder.GetString(508139356));
        }
        while (true)
        {
            SkipNonContent();
            if (NameComparer.Z(jtq(), PdfReader.t))
            {
                break;
            }
            if (base.Z() != TokenKind.Number)
            {
                this.Z(ResourceStringDecoder.GetString(508139324));
            }
            int first = jty();
            SkipNonContent();
            if (base.Z() != TokenKind.Number)
            {
                this.Z(ResourceStringDecoder.GetString(508139458));
            }
            int count = jty();
            // Rejects negative values, counts larger than the bytes remaining, and ranges whose
            // last number would overflow int.
            if (first < 0 || count < 0 || count > base.u() - jtp() || first > int.MaxValue - count)
            {
                this.Z(ResourceStringDecoder.GetString(508139458));
            }
            int end = count + first;
            // A subsection that starts at 1 but whose first line is offset 0 with generation 65535
            // or more is treated as starting at 0. Example: "1 3" followed by such a line maps its
            // lines to objects 0, 1 and 2 instead of 1, 2 and 3. The lines are only peeked; the
            // reader returns to position before the loop reads them.
            if (first == 1)
            {
                long position = jtp();
                SkipNonContent();
                long firstOffset = this.C();
                SkipNonContent();
                int firstGeneration = jty();
                if (firstOffset == 0 && firstGeneration >= 65535)
                {
                    first--;
                    end--;
                }
                base.Z(position);
            }
            entries.EnsureCapacity(end);
            for (int number = first; number < end; number++)
            {
                SkipNonContent();
                long entryOffset = this.C();
                SkipNonContent();
                int generation = jty();
                SkipNonContent();
                if (NameComparer.Z(jtq(), PdfReader.M))
                {
                    EntryTable2.TableEntry entry = entries[number];
                    // Only empty slots and expired placeholders are filled, so entries already
                    // read from a newer section win over this one.
                    if (entry == null)
                    {
                        entries[number] = new EntryTable2.TableEntry
                        {
                            Timestamp = entryOffset,
                            Index = generation,
                            Payload = new ContentStream(document, new ObjectId(number, generation), new Func<ContentStream, PdfObject>(LoadIndirect))
                        };
                    }
                    else if (entry.IsExpired && entry.Payload is ContentStream reference)
                    {
                        entry.IsExpired = false;
                        entry.Timestamp = entryOffset;
                        entry.Index = generation;
                        // The placeholder ContentStream is kept when its generation matches, so
                        // references already handed out stay valid; otherwise it is replaced with
                        // one for the listed generation.
                        if (reference.jnh().Z() != generation)
                        {
                            entry.Payload = new ContentStream(document, new ObjectId(number, generation), new Func<ContentStream, PdfObject>(LoadIndirect));
                        }
                    }
                }
                else if (NameComparer.Z(jtq(), PdfReader.e))
                {
                    EntryTable2.TableEntry freeEntry = entries[number];
                    if (freeEntry == null)
                    {
                        entries[number] = new EntryTable2.TableEntry
                        {
                            Timestamp = entryOffset,
                            Index = generation
                        };
                    }
                    else if (freeEntry.IsExpired && freeEntry.Payload is ContentStream)
                    {
                        freeEntry.IsExpired = false;
                        freeEntry.Timestamp = entryOffset;
                        freeEntry.Index = generation;
                        freeEntry.Payload = null;
                    }
                }
                else
                {
                    this.Z(ResourceStringDecoder.GetString(508139448));
                }
            }
        }
        // After the closing keyword the trailer dictionary is parsed in place, using ObjectId.gzi
        // as its id.
        PdfDictionary trailer = (PdfDictionary)ReadObject(ObjectId.gzi);
        int size = DictionaryAccess.Z<PdfNumber>(trailer, PdfName.yC, PdfNumber.u).Z();
        entries.EnsureCapacity(size);
        if (DictionaryAccess.C(trailer, PdfName.gd, true, new ObjectKind[] { ObjectKind.Number }) is PdfNumber streamOffset)
        {
            // Clearing the visited offsets lets this stream chain be followed even if offsets were
            // recorded earlier. The result is ignored, so a broken stream here does not stop table
            // parsing.
            xrefStreamOffsets.Clear();
            ReadXrefStream(streamOffset.Z());
        }
        return trailer;
    }

    /// <summary>
    /// Reads a cross-reference stream at offset, then recursively reads the one it links to under
    /// PdfName.Fy. It returns false when the header, the object type, the width array or the row
    /// data is malformed. Rows are big-endian fields whose byte widths come from the three numbers
    /// under PdfName.Md. A row of type 0 is a free entry, type 1 gives an offset and generation,
    /// and type 2 gives a container object number and an index inside that object stream.
    /// </summary>
    private bool ReadXrefStream(long offset)
    {
        base.Z(offset);
        if (!jtn() || base.Z() != TokenKind.Number)
        {
            return false;
        }
        int objectNumber = jty();
        if (!jtn() || base.Z() != TokenKind.Number)
        {
            return false;
        }
        int objectGeneration = jty();
        if (!jtn() || !NameComparer.Z(jtq(), PdfReader.exf))
        {
            return false;
        }
        // The object must be a stream whose dictionary has PdfName.Jd under PdfName.IU; anything
        // else means there is no cross-reference stream at this offset.
        if (!(ReadObject(new ObjectId(objectNumber, objectGeneration)) is XmlBinaryContent xrefStream) || !DictionaryAccess.Z<PdfName>(xrefStream.Owner(), PdfName.IU, PdfName.Empty).Equals(PdfName.Jd))
        {
            return false;
        }
        if (this.C == null)
        {
            this.C = xrefStream.Owner().Z(true);
        }
        int size = DictionaryAccess.Z<PdfNumber>(xrefStream.Owner(), PdfName.yC, PdfNumber.u).Z();
        entries.EnsureCapacity(size);
        PdfArray sections = DictionaryAccess.C(xrefStream.Owner(), PdfName.Px, true, new ObjectKind[] { ObjectKind.Array }) as PdfArray;
        // With no section array, a single range is used: objects 0 to size minus 1.
        if (sections == null)
        {
            sections = PdfArray.u<PdfNumber>(new PdfNumber[] { PdfNumber.Z(0), PdfNumber.Z(size) });
        }
        if (!(DictionaryAccess.C(xrefStream.Owner(), PdfName.Md, true, new ObjectKind[] { ObjectKind.Array }) is PdfArray widthArray))
        {
            return false;
        }
        int[] widths = new int[3];
        long totalWidth = 0L;
        for (int i = 0; i < 3; i++)
        {
            widths[i] = ArrayAccess.Z<PdfNumber>(widthArray, i, PdfNumber.u).Z();
            if (widths[i] < 0)
            {
                return false;
            }
            totalWidth += widths[i];
        }
        // Rows of zero total width would consume no bytes, so such a stream is rejected.
        if (totalWidth == 0)
        {
            return false;
        }
        long previous = DictionaryAccess.Z<PdfNumber>(xrefStream.Owner(), PdfName.Fy, PdfNumber.Z(-1)).Z();
        Stream data = xrefStream.Open(OpenAccess.Read, OpenShare.Decoded);
        try
        {
            for (int j = 0; j < sections.Count; j += 2)
            {
                int number = ArrayAccess.Z<PdfNumber>(sections, j, PdfNumber.u).Z();
                int count = ArrayAccess.Z<PdfNumber>(sections, j + 1, PdfNumber.u).Z();
                if (number < 0 || count < 0 || number > int.MaxValue - count)
                {
                    return false;
                }
                while (count-- > 0)
                {
                    int type = 1;
                    // A zero first width means the type field is absent, and the type stays at the
                    // default of 1.
                    if (widths[0] > 0)
                    {
                        type = 0;
                        for (int k = 0; k < widths[0]; k++)
                        {
                            int value = data.ReadByte();
                            if (value == -1)
                            {
                                return false;
                            }
                            // Each field is built big-endian. Example: widths 1 2 1 and bytes 01
                            // 00 2A 00 give type 1, offset 42 and generation 0.
                            type = (type << 8) + (value & 0xFF);
                        }
                    }
                    long field2 = 0L;
                    for (int l = 0; l < widths[1]; l++)
                    {
                        int value = data.ReadByte();
                        if (value == -1)
                        {
                            return false;
                        }
                        field2 = (field2 << 8) + (value & 0xFF);
                    }
                    int field3 = 0;
                    for (int m = 0; m < widths[2]; m++)
                    {
                        int value = data.ReadByte();
                        if (value == -1)
                        {
                            return false;
                        }
                        field3 = (field3 << 8) + (value & 0xFF);
                    }
                    entries.EnsureCapacity(number + 1);
                    EntryTable2.TableEntry entry = entries[number];
                    ContentStream existing = null;
                    // As with tables, only empty slots and expired placeholders are written, so
                    // the newest stream in the chain wins. existing is non-null only for a reused
                    // placeholder.
                    if (entry == null || (entry.IsExpired && (existing = entry.Payload as ContentStream) != null))
                    {
                        if (entry == null)
                        {
                            entry = new EntryTable2.TableEntry();
                            entries[number] = entry;
                        }
                        entry.IsExpired = false;
                        switch (type)
                        {
                            case 0:
                                entry.Payload = null;
                                entry.Timestamp = field2;
                                entry.Index = field3;
                                break;
                            case 1:
                                entry.Payload = ((existing != null && existing.jnh().Z() == field3) ? existing : new ContentStream(document, new ObjectId(number, field3), new Func<ContentStream, PdfObject>(LoadIndirect)));
                                entry.Timestamp = field2;
                                entry.Index = field3;
                                break;
                            case 2:
                                // Objects stored in object streams always use generation 0.
                                // Timestamp holds the container's object number and Index the
                                // position within it, and IsPinned routes LoadIndirect to the
                                // object-stream path.
                                entry.Payload = ((existing != null && existing.jnh().Z() == 0) ? existing : new ContentStream(document, new ObjectId(number, 0), new Func<ContentStream, PdfObject>(LoadIndirect)));
                                entry.Timestamp = field2;
                                entry.Index = field3;
                                entry.IsPinned = true;
                                break;
                        }
                    }
                    // Rows inside a section are consecutive object numbers, so number advances
                    // even when an entry is skipped.
                    number++;
                }
            }
        }
        finally
        {
            data?.Dispose();
        }
        if (previous == -1)
        {
            return true;
        }
        // Both the current offset and the previous one are recorded before recursing, so any
        // return to a visited offset throws instead of recursing without end.
        xrefStreamOffsets.Add(offset);
        if (!xrefStreamOffsets.Add(previous))
        {
            throw new IOException(ResourceStringDecoder.GetString(508138648));
        }
        return ReadXrefStream(previous);
    }

    /// <summary>
    /// Recovery path that ignores cross-reference data and scans the whole file line by line. Lines
    /// starting with a digit are parsed as object headers, and their line start becomes the entry
    /// offset. Lines starting with the trailer keyword are parsed as dictionaries, and the last one
    /// containing PdfName.mS becomes C. If no such dictionary is found it throws.
    /// </summary>
    private void RebuildXref()
    {
        this.C = null;
        entries.Reset();
        startXref = 0L;
        base.Z(0L);
        ByteBuffer line = new ByteBuffer(24);
        while (true)
        {
            long lineStart = jtp();
            line.Clear();
            if (!ReadLine(line, true))
            {
                break;
            }
            if (line.Count == 0)
            {
                continue;
            }
            // Byte 116 is only a quick first-character filter; the full prefix compared against
            // PdfReader.t decides.
            if (line[0] == 116)
            {
                if (!Enumerable.SequenceEqual<byte>(PdfReader.t, Enumerable.Take<byte>(line, PdfReader.t.Length)))
                {
                    continue;
                }
                base.Z(lineStart);
                jtn();
                lineStart = jtp();
                try
                {
                    if (ReadObject(ObjectId.gzi) is PdfDictionary trailer && trailer.ContainsKey(PdfName.mS))
                    {
                        this.C = trailer;
                    }
                    else
                    {
                        // A failed or unsuitable dictionary parse goes back to just after the
                        // keyword, so the scan continues with the next line instead of skipping
                        // content.
                        base.Z(lineStart);
                    }
                }
                catch
                {
                    base.Z(lineStart);
                }
            }
            else
            {
                if (line[0] < 48 || line[0] > 57)
                {
                    continue;
                }
                long position = jtp();
                base.Z(lineStart);
                ObjectId id = jtt();
                base.Z(position);
                if (id.Equals(ObjectId.gzi))
                {
                    continue;
                }
                entries.EnsureCapacity(id.u() + 1);
                EntryTable2.TableEntry existing = entries[id.u()];
                // A higher generation already recorded wins. With equal generations the later
                // occurrence in the file replaces the earlier one, because only a strictly greater
                // generation is kept.
                if (existing != null && existing.Index > id.Z())
                {
                    continue;
                }
                EntryTable2.TableEntry entry = new EntryTable2.TableEntry
                {
                    Timestamp = lineStart,
                    Index = id.Z()
                };
                // A placeholder from an earlier reference is reused when its generation matches,
                // so objects already pointing to it still resolve.
                if (existing != null && existing.IsExpired && existing.Payload is ContentStream reference && reference.jnh().Z() == id.Z())
                {
                    entry.Payload = reference;
                }
                else
                {
                    entry.Payload = new ContentStream(document, id, new Func<ContentStream, PdfObject>(LoadIndirect));
                }
                entries[id.u()] = entry;
            }
        }
        if (this.C == null)
        {
            throw new IOException(ResourceStringDecoder.GetString(508139125));
        }
    }

    /// <summary>
    /// Finds stream data length when the declared length cannot be trusted. It scans lines from
    /// start until one begins with PdfReader.D or PdfReader.exg. For the latter, it looks back 16
    /// bytes for a marker that ends the data earlier. One trailing carriage return and one line
    /// feed before the found line are excluded. Example: a line found at start plus 102, with bytes
    /// 13 and 10 at offsets 100 and 101, gives length 100.
    /// </summary>
    private int FindStreamLength(long start)
    {
        base.Z(start);
        int length = 0;
        ByteBuffer line = new ByteBuffer(16);
        long lineStart;
        while (true)
        {
            lineStart = jtp();
            line.Clear();
            if (!ReadLine(line, false))
            {
                break;
            }
            if (Enumerable.SequenceEqual<byte>(Enumerable.Take<byte>(line, PdfReader.D.Length), PdfReader.D))
            {
                length = (int)(lineStart - start);
                break;
            }
            if (Enumerable.SequenceEqual<byte>(Enumerable.Take<byte>(line, PdfReader.exg.Length), PdfReader.exg))
            {
                base.Z(lineStart - 16);
                int index = jtv(16).IndexOf(ResourceStringDecoder.GetString(508138883), StringComparison.Ordinal);
                if (index >= 0)
                {
                    lineStart = lineStart - 16 + index;
                }
                length = (int)(lineStart - start);
                break;
            }
        }
        base.Z(lineStart - 2);
        if (jtm() == 13)
        {
            length--;
        }
        base.Z(lineStart - 1);
        if (jtm() == 10)
        {
            length--;
        }
        // If the scan hits end of input, length stays 0 and the end-of-line trimming could push it
        // below zero, so it is clamped to 0.
        return Math.Max(0, length);
    }

    /// <summary>
    /// Decodes an object stream into memory and parses its header of number pairs with a child
    /// loader. For each pair it keeps the last value read plus the offset under PdfName.PT, giving
    /// the positions where the child must parse each contained object. The count under PdfName.G2
    /// is checked against the decoded length before the offsets array is allocated. Fewer pairs
    /// than the count makes it throw.
    /// </summary>
    private ObjectStreamInfo ReadObjectStream(XmlBinaryContent objectStream)
    {
        int firstOffset = ((PdfNumber)DictionaryAccess.C(objectStream.Owner(), PdfName.PT, Array.Empty<ObjectKind>())).Z();
        int count = ((PdfNumber)DictionaryAccess.C(objectStream.Owner(), PdfName.G2, Array.Empty<ObjectKind>())).Z();
        Stream data = objectStream.Open(OpenAccess.Read, OpenShare.Decoded);
        PdfDocumentLoader parser;
        try
        {
            MemoryStream memoryStream = new MemoryStream();
            byte[] buffer = new byte[4096];
            int read;
            while ((read = data.Read(buffer, 0, buffer.Length)) > 0)
            {
                memoryStream.Write(buffer, 0, read);
            }
            memoryStream.Seek(0L, SeekOrigin.Begin);
            if (count < 0 || count > memoryStream.Length)
            {
                throw new IOException(ResourceStringDecoder.GetString(508139086));
            }
            // The child parses from the in-memory copy, so later reads of contained objects do not
            // move this loader's own position.
            parser = new PdfDocumentLoader(memoryStream, this);
        }
        finally
        {
            data?.Dispose();
        }
        int[] offsets = new int[count];
        int index = 0;
        while (index < count)
        {
            if (!parser.jtn() || parser.Z() != TokenKind.Number || !parser.jtn() || parser.Z() != TokenKind.Number)
            {
                break;
            }
            offsets[index++] = parser.jty() + firstOffset;
        }
        if (index < count)
        {
            throw new IOException(ResourceStringDecoder.GetString(508139086));
        }
        return new ObjectStreamInfo
        {
            parser = parser,
            offsets = offsets
        };
    }

    /// <summary>
    /// Parses one object at the current position. A dictionary followed by the stream keyword
    /// becomes an XmlBinaryContent holding the raw bytes, decrypted first when encryption applies.
    /// Strings are decrypted the same way, using id as the decryption context. References resolve
    /// through entries using currentReference. Unrecognised tokens and keywords return null.
    /// </summary>
    protected override PdfObject ReadObject(ObjectId id)
    {
        SkipNonContent();
        switch (base.Z())
        {
            case TokenKind.DictionaryStart:
                {
                    PdfDictionary dictionary = base.Z(id);
                    long afterDictionary = jtp();
                    SkipNonContent();
                    if (base.Z() == TokenKind.Keyword && NameComparer.Z(jtq(), PdfReader.b))
                    {
                        int current;
                        // Padding after the stream keyword is skipped; then at most one extra byte
                        // is read while looking for the line feed that ends the keyword line.
                        do
                        {
                            current = jtm();
                        }
                        while (current == 32 || current == 9 || current == 0 || current == 12);
                        if (current != 10)
                        {
                            current = jtm();
                        }
                        if (current != 10)
                        {
                            jtw(current);
                        }
                        long dataStart = jtp();
                        bool searchLength;
                        PdfNumber declaredLength = DictionaryAccess.C(dictionary, PdfName.O0, true, new ObjectKind[] { ObjectKind.Number }) as PdfNumber;
                        if (declaredLength != null)
                        {
                            // The declared length is used only if it ends at least 20 bytes before
                            // base.u() and the text there starts with one of the four accepted
                            // markers; otherwise FindStreamLength scans for the end.
                            if (declaredLength.Z() + dataStart > base.u() - 20)
                            {
                                searchLength = true;
                            }
                            else
                            {
                                base.Z(dataStart + declaredLength.Z());
                                string text = jtv(20);
                                searchLength = !text.StartsWith(ResourceStringDecoder.GetString(508139057)) && !text.StartsWith(ResourceStringDecoder.GetString(508139010)) && !text.StartsWith(ResourceStringDecoder.GetString(508139028)) && !text.StartsWith(ResourceStringDecoder.GetString(508138883));
                            }
                        }
                        else
                        {
                            searchLength = true;
                        }
                        int length = (searchLength ? FindStreamLength(dataStart) : declaredLength.Z());
                        base.Z(dataStart);
                        byte[] bytes = new byte[length];
                        this.Z(bytes, 0, length);
                        XmlBinaryContent stream = new XmlBinaryContent(dictionary);
                        if (encryption is StandardEncryption streamEncryption && (streamEncryption.Options() & DecryptFlags.Enabled) == DecryptFlags.Enabled)
                        {
                            // Only the first Filter item is consulted. Bytes are decrypted when
                            // there is none or when it carries FilterFlag.Encrypted.
                            Filter filter = Enumerable.FirstOrDefault<ObjectItem>(stream.Filters(), item => item is Filter) as Filter;
                            if (filter == null || filter.Z() == FilterFlag.Encrypted)
                            {
                                encryption.SetObjectContext(id);
                                bytes = encryption.DecryptBytes(bytes);
                            }
                        }
                        // The bytes are written as encoded data, so filters are applied only when
                        // the stream is later opened decoded.
                        Stream output = stream.Open(OpenAccess.Write, OpenShare.Encoded);
                        try
                        {
                            output.Write(bytes, 0, bytes.Length);
                        }
                        finally
                        {
                            output?.Dispose();
                        }
                        return stream;
                    }
                    base.Z(afterDictionary);
                    return dictionary;
                }
            case TokenKind.ArrayStart:
                return jtx(id);
            case TokenKind.Number:
                return LiteralParser.Z(jtr());
            case TokenKind.String:
                {
                    byte[] source;
                    if (encryption is StandardEncryption stringEncryption && (stringEncryption.Options() & DecryptFlags.Enabled) == DecryptFlags.Enabled)
                    {
                        encryption.SetObjectContext(id);
                        source = encryption.DecryptBytes(jtq());
                    }
                    else
                    {
                        source = jtq();
                    }
                    return PdfString.FromBytes(source, this.v ? PdfEncoding.Hex : PdfEncoding.Literal);
                }
            case TokenKind.Name:
                return PdfName.FromSlashedBytes(jtq());
            case TokenKind.Reference:
                {
                    EntryTable2.TableEntry entry = entries[currentReference.u()];
                    // Outside repair, a reference to an unknown object resolves to PdfObject.Z().
                    // During repair an expired placeholder is created instead, so a later section
                    // or the rebuild scan can fill it in while keeping the same ContentStream.
                    if (entry == null)
                    {
                        if (!isRepairing)
                        {
                            return PdfObject.Z();
                        }
                        entries.EnsureCapacity(currentReference.u() + 1);
                        ContentStream created = new ContentStream(document, currentReference, new Func<ContentStream, PdfObject>(LoadIndirect));
                        entries[currentReference.u()] = new EntryTable2.TableEntry
                        {
                            IsExpired = true,
                            Payload = created,
                            Index = currentReference.Z()
                        };
                        return created;
                    }
                    if (!(entry.Payload is ContentStream reference))
                    {
                        return PdfObject.Z();
                    }
                    if (isRepairing && entry.IsExpired)
                    {
                        // A placeholder with a lower generation is replaced by one with the
                        // requested generation. A higher one falls through to PdfObject.Z(), so
                        // only the newest generation seen is kept.
                        if (reference.jnh().Z() < currentReference.Z())
                        {
                            ContentStream replacement = new ContentStream(document, currentReference, new Func<ContentStream, PdfObject>(LoadIndirect));
                            entry.Payload = replacement;
                            return replacement;
                        }
                        if (reference.jnh().Z() == currentReference.Z())
                        {
                            return reference;
                        }
                    }
                    else if (reference.jnh().Z() == currentReference.Z())
                    {
                        return reference;
                    }
                    return PdfObject.Z();
                }
            case TokenKind.EndOfFile:
                throw new IOException(ResourceStringDecoder.GetString(508139237));
            case TokenKind.Keyword:
                {
                    if (NameComparer.Z(jtq(), PdfReader.k))
                    {
                        return BooleanObject.u();
                    }
                    if (NameComparer.Z(jtq(), PdfReader.p))
                    {
                        return BooleanObject.Z();
                    }
                    if (NameComparer.Z(jtq(), PdfReader.m))
                    {
                        return PdfObject.Z();
                    }
                    return null;
                }
            default:
                return null;
        }
    }

    /// <summary>
    /// Advances past comments to the next token and merges the pattern number, number,
    /// PdfReader.exh into a single Reference token, storing its id in currentReference. If the
    /// pattern breaks, the reader goes back to after the first number and reports that number as
    /// the current token, so callers see the stream as if nothing had been read ahead. It returns
    /// false only when no token remains and no number is pending.
    /// </summary>
    public override bool SkipNonContent()
    {
        int stage = 0;
        byte[] first = null;
        byte[] second = null;
        long position = 0L;
        while (jtn())
        {
            if (base.Z() == TokenKind.Comment)
            {
                continue;
            }
            switch (stage)
            {
                case 0:
                    if (base.Z() != TokenKind.Number)
                    {
                        return true;
                    }
                    position = jtp();
                    first = jtq();
                    stage++;
                    break;
                case 1:
                    if (base.Z() != TokenKind.Number)
                    {
                        base.Z(position);
                        base.Z(TokenKind.Number);
                        this.Z(first);
                        return true;
                    }
                    second = jtq();
                    stage++;
                    break;
                default:
                    if (base.Z() != TokenKind.Keyword || !NameComparer.Z(jtq(), PdfReader.exh))
                    {
                        base.Z(position);
                        base.Z(TokenKind.Number);
                        this.Z(first);
                        return true;
                    }
                    base.Z(TokenKind.Reference);
                    try
                    {
                        // Both numbers are parsed from their raw bytes. Unparsable or out-of-range
                        // values fall back to id (0, 65535).
                        currentReference = new ObjectId(int.Parse(ObjectResolver.Z(ColorFactory.C(), first)), int.Parse(ObjectResolver.Z(ColorFactory.C(), second)));
                    }
                    catch
                    {
                        currentReference = new ObjectId(0, 65535);
                    }
                    return true;
            }
        }
        // Input ended after one or two numbers, so the first number is restored as the current
        // token.
        if (stage > 0)
        {
            base.Z(position);
            base.Z(TokenKind.Number);
            this.Z(first);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Callback that each ContentStream uses to load its object. Pinned entries are read from their
    /// containing object stream; the container is parsed once and its entry's payload is then
    /// replaced by the cached ObjectStreamInfo. Other entries are read at their stored offset, and
    /// the object header found there must match the reference's id, or PdfObject.Z() is returned.
    /// </summary>
    private PdfObject LoadIndirect(ContentStream reference)
    {
        EntryTable2.TableEntry entry = entries[reference.jnh().u()];
        if (entry == null || !(entry.Payload is ContentStream))
        {
            return PdfObject.Z();
        }
        if (entry.IsPinned)
        {
            EntryTable2.TableEntry container = entries[(int)entry.Timestamp];
            if (container == null)
            {
                return PdfObject.Z();
            }
            ObjectStreamInfo info;
            if (container.Payload is ContentStream containerReference)
            {
                info = ReadObjectStream((XmlBinaryContent)containerReference.jni());
                // Caching here means later objects from the same container reuse the child loader
                // instead of decoding the stream again.
                container.Payload = info;
            }
            else if (container.Payload is ObjectStreamInfo cached)
            {
                info = cached;
            }
            else
            {
                return PdfObject.Z();
            }
            // An index outside the parsed offsets, for example one from a damaged row, yields
            // PdfObject.Z() instead of throwing.
            if (entry.Index >= 0 && entry.Index < info.offsets.Length)
            {
                info.parser.Z(info.offsets[entry.Index]);
                return info.parser.ReadObject(ObjectId.gzi);
            }
            return PdfObject.Z();
        }
        base.Z(entry.Timestamp);
        ObjectId id = jtt();
        if (!id.Equals(reference.jnh()))
        {
            return PdfObject.Z();
        }
        return ReadObject(reference.jnh()) ?? PdfObject.Z();
    }

    /// <summary>
    /// Entry point that builds the Document2. It validates the header within the first 1024
    /// characters, reads or rebuilds the cross-reference data, and sets up decryption from the
    /// trailer. It then hands the entries, version, header offset and encryption to the document
    /// and copies the trailer's PdfName.mS, PdfName.Kx and PdfName.kx values into the document's
    /// root dictionary.
    /// </summary>
    public Document2 OpenDocument()
    {
        base.Z(0L);
        string header = jtv(1024);
        int index = header.IndexOf(ResourceStringDecoder.GetString(508159929));
        if (index < 0)
        {
            throw new IOException(ResourceStringDecoder.GetString(508139203));
        }
        this.E = index;
        if (!typeByCode.TryGetValue(header.Substring(index + 5, 3), out ObjectType version))
        {
            throw new IOException(ResourceStringDecoder.GetString(508139231));
        }
        document = new Document2();
        // The root's PdfName.Kx value is removed so that only the value from the trailer, if any,
        // ends up there.
        NodeExtensions.ToKa(document).Remove(PdfName.Kx);
        try
        {
            ReadCrossReference();
        }
        catch
        {
            // Rebuilding is attempted only when state.IsDirty() returns true. Otherwise the
            // original error is rethrown unchanged.
            if (state.IsDirty())
            {
                try
                {
                    isRepairing = true;
                    RebuildXref();
                }
                finally
                {
                    isRepairing = false;
                    entries.RemoveExpired();
                }
            }
            else
            {
                throw;
            }
        }
        if (DictionaryAccess.C(this.C, PdfName.rB, true, new ObjectKind[] { ObjectKind.Dictionary }) is PdfDictionary encryptDictionary)
        {
            PdfArray ids = (PdfArray)DictionaryAccess.C(this.C, PdfName.kx, true, new ObjectKind[] { ObjectKind.Array });
            byte[] documentId;
            // The first string of the array under PdfName.kx becomes the document id for
            // CryptoHandlerBase.Z. If it is missing, the bytes of Guid.Empty are used.
            if (ids != null && ArrayAccess.C(ids, 0, true, new ObjectKind[] { ObjectKind.String }) is PdfString firstId)
            {
                documentId = Enumerable.ToArray<byte>(firstId);
            }
            else
            {
                documentId = Guid.Empty.ToByteArray();
            }
            encryption = CryptoHandlerBase.Z(encryptDictionary, state, documentId);
            // Authenticate is called up front only when state.IsReadOnly() is true.
            if (encryption != null && state.IsReadOnly())
            {
                encryption.Authenticate();
            }
        }
        DocumentInfo documentInfo = new DocumentInfo();
        documentInfo.Z(jto());
        documentInfo.Z(this.E);
        documentInfo.Z(version);
        documentInfo.Z(entries);
        documentInfo.u(startXref);
        documentInfo.Z(encryption);
        document.SetEngine(documentInfo);
        DocumentOptions options = new DocumentOptions();
        options.Z(encryption);
        options.Z(loadState);
        document.SetOptions(options);
        PdfDictionary root = NodeExtensions.ToKa(document);
        // The cast requires the trailer's PdfName.mS value to be a ContentStream; it throws if the
        // value is missing or has another type.
        root[PdfName.mS] = (ContentStream)this.C[PdfName.mS];
        if (this.C.TryGetValue(PdfName.Kx, out PdfObject infoValue))
        {
            // A direct dictionary or array is passed through Z(false) before being stored, while
            // references are stored as they are.
            root[PdfName.Kx] = ((infoValue is ContentStream) ? infoValue : ((PdfDictionary)infoValue).Z(false));
        }
        if (this.C.TryGetValue(PdfName.kx, out PdfObject idValue))
        {
            root[PdfName.kx] = ((idValue is ContentStream) ? idValue : ((PdfArray)idValue).Z(false));
        }
        return document;
    }

    /// <summary>
    /// Cached result of ReadObjectStream, stored as the payload of a container's entry: the child
    /// loader and the absolute position of each contained object within the decoded data.
    /// </summary>
    private sealed class ObjectStreamInfo
    {
        public PdfDocumentLoader parser;

        public int[] offsets;
    }
}
