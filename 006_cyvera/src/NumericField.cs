/*
 * Numeric-flagged form field whose name defaults to a shared tag; Quantity reads and writes an
 * integer property stored as text.
 */
using System.Globalization;

internal sealed class NumericField : BaseRequest, INumericField, IFieldElement, IElement, Container, Settings, INode, IParentNode, IChildNode, IValueElement, IFormElement
{
	public NumericField(ContainerHandle handle, string name = null, string value = null)
		: base(handle, name ?? Defaults2.NumberTag, value, ElementFlags.Numeric)
	{
	}

	public int? Quantity()
	{
		string text = PropertyAccessor.Get(this, CharsetKeywords.Number);
		int result;
		// Parses with the invariant culture, so a missing value or text such as "12.5" gives null.
		if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
		{
			return null;
		}
		return result;
	}

	public void Quantity(int? value)
	{
		PropertyAccessor.Set(this, CharsetKeywords.Number, value.HasValue ? value.Value.ToString() : null, false);
	}
}
