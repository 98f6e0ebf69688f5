/*
 * Wraps a form field dictionary (gmg) and reads most settings by walking it and its parent chain,
 * taking the first dictionary that holds the key, so a value set on an ancestor applies to every
 * widget below it. Writes go to the dictionary that already holds the key, or else to the nearest
 * ancestor, or else to the field itself. ResolvePath places the field in the document's field
 * collection under a dotted name, creating intermediate nodes and merging same-named fields under
 * a shared parent. TransferKeysTo and InitializeFromChildren move the shared vn, kT and mg keys
 * between a node and its parent as the tree is reshaped. CreateFrom picks the concrete subclass
 * from the inherited vn and kT values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

internal abstract class IStyleItem : Element3
{
	/// <summary>
	/// Built once around this field in the constructor and returned unchanged by GetLayer.
	/// </summary>
	private readonly ItemCollection6 items;

	private protected IStyleItem(PdfDictionary dictionary) : base(dictionary)
	{
		items = new ItemCollection6(this);
	}

	public ItemCollection6 GetLayer()
	{
		return items;
	}

	/// <summary>
	/// Always reports the Widget subtype, whatever the dictionary holds, and subclasses cannot
	/// change this.
	/// </summary>
	[SpecialName]
	public sealed override AnnotationSubtype Reset()
	{
		return AnnotationSubtype.Widget;
	}

	public MapItemBase GetStore()
	{
		return (MapItemBase)Layer;
	}

	/// <summary>
	/// Returns the first non-null HB value found from this dictionary up through its ancestors, or
	/// null when no dictionary in the chain has one.
	/// </summary>
	private protected virtual object ReadPrimaryValue()
	{
		return DictionaryAccess.EnumerateChain(gmg, true).Select((PdfDictionary entry) => DictionaryAccess.GetIndirectValue(entry, PdfName.HB, true)).OfType<PdfObject>().FirstOrDefault();
	}

	private protected virtual void WritePrimaryValue(object value)
	{
		// Locates the dictionary that actually stores HB, so an inherited value is changed where
		// it lives and not shadowed by a new copy on this widget.
		PdfDictionary owner = DictionaryAccess.EnumerateChain(gmg, true).FirstOrDefault((PdfDictionary entry) => entry.ContainsKey(PdfName.HB));
		// A null value or the PdfObject.Z() value removes the key; if no dictionary holds it,
		// nothing changes.
		if (value == null || value == PdfObject.Z())
		{
			owner?.Remove(PdfName.HB);
			return;
		}
		if (owner == null)
		{
			// With no existing owner, the value goes on the nearest ancestor, so sibling widgets
			// share it; a field with no parent stores it on itself.
			owner = GetFirstChild() ?? gmg;
		}
		owner[PdfName.HB] = (PdfObject)value;
	}

	/// <summary>
	/// Same result as ReadPrimaryValue, so an override there also changes this getter.
	/// </summary>
	public object ClearOwnArray()
	{
		return ReadPrimaryValue();
	}

	public void SetValue(object value)
	{
		WritePrimaryValue(value);
	}

	/// <summary>
	/// IsLocked and SetHidden use bit value 2, IsHidden2 and SetHidden2 bit value 4, and IsEnabled
	/// and SetEnabled bit value 1 of the inherited kT number.
	/// </summary>
	public bool IsLocked()
	{
		return base.HasFlag(2);
	}

	public void SetHidden(bool value)
	{
		base.SetFlag(value, 2);
	}

	/// <summary>
	/// Builds the full name by walking from this dictionary up to the root and inserting each pw
	/// name at the front. For example, with self "c", parent "b" and grandparent "a", the builder
	/// holds "c", then "b.c", then "a.b.c". If self has no pw, no dot follows the parent's name, so
	/// the result is "a.b".
	/// </summary>
	public string BuildPath()
	{
		bool first = true;
		bool flag = false;
		StringBuilder stringBuilder = new StringBuilder();
		foreach (PdfDictionary item in DictionaryAccess.EnumerateChain(gmg, true))
		{
			PdfString partialName = (PdfString)DictionaryAccess.GetIndirectValue(item, PdfName.pw, true, ObjectKind.String);
			// The separator is inserted before the next, higher name is prepended, so it always
			// lands between two levels.
			if (flag)
			{
				stringBuilder.Insert(0, '.');
			}
			// Only the first entry, this dictionary, can suppress the next dot; every ancestor
			// after it always adds one.
			if (first)
			{
				flag = partialName != null;
				first = false;
			}
			else
			{
				flag = true;
			}
			if (partialName != null)
			{
				stringBuilder.Insert(0, partialName.ToString());
			}
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// ResolvePath does the placement; a result of 1 or 2 leaves the tree unchanged and is raised
	/// as an error here, while 0 means success. A null name is treated as empty.
	/// </summary>
	public void ValidateName(string name)
	{
		if (name == null)
		{
			name = string.Empty;
		}
		switch (ResolvePath(name))
		{
		case 1:
			throw new InvalidOperationException(ResourceStringDecoder.GetString(508163385));
		case 2:
			throw new InvalidOperationException(ResourceStringDecoder.GetString(508163348));
		}
	}

	public bool IsHidden2()
	{
		return base.HasFlag(4);
	}

	public void SetHidden2(bool value)
	{
		base.SetFlag(value, 4);
	}

	public bool IsEnabled()
	{
		return this.HasFlag(1);
	}

	public void SetEnabled(bool value)
	{
		this.SetFlag(value, 1);
	}

	/// <summary>
	/// Reads MU from this dictionary only, without looking at ancestors, and returns null when it
	/// is absent.
	/// </summary>
	public string GetTitle()
	{
		PdfString title = DictionaryAccess.GetIndirectValue(gmg, PdfName.MU, true, ObjectKind.String) as PdfString;
		if (title == null)
		{
			return null;
		}
		return title.ToString();
	}

	public void SetTitle(string value)
	{
		if (value == null)
		{
			gmg.Remove(PdfName.MU);
			return;
		}
		gmg[PdfName.MU] = PdfString.FromText(value);
	}

	/// <summary>
	/// Returns the first fU value in the chain, so a value set on an ancestor is seen by all its
	/// widgets.
	/// </summary>
	private protected virtual object ReadSecondaryValue()
	{
		return DictionaryAccess.EnumerateChain(gmg, true).Select((PdfDictionary entry) => DictionaryAccess.GetIndirectValue(entry, PdfName.fU, true)).OfType<PdfObject>().FirstOrDefault();
	}

	private protected virtual void WriteSecondaryValue(object value)
	{
		throw new InvalidOperationException();
	}

	public object GetSecondaryValue()
	{
		return ReadSecondaryValue();
	}

	public void SetSecondaryValue(object value)
	{
		WriteSecondaryValue(value);
	}

	public override string ToString()
	{
		return string.Format(ResourceStringDecoder.GetString(508154823), BuildPath(), GetSecondaryValue());
	}

	/// <summary>
	/// Returns the first dictionary of the chain without this one, meaning the nearest ancestor, or
	/// null when this dictionary has no parent.
	/// </summary>
	private protected PdfDictionary GetFirstChild()
	{
		PdfDictionary parent = DictionaryAccess.EnumerateChain(gmg, false).FirstOrDefault();
		if (parent == null)
		{
			return null;
		}
		return parent;
	}

	/// <summary>
	/// The kT number is inherited: the first dictionary in the chain that has one decides, and a
	/// missing kT means no bit is set.
	/// </summary>
	private protected bool HasFlag(int flag)
	{
		object flagsValue = DictionaryAccess.EnumerateChain(gmg, true).Select((PdfDictionary entry) => DictionaryAccess.GetIndirectValue(entry, PdfName.kT, true, ObjectKind.Number)).OfType<PdfNumber>().FirstOrDefault();
		PdfNumber flags = flagsValue as PdfNumber;
		return flags != null && (flags.Z() & flag) != 0;
	}

	/// <summary>
	/// Finds the dictionary that holds the inherited kT so that bit changes are written where the
	/// flags live.
	/// </summary>
	private protected void SetFlag(bool value, int flag)
	{
		Pair<PdfDictionary, PdfNumber> pair = DictionaryAccess.EnumerateChain(gmg, true).Select(delegate (PdfDictionary entry)
		{
			PdfNumber flags = DictionaryAccess.GetIndirectValue(entry, PdfName.kT, true, ObjectKind.Number) as PdfNumber;
			return (flags == null) ? null : new Pair<PdfDictionary, PdfNumber>(entry, flags);
		}).FirstOrDefault((Pair<PdfDictionary, PdfNumber> entry) => entry != null);
		if (pair != null)
		{
			// Example: kT 6 with SetFlag(false, 2) becomes 4, and SetFlag(true, 1) then makes it
			// 5.
			pair.First()[PdfName.kT] = PdfNumber.Z(value ? (pair.Second().Z() | flag) : (pair.Second().Z() & ~flag));
		}
		else if (value)
		{
			(GetFirstChild() ?? gmg)[PdfName.kT] = PdfNumber.Z(flag);
		}
	}

	/// <summary>
	/// Copies vn, kT (only when non-zero) and mg from the nearest ancestor that has them into this
	/// dictionary when missing, then detaches this dictionary from the field collection. Ancestor
	/// values are read first, so the detached dictionary keeps the settings it used to inherit.
	/// </summary>
	internal virtual void InitializeFromChildren()
	{
		if (!gmg.ContainsKey(PdfName.vn))
		{
			PdfName fieldType = DictionaryAccess.EnumerateChain(gmg, false).Select((PdfDictionary entry) => DictionaryAccess.GetIndirectValue(entry, PdfName.vn, true, ObjectKind.Name)).OfType<PdfName>().FirstOrDefault();
			if (fieldType != null)
			{
				gmg[PdfName.vn] = fieldType;
			}
		}
		if (!gmg.ContainsKey(PdfName.kT))
		{
			PdfNumber flags = DictionaryAccess.EnumerateChain(gmg, false).Select((PdfDictionary entry) => DictionaryAccess.GetIndirectValue(entry, PdfName.kT, true, ObjectKind.Number)).OfType<PdfNumber>().FirstOrDefault();
			if (flags != null && flags.Z() != 0)
			{
				gmg[PdfName.kT] = flags;
			}
		}
		if (!gmg.ContainsKey(PdfName.mg))
		{
			PdfString appearance = DictionaryAccess.EnumerateChain(gmg, false).Select((PdfDictionary entry) => DictionaryAccess.GetIndirectValue(entry, PdfName.mg, true, ObjectKind.String)).OfType<PdfString>().FirstOrDefault();
			if (appearance != null)
			{
				gmg[PdfName.mg] = appearance;
			}
		}
		((ChangeTracker)gmg).EnsureWritable().Fonts().Z()
			.DetachItem(gmg);
	}

	/// <summary>
	/// Moves vn, kT and mg off this dictionary and onto target, then attaches this dictionary under
	/// target. Each key is always removed here but only written when target's own chain lacks it,
	/// so a value already inherited by target wins. An mg value is copied via CopyWithFlag(true)
	/// when it is a ChangeTracker.
	/// </summary>
	private protected virtual void TransferKeysTo(PdfDictionary target)
	{
		if (gmg.TryGetValue(PdfName.vn, out var value))
		{
			gmg.Remove(PdfName.vn);
			if (!DictionaryAccess.EnumerateChain(target, true).Any((PdfDictionary entry) => entry.ContainsKey(PdfName.vn)))
			{
				target[PdfName.vn] = value;
			}
		}
		if (gmg.TryGetValue(PdfName.kT, out var value2))
		{
			gmg.Remove(PdfName.kT);
			if (!DictionaryAccess.EnumerateChain(target, true).Any((PdfDictionary entry) => entry.ContainsKey(PdfName.kT)))
			{
				target[PdfName.kT] = value2;
			}
		}
		if (gmg.TryGetValue(PdfName.mg, out var value3))
		{
			gmg.Remove(PdfName.mg);
			if (!DictionaryAccess.EnumerateChain(target, true).Any((PdfDictionary entry) => entry.ContainsKey(PdfName.mg)))
			{
				target[PdfName.mg] = (value3 as ChangeTracker)?.CopyWithFlag(true) ?? value3;
			}
		}
		((ChangeTracker)gmg).EnsureWritable().Fonts().Z()
			.AttachItem(gmg, target);
	}

	/// <summary>
	/// Returns 0 on success, 1 when another field has the same full name but a different HB value,
	/// and 2 when the name is a leading part of another field's name or the reverse.
	/// </summary>
	internal int ResolvePath(string name)
	{
		ShapeCollection fields = ((ChangeTracker)gmg).EnsureWritable().Fonts().Z();
		// An empty name puts the field at the top level with an empty pw, after it takes over its
		// inherited keys.
		if (string.IsNullOrEmpty(name))
		{
			InitializeFromChildren();
			fields.AttachItem(gmg, null);
			gmg[PdfName.pw] = PdfString.EmptyString;
			return 0;
		}
		string[] array = name.Split('.');
		// Scans every field in the collection; unnamed fields are skipped because they cannot
		// collide.
		foreach (IStyleItem item in fields)
		{
			string text = item.BuildPath();
			if (string.IsNullOrEmpty(text))
			{
				continue;
			}
			if (string.Equals(text, name))
			{
				if (item == this)
				{
					return 0;
				}
				// Same name and same HB: the two fields are merged as widgets of one shared parent
				// node instead of being rejected.
				if (!object.Equals(item.ReadPrimaryValue(), ReadPrimaryValue()))
				{
					return 1;
				}
				PdfDictionary itemDictionary = NodeExtensions.ToKa((ObjectBase)item);
				PdfDictionary parent = DictionaryAccess.EnumerateChain(itemDictionary, false).FirstOrDefault();
				// The existing field sits at the top level, so a new parent takes over its pw,
				// replaces it at the top level and receives its shared keys.
				if (parent == null)
				{
					parent = PdfDictionary.kbu();
					parent.ResolveData();
					if (itemDictionary.TryGetValue(PdfName.pw, out var partialName))
					{
						itemDictionary.Remove(PdfName.pw);
						parent[PdfName.pw] = partialName;
					}
					else
					{
						parent[PdfName.pw] = PdfString.EmptyString;
					}
					fields.AttachItem(parent, null);
					fields.DetachItem(itemDictionary);
					item.TransferKeysTo(parent);
				}
				else if (itemDictionary.TryGetValue(PdfName.pw, out var itemName))
				{
					itemDictionary.Remove(PdfName.pw);
					PdfArray kids = DictionaryAccess.GetIndirectValue(parent, PdfName.ax, true, ObjectKind.Array) as PdfArray;
					if (kids != null)
					{
						kids.Remove(((ChangeTracker)itemDictionary).GetData());
					}
					PdfDictionary intermediate = PdfDictionary.kbu();
					intermediate.ResolveData();
					intermediate[PdfName.pw] = itemName;
					fields.AttachItem(intermediate, parent);
					item.TransferKeysTo(intermediate);
					parent = intermediate;
				}
				// This field then gives up its pw and shared keys and joins the shared node, so
				// both widgets resolve the same full name.
				InitializeFromChildren();
				TransferKeysTo(parent);
				gmg.Remove(PdfName.pw);
				return 0;
			}
			// Compares only the shorter name's segments, so "a.b" against a new "a.b.c" (count 2)
			// or "a" (count 1) returns 2, while "a.b" against "a.c" does not.
			string[] array2 = text.Split('.');
			int count = Math.Min(array2.Length, array.Length);
			if (array2.Take(count).SequenceEqual(array.Take(count)))
			{
				return 2;
			}
		}
		// Walks down from the top-level list, matching one name segment per level against each
		// node's pw and descending through its ax array. For "a.b.c" with only node "a" present,
		// index stops at 1.
		PdfDictionary parentNode = null;
		PdfArray level = fields.GetChildList();
		int index = 0;
		while (level != null && index < array.Length)
		{
			PdfArray nextLevel = null;
			for (int i = 0; i < level.Count; i++)
			{
				PdfDictionary node = (PdfDictionary)ArrayAccess.Z(level, i, ObjectKind.Dictionary);
				if (string.Equals(array[index], DictionaryAccess.GetValueOrDefault(node, PdfName.pw, PdfString.EmptyString).ToString()))
				{
					nextLevel = (PdfArray)DictionaryAccess.GetIndirectValue(node, PdfName.ax, true, ObjectKind.Array);
					parentNode = node;
					index++;
					break;
				}
			}
			level = nextLevel;
		}
		// Every segment matched an existing node, so this field becomes an unnamed widget under
		// that node.
		if (index == array.Length)
		{
			gmg.Remove(PdfName.pw);
		}
		else
		{
			// Creates the missing middle nodes: in the "a.b.c" example, "b" is created under "a"
			// and this field gets pw "c" under "b".
			for (; index < array.Length - 1; index++)
			{
				PdfDictionary node = PdfDictionary.kbu();
				node.ResolveData();
				node[PdfName.pw] = PdfString.FromText(array[index]);
				fields.AttachItem(node, parentNode);
				parentNode = node;
			}
			gmg[PdfName.pw] = PdfString.FromText(array[index]);
		}
		InitializeFromChildren();
		fields.AttachItem(gmg, parentNode);
		return 0;
	}

	/// <summary>
	/// After the base copy, copies field settings from source onto this dictionary. The x2 and Wh
	/// dictionaries are brought into this document through ApplyScope, while names, strings and
	/// numbers are assigned directly. The vn, mg, pw and kT values are taken from source's whole
	/// chain, so inherited values become the copy's own, and a zero kT is not written.
	/// </summary>
	private protected override void CopyFrom(Element3 source)
	{
		base.CopyFrom(source);
		Document2 document = ((ChangeTracker)NodeExtensions.ToKa((ObjectBase)this)).EnsureWritable();
		PdfDictionary sourceDictionary = NodeExtensions.ToKa((ObjectBase)source);
		if (DictionaryAccess.GetIndirectValue(sourceDictionary, PdfName.Wn, true, ObjectKind.Name) is PdfName name)
		{
			NodeExtensions.ToKa((ObjectBase)this)[PdfName.Wn] = name;
		}
		if (DictionaryAccess.GetIndirectValue(sourceDictionary, PdfName.x2, true, ObjectKind.Dictionary) is PdfDictionary x2Dictionary)
		{
			NodeExtensions.ToKa((ObjectBase)this)[PdfName.x2] = ScopeExtensions.ApplyScope((ChangeTracker)x2Dictionary, document).CopyWithFlag(false);
		}
		if (DictionaryAccess.GetIndirectValue(sourceDictionary, PdfName.Wh, true, ObjectKind.Dictionary) is PdfDictionary whDictionary)
		{
			NodeExtensions.ToKa((ObjectBase)this)[PdfName.Wh] = ScopeExtensions.ApplyScope((ChangeTracker)whDictionary, document).CopyWithFlag(false);
		}
		if (DictionaryAccess.EnumerateChain(sourceDictionary, true).Select((PdfDictionary entry) => DictionaryAccess.GetIndirectValue(entry, PdfName.mg, true, ObjectKind.String)).OfType<PdfString>().FirstOrDefault() is PdfString appearance)
		{
			Document2 sourceDocument = ((ChangeTracker)sourceDictionary).EnsureWritable();
			// Only when source lives in another document is the mg string run through
			// LayerElement.Z against the source resources to find the font it refers to.
			if (sourceDocument != null && sourceDocument != document && sourceDocument.Fonts().itj(false) is ObjectStore sourceResources)
			{
				GraphicsStateValues state = new GraphicsStateValues();
				LayerElement.Z(sourceDocument, appearance.ToString(), state, sourceResources);
				if (state.Placement.dgq != null)
				{
					ObjectStore targetResources = document.Fonts().itj(true);
					FontFace font = FontFace.Z((PdfDictionary)ArrayAccess.C(state.Placement.dgq, 0, ObjectKind.Dictionary));
					// Looks up the resource name the font was registered under by reference
					// identity in the source resources.
					PdfName fontName = sourceResources.GetShaderCache().Where((KeyValuePair<PdfName, FontFace> entry) => ReferenceEquals(entry.Value, font)).Select((KeyValuePair<PdfName, FontFace> entry) => entry.Key).FirstOrDefault();
					// A font already registered under that name in this document is kept, so an
					// existing resource is never replaced.
					if (fontName != null && !targetResources.GetShaderCache().y(fontName))
					{
						FontFace value = FontFace.Z((PdfDictionary)ScopeExtensions.ApplyScope((ChangeTracker)((ObjectBase)font).HqFgZ(), document));
						targetResources.GetShaderCache().C(fontName, value);
					}
				}
			}
			NodeExtensions.ToKa((ObjectBase)this)[PdfName.mg] = appearance;
		}
		if (DictionaryAccess.EnumerateChain(sourceDictionary, true).Select((PdfDictionary entry) => DictionaryAccess.GetIndirectValue(entry, PdfName.vn, true, ObjectKind.Name)).OfType<PdfName>().FirstOrDefault() is PdfName fieldType)
		{
			NodeExtensions.ToKa((ObjectBase)this)[PdfName.vn] = fieldType;
		}
		if (DictionaryAccess.EnumerateChain(sourceDictionary, true).Select((PdfDictionary entry) => DictionaryAccess.GetIndirectValue(entry, PdfName.pw, true, ObjectKind.String)).OfType<PdfString>().FirstOrDefault() is PdfString value2)
		{
			NodeExtensions.ToKa((ObjectBase)this)[PdfName.pw] = value2;
		}
		if (DictionaryAccess.GetIndirectValue(sourceDictionary, PdfName.MU, true, ObjectKind.String) is PdfString value3)
		{
			NodeExtensions.ToKa((ObjectBase)this)[PdfName.MU] = value3;
		}
		if (DictionaryAccess.GetIndirectValue(sourceDictionary, PdfName.sw, true, ObjectKind.String) is PdfString value4)
		{
			NodeExtensions.ToKa((ObjectBase)this)[PdfName.sw] = value4;
		}
		if (DictionaryAccess.EnumerateChain(sourceDictionary, true).Select((PdfDictionary entry) => DictionaryAccess.GetIndirectValue(entry, PdfName.kT, true, ObjectKind.Number)).OfType<PdfNumber>().FirstOrDefault() is PdfNumber value5 && value5.Z() != 0)
		{
			NodeExtensions.ToKa((ObjectBase)this)[PdfName.kT] = value5;
		}
	}

	/// <summary>
	/// Chooses the subclass from the inherited vn and, for Yh and p9, from inherited kT bits. A
	/// missing vn or OU gives qK. Bit 0x10000 is tested before 0x8000, so a Yh field with flags
	/// 0x18000 becomes a StampAnnotation. Any other vn raises an error built by ErrorFactory.
	/// </summary>
	internal static IStyleItem CreateFrom(PdfDictionary dictionary)
	{
		PdfName fieldType = DictionaryAccess.EnumerateChain(dictionary, true).Select((PdfDictionary entry) => (PdfName)DictionaryAccess.GetIndirectValue(entry, PdfName.vn, true, ObjectKind.Name)).FirstOrDefault((PdfName entry) => entry != null);
		if (fieldType == null || fieldType.Equals(PdfName.OU))
		{
			return qK.Z(dictionary);
		}
		if (fieldType.Equals(PdfName.Yh))
		{
			PdfNumber flags = DictionaryAccess.EnumerateChain(dictionary, true).Select((PdfDictionary entry) => DictionaryAccess.GetIndirectValue(entry, PdfName.kT, true, ObjectKind.Number)).FirstOrDefault((PdfObject entry) => entry != null) as PdfNumber;
			int num = flags?.Z() ?? 0;
			if ((num & 0x10000) != 0)
			{
				return StampAnnotation.CreateFrom(dictionary);
			}
			if ((num & 0x8000) != 0)
			{
				return DK.Z(dictionary);
			}
			return fJ.Z(dictionary);
		}
		if (fieldType.Equals(PdfName.p9))
		{
			PdfNumber flags = DictionaryAccess.EnumerateChain(dictionary, true).Select((PdfDictionary entry) => DictionaryAccess.GetIndirectValue(entry, PdfName.kT, true, ObjectKind.Number)).FirstOrDefault((PdfObject entry) => entry != null) as PdfNumber;
			if (((flags?.Z() ?? 0) & 0x20000) != 0)
			{
				return BJ.Z(dictionary);
			}
			return ItemGroup2.Create(dictionary);
		}
		if (fieldType.Equals(PdfName.aS))
		{
			return ElementHost.CreateFrom(dictionary);
		}
		throw ErrorFactory.CreateWithName(dictionary, PdfName.bw, fieldType, ObjectKind.Name);
	}
}
