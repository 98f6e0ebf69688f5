/*
 * Writes a PDF to a stream in three stages. The constructor emits the header for the chosen
 * version. Each WriteDocument call loads a source document, builds its object tree for the given
 * pages and appends the objects. WriteTrailer then emits two further text blocks, the list of
 * recorded offsets and the closing text, and closes the stream. position tracks the byte offset of
 * the next write and offsets collects one entry per written block, so every write must add its
 * length to position. Progress from reading and building is forwarded to handlers registered
 * through AddProgressHandler.
 */
using PrivovanSoft.RenlaZa;
using System;
using System.Collections;
using System.IO;
using System.Threading;

internal sealed class PdfWriter
{
    // Fields
    private Stream stream;
    private ArrayList pages;
    private ArrayList offsets;
    private ProgressHandler progress;
    /// <summary>
    /// Offsets are computed only by adding written lengths to this starting value, never by reading
    /// the stream's position.
    /// </summary>
    private long position = 15L;
    private int objectCount = 3;

    // Methods
    public PdfWriter(Stream stream, PdfSetting.PdfVersions version)
    {
        // Starting with a no-op handler keeps progress non-null, so OnProgress can invoke it
        // without a check.
        this.progress = new ProgressHandler(this.IgnoreProgress);
        this.offsets = new ArrayList();
        this.pages = new ArrayList();
        this.stream = stream;
        // The header writer is flushed but not disposed, so the stream stays open. The flush must
        // happen before the raw bytes are written straight to the stream, or the bytes would land
        // out of order.
        StreamWriter writer = new StreamWriter(this.stream);
        string ver = ResourceStringDecoder.GetString(508446513);
        switch (version)
        {
            case PdfSetting.PdfVersions.PDF_12:
                ver = ResourceStringDecoder.GetString(508446527);
                break;

            case PdfSetting.PdfVersions.PDF_13:
                ver = ResourceStringDecoder.GetString(508446477);
                break;

            case PdfSetting.PdfVersions.PDF_14:
                ver = ResourceStringDecoder.GetString(508446513);
                break;

            case PdfSetting.PdfVersions.PDF_15:
                ver = ResourceStringDecoder.GetString(508446491);
                break;

            case PdfSetting.PdfVersions.PDF_16:
                ver = ResourceStringDecoder.GetString(508446697);
                break;

            case PdfSetting.PdfVersions.PDF_17:
                ver = ResourceStringDecoder.GetString(508446711);
                break;
        }
        writer.Write(ResourceStringDecoder.GetString(508195112) + ver + ResourceStringDecoder.GetString(508451510));
        writer.Flush();
        byte[] buffer = new byte[] { 0x25, 0xe2, 0xe3, 0xcf, 0xd3, 13, 10 };
        this.stream.Write(buffer, 0, buffer.Length);
        this.stream.Flush();
    }

    private void IgnoreProgress(int current, int total)
    {
    }

    public void AddProgressHandler(ProgressHandler handler)
    {
        ProgressHandler expected;
        ProgressHandler current = this.progress;
        do
        {
            // This is a lock-free update: the combined delegate is stored only if progress still
            // holds the value it was built from. Otherwise the loop retries with the newer value,
            // so concurrent adds and removes are not lost.
            expected = current;
            ProgressHandler next = (ProgressHandler) Delegate.Combine(expected, handler);
            current = Interlocked.CompareExchange<ProgressHandler>(ref this.progress, next, expected);
        }
        while (current != expected);
    }

    public void RemoveProgressHandler(ProgressHandler handler)
    {
        ProgressHandler expected;
        ProgressHandler current = this.progress;
        do
        {
            expected = current;
            ProgressHandler next = (ProgressHandler) Delegate.Remove(expected, handler);
            current = Interlocked.CompareExchange<ProgressHandler>(ref this.progress, next, expected);
        }
        while (current != expected);
    }

    public void WriteDocument(Stream source, int[] pageNumbers)
    {
        // The reader and the builder both report progress through OnProgress. The builder receives
        // objectCount, which grows with every object written, so each call passes the count
        // reached so far.
        DocumentReader reader = new DocumentReader(source);
        reader.AddHandler(new ProgressHandler(this.OnProgress));
        reader.Load();
        TreeBuilder builder = new TreeBuilder();
        builder.AddChangeHandler(new ProgressHandler(this.OnProgress));
        builder.Build(reader, pageNumbers, this.objectCount);
        this.WriteObjects(builder);
    }

    private void WriteObjects(TreeBuilder builder)
    {
        // The page entries are the indexMap values for each key in nodeList, in nodeList order,
        // and WriteTrailer later lists them.
        foreach (int key in builder.nodeList)
        {
            this.pages.Add(builder.indexMap[key]);
        }
        ArrayList list = new ArrayList();
        foreach (TemplateNode node in builder.nodesByKey.Values)
        {
            list.Add(node);
        }
        // Objects are written in RecordComparer order. Each offset is recorded before its object
        // is written, and position then advances by the byte count WriteTo2 returns.
        list.Sort(new RecordComparer());
        foreach (TemplateNode node in list)
        {
            this.offsets.Add(this.position);
            this.position += node.WriteTo2(this.stream);
            this.objectCount++;
        }
    }

    public void WriteTrailer()
    {
        StreamWriter writer = new StreamWriter(this.stream);
        string text = string.Empty;
        text = ResourceStringDecoder.GetString(508446661);
        text = text + ResourceStringDecoder.GetString(508446676);
        text = text + ResourceStringDecoder.GetString(508446639);
        text = text + ResourceStringDecoder.GetString(508446596);
        text = text + ResourceStringDecoder.GetString(508446607);
        // The first block's offset is inserted at the front of offsets and the pages block's at
        // index 1, so the listed offsets run: these two blocks, then the objects in write order.
        // position advances by character count, so these texts must encode to one byte per
        // character to keep the offsets aligned with the stream.
        this.offsets.Insert(0, this.position);
        this.position += text.Length;
        writer.Write(text);
        string pagesText = string.Empty;
        pagesText = pagesText + ResourceStringDecoder.GetString(508446621);
        pagesText = pagesText + ResourceStringDecoder.GetString(508446317);
        pagesText = pagesText + ResourceStringDecoder.GetString(508446328);
        pagesText = pagesText + ResourceStringDecoder.GetString(508446285) + this.pages.Count.ToString() + ResourceStringDecoder.GetString(508446299);
        pagesText = pagesText + ResourceStringDecoder.GetString(508446244);
        foreach (int page in this.pages)
        {
            pagesText = pagesText + page.ToString() + ResourceStringDecoder.GetString(508446259);
        }
        pagesText = pagesText + ResourceStringDecoder.GetString(508446271);
        pagesText = pagesText + ResourceStringDecoder.GetString(508446596);
        pagesText = pagesText + ResourceStringDecoder.GetString(508446607);
        this.offsets.Insert(1, this.position);
        this.position += pagesText.Length;
        writer.Write(pagesText);
        writer.Write(ResourceStringDecoder.GetString(508446217));
        writer.Write(ResourceStringDecoder.GetString(508446229) + this.objectCount.ToString() + ResourceStringDecoder.GetString(508446299));
        writer.Write(ResourceStringDecoder.GetString(508446238));
        // Each offset is written plus one, using the resource format string. The final number
        // written is likewise position + 1.
        foreach (long offset in this.offsets)
        {
            writer.Write((offset + 1L).ToString(ResourceStringDecoder.GetString(508446457)) + ResourceStringDecoder.GetString(508446410));
        }
        writer.Write(ResourceStringDecoder.GetString(508446427));
        writer.Write(ResourceStringDecoder.GetString(508446378));
        writer.Write(ResourceStringDecoder.GetString(508446388) + this.objectCount.ToString() + ResourceStringDecoder.GetString(508451510));
        writer.Write(ResourceStringDecoder.GetString(508446337));
        writer.Write(ResourceStringDecoder.GetString(508446357));
        writer.Write(ResourceStringDecoder.GetString(508446367));
        writer.Write((this.position + 1L).ToString() + ResourceStringDecoder.GetString(508451510));
        writer.Write(ResourceStringDecoder.GetString(508445040));
        writer.Flush();
        // Closing the StreamWriter also closes the underlying stream, so nothing can be written
        // after WriteTrailer.
        writer.Close();
    }

    private void OnProgress(int current, int total)
    {
        this.progress(current, total);
    }
}
