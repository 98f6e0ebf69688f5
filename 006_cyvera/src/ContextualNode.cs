/// <summary>
/// Abstract base that holds a mutable ColorRange context and an optional IResourceItem tag, each
/// exposed as an overloaded get/set method pair. Subclasses supply Describe, and static helpers
/// construct three kinds of context-bound objects from a given ColorRange.
/// </summary>
internal abstract class ContextualNode
{
	private IResourceItem tag;
	protected ColorRange context;
	internal abstract ContextualNode Describe();
	protected ContextualNode(ColorRange context){this.context=context;}
	internal IResourceItem Tag(){return tag;}
	internal void Tag(IResourceItem value){tag=value;}
	public ColorRange Context(){return context;}
	public void Context(ColorRange value){context=value;}
	public static ShapeBlankElement CreateTracker(ColorRange context){return new ShapeBlankElement(context);}
	public static RenderState CreateSession(Measurement measurement,EndPoint endPoint,ColorRange context){return new RenderState(measurement,endPoint,context);}
	public static dk CreateCursor(Point2D point,ColorRange context){return new dk(point,context);}
}
