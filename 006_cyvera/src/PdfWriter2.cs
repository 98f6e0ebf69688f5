/*
 * Serializes a Document2 as PDF, either as a complete file through Write or as an update appended
 * to existing content through WriteIncremental. Both paths number the reachable objects into the
 * engine's entry table (iws()), optionally pack small objects into object streams, and write each
 * remaining indirect object while recording its offset. They then emit a cross-reference table or
 * stream and the closing lines. Full writes also emit a header and, for PDF/A targets, rewrite
 * catalog entries and metadata first. The engine's crypto handler (iwt()) is shared state that
 * several steps clear and restore, and lastObjectNumber bounds every loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

/// <summary>
/// Writes a document in PDF format, either as a whole or as an incremental update.
/// </summary>
internal sealed class PdfWriter2 : ContentWriter
{
    /// <summary>
    /// The document being saved; the PDF/A paths modify its catalog (Properties()), context values
    /// and metadata stream in place before any bytes are written.
    /// </summary>
    private readonly Document2 document;
    /// <summary>
    /// Shared output state: the entry table from iws() indexed by object number, the version read
    /// through iwr(), the crypto handler from iwt(), and the stream whose Position supplies every
    /// recorded offset.
    /// </summary>
    private readonly DocumentInfo engine;
    /// <summary>
    /// Save options; hli() supplies the target version, hlg() equal to zero selects object streams
    /// plus a cross-reference stream, hlh() supplies the crypto handler, and hlj() supplies the
    /// text parsed as an attachment.
    /// </summary>
    private readonly DocumentOptions options;
    /// <summary>
    /// Highest object number assigned so far. NumberObjects, WriteObjectStreams, the encryption
    /// entry in Write and WriteXrefStream each raise it, and the object, table and stream loops all
    /// run up to it inclusive.
    /// </summary>
    private int lastObjectNumber;

    /// <param name="document">The output document.</param>
    /// <param name="engine">The serialization state holding the output stream and the cross-reference entries.</param>
    /// <param name="options">The save options.</param>
    public PdfWriter2(Document2 document, DocumentInfo engine, DocumentOptions options) : base(engine.Z())
    {
        this.document = document;
        this.engine = engine;
        this.options = options;
    }

    /// <summary>
    /// Header labels by target version. The PDF/A kinds reuse the lookup ids of plain versions:
    /// part 1 uses PDF14's, parts 2 and 3 use PDF17's, and part 4 uses PDF20's. WriteHeader throws
    /// KeyNotFoundException for any version absent here.
    /// </summary>
    public static readonly Dictionary<ObjectType, string> standardLabels = new Dictionary<ObjectType, string>
    {
        { ObjectType.PDF10, ResourceStringDecoder.GetString(508166588) },
        { ObjectType.PDF11, ResourceStringDecoder.GetString(508159997) },
        { ObjectType.PDF12, ResourceStringDecoder.GetString(508162766) },
        { ObjectType.PDF13, ResourceStringDecoder.GetString(508159943) },
        { ObjectType.PDF14, ResourceStringDecoder.GetString(508159953) },
        { ObjectType.PDF15, ResourceStringDecoder.GetString(508159963) },
        { ObjectType.PDF16, ResourceStringDecoder.GetString(508159909) },
        { ObjectType.PDF17, ResourceStringDecoder.GetString(508159919) },
        { ObjectType.PDF20, ResourceStringDecoder.GetString(508166534) },
        { ObjectType.PDFA1A, ResourceStringDecoder.GetString(508159953) },
        { ObjectType.PDFA1B, ResourceStringDecoder.GetString(508159953) },
        { ObjectType.PDFA2A, ResourceStringDecoder.GetString(508159919) },
        { ObjectType.PDFA2B, ResourceStringDecoder.GetString(508159919) },
        { ObjectType.PDFA2U, ResourceStringDecoder.GetString(508159919) },
        { ObjectType.PDFA3A, ResourceStringDecoder.GetString(508159919) },
        { ObjectType.PDFA3B, ResourceStringDecoder.GetString(508159919) },
        { ObjectType.PDFA3U, ResourceStringDecoder.GetString(508159919) },
        { ObjectType.PDFA4F, ResourceStringDecoder.GetString(508166534) },
        { ObjectType.PDFA4E, ResourceStringDecoder.GetString(508166534) },
    };

    /// <summary>
    /// Exposes the engine's current crypto handler; WriteObject, WriteXrefTable and WriteXrefStream
    /// temporarily replace it with null, so a call made during those spans sees null.
    /// </summary>
    public override CryptoHandlerBase GetCurrentObject()
    {
        return this.engine.iwt();
    }

    /// <summary>
    /// Raises the output version to at least the given revision.
    /// </summary>
    /// <param name="version">The revision to require.</param>
    private void RequireVersion(ObjectType version)
    {
        // Takes the larger enum value, so the version only ever rises. With PDF14 set, requiring
        // PDF15 gives PDF15; with PDF17 set, it stays PDF17. This relies on ObjectType's numeric
        // order following revision order.
        this.engine.Z((ObjectType)Math.Max((int)this.engine.iwr(), (int)version));
    }

    /// <summary>
    /// Writes the PDF file header.
    /// </summary>
    /// <remarks>
    /// The recommended sequence is the PDF revision in ASCII followed by a line comment that
    /// contains four or more bytes with code points of 128 or above. This is not strictly
    /// defined by the PDF specification, but does help applications to determine the file
    /// content type.
    /// </remarks>
    private void WriteHeader()
    {
        // The label is looked up from the engine's version at this moment, so every RequireVersion
        // call must happen before this method runs.
        this.Z(ResourceStringDecoder.GetString(508159929));
        this.Z(standardLabels[this.engine.iwr()]);
        this.hKFgZ(false);

        this.Z(new byte[] { 0x25, 0xCE, 0xBC, 0xE1, 0xBF, 0xA6, 0x20 });
        this.hKFgZ(false);
    }

    /// <summary>
    /// Writes an indirect object and records its offset.
    /// </summary>
    /// <param name="obj">The object to write.</param>
    private void WriteObject(ContentStream obj)
    {
        // The offset is captured before any byte of the object is written, and it is stored in the
        // slot of the object's number (jnh().u()); the cross-reference writers later print this
        // Timestamp as the object's position.
        this.engine.iws()[obj.jnh().u()].Timestamp = this.engine.Z().Position;

        // The handler in effect is saved here and restored in finally even if serialization
        // throws, because the branch below may clear it on the engine.
        CryptoHandlerBase current = this.engine.iwt();

        try
        {
            if (current != null)
            {
                // When the payload is the handler's own object (HqFgZ()), the handler is removed
                // for the duration so that object is not passed through itself.
                if (ReferenceEquals(((ObjectBase)current).HqFgZ(), obj.jni()))
                {
                    this.engine.Z((CryptoHandlerBase)null);
                }
                else if (current is StandardEncryption encryption)
                {
                    // A StandardEncryption handler receives this object's id before the body is
                    // written; other handler types get no per-object context.
                    encryption.SetObjectContext(obj.jnh());
                }
            }

            // Writes the object number and the generation, each followed by a base.Z() call, then
            // PdfName.zd; both numbers come from the same ObjectId that chose the table slot
            // above.
            this.Z(obj.jnh().u().ToString());
            base.Z();
            this.Z(obj.jnh().Z().ToString());
            base.Z();
            PdfName.zd.WriteTo(this);
            this.hKFgZ(false);

            // The payload (jni()) serializes itself through this writer, and PdfName.Bd then
            // closes the object.
            obj.jni().CaFgZ(this);
            this.hKFgZ(false);
            PdfName.Bd.WriteTo(this);
            this.hKFgZ(false);
        }
        finally
        {
            this.engine.Z(current);
        }
    }

    /// <summary>
    /// Writes the indirect objects that are not stored in object streams.
    /// </summary>
    private void WriteObjects()
    {
        // Walks object numbers in ascending order, so offsets grow with object number. Null slots
        // are unused numbers, and pinned entries are skipped because WriteObjectStreams already
        // packed them into an object stream.
        for (int num = 1; num <= this.lastObjectNumber; num++)
        {
            if (this.engine.iws()[num] != null)
            {
                if (this.engine.iws()[num].IsPinned)
                {
                    continue;
                }

                // Only ContentStream payloads are written; an entry holding any other payload gets
                // no offset here.
                if (this.engine.iws()[num].Payload is ContentStream obj)
                {
                    this.WriteObject(obj);
                }
            }
        }
    }

    /// <summary>
    /// Writes the offset of the cross-reference section and the end-of-file marker.
    /// </summary>
    private void WriteTrailer()
    {
        // Writes PdfName.Zt and then engine.u(), which the cross-reference writer has just set to
        // the start of its section, so this must run after WriteXrefTable or WriteXrefStream.
        PdfName.Zt.WriteTo(this);
        this.hKFgZ(false);
        this.Z(this.engine.u().ToString());
        this.hKFgZ(false);

        this.Z(ResourceStringDecoder.GetString(508159877));
        this.hKFgZ(false);
    }

    /// <summary>
    /// Writes each eligible object to a memory stream and compacts the data into object streams.
    /// </summary>
    /// <remarks>
    /// An object stream takes at most about a hundred objects. Only objects with generation 0
    /// that are neither streams nor the catalog are stored in object streams.
    /// </remarks>
    private void WriteObjectStreams()
    {
        // The catalog is looked up once so the loop can keep it out of every object stream by
        // reference comparison.
        PdfDictionary dict = document.Properties();
        // i holds the number of the most recently created object stream and starts at the current
        // highest number, so new streams are numbered after every existing object. j is the scan
        // position shared across batches, so each pass resumes where the previous one stopped.
        int i = lastObjectNumber;
        int j = 1;

        while (j <= lastObjectNumber)
        {
            // Each pass prepares a fresh stream and a proxy numbered i + 1 before knowing whether
            // any object qualifies; if none does, the break below drops the proxy without a table
            // entry.
            XmlBinaryContent tosStm = XmlBinaryContent.CreateEmpty();
            ContentStream proxy = ContentStream.jnm(tosStm);
            proxy.Z(new ObjectId(i + 1, 0));
            Stream tosStream = tosStm.Open(OpenAccess.Write, OpenShare.None);

            try
            {
                // val writes the header of number/offset pairs straight into the stream while val2
                // buffers the object bodies in memory, because the header must come first but its
                // length is unknown until every body is collected.
                ContentWriter val = new ContentWriter(tosStream);
                MemoryStream memStream = new MemoryStream();
                ContentWriter val2 = new ContentWriter(memStream);

                int numOfObj = 0;

                // The inner loop advances j and stops either at the end of the table or once
                // numOfObj exceeds 100, which caps the batch size.
                for (; j <= lastObjectNumber && numOfObj <= 100; j++)
                {
                    if (engine.iws()[j] != null)
                    {
                        ContentStream da3 = (ContentStream)engine.iws()[j].Payload;

                        // Streams (XmlBinaryContent payloads) and the catalog are never packed,
                        // and only objects whose generation is zero or below qualify.
                        if (!(da3.jni() is XmlBinaryContent) && !ReferenceEquals(da3.jni(), dict))
                        {
                            if (da3.jnh().Z() <= 0)
                            {
                                // Pinning marks the entry as packed, so WriteObjects skips it. The
                                // cross-reference writers then read Timestamp as the containing
                                // stream's object number and Index as the position within it. For
                                // example, the third object packed into stream 42 gets Timestamp
                                // 42 and Index 2.
                                engine.iws()[j].IsPinned = true;
                                this.engine.iws()[j].Timestamp = proxy.jnh().u();
                                this.engine.iws()[j].Index = numOfObj;

                                // Every pair but the first is preceded by a val.Z() call, the same
                                // call that separates each number from its offset below.
                                if (numOfObj > 0) val.Z();

                                val.Z(da3.jnh().u().ToString());
                                val.Z();

                                if (!da3.jni().CaFgZ())
                                {
                                    val2.Z();
                                }

                                // The recorded offset is the buffer length before this body is
                                // appended, so offsets are relative to the start of the bodies.
                                // The first object gets 0, and if its body takes 37 bytes, the
                                // next one gets at least 37.
                                val.Z(memStream.Length.ToString());
                                da3.jni().CaFgZ(val2);
                                da3.Z(false);

                                numOfObj++;
                            }
                        }
                    }
                }

                // A pass that finds nothing means the scan reached the end with no eligible
                // objects left, so batching stops without registering the empty stream.
                if (numOfObj == 0) break;

                // The stream's number is claimed and its entry added only once it holds objects,
                // and the table grows to fit it.
                i++;
                engine.iws().EnsureCapacity(i + 1);
                engine.iws()[i] = new EntryTable2.TableEntry { Payload = proxy };

                // The stream dictionary gets its type, the object count, and under PdfName.PT the
                // header's length; that length is where the bodies begin, since tosStream so far
                // holds only the header.
                tosStm.Owner()[PdfName.IU] = PdfName.eL;
                tosStm.Owner()[PdfName.G2] = PdfNumber.Z(numOfObj);
                tosStm.Owner()[PdfName.PT] = PdfNumber.Z((int)tosStream.Length);

                // The buffered bodies are appended after the header; GetBuffer is read only up to
                // Length because its backing array can be larger.
                tosStream.Write(memStream.GetBuffer(), 0, (int)memStream.Length);

                tosStm.Filters().Z(FilterLevel.Optimal);
            }
            finally
            {
                // The opened stream is disposed on every path, including the early break, since
                // each pass opens a new one.
                if (tosStream != null) ((IDisposable)tosStream).Dispose();
            }
        }

        // The created streams join the numbered range, so WriteObjects writes them and the
        // cross-reference covers them.
        lastObjectNumber = i;
    }

    /// <summary>
    /// Writes the cross-reference table in subsections of consecutive entries, followed by the trailer dictionary.
    /// </summary>
    /// <param name="lowest">The lowest object number included.</param>
    private void WriteXrefTable(int lowest)
    {
        int num;
        EntryTable2.TableEntry avy;

        // The section's start is captured before the keyword, so the trailer and any later section
        // can point at it.
        long position = this.engine.Z().Position;
        PdfName.od.WriteTo(this);

        // Null slots split the table into subsections, and each run of consecutive non-null
        // entries becomes one subsection.
        for (num = lowest; num <= this.lastObjectNumber; num++)
        {
            avy = this.engine.iws()[num];

            if (avy != null)
            {
                // num2 scans forward to the first null slot or past lastObjectNumber, so num2 -
                // num is the run length. For example, entries at 0, 1 and 2, a gap at 3 and an
                // entry at 4 produce subsections "0 3" and "4 1".
                int num2 = num;

                do
                {
                    num2++;
                }
                while (num2 <= this.lastObjectNumber && this.engine.iws()[num2] != null);

                this.hKFgZ(false);
                this.Z(num.ToString());
                base.Z();
                this.Z((num2 - num).ToString());

                // The inner loop consumes the run and leaves num at the null slot that ended it,
                // which the outer loop's increment then skips.
                for (; num < num2; num++)
                {
                    avy = this.engine.iws()[num];

                    this.hKFgZ(false);
                    // Each line carries the Timestamp and the Index masked to its low 16 bits,
                    // each with a fixed format. Pinned entries never reach this table, because
                    // object streams are built only when hlg() is zero, and that mode uses
                    // WriteXrefStream instead.
                    this.Z(avy.Timestamp.ToString(ResourceStringDecoder.GetString(508159889)));
                    base.Z();
                    this.Z((avy.Index & 0xffff).ToString(ResourceStringDecoder.GetString(508159899)));
                    base.Z();

                    // Entries without a payload, such as slot 0, get the PdfName.bt marker, and
                    // every other entry gets PdfName.Ut.
                    if (avy.Payload == null)
                        PdfName.bt.WriteTo(this);
                    else
                        PdfName.Ut.WriteTo(this);

                    base.Z();
                }
            }
        }

        this.hKFgZ(false);
        PdfName.yt.WriteTo(this);
        this.hKFgZ(false);

        // The trailer dictionary comes from the document's own dictionary and receives the entry
        // count under PdfName.yC as lastObjectNumber + 1, which includes slot 0.
        PdfDictionary dict = NodeExtensions.ToKa((ObjectBase)this.document).Z(true);

        dict[PdfName.yC] = PdfNumber.Z(this.lastObjectNumber + 1);

        // A positive engine.u() means an earlier section exists, so its position is recorded under
        // PdfName.Fy before engine.u() is overwritten with this section's start.
        if (this.engine.u() > 0)
            dict[PdfName.Fy] = LiteralParser.hml((double)this.engine.u());

        this.engine.u(position);

        // When a handler is active, a reference to the handler's dictionary goes into the trailer
        // under PdfName.rB.
        if (this.engine.iwt() != null)
        {
            dict[PdfName.rB] = ((ChangeTracker)NodeExtensions.ToKa((ObjectBase)this.engine.iwt())).Z();
        }

        // The handler is cleared while the trailer dictionary is written, so it is not applied to
        // it, and it is restored afterwards even if writing fails.
        CryptoHandlerBase actk = this.engine.iwt();

        try
        {
            this.engine.Z((CryptoHandlerBase)null);
            dict.CaFgZ(this);
        }
        finally
        {
            this.engine.Z(actk);
        }

        this.hKFgZ(false);
    }

    /// <summary>
    /// Writes a stream-based cross-reference table starting at the given object number.
    /// </summary>
    /// <param name="lowest">The lowest object number included.</param>
    /// <param name="indexWidth">Number of bytes for the third field of each entry.</param>
    private void WriteXrefStream(int lowest, int indexWidth)
    {
        // The cross-reference stream is itself an object. It takes the next number, and its entry
        // is filled before the loop below, so the stream lists its own offset.
        lastObjectNumber++;
        engine.iws().EnsureCapacity(lastObjectNumber + 1);
        // The stream's dictionary starts from the same document dictionary that the table path
        // uses as its trailer.
        XmlBinaryContent tosStm = new XmlBinaryContent(NodeExtensions.ToKa((ObjectBase)document).Z(true));
        ContentStream proxy = ContentStream.jnm(tosStm);
        proxy.Z(new ObjectId(lastObjectNumber, 0));

        // The offset is taken before anything reaches the output; WriteObject later records the
        // same position for this entry, since only tosStream is written in between.
        long position = engine.Z().Position;
        engine.iws()[lastObjectNumber] = new EntryTable2.TableEntry { Timestamp = position, Payload = proxy };

        int num;
        EntryTable2.TableEntry avy;

        // Field 2 holds either a byte offset or, for packed objects, the number of the containing
        // stream, so its width covers the larger of the two: 2 bytes while both are at most 65535,
        // 4 once either exceeds it. For example, position 70000 with 500 objects gives 4.
        int width2 = Math.Max(position > 65535 ? 4 : 2, lastObjectNumber > 65535 ? 4 : 2);
        PdfArray ja = PdfArray.Z();

        tosStm.Filters().Z(FilterLevel.Optimal);

        Stream tosStream = tosStm.Open(OpenAccess.Write, OpenShare.None);

        try
        {
            ContentWriter spos = new ContentWriter(tosStream);

            // Runs are detected as in the table path: each run's starting number is appended to
            // ja, and its length is appended after the run is consumed.
            for (num = lowest; num <= lastObjectNumber; num++)
            {
                avy = this.engine.iws()[num];

                if (avy != null)
                {
                    ja.Add(PdfNumber.Z(num));

                    int num2 = 0;

                    do
                    {
                        num2++;
                        avy = this.engine.iws()[num];

                        // The type byte is 0 for entries without a payload, 2 for pinned (packed)
                        // entries and 1 for directly written ones; Timestamp and Index follow at
                        // width2 and indexWidth bytes.
                        spos.u(avy.Payload == null ? 0 : avy.IsPinned ? 2 : 1);
                        spos.Z(avy.Timestamp, width2);
                        spos.Z((long)avy.Index, indexWidth);

                        int num3 = num + 1;
                        num = num3;
                    }
                    while (num <= this.lastObjectNumber && this.engine.iws()[num] != null);

                    ja.Add(PdfNumber.Z(num2));
                }
            }
        }
        finally
        {
            if (tosStream != null) ((IDisposable)tosStream).Dispose();
        }

        // Sets the stream's type and the entry count, which is lastObjectNumber + 1 and includes
        // slot 0.
        tosStm.Owner()[PdfName.IU] = PdfName.Jd;
        tosStm.Owner()[PdfName.yC] = PdfNumber.Z(this.lastObjectNumber + 1);

        // The subsection array is stored only when it differs from a single run that starts at 0
        // and spans all lastObjectNumber + 1 entries. A full write with no gaps produces that
        // single run, while an incremental write starting at 1 always stores the array.
        if (ja.Count != 2 || ((PdfNumber)ja[0]).Z() != 0 || ((PdfNumber)ja[1]).Z() != this.lastObjectNumber + 1)
        {
            tosStm.Owner()[PdfName.Px] = ja;
        }

        // The chaining matches the table path: the prior position is stored, then engine.u() takes
        // this stream's offset for WriteTrailer.
        if (this.engine.u() > 0)
            tosStm.Owner()[PdfName.Fy] = LiteralParser.hml((double)this.engine.u());

        this.engine.u(position);

        // The field widths are stored as 1, width2 and indexWidth to match the bytes written per
        // entry. With the full write's indexWidth of 2 and a width2 of 2, each entry takes 1 + 2 +
        // 2 = 5 bytes.
        tosStm.Owner()[PdfName.Md] = PdfArray.u(new PdfNumber[]
        {
            PdfNumber.Z(1),
            PdfNumber.Z(width2),
            PdfNumber.Z(indexWidth)
        });

        if (this.engine.iwt() != null)
        {
            tosStm.Owner()[PdfName.rB] = ((ChangeTracker)NodeExtensions.ToKa((ObjectBase)this.engine.iwt())).Z();
        }

        CryptoHandlerBase current = this.engine.iwt();

        try
        {
            this.engine.Z((CryptoHandlerBase)null); // exclude the trailer
            // WriteObject receives the nulled handler, so this stream is written without the
            // handler applied.
            this.WriteObject(proxy);
        }
        finally
        {
            this.engine.Z(current);
        }
    }

    /// <summary>
    /// Stamps context dates with the local time. A full write (created true) sets the date passed
    /// through Context().Z and clears the one passed through Context().u, while an incremental
    /// write only updates the latter.
    /// </summary>
    private void UpdateDates(bool created)
    {
        if (created)
        {
            // DateTime.Now converts implicitly to a DateTimeOffset carrying the local offset.
            document.Context().Z(new DateTimeOffset?(DateTime.Now));
            document.Context().u(default(DateTimeOffset?));
            return;
        }

        document.Context().u(new DateTimeOffset?(DateTime.Now));
    }

    /// <summary>
    /// Records Document2.AssemblyLabel() in the document context; Write calls it before building
    /// PDF/A metadata, which reads context values.
    /// </summary>
    private void UpdateCreator()
    {
        document.Context().y(Document2.AssemblyLabel());
    }

    /// <summary>
    /// Builds a Guid from 16 random bytes and stores it on the parent when the document has one,
    /// otherwise on the document itself.
    /// </summary>
    private void UpdateId()
    {
        Guid id = new Guid(EntropySource.GetRandomBytes(16));

        if (document.Parent() == null)
        {
            document.SetId(id);
        }
        else
        {
            document.Parent().Z(id);
        }
    }

    /// <summary>
    /// Recursively adjusts a content tree for the PDF/A paths. Every content element's font is
    /// passed to RVFgy, two per-element values are reset to 1.0, nested layers are visited, and
    /// images lose one entry when the target is PDF/A-1. The walk is bracketed by tree.jzl() and
    /// tree.u(false).
    /// </summary>
    private static void SanitizeContent(LayerElement tree, ObjectType version)
    {
        tree.jzl();
        FontFace val;

        foreach (ContentElement val2 in ((LayoutNode2)tree).GetChildren().jyd().OfType<ContentElement>())
        {
            // The font lookup also produces a number, which is discarded.
            val = val2.ksf().jbh().Z(out double _);

            // Only oV fonts whose check returns false are changed, and only array items that
            // resolve to dictionaries receive a PdfName.H9 entry; existing H9 entries are kept.
            if (val != null && val is oV dic2 && !((FontFace)dic2).Z().fVFgU())
            {
                if (NodeExtensions.ToKa((ObjectBase)val).TryGetValue(PdfName.Kg, out PdfObject spaces))
                {
                    if (spaces.CaFgZ() is PdfArray array)
                    {
                        foreach (PdfDictionary kid in array.Select(item => item.CaFgZ()).OfType<PdfDictionary>())
                        {
                            if (!kid.ContainsKey(PdfName.H9))
                            {
                                kid[PdfName.H9] = PdfName.Ix;
                            }
                        }
                    }
                }
            }

            if (val != null)
                val.RVFgy();

            // Each value is written only when it differs from 1.0, so elements that already hold
            // 1.0 are left untouched.
            if (val2.ksf().jbe().hxf() != 1.0)
                val2.ksf().jbe().Z(1.0);

            if (val2.ksf().jbf().hvq() != 1.0)
                val2.ksf().jbf().Z(1.0);

            // Nested layers recurse with the same version. The ShapeNode branch applies only from
            // PDFA1A to PDFA1B, which covers the PDF/A-1 kinds under the enum order the version
            // checks rely on.
            if (val2 is LayerRef form && form.Z().lfb() is LayerElement sub)
            {
                SanitizeContent(sub, version);
            }
            else if (val2 is ShapeNode image && version >= ObjectType.PDFA1A && version <= ObjectType.PDFA1B)
            {
                NodeExtensions.ToKa((ObjectBase)image.Z()).Remove(PdfName.DC);
            }
        }

        tree.u(false);
    }

    /// <summary>
    /// Gets the PDF/A part number and conformance level for a given document version.
    /// </summary>
    /// <param name="pdfVer">The PDF version used to determine the corresponding part number and level.</param>
    /// <returns>A tuple containing the part number and the conformance level.</returns>
    /// <exception cref="InvalidOperationException">The version is not a PDF/A version.</exception>
    private static (int FlagID, char Level) GetFlagOptions(ObjectType pdfVer)
    {
        int flagID;
        char level;

        // Only the ten PDF/A kinds map; Write reaches the metadata methods only for inputs past
        // PDF20 or forced to at least PDFA3B, so a plain version does not reach the throw there.
        switch (pdfVer)
        {
            case ObjectType.PDFA1A:
                flagID = 1;
                level = 'A';
                break;

            case ObjectType.PDFA1B:
                flagID = 1;
                level = 'B';
                break;

            case ObjectType.PDFA2A:
                flagID = 2;
                level = 'A';
                break;

            case ObjectType.PDFA2B:
                flagID = 2;
                level = 'B';
                break;

            case ObjectType.PDFA2U:
                flagID = 2;
                level = 'U';
                break;

            case ObjectType.PDFA3A:
                flagID = 3;
                level = 'A';
                break;

            case ObjectType.PDFA3B:
                flagID = 3;
                level = 'B';
                break;

            case ObjectType.PDFA3U:
                flagID = 3;
                level = 'U';
                break;

            case ObjectType.PDFA4E:
                flagID = 4;
                level = 'E';
                break;

            case ObjectType.PDFA4F:
                flagID = 4;
                level = 'F';
                break;
            default:
                throw new InvalidOperationException();
        }

        return (flagID, level);
    }

    /// <summary>
    /// Prepares catalog and metadata for a PDF/A target without an attachment. Pages are adjusted
    /// and every annotation gets flag 4, the catalog receives the required dictionaries and a
    /// single new entry in its PdfName.YL array, and the document's metadata stream is rewritten
    /// from context values.
    /// </summary>
    private void WriteConformanceMetadata(ObjectType version)
    {
        // The part number and level are fetched first, so an unsupported version throws before
        // anything is changed.
        var (flagID, level) = GetFlagOptions(version);

        foreach (DestinationObject page in this.document.Info())
        {
            SanitizeContent(page.khs(), version);

            foreach (Element3 annotation in page.Z())
            {
                annotation.SetFlag(true, 4);
            }
        }

        PdfDictionary cat = this.document.Properties();

        // Catalog entries of the expected kind are reused when present and created otherwise.
        // PdfName.L0 is set to BooleanObject.u() unless its current value, defaulting to
        // BooleanObject.Z(), already passes jpr().
        if (!(DictionaryAccess.C(cat, PdfName.S0, true, new ObjectKind[] { ObjectKind.Dictionary }) is PdfDictionary dict))
        {
            dict = PdfDictionary.kbu();
            cat[PdfName.S0] = dict;
        }

        if (!DictionaryAccess.Z<BooleanObject>(dict, PdfName.L0, BooleanObject.Z()).jpr())
        {
            dict[PdfName.L0] = BooleanObject.u();
        }

        // A missing mark dictionary is added as an indirect object via yaFgZ(true); an existing
        // one is left as it is.
        if (!(DictionaryAccess.C(cat, PdfName.lC, true, new ObjectKind[] { ObjectKind.Dictionary }) is PdfDictionary markInfo))
        {
            markInfo = PdfDictionary.kbu();
            markInfo[PdfName.IU] = PdfName.lC;
            cat[PdfName.lC] = markInfo.yaFgZ(true);
        }

        // An existing array is cleared, so it always ends up holding only the one dictionary built
        // below.
        if (!(DictionaryAccess.C(cat, PdfName.YL, true, new ObjectKind[] { ObjectKind.Array }) is PdfArray ids))
        {
            ids = PdfArray.Z();
            cat[PdfName.YL] = ids;
        }
        else
        {
            ids.Clear();
        }

        PdfDictionary newId = PdfDictionary.kbu();
        ids.Add(newId);

        newId[PdfName.IU] = PdfName.WL;
        newId[PdfName.GS] = PdfName.@in;
        newId[PdfName.iL] = PdfString.FromText(ResourceStringDecoder.GetString(508159588));
        newId[PdfName.hR] = PdfString.FromText(ResourceStringDecoder.GetString(508159599));
        newId[PdfName.Kx] = PdfString.FromText(ResourceStringDecoder.GetString(508159562));

        // The new stream advertises PdfName.G2 = 3 and is linked into the entry as an indirect
        // object before its content is written.
        var tosStm = XmlBinaryContent.CreateEmpty();
        tosStm.Owner()[PdfName.G2] = PdfNumber.Z(3);

        newId[PdfName.Qg] = tosStm.yaFgZ(true);

        tosStm.Filters().Z(FilterLevel.Optimal);

        // The stream's content is copied from an embedded resource, and both streams are disposed
        // when the block exits.
        using (Stream tosStream = tosStm.Open(OpenAccess.Write, OpenShare.Read))
        using (Stream forceXmpStream = PrivovanSoft.Common.ResourceUtils.GetEmbeddedStream(ResourceStringDecoder.GetString(508159551)))
        {
            forceXmpStream.CopyTo(tosStream);

            // The metadata text is assembled line by line from fixed fragments and context values.
            // The two date lines appear only when those context dates are set, and every other
            // missing value becomes an empty string.
            var strings = new List<string>();

            strings.Add(ResourceStringDecoder.GetString(508159502));
            strings.Add(string.Format(ResourceStringDecoder.GetString(508159690)));
            strings.Add(ResourceStringDecoder.GetString(508159669));
            strings.Add(ResourceStringDecoder.GetString(508158334));

            if (document.Context().kvf() is DateTimeOffset datetime)
            {
                strings.Add(ResourceStringDecoder.GetString(508158222) + string.Format(ResourceStringDecoder.GetString(508158232), datetime.ToString(ResourceStringDecoder.GetString(508158403))));
            }

            if (document.Context().kvh() is DateTimeOffset datetime2)
            {
                strings.Add(ResourceStringDecoder.GetString(508158222) + string.Format(ResourceStringDecoder.GetString(508158368), datetime2.ToString(ResourceStringDecoder.GetString(508158403))));
            }

            strings.Add(ResourceStringDecoder.GetString(508158222) + string.Format(ResourceStringDecoder.GetString(508158347),
                string.IsNullOrEmpty(document.Context().u()) ? string.Empty : document.Context().u()));

            strings.Add(ResourceStringDecoder.GetString(508158072));
            strings.Add(ResourceStringDecoder.GetString(508158035));
            strings.Add(ResourceStringDecoder.GetString(508158182));
            strings.Add(ResourceStringDecoder.GetString(508158202));
            strings.Add(string.Format(ResourceStringDecoder.GetString(508158158),
                string.IsNullOrEmpty(document.Context().b()) ? string.Empty : document.Context().b()));

            strings.Add(ResourceStringDecoder.GetString(508158083));
            strings.Add(ResourceStringDecoder.GetString(508158104));
            strings.Add(ResourceStringDecoder.GetString(508158829));
            strings.Add(ResourceStringDecoder.GetString(508158787));
            strings.Add(string.Format(ResourceStringDecoder.GetString(508158158),
                string.IsNullOrEmpty(document.Context().Z()) ? string.Empty : document.Context().Z()));

            strings.Add(ResourceStringDecoder.GetString(508158807));
            strings.Add(ResourceStringDecoder.GetString(508158764));
            strings.Add(ResourceStringDecoder.GetString(508158723));
            strings.Add(ResourceStringDecoder.GetString(508158202));
            strings.Add(string.Format(ResourceStringDecoder.GetString(508158158),
                string.IsNullOrEmpty(document.Context().U()) ? string.Empty : document.Context().U()));

            strings.Add(ResourceStringDecoder.GetString(508158083));
            strings.Add(ResourceStringDecoder.GetString(508158749));
            strings.Add(ResourceStringDecoder.GetString(508158072));
            strings.Add(ResourceStringDecoder.GetString(508158968));
            strings.Add(string.Format(ResourceStringDecoder.GetString(508158856),
                string.IsNullOrEmpty(document.Context().y()) ? string.Empty : document.Context().y()));

            strings.Add(string.Format(ResourceStringDecoder.GetString(508158578),
                string.IsNullOrEmpty(document.Context().C()) ? string.Empty : document.Context().C()));

            strings.Add(ResourceStringDecoder.GetString(508158072));
            strings.Add(ResourceStringDecoder.GetString(508158556));
            // The part number and conformance level from GetFlagOptions fill their own lines; for
            // example, PDFA2B yields 2 and 'B'.
            strings.Add(string.Format(ResourceStringDecoder.GetString(508158706), flagID));
            strings.Add(string.Format(ResourceStringDecoder.GetString(508158682), level));
            strings.Add(ResourceStringDecoder.GetString(508158072));
            strings.Add(ResourceStringDecoder.GetString(508158608));
            strings.Add(ResourceStringDecoder.GetString(508161378));
            strings.Add(ResourceStringDecoder.GetString(508161397));

            // The lines are joined with a fixed separator and written into the document's metadata
            // stream, encoded through ObjectResolver.Z with ColorFactory.u(); the attachment
            // variant uses UTF-8 instead.
            var stroka = string.Join(ResourceStringDecoder.GetString(508198635), strings);

            using (Stream metadataStm = NodeExtensions.HqToKaOrFallback((ObjectBase)((ObjectBase)document).HqFgZ()).Z().Open(OpenAccess.Write, OpenShare.Read))
            {
                byte[] buffer = ObjectResolver.Z((IHasher)ColorFactory.u(), stroka);
                metadataStm.Write(buffer, 0, buffer.Length);
            }
        }
    }

    /// <summary>
    /// Does the same catalog and metadata work as WriteConformanceMetadata and adds an embedded
    /// file built from options.hlj(). The file is registered both in a catalog array and in a name
    /// tree, and the metadata gains an extension block that describes it.
    /// </summary>
    private void WriteAttachmentMetadata(ObjectType version, FontXmlParser.FontInfo attachment)
    {
        var (flagID, level) = GetFlagOptions(version);

        // Non-null fields from the parsed attachment overwrite the matching context values first,
        // so the metadata lines built below pick them up.
        if (attachment.C != null) document.Context().b(attachment.C);
        if (attachment.Z != null) document.Context().Z(attachment.Z);
        if (attachment.y != null) document.Context().U(attachment.y);
        if (attachment.u != null) document.Context().C(attachment.u);

        foreach (DestinationObject page in this.document.Info())
        {
            SanitizeContent(page.khs(), version);

            foreach (Element3 annotation in page.Z())
            {
                annotation.SetFlag(true, 4);
            }
        }

        PdfDictionary cat = this.document.Properties();

        if (!(DictionaryAccess.C(cat, PdfName.S0, true, new ObjectKind[] { ObjectKind.Dictionary }) is PdfDictionary dict))
        {
            dict = PdfDictionary.kbu();
            cat[PdfName.S0] = dict;
        }

        if (!DictionaryAccess.Z<BooleanObject>(dict, PdfName.L0, BooleanObject.Z()).jpr())
        {
            dict[PdfName.L0] = BooleanObject.u();
        }

        if (!(DictionaryAccess.C(cat, PdfName.lC, true, new ObjectKind[] { ObjectKind.Dictionary }) is PdfDictionary markInfo))
        {
            markInfo = PdfDictionary.kbu();
            markInfo[PdfName.IU] = PdfName.lC;
            cat[PdfName.lC] = markInfo.yaFgZ(true);
        }

        if (!(DictionaryAccess.C(cat, PdfName.YL, true, new ObjectKind[] { ObjectKind.Array }) is PdfArray ids))
        {
            ids = PdfArray.Z();
            cat[PdfName.YL] = ids;
        }
        else
        {
            ids.Clear();
        }

        PdfDictionary newId = PdfDictionary.kbu();
        ids.Add(newId);

        newId[PdfName.IU] = PdfName.WL;
        newId[PdfName.GS] = PdfName.@in;
        newId[PdfName.iL] = PdfString.FromText(ResourceStringDecoder.GetString(508159588));
        newId[PdfName.hR] = PdfString.FromText(ResourceStringDecoder.GetString(508159599));
        newId[PdfName.Kx] = PdfString.FromText(ResourceStringDecoder.GetString(508159562));

        var tosStm = XmlBinaryContent.CreateEmpty();
        tosStm.Owner()[PdfName.G2] = PdfNumber.Z(3);

        newId[PdfName.Qg] = tosStm.yaFgZ(true);

        tosStm.Filters().Z(FilterLevel.Optimal);

        using (Stream tosStream = tosStm.Open(OpenAccess.Write, OpenShare.Read))
        using (Stream forceXmpStream = PrivovanSoft.Common.ResourceUtils.GetEmbeddedStream(ResourceStringDecoder.GetString(508159551)))
        {
            forceXmpStream.CopyTo(tosStream);

            // A new array under PdfName.yA holds one indirect file entry dictionary and replaces
            // whatever the catalog held under that key.
            var docValues = PdfArray.Z();
            cat[PdfName.yA] = docValues.yaFgZ(true);

            var ditEntry = PdfDictionary.kbu();
            docValues.Add(ditEntry.yaFgZ(true));

            PdfName source;

            // The relationship name follows attachment.U: Alternative and Data have their own
            // names, and every other kind falls to PdfName.EA.
            switch (attachment.U)
            {
                case FontXmlParser.FontWeightKind.Alternative:
                    source = PdfName.Ig;
                    break;

                case FontXmlParser.FontWeightKind.Data:
                    source = PdfName.dC;
                    break;

                default:
                    source = PdfName.EA;
                    break;
            }

            ditEntry[PdfName.UA] = source;
            // The entry's name strings depend only on whether attachment.b is Primary, which
            // selects between two fixed labels.
            ditEntry[PdfName.ng] = PdfString.FromText(string.Format(ResourceStringDecoder.GetString(508245753),
                attachment.b == FontXmlParser.FontKind.Primary ? ResourceStringDecoder.GetString(508161319) : ResourceStringDecoder.GetString(508161359)));
            ditEntry[PdfName.IU] = PdfName.ET;
            ditEntry[PdfName.eT] = PdfString.FromText(string.Format(ResourceStringDecoder.GetString(508245753),
                attachment.b == FontXmlParser.FontKind.Primary ? ResourceStringDecoder.GetString(508161297) : ResourceStringDecoder.GetString(508161342)));

            PdfDictionary dctnry = PdfDictionary.kbu();

            ditEntry[PdfName.XB] = dctnry;

            // One embedded stream is referenced from both keys of the inner dictionary, so a
            // single copy of the data serves both.
            XmlBinaryContent embedded = XmlBinaryContent.CreateEmpty();
            dctnry[PdfName.eT] = embedded.yaFgZ(true);
            dctnry[PdfName.AU] = embedded.yaFgZ(true);

            ditEntry[PdfName.AU] = PdfString.FromText(string.Format(ResourceStringDecoder.GetString(508245753),
                attachment.b == FontXmlParser.FontKind.Primary ? ResourceStringDecoder.GetString(508161297) : ResourceStringDecoder.GetString(508161342)));

            // The embedded bytes are the UTF-8 encoding of the same options text that Write parsed
            // into the attachment. Their length is recorded both on the stream and in its
            // parameter dictionary, along with the current time.
            byte[] content = Encoding.UTF8.GetBytes(options.hlj());
            embedded.Owner()[PdfName.O0] = PdfNumber.Z(content.Length);
            embedded.Owner()[PdfName.IU] = PdfName.TB;

            PdfDictionary parameters = PdfDictionary.kbu();
            embedded.Owner()[PdfName.ty] = parameters;
            parameters[PdfName.q2] = PdfString.FromText(string.Format(ResourceStringDecoder.GetString(508245753),
                DateTimeOffset.Now.ToString(ResourceStringDecoder.GetString(508158403))));
            parameters[PdfName.yC] = PdfNumber.Z(content.Length);
            embedded.Owner()[PdfName.bw] = PdfName.Z(ResourceStringDecoder.GetString(508257033));

            using (Stream embeddedStream = embedded.Open(OpenAccess.Write, OpenShare.Read))
            using (MemoryStream contentStream = new MemoryStream(content))
            {
                contentStream.CopyTo(embeddedStream);

                // The catalog's PdfName.g2 entry is replaced by a new name dictionary whose tree
                // lists one name paired with the file entry.
                PdfDictionary nameDictionary = PdfDictionary.kbu();
                cat[PdfName.g2] = nameDictionary;

                PdfDictionary nameTree = PdfDictionary.kbu();
                nameDictionary[PdfName.JB] = nameTree;

                PdfArray nameArray = PdfArray.Z();
                nameTree[PdfName.g2] = nameArray;

                nameArray.Add(PdfString.FromText(string.Format(ResourceStringDecoder.GetString(508245753),
                    attachment.b == FontXmlParser.FontKind.Primary ? ResourceStringDecoder.GetString(508161297) : ResourceStringDecoder.GetString(508161342))));
                nameArray.Add(ditEntry.yaFgZ(true));

                cat[PdfName.Zy] = PdfName.jU;

                var strings = new List<string>();

                strings.Add(ResourceStringDecoder.GetString(508159502));
                strings.Add(string.Format(ResourceStringDecoder.GetString(508159690)));
                strings.Add(ResourceStringDecoder.GetString(508159669));
                strings.Add(ResourceStringDecoder.GetString(508158334));

                if (document.Context().kvf() is DateTimeOffset datetime)
                {
                    strings.Add(ResourceStringDecoder.GetString(508158222) + string.Format(ResourceStringDecoder.GetString(508158232), datetime.ToString(ResourceStringDecoder.GetString(508158403))));
                }

                if (document.Context().kvh() is DateTimeOffset datetime2)
                {
                    strings.Add(ResourceStringDecoder.GetString(508158222) + string.Format(ResourceStringDecoder.GetString(508158368), datetime2.ToString(ResourceStringDecoder.GetString(508158403))));
                }

                strings.Add(ResourceStringDecoder.GetString(508158222) + string.Format(ResourceStringDecoder.GetString(508158347),
                    string.IsNullOrEmpty(document.Context().u()) ? string.Empty : document.Context().u()));

                strings.Add(ResourceStringDecoder.GetString(508158072));
                strings.Add(ResourceStringDecoder.GetString(508158035));
                strings.Add(ResourceStringDecoder.GetString(508158182));
                strings.Add(ResourceStringDecoder.GetString(508158202));
                strings.Add(string.Format(ResourceStringDecoder.GetString(508158158),
                    string.IsNullOrEmpty(document.Context().b()) ? string.Empty : document.Context().b()));

                strings.Add(ResourceStringDecoder.GetString(508158083));
                strings.Add(ResourceStringDecoder.GetString(508158104));
                strings.Add(ResourceStringDecoder.GetString(508158829));
                strings.Add(ResourceStringDecoder.GetString(508158787));
                strings.Add(string.Format(ResourceStringDecoder.GetString(508158158),
                    string.IsNullOrEmpty(document.Context().Z()) ? string.Empty : document.Context().Z()));

                strings.Add(ResourceStringDecoder.GetString(508158807));
                strings.Add(ResourceStringDecoder.GetString(508158764));
                strings.Add(ResourceStringDecoder.GetString(508158723));
                strings.Add(ResourceStringDecoder.GetString(508158202));
                strings.Add(string.Format(ResourceStringDecoder.GetString(508158158),
                    string.IsNullOrEmpty(document.Context().U()) ? string.Empty : document.Context().U()));

                strings.Add(ResourceStringDecoder.GetString(508158083));
                strings.Add(ResourceStringDecoder.GetString(508158749));
                strings.Add(ResourceStringDecoder.GetString(508158072));
                strings.Add(ResourceStringDecoder.GetString(508158968));
                strings.Add(string.Format(ResourceStringDecoder.GetString(508158856),
                    string.IsNullOrEmpty(document.Context().y()) ? string.Empty : document.Context().y()));

                strings.Add(string.Format(ResourceStringDecoder.GetString(508158578),
                    string.IsNullOrEmpty(document.Context().C()) ? string.Empty : document.Context().C()));

                strings.Add(ResourceStringDecoder.GetString(508158072));
                strings.Add(ResourceStringDecoder.GetString(508158556));
                strings.Add(string.Format(ResourceStringDecoder.GetString(508158706), flagID));
                strings.Add(string.Format(ResourceStringDecoder.GetString(508158682), level));
                strings.Add(ResourceStringDecoder.GetString(508158072));

                // The kind label follows attachment.b and is used twice in the extension block.
                string kind;

                if (attachment.b == FontXmlParser.FontKind.Primary)
                    kind = ResourceStringDecoder.GetString(508161507);
                else
                    kind = ResourceStringDecoder.GetString(508161494);

                // The extension block is joined with the same separator and added as one element
                // between the conformance lines and the closing fragments. Two of its lines derive
                // from attachment.u (first comma-separated part, uppercased, one substring
                // replaced) and attachment.D (uppercased, one substring replaced).
                string extension = string.Join(ResourceStringDecoder.GetString(508198635), new string[]
                {
                    ResourceStringDecoder.GetString(508161425),
                    ResourceStringDecoder.GetString(508161218),
                    ResourceStringDecoder.GetString(508161187),
                    ResourceStringDecoder.GetString(508161207),
                    ResourceStringDecoder.GetString(508161892),
                    ResourceStringDecoder.GetString(508161846) + string.Format(ResourceStringDecoder.GetString(508161795), kind),
                    ResourceStringDecoder.GetString(508161984),
                    ResourceStringDecoder.GetString(508161974),
                    ResourceStringDecoder.GetString(508161944),
                    ResourceStringDecoder.GetString(508161647),
                    ResourceStringDecoder.GetString(508161631),
                    ResourceStringDecoder.GetString(508161766),
                    ResourceStringDecoder.GetString(508161707),
                    ResourceStringDecoder.GetString(508160370),
                    ResourceStringDecoder.GetString(508160284),
                    ResourceStringDecoder.GetString(508161647),
                    ResourceStringDecoder.GetString(508160500),
                    ResourceStringDecoder.GetString(508161766),
                    ResourceStringDecoder.GetString(508161707),
                    ResourceStringDecoder.GetString(508160439),
                    ResourceStringDecoder.GetString(508160284),
                    ResourceStringDecoder.GetString(508161647),
                    ResourceStringDecoder.GetString(508160005),
                    ResourceStringDecoder.GetString(508161766),
                    ResourceStringDecoder.GetString(508161707),
                    ResourceStringDecoder.GetString(508160195),
                    ResourceStringDecoder.GetString(508160284),
                    ResourceStringDecoder.GetString(508161647),
                    ResourceStringDecoder.GetString(508160848),
                    ResourceStringDecoder.GetString(508161766),
                    ResourceStringDecoder.GetString(508161707),
                    ResourceStringDecoder.GetString(508160791),
                    ResourceStringDecoder.GetString(508160284),
                    ResourceStringDecoder.GetString(508160910),
                    ResourceStringDecoder.GetString(508160614),
                    ResourceStringDecoder.GetString(508160585),
                    ResourceStringDecoder.GetString(508160606),
                    ResourceStringDecoder.GetString(508160563),
                    ResourceStringDecoder.GetString(508158072),
                    ResourceStringDecoder.GetString(508160533) + string.Format(ResourceStringDecoder.GetString(508160542), kind),
                    ResourceStringDecoder.GetString(508158222) + string.Format(ResourceStringDecoder.GetString(508160722),
                        attachment.u.Split(new char[] { ',' })[0].ToUpper().Replace(ResourceStringDecoder.GetString(508160703), ResourceStringDecoder.GetString(508160652))),
                    ResourceStringDecoder.GetString(508158222) + string.Format(ResourceStringDecoder.GetString(508160666),
                        attachment.b == FontXmlParser.FontKind.Primary ? ResourceStringDecoder.GetString(508161297) : ResourceStringDecoder.GetString(508161342)),
                    ResourceStringDecoder.GetString(508158222) + string.Format(ResourceStringDecoder.GetString(508138831), ResourceStringDecoder.GetString(508166588)),
                    ResourceStringDecoder.GetString(508158222) + string.Format(ResourceStringDecoder.GetString(508138802),
                        attachment.D.ToUpper().Replace(ResourceStringDecoder.GetString(508138983), ResourceStringDecoder.GetString(508138993))),
                    ResourceStringDecoder.GetString(508158072)
                });

                strings.Add(extension);
                strings.Add(ResourceStringDecoder.GetString(508158608));
                strings.Add(ResourceStringDecoder.GetString(508161378));
                strings.Add(ResourceStringDecoder.GetString(508161397));

                var stroka = string.Join(ResourceStringDecoder.GetString(508198635), strings);

                using (Stream metadataStm = NodeExtensions.HqToKaOrFallback((ObjectBase)((ObjectBase)document).HqFgZ()).Z().Open(OpenAccess.Write, OpenShare.Read))
                {
                    // This variant encodes the text as UTF-8 bytes.
                    byte[] buffer = Encoding.UTF8.GetBytes(stroka);
                    metadataStm.Write(buffer, 0, buffer.Length);
                }
            }
        }
    }

    /// <summary>
    /// Assigns new object numbers depth-first to the references under thing. A ContentStream child
    /// accepted by the predicate gets the next number with generation 0 and a table entry, then its
    /// target is descended; other children are descended directly. Rejected references are not
    /// descended, which stops the walk from looping on shared or cyclic references.
    /// </summary>
    private void NumberObjects(ChangeTracker thing, Predicate<ContentStream> predicate)
    {
        IEnumerable<PdfObject> source;

        // The children are a dictionary's values or a stream dictionary's values; anything else
        // must be a PdfArray, or the cast throws InvalidCastException.
        if (thing is PdfDictionary dictionary)
        {
            source = dictionary.kbs();
        }
        else if (thing is XmlBinaryContent tosStm)
        {
            source = tosStm.Owner().kbs();
        }
        else
        {
            source = (PdfArray)thing;
        }

        foreach (var item in source.OfType<ChangeTracker>())
        {
            if (item is ContentStream proxy)
            {
                if (predicate(proxy))
                {
                    var innerThing = proxy.jni();

                    // Numbering happens before recursion, so a parent always gets a lower number
                    // than the objects first reached through it, and the table grows by one slot
                    // per number.
                    proxy.Z(new ObjectId(++this.lastObjectNumber, 0));
                    this.engine.iws().EnsureCapacity(this.lastObjectNumber + 1);
                    this.engine.iws()[this.lastObjectNumber] = new EntryTable2.TableEntry { Payload = proxy };
                    proxy.Z(false);

                    if (innerThing is ChangeTracker embedded)
                    {
                        this.NumberObjects(embedded, predicate);
                    }
                }
            }
            else
            {
                this.NumberObjects(item, predicate);
            }
        }
    }

    /// <summary>
    /// Writes the document to storage.
    /// </summary>
    public void Write()
    {
        // The target version defaults to PDF16 when the options give none.
        var input = options.hli().GetValueOrDefault(ObjectType.PDF16);
        bool forceXMPStream = false;
        FontXmlParser.FontInfo? attachment = null;

        // Non-blank options text is parsed as an attachment description; a failed parse leaves
        // attachment null, and the normal version handling applies.
        if (!string.IsNullOrWhiteSpace(options.hlj()))
        {
            attachment = FontXmlParser.TryParse(options.hlj(), FontXmlParser.FontKind.Secondary,
                ResourceStringDecoder.GetString(508189138), ResourceStringDecoder.GetString(508189138), FontXmlParser.FontWeightKind.Alternative);
        }

        if (attachment.HasValue)
        {
            // An attachment forces at least PDFA3B. The header version is PDF17 up to PDFA3U and
            // PDF20 beyond it, so a PDF16 input becomes PDFA3B written as PDF17.
            input = (ObjectType)Math.Max((int)ObjectType.PDFA3B, (int)input);

            engine.Z(input <= ObjectType.PDFA3U ? ObjectType.PDF17 : ObjectType.PDF20);
            forceXMPStream = true;
        }
        else if (input <= ObjectType.PDF20)
        {
            // Plain versions become the header version directly. The later branches map part 1 to
            // PDF14, parts 2 and 3 to PDF17 and part 4 to PDF20, and they turn on the metadata
            // path; this relies on ObjectType listing plain versions before the PDF/A kinds.
            engine.Z(input);
        }
        else if (input <= ObjectType.PDFA1B)
        {
            forceXMPStream = true;
            engine.Z(ObjectType.PDF14);
        }
        else if (input <= ObjectType.PDFA3U)
        {
            forceXMPStream = true;
            engine.Z(ObjectType.PDF17);
        }
        else if (input <= ObjectType.PDFA4F)
        {
            forceXMPStream = true;
            engine.Z(ObjectType.PDF20);
        }

        // Encryption is configured only for output that takes no metadata path; engine.Z(md) is
        // not called for PDF/A targets.
        if (!forceXMPStream)
        {
            var md = options.hlh();

            if (md is StandardEncryption info)
            {
                // A handler with both passwords empty is dropped, so the file is written
                // unencrypted.
                if (string.IsNullOrEmpty(info.UserPassword()) && string.IsNullOrEmpty(info.OwnerPassword()))
                {
                    md = null;
                }
                else if (((ObjectBase)md).HqFgZ().IsReadOnly)
                {
                    // A handler whose object is read-only is rebuilt as a new StandardEncryption
                    // with the same method, permissions, options and user password; the owner
                    // password is copied only when it differs from the user password.
                    var copy = StandardEncryption.Create(info.Method());
                    copy.Permissions(info.Permissions());
                    copy.Options(info.Options());

                    copy.UserPassword(info.UserPassword());

                    if (!string.Equals(info.UserPassword(), info.OwnerPassword()))
                    {
                        copy.OwnerPassword(info.OwnerPassword());
                    }

                    md = copy;
                }
            }

            engine.Z(md);
        }

        // These updates run before the metadata writers, which read the context values they set.
        if (options.C()) //set dates
            UpdateDates(true);

        if (options.U()) //set label
            UpdateCreator();

        if (options.y()) //set id
            UpdateId();

        if (forceXMPStream)
        {
            if (attachment.HasValue)
                this.WriteAttachmentMetadata(input, attachment.Value);
            else
                WriteConformanceMetadata(input);
        }

        // A new entry table replaces any previous one, and slot 0 is filled before numbering
        // starts at 1.
        engine.Z(new EntryTable2());
        engine.iws().EnsureCapacity(1);

        // Object zero is the head of the free list.

        engine.iws()[0] = new EntryTable2.TableEntry { Index = 65535 };

        // Numbering restarts at 0, and NeedsNumber accepts only references not already registered
        // in this new table, so each reachable indirect object gets exactly one number.
        lastObjectNumber = 0;
        NumberObjects((ChangeTracker)NodeExtensions.ToKa((ObjectBase)document), NeedsNumber);

        // Object streams are built right after numbering and before the encryption dictionary is
        // numbered, so that dictionary is never packed; they require at least PDF15.
        if ((int)options.hlg() == 0)
        {
            this.RequireVersion(ObjectType.PDF15);
            this.WriteObjectStreams();
        }

        if (engine.iwt() != null)
        {
            this.RequireVersion(ObjectType.PDF11);

            // The handler's dictionary gets the next number after everything else, generation 0
            // and a table entry, so WriteObjects writes it with the other objects.
            ContentStream trailer = NodeExtensions.ToKa((ObjectBase)engine.iwt()).yaFgu();

            trailer.Z(new ObjectId(++this.lastObjectNumber, 0));
            trailer.Z(false);

            engine.iws().EnsureCapacity(this.lastObjectNumber + 1);
            engine.iws()[this.lastObjectNumber] = new EntryTable2.TableEntry { Index = 0, Payload = trailer };

            if (engine.iwt() is StandardEncryption dicInfo)
            {
                dicInfo.Initialize(document.Parent().jbu());

                // The cipher raises the minimum version: CipherSpec.u to PDF17, bik to PDF16, and
                // C to PDF15 unless its options are DecryptFlags.All, in which case PDF14. Any
                // other cipher adds no requirement.
                if (dicInfo.Method().Equals(CipherSpec.u))
                    this.RequireVersion(ObjectType.PDF17);
                else if (dicInfo.Method().Equals(CipherSpec.bik))
                    this.RequireVersion(ObjectType.PDF16);
                else if (dicInfo.Method().Equals(CipherSpec.C))
                    this.RequireVersion(dicInfo.Options() != DecryptFlags.All ? ObjectType.PDF15 : ObjectType.PDF14);
            }
        }

        // The order matters: the header needs the final version, objects must be written before
        // the cross-reference so their offsets exist, and the trailer needs the position set by
        // the cross-reference writer.
        this.WriteHeader();
        this.WriteObjects();

        if ((int)options.hlg() == 0)
        {
            // A full write starts at 0 with a 2-byte third field, which is wide enough for slot
            // 0's Index of 65535.
            this.WriteXrefStream(0, 2);
        }
        else
        {
            this.WriteXrefTable(0);
        }

        this.WriteTrailer();
    }

    /// <summary>
    /// Appends the modified objects to the original content as an incremental update.
    /// </summary>
    public void WriteIncremental()
    {
        // The update reuses the existing content only when the options' crypto handler is the same
        // instance already on the engine; otherwise the whole document is rewritten through Write.
        if (!ReferenceEquals(options.hlh(), engine.iwt()))
        {
            this.Write();
            return;
        }

        // Called with false, so only the second date changes and the first is kept.
        if (options.C()) //set dates
            UpdateDates(false);

        if (options.U()) //set label
            UpdateCreator();

        if (options.y()) //set id
            UpdateId();

        // The PDF15 requirement is raised on the document's minimum version here, not through
        // RequireVersion; MinimumVersion() must have a value at this point.
        if ((int)options.hlg() == 0)
        {
            document.SetMinimumVersion((ObjectType)Math.Max((int)document.MinimumVersion().Value, (int)ObjectType.PDF15));
        }

        // The original table is kept aside. The new table starts empty with room for the same
        // numbers and collects only changed entries, so the cross-reference written below lists
        // just those.
        EntryTable2 original = engine.iws();

        lastObjectNumber = original.LastOccupiedIndex();
        engine.Z(new EntryTable2());
        engine.iws().EnsureCapacity(lastObjectNumber + 1);
        int wideness = 0;

        for (int num = 1; num <= lastObjectNumber; num++)
        {
            if (original[num] != null)
            {
                // Only ContentStream payloads for which jng() returns true are carried over,
                // keeping their Index, and wideness tracks the largest such Index.
                if (!(original[num].Payload is ContentStream proxy))
                    continue;

                if (!proxy.jng())
                    continue;

                wideness = Math.Max(wideness, original[num].Index);
                engine.iws()[num] = new EntryTable2.TableEntry { Payload = proxy, Index = original[num].Index };

                // Objects newly referenced from a carried-over object get numbers above the
                // original highest, because only references still holding ObjectId.gzi are
                // accepted.
                if (proxy.jni() is ChangeTracker thing)
                {
                    NumberObjects(thing, (ContentStream da2) => da2.jnh() == ObjectId.gzi);
                }
            }
        }

        if ((int)options.hlg() == 0)
        {
            this.WriteObjectStreams();
        }

        // The write position moves to the end of the existing content, so the update is appended
        // after it.
        engine.Z().Seek(0, SeekOrigin.End);

        this.WriteObjects();

        if ((int)options.hlg() == 0)
        {
            // The third field needs 2 bytes only when some carried-over Index exceeds 255 (300,
            // for example); otherwise 1 byte suffices.
            this.WriteXrefStream(1, wideness > 255 ? 2 : 1);
        }
        else
        {
            this.WriteXrefTable(1); // Always start at the first for appended output.
        }

        this.WriteTrailer();

        // Afterwards, slots the update did not cover are refilled from the original table, so the
        // engine again holds every entry up to lastObjectNumber that either table had.
        for (int num2 = 0; num2 <= lastObjectNumber; num2++)
        {
            if (engine.iws()[num2] == null)
            {
                engine.iws()[num2] = original[num2];
            }
        }
    }

    /// <summary>
    /// Accepts a reference that has no assigned id (ObjectId.gzi), one whose number has no entry in
    /// the current table, or one whose entry holds a different proxy. It rejects only a proxy
    /// already registered under its own number.
    /// </summary>
    private bool NeedsNumber(ContentStream proxy)
    {
        if (!(proxy.jnh() == ObjectId.gzi))
        {
            if (engine.iws()[proxy.jnh().u()] != null)
            {
                return !ReferenceEquals(engine.iws()[proxy.jnh().u()].Payload, proxy);
            }
        }

        return true;
    }
}
