/// <summary>
/// Abstract subclass of BaseNode that declares no members of its own.
/// </summary>
internal abstract class NodeBase : BaseNode
{
}
