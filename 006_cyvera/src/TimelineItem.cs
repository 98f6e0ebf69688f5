/*
 * Lays out a form-field control inside a line. GetKind places it after the previous element that
 * has content, sizes it by field kind and reports whether it overflows its owner. Apply draws its
 * box with Y measured downward from the owner.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class TimelineItem : ShapeElement {
	private readonly ParsedElement element;

	public TimelineItem(NodeBase node, ShapeOptions options, ParsedElement element, byte flags)
		: base(node, options, flags, ElementFlags2.None) {
		this.element = element;
	}

	/// <summary>
	/// Returns the parsed field element the control was built from.
	/// </summary>
	public override ChildElement GetLength() {
		return this.element;
	}

	public override ArrangeResult GetKind(ArrangeContext context) {
		double left = 0.0;
		// AlignmentArranger items and elements without content are skipped when finding the
		// neighbour.
		ShapeElement previous = (ShapeElement)(from item in base.EnumeratePreviousValued(false)
			where !(item is AlignmentArranger) && (item as ShapeElement).HasContent()
			select item).FirstOrDefault();
		Dimension dimension;
		Bounds bounds;
		double extra;
		double lineCount;
		double width;
		if (previous != null) {
			bounds = previous.GetExtent();
			left = bounds.Right();
			Dimension? spacing = this.GetOwner2().Spacing;
			Dimension? previousSpacing = previous.GetOwner2().Spacing;
			// When spacing or the byte flag differs, both spacings are added to the gap; a right
			// edge of 50 with spacings 2 and 3 gives a left of 55.
			if ((spacing.HasValue != previousSpacing.HasValue || (spacing.HasValue && spacing.GetValueOrDefault() != previousSpacing.GetValueOrDefault())) || previous.HasByteFlagOne() != this.HasByteFlagOne()) {
				double start = left;
				double previousSize = previousSpacing.HasValue ? previousSpacing.Value.ComputeSize() : 0.0;
				double ownSize = spacing.HasValue ? spacing.Value.ComputeSize() : 0.0;
				left = start + (previousSize + ownSize);
			}
		} else {
			dimension = this.GetOwner2().Spacing.Value;
			left = dimension.ComputeSize();
		}
		if (this.element.GetContextType() == ContextType.ComboBox || this.element.GetContextType() == ContextType.DropDownList) {
			// The width is the widest entry text plus 20; a list with no entries counts its widest
			// text as 0, so the width is 20.
			width = ((IEnumerable<ReferenceEntry>)this.element.GetProperties().GetEntries()).Select((ReferenceEntry entry) => entry.GetText()).Select((string text) => context.Measurer.MeasureString(text, this.GetOwner2())).DefaultIfEmpty().Max() + 20.0;
			this.SetExtent(new Bounds(left, this.GetLineBounds().Right(), width + this.GetOwner2().Padding.Value, this.GetLineBounds().Bottom()));
		} else if (this.element.GetContextType() == ContextType.PlainText || this.element.GetContextType() == ContextType.RichText) {
			lineCount = 1.0;
			extra = 0.0;
			// A multiline field with more than one line multiplies the height by its line count (3
			// lines of 12 give 36) and adds 1 to the width.
			if (this.element.GetProperties().GetLineCount() > 1 && this.element.GetProperties().IsMultiline()) {
				lineCount = this.element.GetProperties().GetLineCount();
				extra = 1.0;
			}
			string text = ((ChildElement)this.element).GetValue().ToString();
			width = 0.0;
			// The width comes from the content when the value is non-empty, else from the
			// placeholder, else 0.
			if (!string.IsNullOrEmpty(text)) {
				width = context.Measurer.Measure(this.element.GetContent());
			} else if (!string.IsNullOrEmpty(this.element.GetProperties().GetPlaceholder())) {
				width = context.Measurer.MeasureString(this.element.GetProperties().GetPlaceholder(), this.GetOwner2());
			}
			this.SetExtent(new Bounds(left, this.GetLineBounds().Right(), width + this.GetOwner2().Padding.Value + extra, this.GetLineBounds().Bottom() * lineCount));
		} else {
			this.SetExtent(new Bounds(left, this.GetLineBounds().Right(), this.GetLineBounds().Right() + this.GetOwner2().Padding.Value, this.GetLineBounds().Right()));
		}
		if (context.IsMeasureOnly) {
			return ArrangeResult.Fit;
		}
		bounds = ((BaseNode)this).GetExtent();
		double right = bounds.Right();
		dimension = this.GetOwner2().Spacing.Value;
		double end = right + dimension.ComputeSize();
		bounds = ((BaseNode)this.GetOwner()).GetExtent();
		// Overflows only when the right edge plus spacing passes the owner's width by 0.05 or
		// more; right 98, spacing 2 and width 100 fit, while right 98.1 overflows.
		if (!(end - bounds.Width() >= 0.05)) {
			return ArrangeResult.Fit;
		}
		return ArrangeResult.Overflow;
	}

	public override void Apply(IAudioRenderer renderer, ParserState state, AffineMatrix2 matrix) {
		renderer.MarkElement(((BaseNode)this).GetLength());
		// The owner must be a FlowLayoutBox; Y runs down from its PendingWidth less the baseline,
		// and padding is left out of the drawn width.
		Bounds bounds = new Bounds(((BaseNode)this).GetExtent().X(), (this.GetOwner() as FlowLayoutBox).PendingWidth() - this.GetOwner2().Baseline.Value - ((BaseNode)this).GetExtent().Y(), ((BaseNode)this).GetExtent().Width() - this.GetOwner2().Padding.Value, ((BaseNode)this).GetExtent().Height());
		renderer.DrawBounds(bounds, matrix);
	}
}
