/// <summary>
/// Base handler holding a yv context, a CompressionType and a name, whose virtual members supply
/// default answers. Capability queries return fixed true or false, while Seek and every
/// byte-operation method report through yv.Z with the context and return false. The private
/// reporters name the handler found by Context.lhx(Context.hcm.m), or the raw hcm.m value when that
/// lookup is null. GetStripSize keeps sizes of 1 or more and otherwise uses 8192 / Context.lhv(),
/// at least 1; an lhv() of 3 gives 2730. NormalizeDimensions turns sizes below 1 into 256 and
/// passes non-multiples of 16 to yv.Z with 16.
/// </summary>
internal class ValueHandler
{
    protected yv Context;

    protected internal CompressionType Binding;

    protected internal string Name;

    public ValueHandler(yv context, CompressionType binding, string name)
    {
        Binding = binding;
        Context = context;
        this.Name = name;
    }

    public virtual bool IsNullable()
    {
        return false;
    }

    public virtual bool IsReadOnly()
    {
        return false;
    }

    public virtual bool IsOptional()
    {
        return true;
    }

    public virtual bool IsSearchable()
    {
        return true;
    }

    public virtual bool AcceptsShort(short plane)
    {
        return true;
    }

    public virtual bool RejectSignedBytes(byte[] buffer, int offset, int count, short plane)
    {
        return ReportRejection(ResourceStringDecoder.GetString(508293662));
    }

    public virtual bool RejectUnsignedBytes(byte[] buffer, int offset, int count, short plane)
    {
        return ReportRejection(ResourceStringDecoder.GetString(508235602));
    }

    public virtual bool RejectCompressedBytes(byte[] buffer, int offset, int count, short plane)
    {
        return ReportRejection(ResourceStringDecoder.GetString(508235614));
    }

    public virtual bool IsSorted()
    {
        return true;
    }

    public virtual bool AcceptsUnsignedShort(short plane)
    {
        return true;
    }

    public virtual bool IsFlagged()
    {
        return true;
    }

    public virtual bool RejectSignedBytesSilently(byte[] buffer, int offset, int count, short plane)
    {
        return ReportSilentRejection(ResourceStringDecoder.GetString(508293662));
    }

    public virtual bool RejectUnsignedBytesSilently(byte[] buffer, int offset, int count, short plane)
    {
        return ReportSilentRejection(ResourceStringDecoder.GetString(508235602));
    }

    public virtual bool RejectCompressedBytesSilently(byte[] buffer, int offset, int count, short plane)
    {
        return ReportSilentRejection(ResourceStringDecoder.GetString(508235614));
    }

    public virtual void Close()
    {
    }

    public virtual bool Seek(int row)
    {
        yv.Z(Context, Context.q, Context.hci, ResourceStringDecoder.GetString(508293869));
        return false;
    }

    public virtual void Cleanup()
    {
    }

    public virtual int GetStripSize(int size)
    {
        if (size < 1)
        {
            int num = Context.lhv();
            size = 8192 / ((num == 0) ? 1 : num);
            if (size == 0)
            {
                size = 1;
            }
        }
        return size;
    }

    public virtual void NormalizeDimensions(ref int width, ref int height)
    {
        if (width < 1)
        {
            width = 256;
        }
        if (height < 1)
        {
            height = 256;
        }
        if ((width & 0xF) != 0)
        {
            width = yv.Z(width, 16);
        }
        if ((height & 0xF) != 0)
        {
            height = yv.Z(height, 16);
        }
    }

    private bool ReportSilentRejection(string operation)
    {
        ValueHandler handler = Context.lhx(Context.hcm.m);
        if (handler != null)
        {
            yv.Z(Context, Context.q, Context.hci, ResourceStringDecoder.GetString(508293800), handler.Name, operation);
        }
        else
        {
            yv.Z(Context, Context.q, Context.hci, ResourceStringDecoder.GetString(508293778), Context.hcm.m, operation);
        }
        return false;
    }

    private bool ReportRejection(string operation)
    {
        ValueHandler handler = Context.lhx(Context.hcm.m);
        if (handler != null)
        {
            yv.Z(Context, Context.q, Context.hci, ResourceStringDecoder.GetString(508296527), handler.Name, operation);
        }
        else
        {
            yv.Z(Context, Context.q, Context.hci, ResourceStringDecoder.GetString(508296505), Context.hcm.m, operation);
        }
        return false;
    }
}
