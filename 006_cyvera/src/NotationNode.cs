/// <summary>
/// Represents a notation node that carries public and system identifiers, exposed as tagged
/// properties with plain get and set. CloneNode builds a new node with the same name under the
/// given handle, then passes the rest of the copying to CopyTo along with the deep flag.
/// </summary>
[Tag("Notation")]
internal sealed class NotationNode : IContainerNode
{
    private string publicId;
    private string systemId;

    public NotationNode(ContainerHandle handle, string name)
      : base(handle, name, NodeKind4.Notation, default(ElementFlags))
    {
    }

    [Tag("publicId")]
    public string PublicId
    {
        get
        {
            return this.publicId;
        }
        set
        {
            this.publicId = value;
        }
    }

    [Tag("systemId")]
    public string SystemId
    {
        get
        {
            return this.systemId;
        }
        set
        {
            this.systemId = value;
        }
    }

    public override IContainerNode CloneNode(ContainerHandle handle, bool deep)
    {
        NotationNode clone = new NotationNode(handle, this.GetName());
        this.CopyTo((IContainerNode)clone, handle, deep);
        return (IContainerNode)clone;
    }
}
