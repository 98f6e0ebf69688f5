/// <summary>
/// Block element that stores alignment, level, kind and title as string attributes. The getters
/// parse them with the defaults Center, 0 and Normal, and the setters write ToString output back
/// without the flag that the last argument sets.
/// </summary>
internal sealed class ElementFormat : BaseRequest, ILeveled, LayoutRect, IElement, Container, Settings, Element4, IParentNode, IChildNode, ISiblingNavigation, IFormatted
{
	public ElementFormat(ContainerHandle handle, string name = null)
		: base(handle, Defaults2.FormatTag, name, ElementFlags.Block)
	{
	}

	public TextAlignment GetItems()
	{
		// Center is passed to the parser as the fallback for an absent or unreadable attribute.
		return IntConverter.Parse(PropertyAccessor.GetAttribute(this, CharsetKeywords.Alignment), TextAlignment.Center);
	}

	public void SetAlignment(TextAlignment alignment)
	{
		PropertyAccessor.SetAttribute(this, CharsetKeywords.Alignment, alignment.ToString(), false);
	}

	public int Level
	{
		get
		{
			// A level that is absent or cannot be read as a number yields 0.
			return IntConverter.Parse(PropertyAccessor.GetAttribute(this, CharsetKeywords.Level), 0);
		}
		set
		{
			PropertyAccessor.SetAttribute(this, CharsetKeywords.Level, value.ToString(), false);
		}
	}

	public FormatKind Kind()
	{
		return IntConverter.Parse(PropertyAccessor.GetAttribute(this, CharsetKeywords.Kind), FormatKind.Normal);
	}

	public void SetKind(FormatKind kind)
	{
		PropertyAccessor.SetAttribute(this, CharsetKeywords.Kind, kind.ToString(), false);
	}

	/// <summary>
	/// Returns the raw attribute text with no default applied.
	/// </summary>
	public string Title()
	{
		return PropertyAccessor.GetAttribute(this, CharsetKeywords.Title);
	}

	/// <summary>
	/// Writes the Title attribute that Title() reads.
	/// </summary>
	public void NotifyValueChanged(string title)
	{
		PropertyAccessor.SetAttribute(this, CharsetKeywords.Title, title, false);
	}
}
