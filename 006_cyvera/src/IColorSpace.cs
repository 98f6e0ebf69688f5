/*
 * Renders a shape element that carries its own transform and optional effect blocks, and supports
 * deep copying. Copying clones the transform, copies either the shape value or every text figure
 * plus the extent, merges child properties, and copies the effect settings one by one. Rendering
 * scales offset and size against the parent group, lets effects adjust the size, builds the
 * children with a size-scaled matrix, then draws the effects.
 */
using System;
using System.Collections.Generic;
#pragma warning disable CS0618 // Type or member is obsolete

internal class IColorSpace : IResourceItem, ContainerNode2 {
	/// <summary>
	/// Starts as a ShapeBuilder; CopyFrom switches it to text mode when the source holds text.
	/// </summary>
	private IColorSpaceHandler children;
	private Rule transform;
	private PartProperties effects;
	public IColorSpace(DocumentModel document, ContextualNode style) : base(document, style) {
		children = new ShapeBuilder(this, ColorSpaceKind.Default);
		this.transform = new Rule();
		this.transform.Tree().Z(ArgbColor.gmz);
		this.transform.Z(1d);
		this.effects = new PartProperties(this);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override ElementKind2 Kind() {
		return ElementKind2.ColorSpace;
	}
	public IColorSpaceHandler Children() {
		return children;
	}
	internal void SetChildren(IColorSpaceHandler value) {
		children = value;
	}
	public Rule Transform() {
		return this.transform;
	}
	internal void SetTransform(Rule value) {
		this.transform = value;
	}
	public PartProperties Effects() {
		return this.effects;
	}
	/// <summary>
	/// Source keys overwrite matching keys in the target's properties; other target keys stay.
	/// </summary>
	protected override void CopyFrom(IResourceItem source) {
		base.CopyFrom(source);
		IColorSpace other = (IColorSpace)source;
		// The source transform is cloned, so later edits to one element leave the other unchanged.
		this.SetTransform(other.Transform().Clone());
		if (other.Children().IsShape()) {
			this.Children().ToShape((other.Children() as ShapeBuilder).Z());
		} else {
			// ToText is called before the casts, so that the target children can be read as a
			// ColorSpaceWriter and receive the figures.
			this.Children().ToText();
			ColorSpaceWriter sourceWriter = other.Children() as ColorSpaceWriter;
			ColorSpaceWriter targetWriter = this.Children() as ColorSpaceWriter;
			foreach (PathData path in sourceWriter) {
				targetWriter.AddFigure(path.kez());
			}
			targetWriter.SetExtent(sourceWriter.Page());
		}
		foreach (KeyValuePair<string, double> property in other.Children().Properties()) {
			this.Children().Properties()[property.Key] = property.Value;
		}
		Effects().Z(other.Effects().Z());
		Effects().Z(other.Effects().jfl());
		Effects().Z(other.Effects().jfm());
		Effects().Z(other.Effects().jfn());
		Effects().Z(other.Effects().jfo());
		Effects().Z(other.Effects().jfp());
		Effects().Z(other.Effects().jfq());
		Effects().u(other.Effects().u());
	}
	/// <summary>
	/// Mirrors CopyFrom step for step, with the clone context passed to the base copy.
	/// </summary>
	protected override void CopyFromWithOptions(IResourceItem source, CloneContext context) {
		base.CopyFromWithOptions(source, context);
		IColorSpace other = (IColorSpace)source;
		this.SetTransform(other.Transform().Clone());
		if (other.Children().IsShape()) {
			this.Children().ToShape((other.Children() as ShapeBuilder).Z());
		} else {
			this.Children().ToText();
			ColorSpaceWriter sourceWriter = other.Children() as ColorSpaceWriter;
			ColorSpaceWriter targetWriter = this.Children() as ColorSpaceWriter;
			foreach (PathData path in sourceWriter) {
				targetWriter.AddFigure(path.kez());
			}
			targetWriter.SetExtent(sourceWriter.Page());
		}
		foreach (KeyValuePair<string, double> property in other.Children().Properties()) {
			this.Children().Properties()[property.Key] = property.Value;
		}
		Effects().Z(other.Effects().Z());
		Effects().Z(other.Effects().jfl());
		Effects().Z(other.Effects().jfm());
		Effects().Z(other.Effects().jfn());
		Effects().Z(other.Effects().jfo());
		Effects().Z(other.Effects().jfp());
		Effects().Z(other.Effects().jfq());
		Effects().u(other.Effects().u());
	}
	protected override ChildElement CloneNode(bool deep) {
		// The clone stays in the same document; effect blocks are copied only when deep is true.
		IColorSpace clone = new IColorSpace(((ChildElement)this).Z(), GetStyle().Describe());
		clone.CopyFrom((IResourceItem)this);
		if (deep) {
			foreach (BlockNode block in Effects().jfr()) {
				clone.Effects().jfr().Add(block.Z(true));
			}
		}
		return clone;
	}
	public IColorSpace CloneAndAdopt(bool deep) {
		return (IColorSpace)CloneNode(deep);
	}
	/// <summary>
	/// The effect blocks are the only child collection exposed through this interface.
	/// </summary>
	System.Collections.Generic.IEnumerable<ElementCollection> ContainerNode2.w8FgZ() {
		return new ElementCollection[] { this.effects.jfr() };
	}
	internal override ChildElement CloneNode(CloneContext context, bool deep) {
		// Unlike the plain overload, the clone is created in the context's target scope, and each
		// block is cloned through that context.
		IColorSpace clone = new IColorSpace(context.GetTargetScope(), GetStyle().Describe());
		clone.CopyFromWithOptions((IResourceItem)this, context);
		if (deep) {
			foreach (BlockNode block in Effects().jfr()) {
				clone.Effects().jfr().Add((BlockNode)block.CloneNode(context, true));
			}
		}
		return clone;
	}
	/// <summary>
	/// A root element reports itself to the renderer first and its bounds last; a nested element
	/// instead gets its offset and size from its style, scaled by the parent group's size.
	/// </summary>
	internal override void RenderInternal(IAudioRenderer renderer, ParserState state, ColorRange size, AffineMatrix2 matrix) {
		matrix = matrix.jah();
		RuleNode rule;
		SelectorMatcher matcher;
		if (!this.IsRoot()) {
			ColorRange parentSize = this.GetParentGroup().Z();
			if (parentSize.u() == 0d && parentSize.Z() == 0d) {
				// When the parent's first size is zero on both axes, its second size is used
				// instead.
				parentSize = this.GetParentGroup().u();
			}
			rule = (RuleNode)this.GetStyle();
			// A zero parent dimension yields 0 instead of a division; with size width 200, tag X
			// 10 and parent width 100, the X offset is 200*10/100 = 20.
			matrix.Z(((parentSize.u() == 0d) ? 0d : size.u() * rule.Tag().X() / parentSize.u()), ((parentSize.Z() == 0d) ? 0d : size.Z() * rule.Tag().Y() / parentSize.Z()));
			// Same ratio for size: width 200, condition width 50 and parent width 100 give 100.
			size = new ColorRange(((parentSize.u() == 0d) ? 0d : size.u() * rule.GetCondition().u() / parentSize.u()), ((parentSize.Z() == 0d) ? 0d : size.Z() * rule.GetCondition().Z() / parentSize.Z()));
		} else {
			renderer.WWFgZ((ChildElement)this);
		}
		matcher = null;
		if (this.Effects().jfr().Count > 0) {
			// Size is passed by ref, so the effects may change it before the children are built.
			matcher = this.Effects().Z(state, ref size);
		}
		// Taken before ApplyTransform runs, so the effects can start from the matrix as it stood
		// before the shape transform.
		AffineMatrix2 effectsMatrix = matrix.jah();
		this.ApplyTransform(matrix, size, true, true);
		AffineMatrix2 scaled = matrix.jah();
		// Only the children's matrix gets the size scaling; matrix keeps the transform for the
		// root bounds.
		scaled.u(size.u(), size.Z());
		this.Children().Build(renderer, scaled, false);
		if (matcher != null) {
			if (this.Effects().u()) {
				this.ApplyTransform(effectsMatrix, size, true, false);
			}
			this.Effects().Z(renderer, state, matcher, size, effectsMatrix);
		}
		if (this.IsRoot()) {
			renderer.WWFgZ(new Bounds(0d, 0d, size.u(), size.Z()), matrix);
		}
	}
}
