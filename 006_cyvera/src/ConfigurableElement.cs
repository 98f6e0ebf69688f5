/// <summary>
/// An element created with Defaults2.OA and flags 4098 that exposes three values through
/// PropertyAccessor, each keyed by a CharsetKeywords entry. Flag is read with jwt as a boolean.
/// Option is read through IntConverter.Z with 1 as the second argument and written back as
/// value.ToString(). Text is read and written as a plain string.
/// </summary>
internal sealed class ConfigurableElement : BaseRequest, sd, LayoutRect, IElement, Container, Settings, Element4, IParentNode, IChildNode, ISiblingNavigation, yS
{
    #region Constructors (1)
    public ConfigurableElement(ContainerHandle handle, string name = null)
        : base(handle, Defaults2.OA, name, (ElementFlags)4098u)
    {
    }
    #endregion
    #region Properties (3)
    public bool Flag
    {
        get
        {
            return PropertyAccessor.jwt(this, CharsetKeywords.pA);
        }
        set
        {
            PropertyAccessor.Z(this, CharsetKeywords.pA, value);
        }
    }

    public int Option
    {
        get
        {
            return IntConverter.Z(PropertyAccessor.Z(this, CharsetKeywords.OA), 1);
        }
        set
        {
            PropertyAccessor.Z(this, CharsetKeywords.OA, value.ToString(), false);
        }
    }

    public string Text
    {
        get
        {
            return PropertyAccessor.Z(this, CharsetKeywords.x);
        }
        set
        {
            PropertyAccessor.Z(this, CharsetKeywords.x, value, false);
        }
    }

    #endregion Properties
}
