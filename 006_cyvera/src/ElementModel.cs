/*
 * Holds a handler, settings, a header map and a body stream as plain get and set pairs. The
 * constructor installs an empty header map that compares keys ordinally ignoring case, so "Accept"
 * and "accept" name one entry. SetHeaders replaces that map, and the caller's map brings its own
 * comparer.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class ElementModel
{
    private HttpMethod handler;

    private LocatorValue settings;

    private IDictionary<string, string> headers;

    private Stream body;

    public ElementModel()
    {
        SetHeaders(new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase));
    }

    public HttpMethod GetHandler()
    {
        return handler;
    }

    public void SetHandler(HttpMethod value)
    {
        handler = value;
    }

    public LocatorValue GetSettings()
    {
        return settings;
    }

    public void SetSettings(LocatorValue value)
    {
        settings = value;
    }

    public IDictionary<string, string> GetHeaders()
    {
        return headers;
    }

    public void SetHeaders(IDictionary<string, string> value)
    {
        headers = value;
    }

    public Stream GetBody()
    {
        return body;
    }

    public void SetBody(Stream value)
    {
        body = value;
    }
}
