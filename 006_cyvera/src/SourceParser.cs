/// <summary>
/// Parses text into an IFilter, using reader, locator and tokenizer options taken from a session
/// when the parser is built.
/// </summary>
internal sealed class SourceParser : ParserBase {
    public SourceParser() : this((IDocumentSession)null) {}

    internal SourceParser(IDocumentSession session) {
        // Without a session, one is looked up through ServiceScope for this parser.
        if (session == null) session = ServiceScope.HasHandler<ParserBase>(this);
        readerOptions = ClientExtensions.GetEncoding<ReaderOptions2>(session);
        locator = ClientExtensions.GetEncoding<IResourceLocator>(session);
        tokenizerOptions = ClientExtensions.GetEncoding<TokenizerOptions>(session);
    }

    /// <summary>
    /// Each call wraps the text in fresh sources and runs a new ParseRun, so one parser serves many
    /// calls.
    /// </summary>
    public IFilter Parse(string text) => new ParseRun(new TextSource2(new StringSource(text)), readerOptions, locator, tokenizerOptions, false).Run();

    private readonly ReaderOptions2 readerOptions;
    private readonly IResourceLocator locator;
    private readonly TokenizerOptions tokenizerOptions;
}
