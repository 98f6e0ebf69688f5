/*
 * Represents a block element holding an ordered list of child blocks, together with a definition,
 * a style, a label and a depth. Every public constructor runs the private one first, so the child
 * stack, the paragraph-only attribute list and an attached fresh style exist before any children
 * are added. Styles are attached through SetStyle. Both clone paths build a new element, copy the
 * style and label, and copy children only when deep is true.
 */
using System;
using System.Collections.Generic;

internal sealed partial class CompositeElement : BlockElement, ContainerNode2, IDocumentContext
{
	private CompositeElement(DocumentModel document, MapKind definition) : base(document)
	{
		this.definition = definition;
		// Child blocks live here. This is the only collection reported by ContainerNode2.w8FgZ, so
		// the Attributes list is not walked as children.
		this.u = new ElementStack(this, Array.Empty<ElementKind2>());
		this.label = null;
		this.depth = 0;
		this.b = new NodeList2(this, new ElementKind2[]
		{
			ElementKind2.Paragraph
		});
		// Going through SetStyle rather than the field attaches the new style to this element. The
		// style is still null at this point, so nothing is detached.
		this.SetStyle(new BodyResult());
	}

	public CompositeElement(DocumentModel document, MapKind definition, params BlockNode[] children) : this(document, definition)
	{
		foreach (BlockNode child in children)
		{
			this.u.Add(child);
		}
	}

	public CompositeElement(DocumentModel document, MapKind definition, IEnumerable<BlockNode> children) : this(document, definition)
	{
		foreach (BlockNode child in children)
		{
			this.u.Add(child);
		}
	}

	public CompositeElement(DocumentModel document, MapKind definition, string text) : this(document, definition)
	{
		this.u.Add(new BlockCollection(document, text));
	}

	public override ElementKind2 E8FgZ()
	{
		return ElementKind2.Composite;
	}

	public MapKind Definition()
	{
		return this.definition;
	}

	public ElementStack Children()
	{
		return this.u;
	}

	public BodyResult Style()
	{
		return this.style;
	}

	public void SetStyle(BodyResult value)
	{
		if (value == null)
		{
			throw new ArgumentNullException();
		}
		// Reassigning the current style returns early and leaves its owner link as it is.
		if (object.ReferenceEquals(value, this.style))
		{
			return;
		}
		if (this.style != null)
		{
			((CacheKey)this.style).Z(null);
		}
		((CacheKey)value).Z(this);
		this.style = value;
	}

	public string Label()
	{
		return this.label;
	}

	public void SetLabel(string value)
	{
		this.label = value;
	}

	internal int Depth()
	{
		return this.depth;
	}

	internal void SetDepth(int value)
	{
		this.depth = value;
	}

	internal NodeList2 Attributes()
	{
		return this.b;
	}

	protected override ChildElement E8FgZ(bool deep)
	{
		CompositeElement copy = new CompositeElement(base.Z(), this.Definition());
		copy.Z(this.kzo()?.lee());
		// Depth is not copied, so a clone starts at 0 whatever this element's depth is.
		copy.SetStyle(this.Style().krp());
		copy.SetLabel(this.Label());
		if (deep)
		{
			foreach (BlockNode child in this.Children())
			{
				copy.Children().Add(child.Z(true));
			}
		}
		return copy;
	}

	internal override BodyResult v8FgZ()
	{
		return this.style;
	}

	internal override ChildElement E8FgZ(CloneContext context, bool deep)
	{
		CompositeElement copy = new CompositeElement(context.u(), this.Definition());
		copy.SetStyle((BodyResult)this.Style().Q8FgZ(context));
		copy.SetLabel(this.Label());
		if (deep)
		{
			foreach (BlockNode child in this.Children())
			{
				copy.Children().Add((BlockNode)child.E8FgZ(context, true));
			}
		}
		return copy;
	}

	IEnumerable<ElementCollection> ContainerNode2.w8FgZ()
	{
		return new ElementCollection[]
		{
			this.u
		};
	}

	private MapKind definition;

	private BodyResult style;

	private string label;

	private int depth;
}
