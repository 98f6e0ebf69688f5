/// <summary>
/// BlockElement of kind Scope that keeps a RelationshipBase source and is never terminal. A plain
/// clone reuses the same document and source and copies kzo()?.lee(). A scope clone takes
/// context.u() and the source's kcFgZ(context).
/// </summary>
internal sealed class ScopeNode:BlockElement
{
	private RelationshipBase source;

	internal ScopeNode(DocumentModel document,RelationshipBase source):base(document){this.source=source;}

	internal RelationshipBase Source(){return source;}

	public override ElementKind2 Kind{get{return ElementKind2.Scope;}}

	protected override ChildElement CloneDetached(bool deep)
	{ScopeNode clone=new ScopeNode(Z(),Source());clone.Z(kzo()?.lee());return clone;}

	public ScopeNode Clone(bool deep){return(ScopeNode)CloneDetached(deep);}

	internal override bool IsTerminal{get{return false;}}

	internal override ChildElement CloneForScope(CloneContext context,bool deep){return new ScopeNode(context.u(),Source().kcFgZ(context));}
}
