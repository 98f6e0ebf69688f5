/// <summary>
/// A set of nullable formatting values where null means the value is not set. Equals compares all
/// nineteen fields with lifted ==, so null matches only null and a set value never equals an unset
/// one. GetHashCode feeds HashCombiner both HasValue and the value hash of each field, 38 numbers
/// in all, and covers exactly the fields Equals compares, so equal instances hash alike. Clone
/// copies every field into a new instance. Because all fields are nullable value types, later
/// changes to either object do not affect the other. A reference to the same instance
/// short-circuits Equals to true.
/// </summary>
internal sealed class FormatState : CacheEntry2
{
	public override int GetHashCode()
	{
		return HashCombiner.Z(new int[]
		{
			this.Alignment.HasValue.GetHashCode(),
			this.Alignment.GetHashCode(),
			this.Weight.HasValue.GetHashCode(),
			this.Weight.GetHashCode(),
			this.IsBold.HasValue.GetHashCode(),
			this.IsBold.GetHashCode(),
			this.IsItalic.HasValue.GetHashCode(),
			this.IsItalic.GetHashCode(),
			this.FontSize.HasValue.GetHashCode(),
			this.FontSize.GetHashCode(),
			this.LeftIndent.HasValue.GetHashCode(),
			this.LeftIndent.GetHashCode(),
			this.Decoration.HasValue.GetHashCode(),
			this.Decoration.GetHashCode(),
			this.IsUnderlined.HasValue.GetHashCode(),
			this.IsUnderlined.GetHashCode(),
			this.IsStrikethrough.HasValue.GetHashCode(),
			this.IsStrikethrough.GetHashCode(),
			this.Shading.HasValue.GetHashCode(),
			this.Shading.GetHashCode(),
			this.KeepTogether.HasValue.GetHashCode(),
			this.KeepTogether.GetHashCode(),
			this.RightIndent.HasValue.GetHashCode(),
			this.RightIndent.GetHashCode(),
			this.KeepWithNext.HasValue.GetHashCode(),
			this.KeepWithNext.GetHashCode(),
			this.FirstLineIndent.HasValue.GetHashCode(),
			this.FirstLineIndent.GetHashCode(),
			this.WidowControl.HasValue.GetHashCode(),
			this.WidowControl.GetHashCode(),
			this.SpaceBefore.HasValue.GetHashCode(),
			this.SpaceBefore.GetHashCode(),
			this.IsHidden.HasValue.GetHashCode(),
			this.IsHidden.GetHashCode(),
			this.SpaceAfter.HasValue.GetHashCode(),
			this.SpaceAfter.GetHashCode(),
			this.IsRightToLeft.HasValue.GetHashCode(),
			this.IsRightToLeft.GetHashCode()
		});
	}

	public override bool Equals(object obj)
	{
		if (this == obj)
		{
			return true;
		}
		FormatState other = obj as FormatState;
		if (other == null)
		{
			return false;
		}
		return this.Alignment == other.Alignment
			&& this.Weight == other.Weight
			&& this.IsBold == other.IsBold
			&& this.IsItalic == other.IsItalic
			&& this.FontSize == other.FontSize
			&& this.LeftIndent == other.LeftIndent
			&& this.Decoration == other.Decoration
			&& this.IsUnderlined == other.IsUnderlined
			&& this.IsStrikethrough == other.IsStrikethrough
			&& this.Shading == other.Shading
			&& this.KeepTogether == other.KeepTogether
			&& this.RightIndent == other.RightIndent
			&& this.KeepWithNext == other.KeepWithNext
			&& this.WidowControl == other.WidowControl
			&& this.IsHidden == other.IsHidden
			&& this.FirstLineIndent == other.FirstLineIndent
			&& this.SpaceBefore == other.SpaceBefore
			&& this.SpaceAfter == other.SpaceAfter
			&& this.IsRightToLeft == other.IsRightToLeft;
	}

	public FormatState Clone()
	{
		return new FormatState
		{
			Alignment = this.Alignment,
			Weight = this.Weight,
			IsBold = this.IsBold,
			IsItalic = this.IsItalic,
			FontSize = this.FontSize,
			LeftIndent = this.LeftIndent,
			Decoration = this.Decoration,
			IsUnderlined = this.IsUnderlined,
			IsStrikethrough = this.IsStrikethrough,
			Shading = this.Shading,
			KeepTogether = this.KeepTogether,
			RightIndent = this.RightIndent,
			KeepWithNext = this.KeepWithNext,
			FirstLineIndent = this.FirstLineIndent,
			WidowControl = this.WidowControl,
			SpaceBefore = this.SpaceBefore,
			IsHidden = this.IsHidden,
			SpaceAfter = this.SpaceAfter,
			IsRightToLeft = this.IsRightToLeft
		};
	}

	public double? FontSize;

	public double? LeftIndent;

	public bool? IsBold;

	public bool? IsItalic;

	public bool? IsStrikethrough;

	public bool? IsUnderlined;

	public BorderType? Decoration;

	public Alignment5? Alignment;

	public ArgbColor? Weight;

	public LineSpacingRule? Shading;

	public bool? KeepTogether;

	public double? RightIndent;

	public bool? KeepWithNext;

	public double? FirstLineIndent;

	public bool? WidowControl;

	public double? SpaceBefore;

	public bool? IsHidden;

	public double? SpaceAfter;

	public bool? IsRightToLeft;
}
