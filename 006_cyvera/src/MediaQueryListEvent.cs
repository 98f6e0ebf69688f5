/// <summary>
/// An event that exposes media and matches under their tagged names. The tagged constructor and
/// InitMediaQueryListEvent both pass type, bubbles and cancelable to Z, then set media and matches,
/// so an existing event can be re-initialised in place. The parameterless constructor leaves media
/// null and matches false.
/// </summary>
[Tag("MediaQueryListEvent")]
internal sealed class MediaQueryListEvent : ElementNode
{
    [Tag("matches")]
    public bool Matches { get; private set; }
    [Tag("media")]
    public string Media { get; private set; }

    public MediaQueryListEvent() { }

    [ConstructorOnly]
    [Version(1, true)]
    public MediaQueryListEvent(string type, bool bubbles = false, bool cancelable = false, string media = null, bool matches = false) {
        Z(type, bubbles, cancelable);
        this.Media = media;
        this.Matches = matches;
    }

    [Tag("initMediaQueryListEvent")]
    public void InitMediaQueryListEvent(string type, bool bubbles, bool cancelable, string media, bool matches) {
        Z(type, bubbles, cancelable);
        this.Media = media;
        this.Matches = matches;
    }
}
