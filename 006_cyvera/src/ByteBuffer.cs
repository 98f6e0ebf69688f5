/// <summary>
/// Holds a fixed-size byte array together with a fill value and renders both as text. Both
/// constructors allocate the array at the requested size and store the fill value without writing
/// it into the array, so new elements start at zero. The second constructor also passes stream
/// information to the base. DescribeElements walks the first Count bytes, so Count must not exceed
/// the array length or indexing throws.
/// </summary>
internal abstract class ByteBuffer : BufferBase {
    protected internal byte fillValue;

    protected internal byte[] data;

    protected internal ByteBuffer(int size, byte fillValue) : base(null, size) {
        data = new byte[size];
        this.fillValue = fillValue;
    }

    protected internal ByteBuffer(StreamInfo info, int size, byte fillValue) : base(info, size) {
        this.fillValue = fillValue;
        data = new byte[size];
    }

    public override string ToString() {
        global::System.Text.StringBuilder builder = new global::System.Text.StringBuilder(ResourceStringDecoder.GetString(508291602));
        builder.Append(ResourceStringDecoder.GetString(508292003) + fillValue.ToString());
        builder.Append(ResourceStringDecoder.GetString(508292015) + data.Length.ToString());
        return builder.Append(']').ToString();
    }

    public virtual string DescribeElements() {
        global::System.Text.StringBuilder builder = new global::System.Text.StringBuilder(ResourceStringDecoder.GetString(508291815) + BufferBase.NewLine);
        builder.Append(ResourceStringDecoder.GetString(508291834) + fillValue.ToString() + BufferBase.NewLine);
        for (int i = 0; i < Count; i++) {
            builder.Append(ResourceStringDecoder.GetString(508291691) + i.ToString() + ResourceStringDecoder.GetString(508291789) + data[i].ToString() + BufferBase.NewLine);
        }
        return builder.Append(']').ToString();
    }

    /// <summary>
    /// Only the array's own bounds check applies, so an index outside 0 to data.Length - 1 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public byte GetByte(int index) {
        return data[index];
    }
}
