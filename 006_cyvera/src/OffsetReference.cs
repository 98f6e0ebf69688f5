/*
 * Immutable value holding a name, an index, a signed offset and an IFilter target. DisplayText
 * fills a four-argument resource format string from them, and WriteTo passes the raw values
 * straight to IWriter2.h2FgZ.
 */
using System;
using System.Runtime;
using System.Data;
using System.Text;

internal abstract class OffsetReference {
    private readonly    string name;

    private readonly    int index;

    private readonly    int offset;

    private readonly    IFilter target;

    public OffsetReference(string name, int index, int offset, IFilter target)
    {
        this.name = name;
        this.index = index;
        this.offset = offset;
        this.target = target;
        return;
    }

    public NodeKind Kind()
    {
        return NodeKind.t;
    }

    /// <summary>
    /// The offset becomes a sign string and a magnitude. An offset of 3 gives the first resource
    /// sign and "3", -3 gives the second sign and "3", and 0 leaves both empty.
    /// </summary>
    public string DisplayText()
    {
        string indexText = this.index.ToString();
        string sign = string.Empty;
        string amount = string.Empty;
        if (this.offset > 0)
        {
            sign = ResourceStringDecoder.GetString(508186915);
            amount = this.offset.ToString();
        }
        else if (this.offset < 0)
        {
            sign = ResourceStringDecoder.GetString(508184577);
            amount = (-this.offset).ToString();
        }
        return string.Format(ResourceStringDecoder.GetString(508184585), this.name, indexText, sign, amount);
    }

    public string Name()
    {
        return this.name;
    }

    public int Index()
    {
        return this.index;
    }

    public int Offset()
    {
        return this.offset;
    }

    public IFilter Target()
    {
        return this.target;
    }

    public void WriteTo(IWriter2 writer)
    {
        writer.h2FgZ(this.name, this.index, this.offset, this.target);
        return;
    }
}
