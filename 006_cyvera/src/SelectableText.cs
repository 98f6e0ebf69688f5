/// <summary>
/// Holds the state of a text-entry element: a value that overrides a fallback text, a checked flag,
/// and a selection range with a direction. Title, limits, hint and the required and read-only flags
/// live in element attributes reached through PropertyAccessor. Every selection change goes through
/// SetSelection, which clamps the range to the current text. Reset clears the value and moves the
/// selection to the end. ApplyState derives three validity flags from the text length, and WriteTo
/// adds the value to a multipart form.
/// </summary>
internal abstract class SelectableText : QU
{
	internal enum SelectionDirection : byte
	{
		None,
		Forward,
		Backward
	}

	private bool isChecked;

	private string currentValue;
	private SelectionDirection direction;
	private int selectionStart;
	private int selectionEnd;

	public abstract string Caption { set; }

	public SelectableText(ContainerHandle owner, string localName, string ns, ElementFlags flags = default(ElementFlags))
		: base(owner, localName, ns, flags)
	{
	}

	public bool IsChecked()
	{
		return isChecked;
	}

	public void IsChecked(bool value)
	{
		isChecked = value;
	}

	public string Title
	{
		get
		{
			return PropertyAccessor.Z(this, CharsetKeywords.Q);
		}
		set
		{
			PropertyAccessor.Z(this, CharsetKeywords.Q, value, false);
		}
	}

	public int Limit
	{
		get
		{
			// ApplyState treats a Limit of -1 as having no maximum length.
			return IntConverter.Z(PropertyAccessor.Z(this, CharsetKeywords.Dh), -1);
		}
		set
		{
			PropertyAccessor.Z(this, CharsetKeywords.Dh, value.ToString(), false);
		}
	}

	/// <summary>
	/// ApplyState uses Offset as the minimum length for its too-short flag.
	/// </summary>
	public int Offset
	{
		get
		{
			return IntConverter.Z(PropertyAccessor.Z(this, CharsetKeywords.th), 0);
		}
		set
		{
			PropertyAccessor.Z(this, CharsetKeywords.th, value.ToString(), false);
		}
	}

	public bool HasValue
	{
		get
		{
			return currentValue != null || PropertyAccessor.jwr(this, CharsetKeywords.I);
		}
	}

	public string DisplayText
	{
		get
		{
			// Setting null makes this getter fall back to LtFgC() again.
			return currentValue ?? LtFgC();
		}
		set
		{
			currentValue = value;
		}
	}

	public string Hint
	{
		get
		{
			return PropertyAccessor.Z(this, CharsetKeywords.Mh);
		}
		set
		{
			PropertyAccessor.Z(this, CharsetKeywords.Mh, value, false);
		}
	}

	public bool IsRequired
	{
		get
		{
			return PropertyAccessor.jwt(this, CharsetKeywords.BA);
		}
		set
		{
			PropertyAccessor.Z(this, CharsetKeywords.BA, value);
		}
	}

	public bool IsReadOnly
	{
		get
		{
			return PropertyAccessor.jwt(this, CharsetKeywords.eh);
		}
		set
		{
			PropertyAccessor.Z(this, CharsetKeywords.eh, value);
		}
	}

	public int SelectionStart
	{
		get
		{
			return selectionStart;
		}
		set
		{
			SetSelection(value, selectionEnd, direction);
		}
	}

	public int SelectionEnd
	{
		get
		{
			return selectionEnd;
		}
		set
		{
			SetSelection(selectionStart, value, direction);
		}
	}

	public string DirectionName
	{
		get
		{
			return direction.ToString().ToLowerInvariant();
		}
	}

	public override IContainerNode Clone(ContainerHandle handle, bool deep)
	{
		// The private fields are copied after base.Clone, so the copy keeps the value, checked
		// flag and selection.
		SelectableText copy = (SelectableText)base.Clone(handle, deep);
		copy.isChecked = isChecked;
		copy.currentValue = currentValue;
		copy.direction = direction;
		copy.selectionStart = selectionStart;
		copy.selectionEnd = selectionEnd;
		return copy;
	}

	public void Select(int start, int end, string direction = null)
	{
		SetSelection(start, end, IntConverter.Z(direction, SelectionDirection.Forward));
	}

	public void SelectAll()
	{
		SetSelection(0, DisplayText.Length, SelectionDirection.Forward);
	}

	protected override void ApplyState(OptionFlags flags)
	{
		int length = (DisplayText ?? string.Empty).Length;
		int maxLength = Limit;
		int minLength = Offset;
		// Both length checks apply only when isChecked is set. For example, with Limit 3 and text
		// abcd, U gets true. With Offset 2, the text a sets b, but an empty text does not.
		flags.Z(IsRequired && length == 0);
		flags.U(isChecked && maxLength > -1 && length > maxLength);
		flags.b(isChecked && length > 0 && length < minLength);
		base.ApplyState(flags);
	}

	protected override bool IsEmpty()
	{
		if (!IsReadOnly)
		{
			return !NodeFinder.hvb(this);
		}
		return false;
	}

	protected void WriteTo(MultipartBuilder builder, string name)
	{
		builder.AddItem(Label, DisplayText, name);
		// This reads the same attribute as Title, and a second item is added only when that
		// attribute holds a non-empty value.
		string dirName = PropertyAccessor.Z(this, CharsetKeywords.Q);
		if (!string.IsNullOrEmpty(dirName))
		{
			builder.AddItem(dirName, ((BaseRequest)this).IsInherited.ToString().ToLowerInvariant(), ResourceStringDecoder.GetString(508179420));
		}
	}

	private void SetSelection(int start, int end, SelectionDirection direction)
	{
		// Only end is clamped to the text length, and then start is clamped to end. With text
		// hello, (2, 9) becomes 2..5 and (7, 9) becomes 5..5.
		int length = (DisplayText ?? string.Empty).Length;
		if (end > length)
		{
			end = length;
		}
		if (end < start)
		{
			start = end;
		}
		selectionStart = start;
		selectionEnd = end;
		this.direction = direction;
	}

	internal override void Reset()
	{
		DisplayText = null;
		// int.MaxValue clamps to the length of the fallback text, leaving an empty selection at
		// its end.
		Select(int.MaxValue, int.MaxValue, null);
	}
}
