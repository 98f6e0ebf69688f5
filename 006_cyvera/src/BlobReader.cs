/// <summary>
/// Reads a whole data block from a ByteSource in one step and exposes it as the reader's buffer,
/// which starts empty. Fill asks the source for data and length, logs an error if the read fails,
/// still installs whatever came back and returns true. Skip and ReadInto only log an error, with
/// ReadInto returning false. Flush and Finish do nothing.
/// </summary>
internal sealed class BlobReader : ReaderBase
{
    protected ByteSource source;

    public BlobReader(ByteSource source)
    {
        this.SetBuffer(null, 0);
        this.source = source;
    }

    public override void Flush()
    {
    }

    public override bool Fill()
    {
        ReaderLog log = this.source.GetLog();
        byte[] data = (byte[])null;
        uint length;
        if (!this.source.TryRead(out data, out length))
            ReaderLog.Report(log, log.Error, ResourceStringDecoder.GetString(508241007), ResourceStringDecoder.GetString(508241021), new object[0]);
        this.SetBuffer(data, (int)length);
        return true;
    }

    public override void Skip(int count)
    {
        ReaderLog log = this.source.GetLog();
        ReaderLog.Report(log, log.Error, ResourceStringDecoder.GetString(508241007), ResourceStringDecoder.GetString(508240990), new object[0]);
    }

    public override bool ReadInto(ImageHeader header, int count)
    {
        ReaderLog log = this.source.GetLog();
        ReaderLog.Report(log, log.Error, ResourceStringDecoder.GetString(508241007), ResourceStringDecoder.GetString(508240990), new object[0]);
        return false;
    }

    public override void Finish()
    {
    }
}
