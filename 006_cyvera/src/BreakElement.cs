/*
 * Break element that owns a BodyResult target and a child list limited to runs, special
 * characters, tabs and fields. Attach keeps the link two-way: it clears the old target's context
 * and points the new target at this element. Both clone paths build a fresh element with the same
 * mode and a copied target.
 */
using System;

internal class BreakElement : BlockElement, IDocumentContext {
	private BreakKind mode;

	private BodyResult target;

	internal BreakElement(DocumentModel document)
	: base(document) {
		this.C = new NodeList2(this, new ElementKind2[4] {
			ElementKind2.Run, ElementKind2.SpecialCharacter, ElementKind2.Tab, ElementKind2.Field
		});
		this.Attach(new BodyResult());
	}

	public BreakElement(DocumentModel document, BreakKind mode)
	: this(document) {
		// Section breaks are rejected here, and only this public constructor checks the mode.
		if (mode == BreakKind.Section) {
			throw new ArgumentException(ResourceStringDecoder.GetString(508100842));
		}
		this.mode = mode;
	}

	public override ElementKind2 Kind() {
		return ElementKind2.Break;
	}

	public BreakKind Mode() {
		return this.mode;
	}

	protected void SetMode(BreakKind mode) {
		this.mode = mode;
	}

	public BodyResult Target() {
		return this.target;
	}

	/// <summary>
	/// Null throws, and reattaching the current target does nothing. Otherwise the old target is
	/// detached before the new one is bound.
	/// </summary>
	public void Attach(BodyResult value) {
		if (value == null) {
			throw new ArgumentNullException();
		}
		if (ReferenceEquals(value, this.target)) {
			return;
		}
		if (this.target != null) {
			((CacheKey)this.target).Z((IDocumentContext)null);
		}
		((CacheKey)value).Z(this);
		this.target = value;
	}

	internal NodeList2 Children() {
		return this.C;
	}

	/// <summary>
	/// The deep flag is not read. The target is always copied, and the result of kzo()?.lee() is
	/// applied when it is present.
	/// </summary>
	protected override ChildElement Clone(bool deep) {
		BreakElement clone = new BreakElement(this.Z(), this.Mode());
		clone.Attach(this.Target().Copy());
		clone.Z(this.kzo()?.lee());
		return clone;
	}

	public BreakElement CloneTyped() {
		return (BreakElement)this.Clone(true);
	}

	internal override ChildElement CloneWith(CloneContext context, bool deep) {
		BreakElement clone = new BreakElement(context.GetTargetScope(), this.Mode());
		clone.Attach((BodyResult)this.Target().CloneFor(context));
		return clone;
	}

	internal override BodyResult Anchor() {
		return this.target;
	}
}
