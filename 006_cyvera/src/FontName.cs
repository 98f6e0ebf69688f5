/*
 * Keeps a name and an optional prefix and offers two joined forms: fullName, fixed in the
 * constructor, and a qualified name built on each call with a different separator.
 */
using System;

internal abstract class FontName
{
    public NodeKind Kind()
    {
        return NodeKind.t;
    }
    public FontName(string name, string prefix)
    {
        this.name = name;
        this.prefix = prefix;
        // A null or empty prefix, or one that IntConverter.Z matches against a resource string,
        // leaves fullName as the bare name.
        if (String.IsNullOrEmpty(prefix) || IntConverter.Z(prefix, ResourceStringDecoder.GetString(508184661)))
        {
            this.fullName = name;
            return;
        }
        this.fullName = prefix + ResourceStringDecoder.GetString(508184633) + name;
    }
    protected string GetQualifiedName()
    {
        if (String.IsNullOrEmpty(this.prefix))
        {
            return this.name;
        }
        return this.prefix + ResourceStringDecoder.GetString(508186971) + this.name;
    }
    protected string GetFullName()
    {
        return this.fullName;
    }
    private readonly string name;
    private readonly string prefix;
    private readonly string fullName;
}
