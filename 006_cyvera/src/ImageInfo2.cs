/*
 * Holds picture-related state tied to a DocumentModel and an owning IResourceItem: an index, a
 * stream, a PictureFormat, a label and a visibility flag. Owner and context are fixed at
 * construction. The other values are plain get/set pairs with no checks.
 */
using System.IO;
using PrivovanSoft.Document.Drawing;

internal sealed class ImageInfo2
{
    private IResourceItem owner;
    private int index;
    private DocumentModel context;
    private Stream stream;
    private PictureFormat format;
    private string label;
    private bool visible;

    /// <summary>
    /// Starts with no stream, PictureFormat.Unknown, an empty label and visibility off. index keeps
    /// its default of zero until SetIndex is called.
    /// </summary>
    internal ImageInfo2(DocumentModel context, IResourceItem owner)
    {
        this.context = context;
        this.owner = owner;
        this.SetStream(null);
        this.SetFormat(PictureFormat.Unknown);
        this.SetLabel(string.Empty);
        this.SetVisible(false);
    }

    internal IResourceItem GetOwner()
    {
        return owner;
    }

    internal int GetIndex()
    {
        return this.index;
    }

    internal void SetIndex(int value)
    {
        this.index = value;
    }

    internal DocumentModel GetContext()
    {
        return this.context;
    }

    /// <summary>
    /// Stream, label and visibility are public, while index, format, owner and context stay
    /// internal to the assembly.
    /// </summary>
    public Stream GetStream()
    {
        return this.stream;
    }

    public void SetStream(Stream value)
    {
        this.stream = value;
    }

    internal PictureFormat GetFormat()
    {
        return this.format;
    }

    internal void SetFormat(PictureFormat value)
    {
        this.format = value;
    }

    public string GetLabel()
    {
        return this.label;
    }

    public void SetLabel(string value)
    {
        this.label = value;
    }

    public bool IsVisible()
    {
        return this.visible;
    }

    public void SetVisible(bool value)
    {
        this.visible = value;
    }
}
