internal abstract partial class ChildElement : IDocumentContext
{
}
