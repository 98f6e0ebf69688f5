/*
 * Holds the settings for writing one output stream of a document: the owning DocumentModel, the
 * target stream, a page index, a label and an enabled flag. A new instance starts with an empty
 * label, disabled, at page index 0.
 */
using System.IO;

internal sealed class StreamContext3
{
    private int pageIndex;
    private DocumentModel owner;
    private Stream stream;
    private string label;
    private bool enabled;

    internal StreamContext3(DocumentModel owner, Stream stream)
    {
        this.owner = owner; this.SetStream(stream); this.SetLabel(""); this.SetEnabled(false);
    }

    internal int GetPageIndex() => this.pageIndex;
    internal void SetPageIndex(int value) => this.pageIndex = value;
    internal DocumentModel GetOwner() => this.owner;
    public Stream GetStream() => this.stream;
    public void SetStream(Stream value) => this.stream = value;
    public string GetLabel() => this.label;
    public void SetLabel(string value) => this.label = value;
    public bool IsEnabled() => this.enabled;
    public void SetEnabled(bool value) => this.enabled = value;
}
