/*
 * Loads a cross-referenced object file from a seekable stream. Load finds a start offset near the
 * end of the stream, reads the trailer text there, and gathers object addresses from the
 * cross-reference section and any earlier sections it links to. It then fills Sections from those
 * addresses. Non-negative addresses are byte offsets of objects stored directly, and negative ones
 * name a container object whose content packs several objects. FindSection, GetSection, ReadItems
 * and CountItems depend on CurrentSection and Sections, so they work only after Load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class DocumentReader
{
    /// <summary>
    /// Starts as the no-op OnProgress, so ReadObjects can invoke it without a null check.
    /// </summary>
    private ProgressHandler progressHandler;
    internal string CurrentSection;
    internal Stream BaseStream;
    /// <summary>
    /// Maps object number to TemplateNode; ReadObjects replaces it with a new table on each call.
    /// </summary>
    internal Hashtable Sections;

    public DocumentReader(Stream stream)
    {
        this.BaseStream = stream;
        progressHandler = new ProgressHandler(this.OnProgress);
    }

    private void OnProgress(int current, int total) { }

    /// <summary>
    /// Lock-free add: combines the handler onto the current chain and publishes it with
    /// CompareExchange. If another thread changed the field in between, the compare fails and the
    /// loop retries on the newer chain, so no concurrent add or remove is lost.
    /// </summary>
    internal void AddHandler(ProgressHandler handler)
    {
        ProgressHandler zLocation1;
        ProgressHandler zLocation2 = this.progressHandler;

        do
        {
            zLocation1 = zLocation2;
            ProgressHandler zLocation3 = (ProgressHandler)Delegate.Combine(zLocation1, handler);
            zLocation2 = System.Threading.Interlocked.CompareExchange(ref this.progressHandler, zLocation3, zLocation1);
        }
        while (zLocation2 != zLocation1);
    }

    /// <summary>
    /// Same retry loop as AddHandler, using Delegate.Remove; removing a handler that was never
    /// added leaves the chain unchanged.
    /// </summary>
    internal void RemoveHandler(ProgressHandler handler)
    {
        ProgressHandler zLocation1;
        ProgressHandler zLocation2 = this.progressHandler;

        do
        {
            zLocation1 = zLocation2;
            ProgressHandler zLocation3 = (ProgressHandler)Delegate.Remove(zLocation1, handler);
            zLocation2 = System.Threading.Interlocked.CompareExchange(ref this.progressHandler, zLocation3, zLocation1);
        }
        while (zLocation2 != zLocation1);
    }

    /// <summary>
    /// The order matters: the trailer and cross-reference reads both start at the offset found at
    /// the end, and ReadObjects needs the complete address list before it can resolve packed
    /// objects.
    /// </summary>
    public void Load()
    {
        long ZBlock = FindStartXref();

        CurrentSection = ReadTrailer(ZBlock);

        long[] ZCrossRefsAddress = ReadCrossReferences(ZBlock);

        ReadObjects(ZCrossRefsAddress);
    }

    /// <summary>
    /// Runs in two passes. First every non-negative address is parsed as a directly stored object.
    /// Then each negative address is resolved against those objects as a container, so a container
    /// is read only if its own offset appeared in the first pass.
    /// </summary>
    private void ReadObjects(long[] addresses)
    {
        this.Sections = new Hashtable();

        int Zi2, Zi3;

        int[] ZFirstChar;

        string[] Zmarkers;

        int Zi = 0;
        string line;

        int[] ZobjNumbers, ZStreamPos;

        StreamReader ZreaderIndirectObjs;

        Match Zmatch;

        int ZobjNum;

        int ZmaxMarker = addresses.Length;

        foreach (long n in addresses)
        {
            if (n >= 0L)
            {
                // Only direct objects are counted, but the total includes negative entries as
                // well, so the count stays below the total when containers exist.
                progressHandler(Zi, ZmaxMarker);

                BaseStream.Seek(n, SeekOrigin.Begin);

                // A fresh reader is needed after each Seek because a reader's internal buffer
                // would otherwise still return data from the previous position.
                ZreaderIndirectObjs = new StreamReader(BaseStream);

                line = ZreaderIndirectObjs.ReadLine();

                // A line shorter than two characters is skipped once, so the header is matched
                // against the following line.
                if (line.Length < 2)
                    line = ZreaderIndirectObjs.ReadLine();

                Zmatch = Regex.Match(line, ResourceStringDecoder.GetString(508451742), RegexOptions.ExplicitCapture);

                if (Zmatch.Success)
                {
                    ZobjNum = int.Parse(Zmatch.Groups[ResourceStringDecoder.GetString(508172874)].Value);

                    // The first address seen for a number wins; ReadCrossReferences appends older
                    // sections after newer ones, so the section read first takes precedence.
                    if (!Sections.ContainsKey(ZobjNum))
                        Sections.Add(ZobjNum, TemplateNode.Create(this, ZobjNum, n));
                }

                Zi++;
            }
        }

        int ZobjStreamNum;

        foreach (long n in addresses)
        {
            if (n < 0)
            {
                // Negated back to the positive object number of the container.
                ZobjStreamNum = -(int)n;

                if (Sections.ContainsKey(ZobjStreamNum))
                {
                    TemplateNode ZcurXREFStream = (TemplateNode)Sections[ZobjStreamNum];

                    string rawStream = ZcurXREFStream.ReadContent();

                    Zi = ZcurXREFStream.GetNumber(ResourceStringDecoder.GetString(508096398));

                    // Each entry takes two numbers in the header, so a count above half the
                    // content length cannot fit.
                    if (Zi <= 0 || Zi > rawStream.Length / 2)
                        throw new InvalidDataException("Invalid object stream entry count.");

                    ZobjNumbers = new int[Zi];
                    ZFirstChar = new int[Zi];
                    ZStreamPos = new int[Zi];

                    // With the limit Zi*2+1, the first 2*Zi pieces are (object number, offset)
                    // pairs and the last piece keeps everything after them, spaces included, as
                    // the data.
                    Zmarkers = rawStream.Split(new char[] { ' ' }, Zi * 2 + 1);

                    if (Zmarkers.Length < Zi * 2 + 1)
                        throw new InvalidDataException("Invalid object stream header.");

                    string ZobjData = Zmarkers[Zmarkers.Length - 1];

                    for (Zi2 = 0; Zi2 < Zi; Zi2++)
                    {
                        ZobjNumbers[Zi2] = int.Parse(Zmarkers[Zi2 * 2]);

                        ZFirstChar[Zi2] = int.Parse(Zmarkers[Zi2 * 2 + 1]);

                        // Offsets are relative to the data piece, must lie within it and must not
                        // decrease, so the lengths computed next are never negative.
                        if (ZFirstChar[Zi2] < 0 || ZFirstChar[Zi2] > ZobjData.Length || (Zi2 > 0 && ZFirstChar[Zi2] < ZFirstChar[Zi2 - 1]))
                            throw new InvalidDataException("Invalid object stream offset.");

                        // Each length is the gap to the next offset; header "10 0 11 5" with data
                        // "abcdeXYZ" gives object 10 = "abcde" and, from the line below, object 11
                        // = "XYZ".
                        if (Zi2 > 0)
                            ZStreamPos[Zi2 - 1] = ZFirstChar[Zi2] - ZFirstChar[Zi2 - 1];
                    }

                    // The last object runs to the end of the data.
                    ZStreamPos[Zi - 1] = Zmarkers[Zmarkers.Length - 1].Length - ZFirstChar[Zi - 1];

                    for (Zi3 = 0; Zi3 < Zi; Zi3++)
                    {
                        string sMarker = Zmarkers[Zmarkers.Length - 1].Substring(ZFirstChar[Zi3], ZStreamPos[Zi3]);

                        // An object already found at a direct offset keeps that version.
                        if (!this.Sections.ContainsKey(ZobjNumbers[Zi3]))
                            this.Sections.Add(ZobjNumbers[Zi3], TemplateNode.Create(this, ZobjNumbers[Zi3], sMarker));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Wraps key in a pattern built from two decoded fragments, reads the object number from a
    /// named group and looks it up. Returns null when the pattern does not match or the number is
    /// not in Sections.
    /// </summary>
    internal TemplateNode FindSection(string text, string key)
    {
        string sPattern = ResourceStringDecoder.GetString(508168406) + key + ResourceStringDecoder.GetString(508451445);

        Match oMatch = Regex.Match(text, sPattern, RegexOptions.ExplicitCapture);

        if (oMatch.Success)
            return GetSection(int.Parse(oMatch.Groups[ResourceStringDecoder.GetString(508172874)].Value));
        else
            return null;
    }

    /// <summary>
    /// A Hashtable gives null for a missing key, and the as-cast also gives null for a value that
    /// is not a TemplateNode.
    /// </summary>
    internal TemplateNode GetSection(int number) => this.Sections[number] as TemplateNode;

    /// <summary>
    /// Two-step lookup: the first key is searched in the trailer text, the second in the found
    /// node's text, and that node's leaves are returned.
    /// </summary>
    internal ArrayList ReadItems()
    {
        TemplateNode ZXrefStm = FindSection(CurrentSection, ResourceStringDecoder.GetString(508143063));

        TemplateNode ZpageXrefStm = FindSection(ZXrefStm.Text, ResourceStringDecoder.GetString(508092625));

        return ZpageXrefStm.GetLeaves();
    }

    public int CountItems() => ReadItems().Count;

    /// <summary>
    /// Returns the addresses from the section at offset, followed by those of any earlier section
    /// it links to, found by recursion. A trailer matching the first pattern is read as a
    /// compressed binary table; otherwise it is read as a text table.
    /// </summary>
    private long[] ReadCrossReferences(long offset)
    {
        ArrayList oCrossRefAddresses = new System.Collections.ArrayList();

        string line;
        string rawData = ReadTrailer(offset);

        Match m = Regex.Match(rawData, ResourceStringDecoder.GetString(508451399));

        if (m.Success)
        {
            m = Regex.Match(rawData, ResourceStringDecoder.GetString(508451418), RegexOptions.ExplicitCapture);

            int ZBytesPerLineConvert = 0;

            // Byte count of the compressed table, taken from a named group; it stays 0 when
            // absent, which gives an empty buffer.
            if (m.Success)
                ZBytesPerLineConvert = int.Parse(m.Groups[ResourceStringDecoder.GetString(508090658)].Value);

            // Widths of 1, 1, 1 are used when the trailer lists none.
            int[] Zfields = new int[] { 1, 1, 1 };

            // One tag byte plus the sum of the field widths; widths "1 2 1" give 5. The checked
            // addition throws OverflowException on an overflowing sum.
            int lineLength = 1;

            m = Regex.Match(rawData, ResourceStringDecoder.GetString(508451380), RegexOptions.ExplicitCapture);

            if (m.Success)
            {
                string[] fields = m.Groups[ResourceStringDecoder.GetString(508451349)].Value.Split(new char[] { ' ' });

                Zfields = new int[fields.Length];

                for (var i = 0; i < fields.Length; i++)
                {
                    Zfields[i] = int.Parse(fields[i]);

                    if (Zfields[i] < 0)
                        throw new InvalidDataException("Invalid cross-reference field width.");

                    lineLength = checked(lineLength + Zfields[i]);
                }

                // At least two widths are needed because each row's type and address come from the
                // first two fields.
                if (Zfields.Length < 2)
                    throw new InvalidDataException("Invalid cross-reference field widths.");
            }

            // Only a PNG predictor (10 and up) gives each row a leading tag byte and predicts it
            // from the row above; without one the rows are stored as they are.
            bool Zpredicted = Regex.IsMatch(rawData, @"/Predictor\s*1\d");

            this.BaseStream.Seek(offset, System.IO.SeekOrigin.Begin);

            long Zpos = IndexOfMarker(this.BaseStream, ResourceStringDecoder.GetString(508451552));

            if (Zpos != -1)
            {
                // The table data starts 7 bytes past the start of the matched marker.
                this.BaseStream.Seek(Zpos + 7, SeekOrigin.Begin);

                long Zavailable = Math.Max(0L, this.BaseStream.Length - this.BaseStream.Position);

                // Clamped to the bytes left in the stream, so a declared count larger than the
                // rest of the stream cannot size the buffer beyond it.
                ZBytesPerLineConvert = (int)Math.Max(0L, Math.Min((long)ZBytesPerLineConvert, Zavailable));

                byte[] buffer = new byte[ZBytesPerLineConvert];

                this.BaseStream.Read(buffer, 0, ZBytesPerLineConvert);

                byte[] result = Decompress(buffer);

                // Starts as zeros, so the first row passes through unchanged, as does every row
                // when there is no prediction.
                byte[] PreviousLine = new byte[Math.Min(lineLength - 1, result.Length)];
                byte[] PredictedLine;

                // i starts at 1 to skip the first row's tag byte, and the condition stops before a
                // partial row.
                for (var i = Zpredicted ? 1 : 0; lineLength > 1 && (long)i + lineLength - 1 <= result.Length;)
                {
                    PredictedLine = new byte[lineLength - 1];

                    for (var j = 0; j < lineLength - 1; j++)
                        PredictedLine[j] = (byte)((PreviousLine[j] + result[i + j]) % 256);

                    // Rows whose type byte is 0 add nothing.
                    if (PredictedLine[0] > 0)
                    {
                        long ai = 0;

                        // The address is the second field read big-endian: widths 1 2 1 with row
                        // bytes 01 01 2C 00 give type 1 and address 0x012C = 300.
                        for (var j = Zfields[0]; j < Zfields[0] + Zfields[1]; j++)
                        {
                            ai = ai * 256;
                            ai += PredictedLine[j];
                        }

                        // Type 1 adds the offset as it is, and type 2 adds the negated value once,
                        // which marks a container for ReadObjects; other types are ignored.
                        if (PredictedLine[0] == 1)
                            oCrossRefAddresses.Add(ai);
                        else if (PredictedLine[0] == 2 && !oCrossRefAddresses.Contains(-ai))
                            oCrossRefAddresses.Add(-ai);
                    }

                    // Without prediction PreviousLine stays all zeros.
                    if (Zpredicted)
                        PreviousLine = PredictedLine;

                    // A predicted row is followed by the next row's tag byte, so the step is one
                    // byte longer.
                    i += Zpredicted ? lineLength : lineLength - 1;
                }
            }
        }
        else
        {
            // Text table: lines are read until one matches the end pattern, and the first ten
            // characters of each line that matches the entry pattern are parsed as an offset.
            this.BaseStream.Seek(offset, System.IO.SeekOrigin.Begin);

            StreamReader reader = new StreamReader(this.BaseStream);

            line = string.Empty;

            for (; (line = reader.ReadLine()) != null;)
            {
                if (System.Text.RegularExpressions.Regex.IsMatch(line, ResourceStringDecoder.GetString(508195167)))
                    break;

                if (System.Text.RegularExpressions.Regex.IsMatch(line, ResourceStringDecoder.GetString(508451566)))
                    oCrossRefAddresses.Add(long.Parse(line.Substring(0, 10)));
            }
        }

        // Link to an earlier section: the number after the match's first six characters is its
        // offset, and that section's addresses are appended after these.
        m = Regex.Match(rawData, ResourceStringDecoder.GetString(508451526));

        if (m.Success)
            oCrossRefAddresses.AddRange(ReadCrossReferences(long.Parse(m.Value.Substring(6))));

        return oCrossRefAddresses.ToArray(typeof(long)) as long[];
    }

    /// <summary>
    /// Inflates data through DeflateStream in 4096-byte chunks until Read returns 0, and returns
    /// all the output bytes.
    /// </summary>
    public static byte[] Decompress(byte[] data)
    {
        byte[] buffer = new byte[4096];

        MemoryStream oRetStream,
                     Zstream = new MemoryStream();

        int n = 0;

        using (oRetStream = new MemoryStream(data))
        {
            oRetStream.Position = 0;

            DeflateStream oDeflateStream = new DeflateStream(oRetStream);

            while ((n = oDeflateStream.Read(buffer, 0, buffer.Length)) != 0)
                Zstream.Write(buffer, 0, n);

            return Zstream.ToArray();
        }
    }

    /// <summary>
    /// Searches the whole file from its first byte; returns -1 when the marker does not occur.
    /// </summary>
    public static long FindOffsetInFile(string path, string marker)
    {
        using (FileStream ZfileStream = File.OpenRead(path))
            return IndexOfMarker(ZfileStream, marker);
    }

    /// <summary>
    /// Scans forward byte by byte from the current position, comparing each byte with the marker's
    /// characters, so only characters below 256 can match. On success it returns the start of the
    /// match and leaves the stream there. Otherwise it returns -1 and restores the starting
    /// position.
    /// </summary>
    public static long IndexOfMarker(Stream stream, string marker)
    {
        char[] ZmatchCh = marker.ToCharArray();

        long pos = -1;
        long ZmatchIdx = 0;
        long ZfirstMatchCh = -1;

        var Zbegin = stream.Position;

        int ZcurCh;

        while ((ZcurCh = stream.ReadByte()) != -1)
        {
            if ((ushort)ZcurCh == ZmatchCh[ZmatchIdx])
            {
                // Records the position just after the first byte inside a partial match that
                // equals the marker's first character, so a failed match can resume from an
                // overlapping start.
                if (ZfirstMatchCh == -1 && ZmatchIdx > 0 && (ushort)ZcurCh == ZmatchCh[0])
                    ZfirstMatchCh = stream.Position;

                if (ZmatchIdx + 1 == ZmatchCh.Length)
                {
                    pos = stream.Position - ZmatchCh.Length;
                    stream.Position = pos;
                    break;
                }

                ZmatchIdx++;
            }
            else if (ZfirstMatchCh > -1)
            {
                // For marker "aab" in "aaab", the third byte fails against 'b'. The scan rewinds
                // to position 2, counting the byte at 1 as matched, then completes and returns 1.
                stream.Position = ZfirstMatchCh;
                ZmatchIdx = 1;
                ZfirstMatchCh = -1;
            }
            else
                ZmatchIdx = (ushort)ZcurCh == ZmatchCh[0] ? 1 : 0;
        }

        if (pos == -1)
            stream.Position = Zbegin;

        return pos;
    }

    /// <summary>
    /// Reads from 100 bytes before the end until a line starts with the decoded marker, then parses
    /// the following line as the offset; a stream shorter than 100 bytes makes the Seek fail.
    /// </summary>
    private long FindStartXref()
    {
        string line;
        StreamReader objRdr = new StreamReader(BaseStream);

        BaseStream.Seek(BaseStream.Length - 100, SeekOrigin.Begin);

        line = string.Empty;

        while (!line.StartsWith(ResourceStringDecoder.GetString(508138918)))
            line = objRdr.ReadLine();

        long blockPos = long.Parse(objRdr.ReadLine());

        if (blockPos == -1)
            throw new System.Exception(ResourceStringDecoder.GetString(508451542));

        return blockPos;
    }

    /// <summary>
    /// The first pass reads lines up to the one containing the end marker. It keeps only the text
    /// from the last line holding the start marker onward, with a decoded separator after each
    /// line. If nothing was kept, a second pass collects a delimited block by tracking nesting
    /// depth.
    /// </summary>
    private string ReadTrailer(long offset)
    {
        BaseStream.Seek(offset, SeekOrigin.Begin);

        string line;

        StreamReader objRdr = new StreamReader(BaseStream);

        string rectIrData = "";

        bool ZmarkerFound = false;

        while ((line = objRdr.ReadLine()).IndexOf(ResourceStringDecoder.GetString(508138918)) == -1)
        {
            line = line.Trim();

            if (line.IndexOf(ResourceStringDecoder.GetString(508138899)) >= 0)
            {
                rectIrData = "";

                ZmarkerFound = true;
            }

            if (ZmarkerFound)
                rectIrData += line + ResourceStringDecoder.GetString(508451510);
        }

        if (rectIrData == string.Empty)
        {
            BaseStream.Seek(offset, SeekOrigin.Begin);

            objRdr = new StreamReader(BaseStream);

            string Rslt = string.Empty;

            int ZtrailerMarkerIdx = 0,
                Zi;

            bool ZobjFound = false;

            while ((line = objRdr.ReadLine()) != null)
            {
                Zi = -1;

                do
                {
                    Zi = line.IndexOf(ResourceStringDecoder.GetString(508137532));

                    int ro = line.IndexOf(ResourceStringDecoder.GetString(508195167));

                    if (Zi == -1)
                        Zi = ro;
                    else if (ro != -1)
                        Zi = Math.Min(Zi, ro);

                    if (Zi != -1)
                    {
                        ZobjFound = true;

                        // A match whose first character is '>' adds one to the depth and any other
                        // subtracts one; the two characters at the match are kept, and scanning
                        // continues after them.
                        ZtrailerMarkerIdx += line[Zi] == '>' ? 1 : -1;

                        Rslt += line.Substring(0, Zi + 2);

                        // Depth back at zero ends the block within this line.
                        if (ZtrailerMarkerIdx == 0)
                            break;

                        line = line.Substring(Zi + 2);
                    }
                    else
                        Rslt = Rslt + line + ResourceStringDecoder.GetString(508190674);
                }
                while (Zi != -1);

                // Stops only once at least one delimiter has been seen, so lines before the block
                // do not end the search.
                if ((ZtrailerMarkerIdx == 0 && Rslt != string.Empty) && ZobjFound)
                    break;
            }

            // An unbalanced block leaves rectIrData empty, which raises the exception below.
            if (ZtrailerMarkerIdx == 0)
                rectIrData = Rslt;
        }

        if (rectIrData == string.Empty)
            throw new Exception(ResourceStringDecoder.GetString(508451518));

        return rectIrData;
    }
}
