/// <summary>
/// Built on BaseRequest with Defaults2.DA. Content reads and SetText writes one property,
/// CharsetKeywords.JA, through PropertyAccessor.Z. LinkedElement uses that value as an id, looks it
/// up with jyl().bSFgZ and returns the match only when it is a UU. It returns null for a null or
/// empty id and for any other result.
/// </summary>
internal sealed class FieldElement2 : BaseRequest, Dd, nw, IElement, Container, Settings, q0, IParentNode, IChildNode, P0, yS {
    public FieldElement2(ContainerHandle handle, string name = null) : base(handle, Defaults2.DA, name, default(ElementFlags))
    {
    }

    public nw LinkedElement()
    {
        string id = this.Content();
        if (!string.IsNullOrEmpty(id))
        {
            nw element = this.jyl().bSFgZ(id) as nw;
            if (element is UU)
            {
                return element;
            }
        }
        return null;
    }

    public string Content()
    {
        return PropertyAccessor.Z(this, CharsetKeywords.JA);
    }

    public void SetText(string value)
    {
        PropertyAccessor.Z(this, CharsetKeywords.JA, value, false);
    }

    public rU OwnerDocument()
    {
        return this.ikh();
    }
}
