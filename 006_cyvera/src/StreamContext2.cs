/// <summary>
/// Mutable holder for a name, a stream and an enabled flag, tied to one DocumentModel. The
/// constructor starts it with an empty name, no stream and the flag off. The setters store values
/// as given, with no checks.
/// </summary>
sealed class StreamContext2
{
    private DocumentModel controller;
    string path;
    System.IO.Stream rawData;
    bool isActive;

    internal StreamContext2(DocumentModel controller)
    {
        this.controller = controller;
        this.SetName(string.Empty);
        this.SetStream(null);
        this.SetEnabled(false);
    }

    internal DocumentModel GetContext()
    {
        return controller;
    }

    public string GetName()
    {
        return path;
    }

    public void SetName(string value)
    {
        path = value;
    }

    public System.IO.Stream GetStream()
    {
        return rawData;
    }

    public void SetStream(System.IO.Stream value)
    {
        rawData = value;
    }

    public bool IsEnabled()
    {
        return isActive;
    }

    public void SetEnabled(bool value)
    {
        isActive = value;
    }
}
