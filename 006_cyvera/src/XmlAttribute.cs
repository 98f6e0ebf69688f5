/// <summary>
/// Attribute node holding a local name, optional prefix and namespace, and a value, with a
/// back-reference to an AttributeCollection that is told of each value change. Equality and hashing
/// both use those four parts.
/// </summary>
internal sealed class XmlAttribute : ChildNode2, System.IEquatable<ChildNode2>
{
    private readonly string localName;
    private readonly string prefix;
    private readonly string namespaceUri;
    private string value;
    private AttributeCollection parent;

    /// <summary>
    /// This constructor gives an empty, not null, value. The name-only constructors leave prefix
    /// and namespace null, so QualifiedName is then just the local name.
    /// </summary>
    public XmlAttribute(string name) : this(name, string.Empty)
    {
    }

    public XmlAttribute(string name, string value)
    {
        localName = name;
        this.value = value;
    }

    public XmlAttribute(string prefix, string localName, string value, string namespaceUri)
    {
        this.prefix = prefix;
        this.localName = localName;
        this.value = value;
        this.namespaceUri = namespaceUri;
    }

    internal AttributeCollection Parent()
    {
        return parent;
    }

    /// <summary>
    /// Only stores the reference; the Value setter reports changes to whichever collection is held
    /// here.
    /// </summary>
    internal void Parent(AttributeCollection value)
    {
        parent = value;
    }

    public string Prefix
    {
        get { return prefix; }
    }

    public bool IsDefaultNamespace()
    {
        // True only for an unprefixed attribute whose local name IntConverter.IsEquivalent matches
        // CharsetKeywords.Xmlns.
        return prefix == null && IntConverter.IsEquivalent(localName, CharsetKeywords.Xmlns);
    }

    public bool HasValue()
    {
        return !string.IsNullOrEmpty(value);
    }

    public string QualifiedName
    {
        get
        {
            if (prefix != null)
            {
                return prefix + ResourceStringDecoder.GetString(508184633) + localName;
            }
            return localName;
        }
    }

    public string Value
    {
        get { return value; }
        set
        {
            // The old value is captured before it is overwritten, so the parent receives the
            // attribute, the new value and the old one. This happens even when the value is
            // unchanged, and nothing is reported without a parent.
            string oldValue = this.value;
            this.value = value;
            Parent()?.OnAttributeChanged(this, value, oldValue);
        }
    }

    public string LocalName
    {
        get { return localName; }
    }

    public string Namespace
    {
        get { return namespaceUri; }
    }

    public bool Equals(ChildNode2 other)
    {
        // Local name, prefix, namespace and value are compared.
        return IntConverter.Is(LocalName, (other as XmlAttribute)?.LocalName) && IntConverter.Is(Prefix, other.Prefix) && IntConverter.Is(Namespace, other.Namespace) && IntConverter.Is(Value, other.Value);
    }

    public override int GetHashCode()
    {
        // Combines the hashes with the factor 31 in the order local name, value, namespace,
        // prefix, with null fields hashed as the empty string. Written with hashes a, b, c and d,
        // the result is (((31 + a) * 31 + b) * 31 + c) * 31 + d, wrapping on overflow in the
        // default unchecked context.
        return (((31 + localName.GetHashCode()) * 31 + (value ?? string.Empty).GetHashCode()) * 31 + (namespaceUri ?? string.Empty).GetHashCode()) * 31 + (prefix ?? string.Empty).GetHashCode();
    }
}
