/*
 * Field element made of two lists: code content U and trailing content t. It also holds a
 * BodyResult linked back to the field and a behaviour object chosen by FieldType. The base
 * constructor rejects index-style types, builds the result and both lists, then sets the type,
 * which creates the matching properties object for check box, drop-down and text form fields. The
 * other constructors chain to it and fill the lists from elements, sequences or text. Both clone
 * paths copy type, result, lock and read-only flags and children, but copy trailing content only
 * when deep is true.
 */
using PrivovanSoft.Document;
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class FieldElement : BlockElement, ContainerNode2, IDocumentContext
{
	private bool initialized;

	/// <summary>
	/// Never null after construction, because SetResult rejects null.
	/// </summary>
	private BodyResult result;

	private FieldType fieldType;

	/// <summary>
	/// Set by UpdateBehavior to match fieldType, and null for types that are not form fields.
	/// </summary>
	private FormField behavior;

	private bool isLocked;

	private bool isReadOnly;

	internal bool GetInitialized()
	{
		return initialized;
	}

	internal void SetInitialized(bool value)
	{
		initialized = value;
	}

	public BodyResult GetResult()
	{
		return result;
	}

	public void SetResult(BodyResult value)
	{
		// Null throws. Passing the current instance does nothing, so it is not detached and
		// reattached. Otherwise the old result's context is cleared before the new one is pointed
		// at this field, keeping only one result linked.
		if (value == null)
		{
			throw new ArgumentNullException();
		}
		if ((object)value == result)
		{
			return;
		}
		if (result != null)
		{
			((CacheKey)result).Z((IDocumentContext)null);
		}
		((CacheKey)value).Z((IDocumentContext)this);
		result = value;
	}

	public FieldType GetFieldType()
	{
		return fieldType;
	}

	internal void SetFieldType(FieldType value)
	{
		// Changing the type always reruns UpdateBehavior.
		fieldType = value;
		UpdateBehavior();
	}

	public FormField GetBehavior()
	{
		return behavior;
	}

	internal void SetBehavior(FormField value)
	{
		// Assigns directly, without checking that the value matches fieldType.
		behavior = value;
	}

	public NodeList2 GetChildren()
	{
		return U;
	}

	public bool IsLocked()
	{
		return isLocked;
	}

	public void SetIsLocked(bool value)
	{
		isLocked = value;
	}

	public bool IsReadOnly()
	{
		return isReadOnly;
	}

	public void SetIsReadOnly(bool value)
	{
		isReadOnly = value;
	}

	public NodeList2 GetTrailing()
	{
		return t;
	}

	public FieldElement(DocumentModel document, FieldType type)
		: base(document)
	{
		// These four types throw before any state is created.
		switch (type)
		{
		case FieldType.Index:
		case FieldType.TOC:
		case FieldType.TOA:
		case FieldType.Bibliography:
			throw new ArgumentException(ResourceStringDecoder.GetString(508124199));
		}
		SetResult(new BodyResult());
		// The code list accepts only the six listed ElementKind2 values; the trailing list is
		// given an empty kind array.
		U = new NodeList2(this, new ElementKind2[6]
		{
			(ElementKind2)12,
			(ElementKind2)10,
			(ElementKind2)8,
			(ElementKind2)9,
			(ElementKind2)13,
			(ElementKind2)17
		});
		SetIsLocked(false);
		SetIsReadOnly(false);
		t = new NodeList2(this, Array.Empty<ElementKind2>());
		SetFieldType(type);
		// This is set only at the end of the base constructor, so the chaining constructors add
		// their content while it is already true.
		initialized = true;
	}

	public FieldElement(DocumentModel document, FieldType type, params BlockElement[] children)
		: this(document, type)
	{
		BlockElement[] array = children;
		for (int i = 0; i < array.Length; i++)
		{
			GetChildren().Add(array[i]);
		}
	}

	public FieldElement(DocumentModel document, FieldType type, IEnumerable<BlockElement> children, params BlockElement[] trailing)
		: this(document, type)
	{
		IEnumerator<BlockElement> enumerator = children.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				BlockElement current = enumerator.Current;
				GetChildren().Add(current);
			}
		}
		finally
		{
			if (enumerator != null)
			{
				((IDisposable)enumerator).Dispose();
			}
		}
		BlockElement[] array = trailing;
		for (int i = 0; i < array.Length; i++)
		{
			GetTrailing().Add(array[i]);
		}
	}

	public FieldElement(DocumentModel document, FieldType type, IEnumerable<BlockElement> children, IEnumerable<BlockElement> trailing)
		: this(document, type)
	{
		IEnumerator<BlockElement> enumerator = children.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				BlockElement current = enumerator.Current;
				GetChildren().Add(current);
			}
		}
		finally
		{
			if (enumerator != null)
			{
				((IDisposable)enumerator).Dispose();
			}
		}
		IEnumerator<BlockElement> enumerator2 = trailing.GetEnumerator();
		try
		{
			while (enumerator2.MoveNext())
			{
				BlockElement current2 = enumerator2.Current;
				GetTrailing().Add(current2);
			}
		}
		finally
		{
			if (enumerator2 != null)
			{
				((IDisposable)enumerator2).Dispose();
			}
		}
	}

	public FieldElement(DocumentModel document, FieldType type, string code, params BlockElement[] trailing)
		: this(document, type)
	{
		if (!string.IsNullOrEmpty(code))
		{
			// A null or empty code adds nothing; otherwise it becomes one TextElement2 child.
			GetChildren().Add(new TextElement2(document, code));
		}
		BlockElement[] array = trailing;
		for (int i = 0; i < array.Length; i++)
		{
			GetTrailing().Add(array[i]);
		}
	}

	public FieldElement(DocumentModel document, FieldType type, string code, IEnumerable<BlockElement> trailing)
		: this(document, type)
	{
		if (!string.IsNullOrEmpty(code))
		{
			GetChildren().Add(new TextElement2(document, code));
		}
		IEnumerator<BlockElement> enumerator = trailing.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				BlockElement current = enumerator.Current;
				GetTrailing().Add(current);
			}
		}
		finally
		{
			if (enumerator != null)
			{
				((IDisposable)enumerator).Dispose();
			}
		}
	}

	public FieldElement(DocumentModel document, FieldType type, string code, string trailingText)
		: this(document, type)
	{
		if (!string.IsNullOrEmpty(code))
		{
			GetChildren().Add(new TextElement2(document, code));
		}
		// The trailing text follows the same rule: null or empty adds nothing, otherwise one
		// TextElement2 is added.
		if (!string.IsNullOrEmpty(trailingText))
		{
			GetTrailing().Add(new TextElement2(document, trailingText));
		}
	}

	public override ElementKind2 GetElementKind()
	{
		return (ElementKind2)10;
	}

	public string GetPlainText()
	{
		// Joins the text of leading TextElement2 children, skipping break, bookmark and ScopeNode
		// elements, and stops at the first child of any other kind. Example: Text "A",
		// BookmarkStart, Text "B", another element, Text "C" gives "AB".
		TextBuffer buffer = new TextBuffer();
		IEnumerator<BlockElement> enumerator = U.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				BlockElement current = enumerator.Current;
				if (current is TextElement2)
				{
					// Appends from offset 0 for the length that iik().Z() reports.
					buffer.Z((current as TextElement2).iik(), 0, (current as TextElement2).iik().Z());
				}
				else if (!(current is BreakElement) && !(current is BookmarkStart) && !(current is BookmarkReference) && !(current is ScopeNode))
				{
					break;
				}
			}
		}
		finally
		{
			if (enumerator != null)
			{
				((IDisposable)enumerator).Dispose();
			}
		}
		return buffer.ToString();
	}

	public void RegisterWithHost()
	{
		gj.juz(this);
	}

	protected override ChildElement CloneWithOptions(bool deep)
	{
		// Building through the type constructor gives the clone a fresh behaviour of the right
		// kind, which then copies its settings from the original.
		FieldElement clone = new FieldElement(((ChildElement)this).Z(), GetFieldType());
		clone.SetResult(GetResult().krp());
		clone.Z(kzo()?.lee());
		clone.SetIsLocked(IsLocked());
		clone.SetIsReadOnly(IsReadOnly());
		if (clone.GetBehavior() != null)
		{
			clone.GetBehavior().EWFgZ(GetBehavior());
		}
		IEnumerator<BlockElement> enumerator = GetChildren().GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				BlockElement current = enumerator.Current;
				// Children are always cloned deeply with Z(true), whatever deep is; only the
				// trailing list depends on it.
				clone.GetChildren().Add(current.Z(true));
			}
		}
		finally
		{
			if (enumerator != null)
			{
				((IDisposable)enumerator).Dispose();
			}
		}
		if (deep)
		{
			IEnumerator<BlockElement> enumerator2 = GetTrailing().GetEnumerator();
			try
			{
				while (enumerator2.MoveNext())
				{
					BlockElement current2 = enumerator2.Current;
					clone.GetTrailing().Add(current2.Z(true));
				}
			}
			finally
			{
				if (enumerator2 != null)
				{
					((IDisposable)enumerator2).Dispose();
				}
			}
		}
		return clone;
	}

	public FieldElement CloneTyped(bool deep)
	{
		return (FieldElement)CloneWithOptions(deep);
	}

	internal override BodyResult FindResult()
	{
		BodyResult found = null;
		// Searches the trailing elements, and the last non-null result found wins; the field's own
		// result is used only when none is found. Example: trailing items giving null, R1, R2
		// return R2.
		IEnumerator<BlockElement> enumerator = t.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				BlockElement current = enumerator.Current;
				BodyResult candidate = current.FindResult();
				if (candidate != null)
				{
					found = candidate;
				}
			}
		}
		finally
		{
			if (enumerator != null)
			{
				((IDisposable)enumerator).Dispose();
			}
		}
		if (found != null)
		{
			return found;
		}
		return result;
	}

	internal override ChildElement CloneForDocument(CloneContext context, bool deep)
	{
		// Like CloneWithOptions, but the clone targets context.u() and each element and the result
		// are cloned through the context.
		FieldElement clone = new FieldElement(context.u(), GetFieldType());
		clone.SetResult((BodyResult)GetResult().Q8FgZ(context));
		clone.SetIsLocked(IsLocked());
		clone.SetIsReadOnly(IsReadOnly());
		if (clone.GetBehavior() != null)
		{
			clone.GetBehavior().EWFgZ(GetBehavior());
		}
		IEnumerator<BlockElement> enumerator = GetChildren().GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				BlockElement current = enumerator.Current;
				clone.GetChildren().Add((BlockElement)current.CloneForDocument(context, true));
			}
		}
		finally
		{
			if (enumerator != null)
			{
				((IDisposable)enumerator).Dispose();
			}
		}
		if (deep)
		{
			IEnumerator<BlockElement> enumerator2 = GetTrailing().GetEnumerator();
			try
			{
				while (enumerator2.MoveNext())
				{
					BlockElement current2 = enumerator2.Current;
					clone.GetTrailing().Add((BlockElement)current2.CloneForDocument(context, true));
				}
			}
			finally
			{
				if (enumerator2 != null)
				{
					((IDisposable)enumerator2).Dispose();
				}
			}
		}
		return clone;
	}

	IEnumerable<ElementCollection> ContainerNode2.w8FgZ()
	{
		// Only the trailing list t is exposed through this interface.
		return new ElementCollection[1]
		{
			t
		};
	}

	private void UpdateBehavior()
	{
		// An existing behaviour of the right class is kept, so setting the same form type again
		// keeps its settings. Types that are not form fields drop the behaviour to null.
		switch (fieldType)
		{
		case FieldType.FormCheckBox:
			if (!(behavior is FieldBoolProperties))
			{
				behavior = new FieldBoolProperties(this);
			}
			break;
		case FieldType.FormDropDown:
			if (!(behavior is FieldIntProperties))
			{
				behavior = new FieldIntProperties(this);
			}
			break;
		case FieldType.FormText:
			if (!(behavior is FieldTextProperties))
			{
				behavior = new FieldTextProperties(this);
			}
			break;
		default:
			behavior = null;
			break;
		}
	}
}
