/// <summary>
/// Filter built from a file name and password. Kind wraps the qualified name in two resource
/// strings, Apply writes that name, and CanConnect tests only the first element against the full
/// name.
/// </summary>
internal sealed class NamedLink : FontName, IFilter
{
    public NamedLink(string fileName, string password) : base(fileName, password)
    {
    }

    #region Methods

    public string Kind()
    {
        return ResourceStringDecoder.GetString(508184617) + this.GetQualifiedName() + ResourceStringDecoder.GetString(508184625);
    }

    public void Apply(IWriter2 writer)
    {
        writer.Write(this.GetQualifiedName(), string.Empty, null);
    }

    public bool CanConnect(IElement first, IElement second)
    {
        return first.Matches(this.GetFullName());
    }
    #endregion
}
