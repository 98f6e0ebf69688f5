/*
 * Reads and writes the fill settings of one content element. Getters read the element's own
 * graphics state and fall back to shared defaults when a value is unset. Setters check and build
 * the new value once, then write it into the state of every element that Traverse visits, so all
 * of them share that value.
 */
using System;

internal sealed class FillStyleAccessor {
	private readonly ContentElement element;

	internal FillStyleAccessor(ContentElement element) {
		this.element = element;
	}

	internal ContentElement GetElement() {
		return this.element;
	}

	/// <summary>
	/// True when the IsVisible flag is set, or when a LayoutNode2's paint is active.
	/// </summary>
	public bool HasPatternFill() {
		return this.GetElement().GetGraphicsState().IsVisible.GetValue() || (this.GetElement() is LayoutNode2 && this.GetElement().GetShapeInfo().GetPaint().IsActive());
	}

	public void SetBoolFlag(bool flag) {
		this.GetElement().Traverse(new Action<ContentElement, GraphicsStateValues>((target, state) => {
			state.IsVisible = BooleanObject.FromBool(flag);
			// GeometryShape and LayoutNode2 targets also get their paint switched, so it stays in
			// step with IsVisible.
			if (target is GeometryShape || target is LayoutNode2) {
				target.GetShapeInfo().GetPaint().SetActive(flag);
			}
		}), true);
	}

	public ColorEntry GetFillColor() {
		return this.GetElement().GetGraphicsState().MaxValue.GetValueOrDefault(GraphicsStateValues.Empty.MaxValue.Value);
	}

	public void SetFillColor(ColorEntry color) {
		// The cast throws InvalidCastException when the element is not an Element2. The colour is
		// scoped once, before the traversal.
		ColorEntry scopedColor = ScopeExtensions.ApplyScope(color, ((Element2)this.GetElement()).GetColorScope());
		this.GetElement().Traverse(new Action<ContentElement, GraphicsStateValues>((target, state) => {
			state.MaxValue = scopedColor;
		}), true);
	}

	public double GetScale() {
		return (this.GetElement().GetGraphicsState().Placement.Level ?? GraphicsStateSnapshot.Default.Level).ToDouble();
	}

	public void SetScale(double scale) {
		// The range 0 to 1 includes both ends; 1.5 or -0.1 throws.
		if (scale < 0d || scale > 1d) {
			throw ExceptionFactory.OutOfRangeWithValue(new object[] {ResourceStringDecoder.GetString(508172735), scale, 0, 1});
		}

		LiteralParser level = LiteralParser.FromDouble(scale);
		this.GetElement().Traverse(new Action<ContentElement, GraphicsStateValues>((target, state) => {
			state.Placement.Level = level;
		}), true);
	}

	public FillRule GetFillRule() {
		// The fill rule is stored as the IsHitTestable flag: true means EvenOdd and false means
		// NonzeroWindingNumber.
		if (!this.GetElement().GetGraphicsState().IsHitTestable.GetValue()) {
			return FillRule.NonzeroWindingNumber;
		}

		return FillRule.EvenOdd;
	}

	public void SetFillRule(FillRule fillRule) {
		// Only the enum values 0 and 1 are accepted.
		if ((int)fillRule < 0 || (int)fillRule > 1) {
			throw ExceptionFactory.OutOfRangeWithValue(new object[] {ResourceStringDecoder.GetString(508172735), fillRule, ResourceStringDecoder.GetString(508154322), ResourceStringDecoder.GetString(508154285)});
		}

		this.GetElement().Traverse(new Action<ContentElement, GraphicsStateValues>((target, state) => {
			state.IsHitTestable = BooleanObject.FromBool(fillRule == FillRule.EvenOdd);
		}), true);
	}
}
