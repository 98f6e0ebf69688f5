/*
 * Models a paragraph node (GetKind reports Paragraph) that holds block children and three attached
 * format parts. It works out inherited formatting from its own parts, then the style part, then
 * the enclosing cell's table style, and last the document. Each attached part belongs to one
 * paragraph at a time, because the setters detach the old part before attaching the new one. The
 * Find*Leaf methods step over neighbouring blocks and go into tables cell by cell until they reach
 * another paragraph. Field status is read through the parent link.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed partial class BlockCollection : BlockNode, ContainerNode2, IDocumentContext, Enumerable2 {
	/// <summary>
	/// When its GetDocumentPart is non-null, that part takes the place of the document-wide part
	/// during resolution.
	/// </summary>
	private ParagraphFormat leadingNode;

	private BodyResult trailingNode;

	/// <summary>
	/// Consulted first, only for ParagraphFormat keys and only when it is not empty.
	/// </summary>
	private GroupLink tailNode;

	private SheetCellBuilder ownerContext;

	private FieldContext settings;

	private ChildElement2 parentLink;

	/// <summary>
	/// Every other constructor chains to this one, so the settings and all three parts are set from
	/// the start. The setters' null checks keep them set.
	/// </summary>
	public BlockCollection(DocumentModel document) : base(document) {
		childNodes = new NodeList2(this, Array.Empty<ElementKind2>());
		this.settings = new FieldContext();
		this.SetLeadingNode(new ParagraphFormat());
		this.SetTrailingNode(new BodyResult());
		this.SetTailNode(new GroupLink());
		this.ownerContext = null;
		this.SetParentLink(null);
	}

	public BlockCollection(DocumentModel document, params BlockElement[] items) : this(document) {
		foreach (BlockElement item in items) {
			this.GetItems().Add(item);
		}
	}

	public BlockCollection(DocumentModel document, IEnumerable<BlockElement> items) : this(document) {
		foreach (BlockElement item in items) {
			this.GetItems().Add(item);
		}
	}

	public BlockCollection(DocumentModel document, string text) : this(document) {
		this.GetItems().Add(new TextElement2(document, text));
	}

	public override ElementKind2 GetKind() {
		return ElementKind2.Paragraph;
	}

	public NodeList2 GetItems() {
		return this.childNodes;
	}

	public ParagraphFormat GetLeadingNode() {
		return this.leadingNode;
	}

	/// <summary>
	/// Rejects null and ignores the part that is already attached. It detaches the old part before
	/// attaching the new one, so a part is never linked to two paragraphs; the other two setters
	/// follow the same steps.
	/// </summary>
	public void SetLeadingNode(ParagraphFormat value) {
		if (value == null) {
			throw new ArgumentNullException();
		}

		if ((object)value == (object)this.leadingNode) {
			return;
		}

		if (this.leadingNode != null) {
			this.leadingNode.Attach(null);
		}

		value.Attach(this);
		this.leadingNode = value;
	}

	public BodyResult GetTrailingNode() {
		return this.trailingNode;
	}

	public void SetTrailingNode(BodyResult value) {
		if (value == null) {
			throw new ArgumentNullException();
		}

		if ((object)value == (object)this.trailingNode) {
			return;
		}

		if (this.trailingNode != null) {
			this.trailingNode.Attach(null);
		}

		value.Attach(this);
		this.trailingNode = value;
	}

	public GroupLink GetTailNode() {
		return this.tailNode;
	}

	public void SetTailNode(GroupLink value) {
		if (value == null) {
			throw new ArgumentNullException();
		}

		if ((object)value == (object)this.tailNode) {
			return;
		}

		if (this.tailNode != null) {
			this.tailNode.Attach(null);
		}

		value.Attach(this);
		this.tailNode = value;
	}

	public SheetCellBuilder GetOwnerContext() {
		return this.ownerContext;
	}

	internal void SetOwnerContext(SheetCellBuilder value) {
		this.ownerContext = value;
	}

	public FieldContext GetSettings() {
		return this.settings;
	}

	internal void SetSettings(FieldContext value) {
		this.settings = value;
	}

	internal ChildElement2 GetParentLink() {
		return this.parentLink;
	}

	/// <summary>
	/// A new link is grouped with this paragraph before it is stored. Passing null releases the
	/// previous link with Group(null).
	/// </summary>
	internal void SetParentLink(ChildElement2 value) {
		if (value != null) {
			value.Group(this);
		} else if (this.parentLink != null) {
			this.parentLink.Group(null);
		}

		this.parentLink = value;
	}

	/// <summary>
	/// These four status checks all return false when no parent link is set.
	/// </summary>
	public bool IsPending() {
		return this.GetParentLink() != null && this.GetParentLink().Status() == FieldState.Pending;
	}

	public bool IsActive() {
		return this.GetParentLink() != null && this.GetParentLink().Status() == FieldState.Active;
	}

	public bool IsCollapsed() {
		return this.GetParentLink() != null && this.GetParentLink().Status() == FieldState.Collapsed;
	}

	public bool IsFinished() {
		return this.GetParentLink() != null && this.GetParentLink().Status() == FieldState.Finished;
	}

	/// <summary>
	/// Block children are placed through the child list's AddOrForward; other nodes go to the base
	/// handling.
	/// </summary>
	internal override NodeRange FindInChild(ChildElement node, NodePosition position) {
		if (node is BlockElement) {
			return this.GetItems().AddOrForward(node, position);
		}

		return base.FindInChild(node, position);
	}

	IEnumerable<ElementCollection> ContainerNode2.GetCollections() {
		return new ElementCollection[] {this.childNodes};
	}

	Margins Enumerable2.GetMargins() {
		return this.GetSettings().GetMode();
	}

	PathOp Enumerable2.GetPathOp() {
		return PathOp.None;
	}

	Alignment Enumerable2.GetAlignment() {
		return Alignment.Left;
	}

	/// <summary>
	/// The copy starts with fresh defaults from the constructor, which are then replaced with
	/// clones, so no part is shared with the source. A shallow copy has no children.
	/// </summary>
	protected override ChildElement CloneNode(bool deep) {
		BlockCollection copy = new BlockCollection(this.GetDocument());
		copy.settings = this.settings.Clone();
		copy.SetLeadingNode(this.GetLeadingNode().Clone());
		copy.SetTrailingNode(this.GetTrailingNode().Copy());
		copy.SetTailNode(this.GetTailNode().Clone());
		if (deep) {
			foreach (BlockElement child in this.GetItems()) {
				copy.GetItems().Add(child.Clone(true));
			}
		}

		return copy;
	}

	public new BlockCollection Clone(bool deep) {
		return (BlockCollection)this.CloneNode(deep);
	}

	/// <summary>
	/// Works like CloneNode, except that the copy is created in the context's target scope and
	/// parts and children are cloned through the context.
	/// </summary>
	internal override ChildElement CloneWithContext(CloneContext context, bool deep) {
		BlockCollection copy = new BlockCollection(context.GetTargetScope());
		copy.settings = this.settings.Clone();
		copy.SetLeadingNode((ParagraphFormat)this.GetLeadingNode().CloneFor(context));
		copy.SetTrailingNode((BodyResult)this.GetTrailingNode().CloneFor(context));
		copy.SetTailNode((GroupLink)this.GetTailNode().CloneFor(context));
		if (deep) {
			foreach (BlockElement child in this.GetItems()) {
				copy.GetItems().Add((BlockElement)child.CloneWithContext(context, true));
			}
		}

		return copy;
	}

	/// <summary>
	/// Walks the siblings starting with the first child, which is included, and reports whether any
	/// is flagged. An empty paragraph gives false.
	/// </summary>
	internal bool HasMatchingChild(bool deep) {
		if (this.childNodes.Count > 0) {
			return Enumerable.Any<BlockElement>(Enumerable.First<BlockElement>(this.childNodes).EnumerateSiblings(true, deep), block => block.IsFlagged());
		}

		return false;
	}

	/// <summary>
	/// Starts from the base neighbour search and loops until it reaches a paragraph. row and cell
	/// hold the position inside a table, starting from this paragraph's own cell, so the walk moves
	/// between cells instead of stopping at a cell's edge.
	/// </summary>
	internal new BlockCollection FindNextLeaf(bool includeHidden) {
		ArrayNode row = null;
		ChildElement cell = this.GetParent();
		if (cell is ElementItem) {
			row = (ArrayNode)cell.GetParent();
		}

		BlockNode block = base.FindNextLeaf(includeHidden);
		while (true) {
			if (block is BlockCollection) {
				return (BlockCollection)block;
			}

			// A table is entered at its last row, last cell and last block; a table with no rows
			// is skipped.
			if (block is TableElement) {
				TableElement table = (TableElement)block;
				if (table.GetRows().Count == 0) {
					block = block.FindNextLeaf(includeHidden);
				} else {
					row = Enumerable.Last<ArrayNode>(table.GetRows());
					cell = Enumerable.LastOrDefault<ElementItem>(row.GetChildren());
					if (cell != null) {
						block = Enumerable.LastOrDefault<BlockNode>(((ElementItem)cell).GetBlocks());
					}
				}
			} else if (block == null) {
				if (cell is ElementItem) {
					if (cell.PreviousSibling() != null) {
						cell = (ElementItem)cell.PreviousSibling();
						block = Enumerable.LastOrDefault<BlockNode>(((ElementItem)cell).GetBlocks());
						continue;
					}

					cell = null;
				}

				if (row == null) {
					break;
				}

				if (row.PreviousSibling() != null) {
					row = (ArrayNode)row.PreviousSibling();
					cell = Enumerable.LastOrDefault<ElementItem>(row.GetChildren());
					if (cell != null) {
						block = Enumerable.LastOrDefault<BlockNode>(((ElementItem)cell).GetBlocks());
					}
				} else {
					cell = row.GetFormatOwner().GetParent();
					block = row.GetFormatOwner().FindNextLeaf(includeHidden);
					row = cell is ElementItem ? (ArrayNode)cell.GetParent() : null;
				}
			} else {
				block = block.FindNextLeaf(includeHidden);
			}
		}

		return null;
	}

	/// <summary>
	/// Mirrors FindNextLeaf: tables are entered at the first row, first cell and first block, and
	/// the walk moves on to the following cells and rows.
	/// </summary>
	internal new BlockCollection FindPreviousLeaf(bool includeHidden) {
		ArrayNode row = null;
		ChildElement cell = this.GetParent();
		if (cell is ElementItem) {
			row = (ArrayNode)cell.GetParent();
		}

		BlockNode block = base.FindPreviousLeaf(includeHidden);
		while (true) {
			if (block is BlockCollection) {
				return (BlockCollection)block;
			}

			if (block is TableElement) {
				TableElement table = (TableElement)block;
				if (table.GetRows().Count == 0) {
					block = block.FindPreviousLeaf(includeHidden);
				} else {
					row = Enumerable.First<ArrayNode>(table.GetRows());
					cell = Enumerable.FirstOrDefault<ElementItem>(row.GetChildren());
					if (cell != null) {
						block = Enumerable.FirstOrDefault<BlockNode>(((ElementItem)cell).GetBlocks());
					}
				}
			} else if (block == null) {
				if (cell is ElementItem) {
					if (cell.NextSibling() != null) {
						cell = (ElementItem)cell.NextSibling();
						block = Enumerable.FirstOrDefault<BlockNode>(((ElementItem)cell).GetBlocks());
						continue;
					}

					cell = null;
				}

				if (row == null) {
					break;
				}

				if (row.NextSibling() != null) {
					row = (ArrayNode)row.NextSibling();
					cell = Enumerable.FirstOrDefault<ElementItem>(row.GetChildren());
					if (cell != null) {
						block = Enumerable.FirstOrDefault<BlockNode>(((ElementItem)cell).GetBlocks());
					}
				} else {
					cell = row.GetFormatOwner().GetParent();
					block = row.GetFormatOwner().FindPreviousLeaf(includeHidden);
					row = cell is ElementItem ? (ArrayNode)cell.GetParent() : null;
				}
			} else {
				block = block.FindPreviousLeaf(includeHidden);
			}
		}

		return null;
	}

	/// <summary>
	/// Returns an enumerator object set up with this paragraph as its source; no walking happens
	/// until it is iterated.
	/// </summary>
	internal IEnumerable<BlockCollection> EnumerateNodes(bool inclusive, bool deep) {
		return new UpwardEnumerator(-2) {
			Source = this,
			Inclusive = inclusive,
			Deep = deep
		};
	}

	internal IEnumerable<BlockCollection> EnumerateNodesReversed(bool inclusive, bool deep) {
		return new DownwardEnumerator(-2) {
			Source = this,
			Inclusive = inclusive,
			Deep = deep
		};
	}

	/// <summary>
	/// Returns the first value found, in this order: the tail part (ParagraphFormat keys only),
	/// then the leading format's document part or, when it has none, the document-wide part, then
	/// the nearest enclosing cell's table style with that cell's conditions, and last the document
	/// itself.
	/// </summary>
	T IDocumentContext.ResolveValue<T>(CacheKey format, ContentResolver<T> resolver, object[] args) {
		T result;
		if (format is ParagraphFormat && !this.GetTailNode().IsEmpty() && this.GetTailNode().TryResolve<T>(format, resolver, out result, args)) {
			return result;
		}

		// The document-wide part is used only when the leading format has no part. It is not a
		// fallback after that part fails.
		if (this.GetLeadingNode().GetDocumentPart() != null) {
			if (this.GetLeadingNode().GetDocumentPart().TryResolve<T>(format, resolver, out result, args)) {
				return result;
			}
		} else {
			DocumentPart part = this.GetDocument().GetComponent<DocumentPart>(ComponentKey.DocumentPart);
			if (part != null && part.TryResolve<T>(format, resolver, out result, args)) {
				return result;
			}
		}

		// Climbs to the nearest ElementItem ancestor; when there is none, the paragraph is not in
		// a table cell and the table style is skipped.
		ChildElement ancestor = this.GetParent();
		while (ancestor != null && !(ancestor is ElementItem)) {
			ancestor = ancestor.GetParent();
		}

		ElementItem cell = ancestor as ElementItem;
		if (cell != null && cell.GetTableStyle() != null) {
			if (cell.GetTableStyle().TryResolve<T>(format, resolver, cell.GetCellConditions(), cell, out result, args)) {
				return result;
			}
		}

		return this.GetDocument().ResolveFrom<T>(format, resolver, args);
	}

	/// <summary>
	/// If the document default for this kind of format is true, the result is true at once.
	/// Otherwise ResolveToggle combines the paragraph's value with the table's.
	/// </summary>
	bool? IDocumentContext.ResolveValue(CacheKey format, ContentResolver<bool?> resolver, object[] args) {
		CacheKey defaults;
		if (!(format is ParagraphFormat)) {
			defaults = this.GetDocument().GetCharacterFormat();
		} else {
			defaults = this.GetDocument().GetParagraphFormat();
		}

		bool? value;
		if (resolver.Invoke(defaults, out value, args) && value.GetValueOrDefault(false)) {
			return true;
		}

		return this.ResolveToggle(format, resolver, args);
	}

	/// <summary>
	/// The own value comes from the tail part or, when that gives none, from the style part. The
	/// table-style value is read separately and the two are XORed, with unset counting as false.
	/// Example: style true and table true give false, while style true and table unset give true.
	/// The document itself is not consulted here.
	/// </summary>
	internal bool ResolveToggle(CacheKey format, ContentResolver<bool?> resolver, object[] args) {
		bool? ownValue = default(bool?);
		if (format is ParagraphFormat && !this.GetTailNode().IsEmpty()) {
			this.GetTailNode().TryResolve<bool?>(format, resolver, out ownValue, args);
		}

		if (!ownValue.HasValue) {
			if (this.GetLeadingNode().GetDocumentPart() != null) {
				this.GetLeadingNode().GetDocumentPart().TryResolve<bool?>(format, resolver, out ownValue, args);
			} else {
				DocumentPart part = this.GetDocument().GetComponent<DocumentPart>(ComponentKey.DocumentPart);
				if (part != null) {
					part.TryResolve<bool?>(format, resolver, out ownValue, args);
				}
			}
		}

		bool? tableValue = default(bool?);
		ChildElement ancestor = this.GetParent();
		while (ancestor != null && !(ancestor is ElementItem)) {
			ancestor = ancestor.GetParent();
		}

		ElementItem cell = ancestor as ElementItem;
		if (cell != null && cell.GetTableStyle() != null) {
			cell.GetTableStyle().TryResolve<bool?>(format, resolver, cell.GetCellConditions(), cell, out tableValue, args);
		}

		return ownValue.GetValueOrDefault(false) ^ tableValue.GetValueOrDefault(false);
	}
}
