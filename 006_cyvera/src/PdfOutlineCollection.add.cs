internal sealed partial class PdfOutlineCollection
{
    public HeaderField AddHeader(string title)
    {
        // Rejects a null or empty title, then adds a single-argument HeaderField through Add and
        // returns that same instance.
        if(string.IsNullOrEmpty(title))
            throw ExceptionFactory.InvalidArgumentFormatted(new object[] { ResourceStringDecoder.GetString(508172735) });

        HeaderField item = new HeaderField(title);
        Add(item);

        return item;
    }

    /// <summary>
    /// Add new HeaderField with specified title and url
    /// </summary>
    /// <param name="title">
    /// Entry's title
    /// </param>
    /// <param name="url">
    /// Entry's url
    /// </param>
    public HeaderField AddHeader(string title, string url)
    {
        // The title and the url are each checked for null or empty, with separate messages, before
        // the two-argument HeaderField is built and added.
        if(string.IsNullOrEmpty(title))
            throw ExceptionFactory.InvalidArgumentFormatted(new object[] { ResourceStringDecoder.GetString(508172735) });

        if(string.IsNullOrEmpty(url))
            throw ExceptionFactory.InvalidArgumentFormatted(new object[] { ResourceStringDecoder.GetString(508163367) });

        HeaderField item = new HeaderField(title, url);
        Add(item);

        return item;
    }
}
