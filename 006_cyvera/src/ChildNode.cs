/// <summary>
/// A comment-kind EditableText node named by a decoded resource string. CreateChild builds a new
/// ChildNode with the same VRFgZ() data and passes it to the inherited Z.
/// </summary>
internal sealed class ChildNode : EditableText, SR, ICharacterData, Container, Settings, q0, IChildNode, P0
{
	public override iR CreateChild(ContainerHandle handle, bool deep)
	{
		ChildNode copy = new ChildNode(handle, base.VRFgZ());
		this.Z(copy, handle, deep);
		return copy;
	}

	internal ChildNode(ContainerHandle handle) : this(handle, string.Empty)
	{
	}

	internal ChildNode(ContainerHandle handle, string data) : base(handle, ResourceStringDecoder.GetString(508167888), QC.Comment, data)
	{
	}
}
