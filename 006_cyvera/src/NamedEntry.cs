/*
 * Base for selector parts holding a fixed name and value. Subclasses supply the match test, and
 * WriteCss writes the name combined with the value after IntConverter.b transforms it.
 */
using System.IO;

internal abstract class NamedEntry : MatchItem, ICssNode
{
    private readonly string name;
    private readonly string value;
    public abstract bool Matches(LocatorValue locator);
    internal NamedEntry(string name, string value)
    {
        this.name = name;
        this.value = value;
    }
    public string Name
    {
        get
        {
            return this.name;
        }
    }
    public string Value
    {
        get
        {
            return this.value;
        }
    }
    public void WriteCss(System.IO.TextWriter writer, ITextJoiner joiner)
    {
        writer.Write(IntConverter.htg(this.name, IntConverter.b(this.value)));
    }
}
