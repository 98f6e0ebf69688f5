/*
 * Holds the payload of a message event (data, origin, last event id, source and ports) on top of
 * the base event fields. The constructor and InitMessageEvent both end in one initialiser. It
 * calls InitEvent for type, bubbles and cancelable first, then stores the five message fields
 * through private setters, so only this class can change them.
 */
using System;

[Tag("MessageEvent")]
internal sealed class MessageEvent : ElementNode
{
    object data;
    string origin;
    string lastEventId;
    StyleHost source;
    MessagePort[] ports;

    public MessageEvent(){}
    [ConstructorOnly]
    [Version(1, true)]
    public MessageEvent(string type, bool bubbles = false, bool cancelable = false, object data = null, string origin = null, string lastEventId = null, StyleHost source = null, params MessagePort[] ports)
    {
        // Null origin or lastEventId is turned into string.Empty here, but a direct
        // InitMessageEvent call stores them unchanged and can leave them null. When no ports are
        // given, params supplies an empty array.
        InitMessageEvent(type, bubbles, cancelable, data, ((origin as string) != null ? origin : string.Empty), ((lastEventId as string) != null ? lastEventId : string.Empty), source, ports);

    }
    [Tag("data")]
    public object Data
    {
        get { return data; }
        private set { data = value; }
    }
    [Tag("origin")]
    public string Origin
    {
        get { return origin; }
        private set { origin = value; }
    }
    [Tag("lastEventId")]
    public string LastEventId
    {
        get { return lastEventId; }
        private set { lastEventId = value; }
    }
    [Tag("source")]
    public StyleHost Source
    {
        get { return source; }
        private set { source = value; }
    }
    [Tag("ports")]
    public MessagePort[] Ports
    {
        get { return ports; }
        private set { ports = value; }
    }

    [Tag("initMessageEvent")]
    public void InitMessageEvent(string type, bool bubbles, bool cancelable, object data, string origin, string lastEventId, StyleHost source, MessagePort[] ports)
    {
        InitEvent(type, bubbles, cancelable);
        Data = data;
        Origin = origin;
        LastEventId = lastEventId;
        Source = source;
        Ports = ports;
    }
}
