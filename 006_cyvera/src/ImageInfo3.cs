/// <summary>
/// ImageInfo3 holds the data for one image: its bytes, name, description, alt text, title and
/// location, plus two resource references. The constructor leaves bytes and description null. Both
/// reference setters store the item first and then throw ArgumentException when the item is not a
/// root or its style is a RuleNode; null passes.
/// </summary>
internal sealed class ImageInfo3
{
    private byte[] bytes;

    private string name;

    private string description;

    private string altText;

    private string title;

    private string location;

    private IResourceItem primaryRef;

    private IResourceItem secondaryRef;

    internal ImageInfo3()
    {
        SetBytes(null);
        SetDescription(null);
    }

    public byte[] GetBytes()
    {
        return bytes;
    }

    public void SetBytes(byte[] value)
    {
        bytes = value;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    public string GetDescription()
    {
        return description;
    }

    public void SetDescription(string value)
    {
        description = value;
    }

    public string GetAltText()
    {
        return altText;
    }

    public void SetAltText(string value)
    {
        altText = value;
    }

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string value)
    {
        title = value;
    }

    public string GetLocation()
    {
        return location;
    }

    public void SetLocation(string value)
    {
        location = value;
    }

    public IResourceItem GetPrimaryRef()
    {
        return primaryRef;
    }

    public void SetPrimaryRef(IResourceItem item)
    {
        primaryRef = item;
        if (item != null && (!item.IsRoot() || item.GetStyle() is RuleNode))
        {
            throw new System.ArgumentException();
        }
    }

    public IResourceItem GetSecondaryRef()
    {
        return secondaryRef;
    }

    public void SetSecondaryRef(IResourceItem item)
    {
        secondaryRef = item;
        if (item != null && (!item.IsRoot() || item.GetStyle() is RuleNode))
        {
            throw new System.ArgumentException();
        }
    }

    internal bool HasContent()
    {
        // Whitespace-only descriptions and zero-length byte arrays count as empty, so either
        // non-empty bytes or a non-blank description is enough.
        if ((bytes != null && bytes.Length != 0) || !string.IsNullOrWhiteSpace(description))
        {
            return true;
        }

        return false;
    }
}
