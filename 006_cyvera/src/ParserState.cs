/// <summary>
/// Mutable bag of parser fields; Clone makes a shallow memberwise copy, so referenced objects stay
/// shared between copies.
/// </summary>
internal sealed class ParserState
{
	public FormatFlags context;

	public DocumentModel style;

	public DrawingElement cursor;

	public ContainerNode layout;

	public Section2 metrics;

	public oZ pen;

	public bool isDirty;

	public bool isLocked;

	public ParserState Clone()
	{
		return (ParserState)MemberwiseClone();
	}
}
