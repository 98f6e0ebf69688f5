/*
 * Splits an identifier string into a base name, revision, variant and property list, and compares
 * identifiers by the first three parts only. The constructor cuts the value once at '/', '+' and
 * ';'. ToFullName rebuilds text from the base, revision and variant, joined by separator strings
 * from ResourceStringDecoder. ToString also appends the properties, but only when one of the parts
 * is non-empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class ComponentId : IEquatable<ComponentId>
{
    private readonly string baseName;
    private readonly string revision;
    private readonly string variant;
    private readonly string properties;

    /// <summary>
    /// '+' and ';' are only searched from the first '/' onward, so a value without '/' becomes the
    /// base name whole. The revision ends at whichever of '+' or ';' comes first. Example:
    /// "lib/2.0+x64;a=1" gives i=3, j=7, k=11: base "lib", revision "2.0", variant "x64", and
    /// properties from IntConverter.U("a=1"). Since k starts at j when a '+' exists, "a/1;p+q"
    /// gives revision "1;p" and variant "q".
    /// </summary>
    public ComponentId(string value)
    {
        int i = 0;

        for (; i < value.Length && value[i] != '/'; ++i);

        int j = i;
        for (; j < value.Length && value[j] != '+'; ++j);

        int k = (j < value.Length) ? j : i;
        for (; k < value.Length && value[k] != ';'; ++k);

        this.baseName = value.Substring(0, i);
        this.revision = (i < value.Length)
            ? value.Substring(i + 1, Math.Min(j, k) - i - 1)
            : string.Empty;

        this.variant = (j < value.Length)
            ? value.Substring(j + 1, k - j - 1)
            : string.Empty;

        this.properties = (k < value.Length)
            ? IntConverter.U(value.Substring(k + 1))
            : string.Empty;
    }

    public string ToFullName()
    {
        if (revision.Length != 0 || variant.Length != 0)
        {
            string str = baseName + ResourceStringDecoder.GetString(508168406) + revision;
            string str2 = variant.Length > 0 ? ResourceStringDecoder.GetString(508186915) + variant : string.Empty;
            return str + str2;
        }

        return baseName;
    }

    public string GetBaseName() => baseName;
    public string GetRevision() => revision;
    public string GetVariant() => variant;

    public IEnumerable<string> GetPropertyKeys()
    {
        return from item in properties.Split(';')
               where !string.IsNullOrEmpty(item)
               select item.IndexOf('=') < 0 ? item : item.Substring(0, item.IndexOf('='));
    }

    /// <summary>
    /// Returns the text after the first '=' of the first item that starts with key followed by a
    /// decoded string, or null when no item matches.
    /// </summary>
    public string GetPropertyValue(string key)
    {
        return (from item in properties.Split(';')
                where item.StartsWith(key + ResourceStringDecoder.GetString(508188308))
                select item.Substring(item.IndexOf('=') + 1)).FirstOrDefault();
    }

    public override string ToString()
    {
        if (revision.Length != 0 || variant.Length != 0 || properties.Length != 0)
        {
            string str = baseName + ResourceStringDecoder.GetString(508168406) + revision;
            string str2 = variant.Length > 0 ? ResourceStringDecoder.GetString(508186915) + variant : string.Empty;
            string str3 = properties.Length > 0 ? ResourceStringDecoder.GetString(508184680) + properties : string.Empty;
            return str + str2 + str3;
        }

        return baseName;
    }

    public bool Equals(ComponentId other)
    {
        // Properties take no part in equality or in GetHashCode, so identifiers that differ only
        // in properties compare equal.
        return !ReferenceEquals(other, null)
            && IntConverter.u(this.baseName, other.baseName) 
            && IntConverter.u(this.revision, other.revision) 
            && IntConverter.u(this.variant, other.variant);
    }

    public override bool Equals(object obj) => ReferenceEquals(this, obj) || (obj is ComponentId item && Equals(item));

    public override int GetHashCode()
    {
        return (((this.baseName.GetHashCode() << 2)
            ^ (this.revision.GetHashCode() << 1))
            ^ this.variant.GetHashCode());
    }

    /// <summary>
    /// Two nulls are equal; a null on one side only is not.
    /// </summary>
    public static bool operator ==(ComponentId left, ComponentId right) => ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);

    public static bool operator !=(ComponentId left, ComponentId right) => !(left == right);
}
