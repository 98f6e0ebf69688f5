/// <summary>
/// Wraps an element created with Defaults2.jA and ElementFlags.Runtime, exposing width and height
/// as integers. Each is stored as a string property under CharsetKeywords.a or CharsetKeywords.z
/// and read back through IntConverter.Z with 1 as its second argument.
/// </summary>
[H]
internal sealed class DimensionSetting : BaseRequest
{
    public DimensionSetting(
        ContainerHandle root,
        string tagName = null
        )
        : base(root, Defaults2.jA, tagName, ElementFlags.Runtime)
    {
    }

    public int GetWidth()
    {
        return IntConverter.Z(PropertyAccessor.Z(this, CharsetKeywords.a), 1);
    }

    public void SetWidth(int value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.a, value.ToString(), false);
    }

    public int GetHeight()
    {
        return IntConverter.Z(PropertyAccessor.Z(this, CharsetKeywords.z), 1);
    }

    public void SetHeight(int value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.z, value.ToString(), false);
    }
}
