/*
 * Writes a digest into the signature dictionary of a PDF held in a DocumentInfo stream. Write
 * finds the dictionary's byte offset through the DocumentInfo entry table, then takes one of two
 * paths. In place, XrefLocator scans the existing dictionary to find where the PdfName.z9 hex
 * string starts. Otherwise the dictionary is rewritten: a byte range that skips the z9 string is
 * stored under PdfName.wh, and spaces pad the dictionary back to its old length before the ranges
 * are hashed. Both paths then write the digest as hex digits into the file, set the same bytes on
 * the dictionary object and call LoadCertificateStore.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal sealed class PdfSigner
{
    private readonly PdfStream stream;
    private readonly ElementHost host;
    /// <summary>
    /// Chooses between patching the hex string of the existing dictionary and rewriting the whole
    /// dictionary with a new byte range.
    /// </summary>
    private readonly bool inPlace;
    public PdfSigner(PdfStream stream, ElementHost host, bool inPlace)
    {
        this.inPlace = inPlace;
        this.stream = stream;
        this.host = host;
    }
    public PdfStream GetStream()
    {
        return this.stream;
    }
    public ElementHost GetLayout()
    {
        return this.host;
    }
    public void Write(DocumentInfo info)
    {
        if (info == null)
        {
            throw ExceptionFactory.InvalidOperationEmpty();
        }
        PdfSignature signature = this.GetLayout().kap();
        if (signature == null)
        {
            throw new InvalidOperationException(ResourceStringDecoder.GetString(508139199));
        }
        PdfDictionary dictionary = NodeExtensions.ToKa(signature);
        long objectOffset;
        // The dictionary must carry an object reference whose number indexes info.iws(), and that
        // entry's payload must be this very dictionary (reference comparison); otherwise the
        // offset would belong to another object.
        if (((ChangeTracker)dictionary).Z() != null)
        {
            EntryTable2.TableEntry entry = info.iws()[((ChangeTracker)dictionary).Z().jnh().u()];
            if ((object)((ContentStream)entry.Payload).jni() != dictionary)
            {
                throw new InvalidOperationException(ResourceStringDecoder.GetString(508137846));
            }
            // The entry's Timestamp is used as the object's offset, which is relative to
            // info.iwq() like every other offset in this method.
            objectOffset = entry.Timestamp;
        }
        else
        {
            throw new InvalidOperationException(ResourceStringDecoder.GetString(508137821));
        }
        long contentsOffset = 0L;
        if (this.inPlace)
        {
            contentsOffset = new XrefLocator(info.Z(), objectOffset).LocateStartXref();
            if (contentsOffset == -1L)
            {
                throw new InvalidOperationException(ResourceStringDecoder.GetString(508137754));
            }
            // In place, the digest is computed from the signature's own byte-range stream, and the
            // dictionary's existing range entry is left as it is.
            byte[] digest = this.GetStream().NKFgu(signature.OpenByteRangeStream());
            // ContentsLength counts bytes: each byte becomes two hex characters, and the rewrite
            // path reserves ContentsLength * 2 characters.
            if (digest.Length > signature.ContentsLength())
            {
                throw new InvalidOperationException(ResourceStringDecoder.GetString(508137579));
            }
            // Offsets are relative to info.iwq(), so it is added to get the absolute position in
            // the stream.
            info.Z().Seek(contentsOffset + info.iwq(), SeekOrigin.Begin);
            byte[] digestBytes = digest;
            for (int index = 0; index < digestBytes.Length; index++)
            {
                byte value = digestBytes[index];
                // Writes the high nibble first, then the low one; byte 0xA3 writes
                // ContentWriter.Z(10), then ContentWriter.Z(3).
                info.Z().WriteByte(ContentWriter.Z((int)(value >> 4 & 15)));
                info.Z().WriteByte(ContentWriter.Z((int)(value & 15)));
            }
            info.iwv();
            // The in-memory dictionary gets the same bytes as a hex string, so that it agrees with
            // what was written to the file.
            dictionary[PdfName.z9] = PdfString.FromBytes(digest, PdfEncoding.Hex);
            ((ChangeTracker)dictionary).Z().Z(false);
            signature.LoadCertificateStore();
        }
        else
        {
            // Rewrite path: the object's number, generation and PdfName.zd are written again at
            // the object's own offset, then every entry after them.
            info.Z().Seek(objectOffset + info.iwq(), SeekOrigin.Begin);
            ContentWriter writer = new ContentWriter(info.Z());
            writer.Z(((ChangeTracker)dictionary).Z().jnh().u().ToString());
            writer.Z();
            writer.Z(((ChangeTracker)dictionary).Z().jnh().Z().ToString());
            writer.Z();
            PdfName.zd.WriteTo(writer);
            writer.hKFgZ(false);
            writer.u();
            // Becomes the serialized length of the old PdfName.wh value; it stays -1 if the
            // dictionary has no such entry, which throws below.
            long padding = -1L;
            using (IEnumerator<NamedReference2> entries = dictionary.u())
            {
                while (entries.MoveNext())
                {
                    NamedReference2 item = entries.Current;
                    // The PdfName.wh entry is not written in this loop; it is written after all
                    // the others, once contentsOffset is known.
                    if (item.GetName().Equals(PdfName.wh))
                    {
                        using (MemoryStream buffer = new MemoryStream())
                        {
                            item.GetOptions().WriteTo(new ContentWriter(buffer));
                            padding = buffer.Length;
                        }
                    }
                    else
                    {
                        item.GetName().WriteTo(writer);
                        if (!item.GetOptions().GetOwner())
                        {
                            writer.Z();
                        }
                        if (item.GetName().Equals(PdfName.z9))
                        {
                            // The +1 steps past the string's opening character, so contentsOffset
                            // points at the first hex digit.
                            contentsOffset = info.Z().Position - info.iwq() + 1L;
                        }
                        item.GetOptions().WriteTo(writer);
                    }
                }
            }
            if (padding == -1L)
            {
                throw new InvalidOperationException(ResourceStringDecoder.GetString(508137890));
            }
            // For contentsOffset 1000 and ContentsLength 8192, the hex digits fill 1000 to 17383,
            // contentsEnd is 17385, and the range is [0, 999, 17385, length − 17385]. This leaves
            // out the whole string from its opening character at 999 through its closing one at
            // 17384.
            long contentsEnd = contentsOffset + signature.ContentsLength() * 2 + 1L;
            long[] byteRange = new long[] { 0L, contentsOffset - 1L, contentsEnd, info.Z().Length - info.iwq() - contentsEnd };
            PdfArray rangeArray = PdfArray.Z(byteRange.Select((Func<long, PdfNumber>)((long value) => PdfNumber.Z((int)value))));
            dictionary[PdfName.wh] = rangeArray;
            PdfName.wh.WriteTo(writer);
            using (MemoryStream rangeBuffer = new MemoryStream())
            {
                rangeArray.WriteTo(new ContentWriter(rangeBuffer));
                // The new range array's length is taken from the remaining padding, and the rest
                // is filled with spaces so the dictionary keeps its old byte length. An old value
                // of 40 bytes and a new one of 28 leaves 12 spaces.
                padding -= rangeBuffer.Length;
                writer.Z(rangeBuffer.ToArray());
            }
            writer.C();
            writer.Z(Enumerable.Repeat<byte>(32, (int)padding));
            info.iwv();
            // Hashes the file through the two spans of byteRange, so the hex string being filled
            // next is excluded.
            byte[] digest = this.GetStream().NKFgu(new ByteRangeSource(info.Z(), info.iwq(), byteRange));
            if (digest.Length > signature.ContentsLength())
            {
                throw new InvalidOperationException(ResourceStringDecoder.GetString(508137579));
            }
            info.Z().Seek(contentsOffset + info.iwq(), SeekOrigin.Begin);
            byte[] digestBytes = digest;
            for (int index = 0; index < digestBytes.Length; index++)
            {
                byte value = digestBytes[index];
                info.Z().WriteByte(ContentWriter.Z((int)(value >> 4 & 15)));
                info.Z().WriteByte(ContentWriter.Z((int)(value & 15)));
            }
            info.iwv();
            dictionary[PdfName.z9] = PdfString.FromBytes(digest, PdfEncoding.Hex);
            ((ChangeTracker)dictionary).Z().Z(false);
            signature.LoadCertificateStore();
        }
    }
    /// <summary>
    /// A reader positioned at a given offset that resolves no indirect references, since
    /// ResolveEntry returns null.
    /// </summary>
    private sealed class XrefLocator : PdfReader
    {
        public XrefLocator(Stream stream, long offset) : base(stream)
        {
            this.Z(offset);
        }
        protected override PdfObject ResolveEntry(ObjectId id)
        {
            return null;
        }
        public long LocateStartXref()
        {
            // Depth tracks dictionary nesting, so only a PdfName.z9 key of the outermost
            // dictionary matches, and the scan ends when that dictionary closes.
            int depth = 0;
            while (this.gKFgu())
            {
                if (base.Z() == PdfReader.TokenKind.DictionaryStart)
                {
                    depth++;
                    continue;
                }
                if (base.Z() == PdfReader.TokenKind.DictionaryEnd)
                {
                    depth--;
                    if (depth <= 0)
                    {
                        break;
                    }
                    continue;
                }
                else if (depth == 1 && base.Z() == PdfReader.TokenKind.Name && global::NameComparer.Z(this.jtq(), PdfName.z9.GetBytes()))
                {
                    int ch;
                    do
                    {
                        // Reads characters while PdfReader.Z(ch, true) holds, then requires '<'
                        // (60); anything else, or the end of the stream, ends the scan with -1.
                        ch = this.jtm();
                    }
                    while (ch != -1 && PdfReader.Z(ch, true));
                    if (ch != 60)
                    {
                        break;
                    }
                    // Write treats this value like contentsOffset in the rewrite path and adds
                    // info.iwq() to it before seeking.
                    return this.jtp();
                }
            }
            return -1L;
        }
    }
}
