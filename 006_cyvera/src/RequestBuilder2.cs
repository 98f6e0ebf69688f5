/*
 * Builds and sends a GET request for a font file. It uses the font's source as the target and an
 * empty body. A Referer header holds the owner document's URI, or empty text when there is none.
 * An Origin header is added only when GetOrigin returns a value, and the request is sent for the
 * font's owner element.
 */
using System;
using System.Collections.Generic;

internal sealed class RequestBuilder2 : ResourceLoaderBase, IFontLoader, IResourceLoader {
	public RequestBuilder2(IDocumentSession session, Predicate<ElementModel> filter = null) : base(session, filter) {
	}

	public TaskHandleBase BuildRequest(FontFile font) {
		ElementModel request = new ElementModel();
		request.SetSettings(font.GetSource());
		request.SetBody(System.IO.Stream.Null);
		request.SetHandler(HttpMethod.Get);
		Dictionary<string, string> headers = new Dictionary<string, string>();
		string refererKey = ResourceStrings.Referer;
		headers[refererKey] = font?.GetOwnerElement().OwnerDocument.DocumentUri ?? string.Empty;
		request.SetHeaders(headers);
		string origin = this.GetOrigin(font.GetSource());
		if (origin != null) {
			request.GetHeaders()[ResourceStrings.Origin] = origin;
		}

		return this.Send(request, (Container)font.GetOwnerElement());
	}
}
