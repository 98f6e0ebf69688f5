/// <summary>
/// Wraps another provider and keeps its result only if the input then ends or shows the delimiter.
/// A following delimiter is consumed through CharLookup.Advance, and any other character turns the
/// result into null. When the inner provider returns null, nothing further is read.
/// </summary>
internal sealed class DelimitedReader : IContentProvider
{
    private readonly IContentProvider inner;
    private readonly char delimiter;

    public DelimitedReader(IContentProvider inner, char delimiter)
    {
        this.inner = inner;
        this.delimiter = delimiter;
    }

    public INamed Provide(StringSource source)
    {
        INamed result = this.inner.Provide(source);
        if (result != null)
        {
            char ch = CharLookup.Peek(source);
            if (!source.IsAtEnd())
            {
                if (ch == this.delimiter)
                    CharLookup.Advance(source);
                else
                    result = (INamed)null;
            }
        }
        return result;
    }
}
