/*
 * Chooses how a fetched response becomes a document, based on its content type. Markup types go
 * through the session's document loader. Plain text, style sheets, scripts and JSON are wrapped in
 * a new document with html, head and body elements and a pre block that holds the fetched text.
 * Types with no matching entry fall back to the markup path.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

internal sealed class RequestRouter : IDocumentRouter {
    /// <summary>
    /// Each router has its own table, seeded with six entries. Register uses Dictionary.Add, so
    /// registering an existing key throws.
    /// </summary>
    private readonly Dictionary<string, RequestRouter.RouteHandler> handlers = new Dictionary<string, RequestRouter.RouteHandler> {
        {
            ContentTypes.Html,
            new RequestRouter.RouteHandler(Dispatch)
        },
        {
            ContentTypes.Xhtml,
            new RequestRouter.RouteHandler(Dispatch)
        },
        {
            ContentTypes.Plain,
            new RequestRouter.RouteHandler(DispatchAsync)
        },
        {
            ContentTypes.Css,
            new RequestRouter.RouteHandler(DispatchAsync)
        },
        {
            ContentTypes.Script,
            new RequestRouter.RouteHandler(DispatchAsync)
        },
        {
            ContentTypes.Json,
            new RequestRouter.RouteHandler(DispatchAsync)
        }
    };

    public RequestRouter() {
    }

    public void Register(string contentType, RequestRouter.RouteHandler handler) {
        handlers.Add(contentType, handler);
    }

    /// <summary>
    /// Returns null when nothing was registered for the type, because TryGetValue leaves the out
    /// value at its default.
    /// </summary>
    public RequestRouter.RouteHandler Unregister(string contentType) {
        RequestRouter.RouteHandler handler;
        if (handlers.TryGetValue(contentType, out handler)) {
            handlers.Remove(contentType);
        }

        return handler;
    }

    protected Task<IHtmlDocument> RouteFallback(IDocumentSession session, ResponseInfo response, CancellationToken cancellation) {
        return RequestRouter.Dispatch(session, response, cancellation);
    }

    /// <summary>
    /// Entries are tried in dictionary enumeration order, and the first key that
    /// ContentTypes.Matches accepts wins. If two keys can match the same type, the outcome depends
    /// on that order.
    /// </summary>
    public Task<IHtmlDocument> Route(IDocumentSession session, ResponseInfo response, CancellationToken cancellation) {
        ComponentId contentType = response.GetContentType();
        foreach (KeyValuePair<string, RequestRouter.RouteHandler> entry in handlers) {
            if (ContentTypes.Matches(contentType, entry.Key)) {
                return entry.Value(session, response, cancellation);
            }
        }

        return RouteFallback(session, response, cancellation);
    }

    /// <summary>
    /// Creates the document from the response content and sets its address, type and source. It
    /// records the document with SaveResponse, then returns the loader's task without awaiting it
    /// here.
    /// </summary>
    protected static Task<IHtmlDocument> Dispatch(IDocumentSession session, ResponseInfo response, CancellationToken cancellation) {
        IDocumentLoader loader = session.Get<IDocumentLoader>();
        TextDocument document = new TextDocument(session, response.GetContent());
        document.Setup(response.GetAddress(), response.GetContentType(), response.GetSource());
        ClientExtensions.SaveResponse(session, document);
        return loader.LoadDocumentAsync(document, cancellation);
    }

    /// <summary>
    /// Builds the element tree before the content is loaded; the text is assigned only after
    /// LoadAsync completes. Because of ConfigureAwait(false), that assignment may run on a
    /// thread-pool thread.
    /// </summary>
    protected static async Task<IHtmlDocument> DispatchAsync(IDocumentSession session, ResponseInfo response, CancellationToken cancellation) {
        TextDocument document = new TextDocument(session, response.GetContent());
        document.Setup(response.GetAddress(), response.GetContentType(), response.GetSource());
        ClientExtensions.SaveResponse(session, document);
        IElement root = ((ContainerHandle)document).CreateElement(Defaults2.Html);
        IElement head = ((ContainerHandle)document).CreateElement(Defaults2.Head);
        IElement body = ((ContainerHandle)document).CreateElement(Defaults2.Body);
        IElement block = ((ContainerHandle)document).CreateElement(Defaults2.Pre);
        ((IContainerNode)document).AppendChild((Container)root);
        ((Container)root).AppendChild((Container)head);
        ((Container)root).AppendChild((Container)body);
        ((Container)body).AppendChild((Container)block);
        block.SetAttribute(CharsetKeywords.StyleAttribute, ResourceStringDecoder.GetString(508167830));
        await response.GetContent().LoadAsync(cancellation).ConfigureAwait(false);
        ((Container)block).Text = response.GetContent().GetText();
        return document;
    }

    /// <summary>
    /// Signature every handler must match, whether it is seeded in the table or added through
    /// Register.
    /// </summary>
    internal delegate Task<IHtmlDocument> RouteHandler(IDocumentSession session, ResponseInfo response, CancellationToken cancellation);
}
