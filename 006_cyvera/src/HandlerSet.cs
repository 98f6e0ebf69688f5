/*
 * Presents a PDF array of dictionaries as a typed list of RichTextValue entries. The array is
 * fetched through the source delegate on every call and never held. Reads wrap each dictionary
 * entry, and writes store the item's underlying data; when no array exists yet, the fallback
 * delegate supplies one. Removing the last entry, or clearing the list, hands control to the
 * onEmpty callback. AddNew and AddNamed each build a value, set its kind and optional text, then
 * append it through Add.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class HandlerSet : ListBase3<RichTextValue>, IList, ICollection, IEnumerable, IList<RichTextValue>, ICollection<RichTextValue>, IEnumerable<RichTextValue>
{
	/// <summary>
	/// Supplied by the creator. It runs when a removal leaves the array empty, and it is the whole
	/// of ClearItems.
	/// </summary>
	private readonly Action onEmpty;

	internal HandlerSet(Func<PdfArray> sourceProvider, Func<ObjectOwner> fallbackProvider, Action onEmpty)
		: base(sourceProvider, fallbackProvider)
	{
		this.onEmpty = onEmpty;
	}

	/// <summary>
	/// Replaces the base accessor, which returns the source delegate's result, so reading Source on
	/// this list always throws. The members below call the delegate directly instead.
	/// </summary>
	internal override ObjectOwner Source
	{
		get
		{
			throw new NotSupportedException();
		}
	}

	private protected override IEnumerable<RichTextValue> Enumerate()
	{
		PdfArray array = sourceProvider() as PdfArray;
		if (array == null)
		{
			yield break;
		}

		// The version stamp and count are captured once. Any add, insert or removal between steps
		// makes the next step throw instead of yielding a shifted entry.
		var version = enm;
		int count = array.Count;
		for (int index = 0; index < count; index++)
		{
			if (version != enm || count != array.Count)
			{
				throw ExceptionFactory.InvalidOperation();
			}

			yield return RichTextValue.FromDictionary((PdfDictionary)ArrayAccess.C(array, index, new ObjectKind[] { ObjectKind.Dictionary }));
		}
	}

	private protected override RichTextValue GetItemAt(int index)
	{
		PdfArray array = sourceProvider() as PdfArray;
		// A missing array counts as an empty list, so every index is out of range.
		if (array == null)
		{
			throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508144133));
		}

		return RichTextValue.FromDictionary((PdfDictionary)ArrayAccess.C(array, index, new ObjectKind[] { ObjectKind.Dictionary }));
	}

	private protected override void AddItem(RichTextValue item)
	{
		if (item == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508144144));
		}

		PdfArray array = sourceProvider() as PdfArray;
		// With no array present, the fallback delegate supplies the array that receives the first
		// entry.
		if (array == null)
		{
			array = (PdfArray)GetFallback();
		}

		array.Add(((ChangeTracker)NodeExtensions.ToKa(item)).GetData());
	}

	private protected override void InsertItem(int index, RichTextValue item)
	{
		if (item == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508144155));
		}

		PdfArray array = sourceProvider() as PdfArray;
		if (array == null)
		{
			// An absent array counts as empty, so position 0 is the only valid insert index.
			if (index != 0)
			{
				throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508144358));
			}

			array = (PdfArray)GetFallback();
		}

		array.Insert(index, ((ChangeTracker)NodeExtensions.ToKa(item)).GetData());
	}

	private protected override void RemoveAtIndex(int index)
	{
		PdfArray array = (PdfArray)sourceProvider();
		if (array == null)
		{
			throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508144369));
		}

		array.RemoveAt(index);
		// Emptying the array by removal triggers the same callback that Clear uses.
		if (array.Count == 0)
		{
			this.onEmpty();
		}
	}

	/// <summary>
	/// Entries are not removed one by one here; the onEmpty callback alone decides what clearing
	/// does.
	/// </summary>
	private protected override void ClearItems()
	{
		this.onEmpty();
	}

	/// <summary>
	/// Without an annotation set, a non-empty name is required and a fresh value with content and a
	/// display name is built. With a set, the value comes from annotations.Z(name). Null text
	/// leaves the content untouched, and the value is appended at the end and returned.
	/// </summary>
	public RichTextValue AddNew(na kind, string name, string text, AnnotationSet annotations)
	{
		RichTextValue value;
		if (annotations == null)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentNullException(ResourceStringDecoder.GetString(508144380));
			}

			value = RichTextValue.CreateEmpty();
			value.CreateContent();
			value.SetDisplayName(name);
		}
		else
		{
			value = annotations.Z(name).Value;
		}

		value.SetItemKind(kind);
		if (text != null)
		{
			value.GetContentStream().SetText(text);
		}

		this.Add(value);
		return value;
	}

	/// <summary>
	/// Unlike AddNew, the name is not checked here. It goes to annotations.u, or to
	/// RichTextValue.FromFile when there is no annotation set, and kind, text and appending then
	/// follow AddNew.
	/// </summary>
	public RichTextValue AddNamed(na kind, string name, string text, AnnotationSet annotations)
	{
		RichTextValue value;
		if (annotations != null)
		{
			value = annotations.u(name).Value;
		}
		else
		{
			value = RichTextValue.FromFile(name);
		}

		value.SetItemKind(kind);
		if (text != null)
		{
			value.GetContentStream().SetText(text);
		}

		this.Add(value);
		return value;
	}
}
