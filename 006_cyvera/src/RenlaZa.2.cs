/*
 * Defines a shared set of XML namespaces with helpers that build elements in them, and a wrapper
 * that reads and writes the entries of one attachment dictionary. Every property accessor of
 * RichTextValue works directly on the wrapped dictionary held in ett, so changes are visible at
 * once to anything else holding that dictionary. Display names and embedded content are looked up
 * under several keys in an order that depends on the operating system. Attachments are created
 * through FromDictionary, CreateEmpty or FromFile, and FromFile chains CreateEmpty, SetDisplayName
 * and LoadContentFromFile before filling in file metadata.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

/// <summary>
/// Namespaces are public static mutable fields initialised from ResourceStringDecoder when the
/// class is first used; code that reassigns one changes it for every caller.
/// </summary>
internal static class XmlNamespaces
{
	public static XNamespace MainNamespace = ResourceStringDecoder.GetString(508078869);

	public static XNamespace PartNamespace = ResourceStringDecoder.GetString(508079064);

	public static XNamespace ReferenceNamespace = ResourceStringDecoder.GetString(508079003);

	public static XNamespace LinkNamespace = ResourceStringDecoder.GetString(508078629);

	public static XNamespace ExtendedNamespace = ResourceStringDecoder.GetString(508093298);

	public static XNamespace BaseNamespace = ResourceStringDecoder.GetString(508078822);

	public static XNamespace DocumentNamespace = ResourceStringDecoder.GetString(508078769);

	public static XNamespace TypeNamespace = ResourceStringDecoder.GetString(508122494);

	public static XNamespace MetadataNamespace = ResourceStringDecoder.GetString(508122374);

	public static XNamespace EntryNamespace = ResourceStringDecoder.GetString(508122574);

	public static XNamespace KeyNamespace = ResourceStringDecoder.GetString(508122509);

	public static XNamespace PropertyNamespace = ResourceStringDecoder.GetString(508122185);

	public static XNamespace OptionNamespace = ResourceStringDecoder.GetString(508122118);

	public static XNamespace IndexNamespace = ResourceStringDecoder.GetString(508122356);

	public static XNamespace DataNamespace = ResourceStringDecoder.GetString(508122328);

	public static XNamespace ExtensionNamespace = ResourceStringDecoder.GetString(508122244);

	public static XNamespace ExpressionNamespace = ResourceStringDecoder.GetString(508123007);

	public static XNamespace NoteNamespace = ResourceStringDecoder.GetString(508122938);

	public static XNamespace HeaderNamespace = ResourceStringDecoder.GetString(508123129);

	public static XNamespace QueryNamespace = ResourceStringDecoder.GetString(508088072);

	public static XNamespace AttributeNamespace = ResourceStringDecoder.GetString(508168976);

	public static XNamespace SchemaNamespace = ResourceStringDecoder.GetString(508088439);

	public static XNamespace ProfileNamespace = ResourceStringDecoder.GetString(508123067);

	public static XNamespace GroupNamespace = ResourceStringDecoder.GetString(508122722);

	public static XNamespace KindNamespace = ResourceStringDecoder.GetString(508122690);

	public static XNamespace TargetNamespace = ResourceStringDecoder.GetString(508078822);

	public static XNamespace JobNamespace = ResourceStringDecoder.GetString(508122674);

	/// <summary>
	/// Converting string.Empty yields XNamespace.None, so names built from this field carry no
	/// namespace.
	/// </summary>
	public static XNamespace EmptyNamespace = string.Empty;

	/// <summary>
	/// Static initialisers run in textual order, so this map must stay below the fields it
	/// references; moved above them, its entries would hold null namespaces.
	/// </summary>
	public static Dictionary<string, XNamespace> PrefixNamespaces = new Dictionary<string, XNamespace>
	{
		{
			ResourceStringDecoder.GetString(508089839),
			MainNamespace
		},
		{
			ResourceStringDecoder.GetString(508122872),
			DocumentNamespace
		},
		{
			ResourceStringDecoder.GetString(508072777),
			TypeNamespace
		},
		{
			ResourceStringDecoder.GetString(508072787),
			MetadataNamespace
		},
		{
			ResourceStringDecoder.GetString(508180155),
			KeyNamespace
		}
	};

	public static XElement CreateMainElement(string name)
	{
		// Builds the XName from the namespace URI string; the other Create helpers below follow
		// the same pattern with their own namespace.
		return new XElement(XName.Get(name, MainNamespace.NamespaceName));
	}

	public static XElement CreateExtensionElement(string name)
	{
		return new XElement(XName.Get(name, ExtensionNamespace.NamespaceName));
	}

	public static XElement CreateExpressionElement(string name)
	{
		return new XElement(XName.Get(name, ExpressionNamespace.NamespaceName));
	}

	public static XElement CreateNoteElement(string name)
	{
		return new XElement(XName.Get(name, NoteNamespace.NamespaceName));
	}

	public static XElement CreateElement(string name, XNamespace ns)
	{
		return new XElement(XName.Get(name, ns.NamespaceName));
	}

	/// <summary>
	/// The element gets no namespace at all, unlike CreateElement with EmptyNamespace, which gives
	/// the same result by a longer path.
	/// </summary>
	public static XElement CreateUnqualifiedElement(string name)
	{
		return new XElement(XName.Get(name));
	}
}

internal sealed partial class RichTextValue : ObjectBase
{
	/// <summary>
	/// Wraps the given dictionary and registers this wrapper with it; the two collections read and
	/// write that same dictionary rather than a copy.
	/// </summary>
	private RichTextValue(PdfDictionary dictionary)
	{
		ett = dictionary;
		((ObjectOwner)ett).Z((ObjectBase)this);
		etv = new C(this);
		etu = new AttachmentList(ett);
	}

	internal override ObjectOwner GetStore()
	{
		return ett;
	}

	public na GetItemKind()
	{
		// A missing value and the KU value both map to Invalid, as does any name not matched
		// below.
		PdfName state = (PdfName)DictionaryAccess.GetIndirectValue(ett, PdfName.UA, true, new ObjectKind[] { ObjectKind.Name });
		if (state == null || PdfName.KU.Equals(state))
		{
			return na.Invalid;
		}
		if (PdfName.dC.Equals(state))
		{
			return na.Active;
		}
		if (PdfName.Ig.Equals(state))
		{
			return na.Hidden;
		}
		if (PdfName.EA.Equals(state))
		{
			return na.Invisible;
		}
		if (PdfName.tw.Equals(state))
		{
			return na.NoView;
		}
		if (PdfName.jB.Equals(state))
		{
			return na.ContentsForPrintOnly;
		}
		if (PdfName.mn.Equals(state))
		{
			return na.ContentsForViewOnly;
		}
		if (PdfName.gS.Equals(state))
		{
			return na.ContentsForPrintAndView;
		}
		return na.Invalid;
	}

	/// <summary>
	/// Writing Invalid, or any value without a case here, removes the key, so a later GetItemKind
	/// returns Invalid.
	/// </summary>
	public void SetItemKind(na kind)
	{
		switch (kind)
		{
		case na.Active:
			ett[PdfName.UA] = PdfName.dC;
			return;
		case na.Hidden:
			ett[PdfName.UA] = PdfName.Ig;
			return;
		case na.NoView:
			ett[PdfName.UA] = PdfName.tw;
			return;
		case na.ContentsForPrintOnly:
			ett[PdfName.UA] = PdfName.jB;
			// Print-only content also needs a security entry, so a default one is created if none
			// exists; an existing entry is left untouched.
			if (GetSecurity() == null)
			{
				ett[PdfName.VB] = NodeExtensions.ToKa(PersonName.CreateDefault());
			}
			return;
		case na.ContentsForViewOnly:
			ett[PdfName.UA] = PdfName.mn;
			return;
		case na.ContentsForPrintAndView:
			ett[PdfName.UA] = PdfName.gS;
			return;
		case na.Invisible:
			// Invisible can be read by GetItemKind but never written; the exception is thrown
			// before the dictionary is touched.
			throw ExceptionFactory.NotSupportedFormatted(ResourceStringDecoder.GetString(508450794), ResourceStringDecoder.GetString(508450807));
		}
		ett.Remove(PdfName.UA);
	}

	public string GetTitle()
	{
		return (DictionaryAccess.GetIndirectValue(ett, PdfName.Tg, true, new ObjectKind[] { ObjectKind.String }) as PdfString)?.ToString();
	}

	public void SetTitle(string title)
	{
		// Null and empty titles both remove the key rather than storing an empty string.
		if (string.IsNullOrEmpty(title))
		{
			ett.Remove(PdfName.Tg);
		}
		else
		{
			ett[PdfName.Tg] = PdfString.FromText(title);
		}
	}

	/// <summary>
	/// Returns the first stream value found in the XB sub-dictionary. AU and eT are always tried
	/// first; the order of F0, tB and PU then depends on the platform. Non-stream values under
	/// these keys are skipped, and null is returned when XB or every key is absent.
	/// </summary>
	public DocumentProperties GetContentStream()
	{
		PdfDictionary files = (PdfDictionary)DictionaryAccess.GetIndirectValue(ett, PdfName.XB, true, new ObjectKind[] { ObjectKind.Dictionary });
		if (files == null)
		{
			return null;
		}
		if (DictionaryAccess.GetIndirectValue(files, PdfName.AU, true, new ObjectKind[] { ObjectKind.Stream }) is XmlBinaryContent stream)
		{
			return DocumentProperties.Wrap(stream.Owner());
		}
		if (DictionaryAccess.GetIndirectValue(files, PdfName.eT, true, new ObjectKind[] { ObjectKind.Stream }) is XmlBinaryContent stream2)
		{
			return DocumentProperties.Wrap(stream2.Owner());
		}
		if (ResourceCatalog.IsUnix())
		{
			if (DictionaryAccess.GetIndirectValue(files, PdfName.F0, true, new ObjectKind[] { ObjectKind.Stream }) is XmlBinaryContent stream3)
			{
				return DocumentProperties.Wrap(stream3.Owner());
			}
			if (DictionaryAccess.GetIndirectValue(files, PdfName.tB, true, new ObjectKind[] { ObjectKind.Stream }) is XmlBinaryContent stream4)
			{
				return DocumentProperties.Wrap(stream4.Owner());
			}
			if (DictionaryAccess.GetIndirectValue(files, PdfName.PU, true, new ObjectKind[] { ObjectKind.Stream }) is XmlBinaryContent stream5)
			{
				return DocumentProperties.Wrap(stream5.Owner());
			}
		}
		else if (ResourceCatalog.IsWindows())
		{
			if (DictionaryAccess.GetIndirectValue(files, PdfName.PU, true, new ObjectKind[] { ObjectKind.Stream }) is XmlBinaryContent stream6)
			{
				return DocumentProperties.Wrap(stream6.Owner());
			}
			if (DictionaryAccess.GetIndirectValue(files, PdfName.tB, true, new ObjectKind[] { ObjectKind.Stream }) is XmlBinaryContent stream7)
			{
				return DocumentProperties.Wrap(stream7.Owner());
			}
			if (DictionaryAccess.GetIndirectValue(files, PdfName.F0, true, new ObjectKind[] { ObjectKind.Stream }) is XmlBinaryContent stream8)
			{
				return DocumentProperties.Wrap(stream8.Owner());
			}
		}
		else
		{
			if (DictionaryAccess.GetIndirectValue(files, PdfName.tB, true, new ObjectKind[] { ObjectKind.Stream }) is XmlBinaryContent stream9)
			{
				return DocumentProperties.Wrap(stream9.Owner());
			}
			if (DictionaryAccess.GetIndirectValue(files, PdfName.F0, true, new ObjectKind[] { ObjectKind.Stream }) is XmlBinaryContent stream10)
			{
				return DocumentProperties.Wrap(stream10.Owner());
			}
			if (DictionaryAccess.GetIndirectValue(files, PdfName.PU, true, new ObjectKind[] { ObjectKind.Stream }) is XmlBinaryContent stream11)
			{
				return DocumentProperties.Wrap(stream11.Owner());
			}
		}
		return null;
	}

	/// <summary>
	/// Each call reads VB again and wraps it anew, so the result reflects the dictionary at the
	/// time of the call.
	/// </summary>
	public PersonName GetSecurity()
	{
		if (DictionaryAccess.GetIndirectValue(ett, PdfName.VB, true, new ObjectKind[] { ObjectKind.Dictionary }) is PdfDictionary security)
		{
			return PersonName.FromDictionary(security);
		}
		return null;
	}

	public bool IsFlagged()
	{
		// A missing xn value falls back to PdfName.Empty, which never equals QU, so the default is
		// false.
		return PdfName.QU.Equals(DictionaryAccess.GetValueOrDefault(ett, PdfName.xn, PdfName.Empty));
	}

	public void SetFlagged(bool flagged)
	{
		if (flagged)
		{
			ett[PdfName.xn] = PdfName.QU;
		}
		else
		{
			// Clearing the flag deletes the key rather than storing another name, matching the
			// missing-key default of IsFlagged.
			ett.Remove(PdfName.xn);
		}
	}

	public bool IsLocked()
	{
		// A missing Ud value defaults to false; SetLocked(false) removes the key so that default
		// applies again.
		return DictionaryAccess.GetValueOrDefault(ett, PdfName.Ud, BooleanObject.ForFalse()).GetValue();
	}

	public void SetLocked(bool locked)
	{
		if (locked)
		{
			ett[PdfName.Ud] = BooleanObject.ForTrue();
		}
		else
		{
			ett.Remove(PdfName.Ud);
		}
	}

	/// <summary>
	/// Uses the same key order as GetContentStream, but reads string values from this dictionary
	/// itself. AU is decoded from its raw bytes; every other key is decoded with the encoding from
	/// ColorFactory.u().
	/// </summary>
	public string GetDisplayName()
	{
		if (DictionaryAccess.GetIndirectValue(ett, PdfName.AU, true, new ObjectKind[] { ObjectKind.String }) is PdfString name)
		{
			return PdfString.DecodeBytes(name.ToBytes());
		}
		if (DictionaryAccess.GetIndirectValue(ett, PdfName.eT, true, new ObjectKind[] { ObjectKind.String }) is PdfString name2)
		{
			return name2.ToTextWithEncoding(ColorFactory.u());
		}
		if (ResourceCatalog.IsUnix())
		{
			if (DictionaryAccess.GetIndirectValue(ett, PdfName.F0, true, new ObjectKind[] { ObjectKind.String }) is PdfString name3)
			{
				return name3.ToTextWithEncoding(ColorFactory.u());
			}
			if (DictionaryAccess.GetIndirectValue(ett, PdfName.tB, true, new ObjectKind[] { ObjectKind.String }) is PdfString name4)
			{
				return name4.ToTextWithEncoding(ColorFactory.u());
			}
			if (DictionaryAccess.GetIndirectValue(ett, PdfName.PU, true, new ObjectKind[] { ObjectKind.String }) is PdfString name5)
			{
				return name5.ToTextWithEncoding(ColorFactory.u());
			}
		}
		else if (ResourceCatalog.IsWindows())
		{
			if (DictionaryAccess.GetIndirectValue(ett, PdfName.PU, true, new ObjectKind[] { ObjectKind.String }) is PdfString name6)
			{
				return name6.ToTextWithEncoding(ColorFactory.u());
			}
			if (DictionaryAccess.GetIndirectValue(ett, PdfName.tB, true, new ObjectKind[] { ObjectKind.String }) is PdfString name7)
			{
				return name7.ToTextWithEncoding(ColorFactory.u());
			}
			if (DictionaryAccess.GetIndirectValue(ett, PdfName.F0, true, new ObjectKind[] { ObjectKind.String }) is PdfString name8)
			{
				return name8.ToTextWithEncoding(ColorFactory.u());
			}
		}
		else
		{
			if (DictionaryAccess.GetIndirectValue(ett, PdfName.tB, true, new ObjectKind[] { ObjectKind.String }) is PdfString name9)
			{
				return name9.ToTextWithEncoding(ColorFactory.u());
			}
			if (DictionaryAccess.GetIndirectValue(ett, PdfName.F0, true, new ObjectKind[] { ObjectKind.String }) is PdfString name10)
			{
				return name10.ToTextWithEncoding(ColorFactory.u());
			}
			if (DictionaryAccess.GetIndirectValue(ett, PdfName.PU, true, new ObjectKind[] { ObjectKind.String }) is PdfString name11)
			{
				return name11.ToTextWithEncoding(ColorFactory.u());
			}
		}
		return null;
	}

	public void SetDisplayName(string name)
	{
		// Empty strings are rejected as well as null, both with ArgumentNullException.
		if (string.IsNullOrEmpty(name))
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508450783));
		}
		// The name is written under AU as text and under eT as hexadecimal bytes, and the three
		// platform-specific keys are removed, so GetDisplayName afterwards always returns the AU
		// value.
		ett[PdfName.AU] = PdfString.FromText(name);
		ett[PdfName.eT] = PdfString.FromBytes(ObjectResolver.Z(ColorFactory.Z(), name), PdfEncoding.Hexadecimal);
		ett.Remove(PdfName.tB);
		ett.Remove(PdfName.F0);
		ett.Remove(PdfName.PU);
	}

	public AttachmentList GetChildren()
	{
		return etu;
	}

	/// <summary>
	/// Finds this attachment's key in the owning collection by reference equality, reads a number
	/// from that key, and returns the child view of the root whose SortOrder equals it. Null is
	/// returned when there is no owner, no root, no matching key or no number.
	/// </summary>
	public DocumentView FindByKeyIndex()
	{
		if (((ChangeTracker)ett).EnsureWritable() == null || ((ChangeTracker)ett).EnsureWritable().iye() == null)
		{
			return null;
		}
		PdfDictionary root = ((ChangeTracker)ett).EnsureWritable().iye().klu();
		if (root == null)
		{
			return null;
		}
		KeyValuePair<PdfString, RichTextValue> keyValuePair = Enumerable.FirstOrDefault(((ChangeTracker)ett).EnsureWritable().ixv(), (KeyValuePair<PdfString, RichTextValue> pair) => ReferenceEquals(pair.Value, this));
		// When nothing matches, FirstOrDefault yields a pair with a null key and value, which
		// equals the default pair.
		if (keyValuePair.Equals(default(KeyValuePair<PdfString, RichTextValue>)))
		{
			return null;
		}
		int? index = null;
		string text = keyValuePair.Key.ToString().TrimStart(Array.Empty<char>());
		if (text.StartsWith(ResourceStringDecoder.GetString(508132632)))
		{
			// Digits are taken from index 1 up to the first '>'. With '>' at index 3, Substring(1,
			// 2) reads two characters; if they are "12", the index is 12. A '>' at index 0, or
			// text that is not an integer, leaves the index unset.
			int num = text.IndexOf('>');
			int result;
			if (num > 0 && int.TryParse(text.Substring(1, num - 1), out result))
			{
				index = result;
			}
		}
		if (!index.HasValue)
		{
			return null;
		}
		// Only direct children of the root are searched, since false is passed to
		// EnumerateChildren.
		return Enumerable.FirstOrDefault(DocumentView.Wrap(root).EnumerateChildren(false), (DocumentView view) => view.SortOrder() == index);
	}

	public ListBase<KeyValuePair<PdfString, DocumentProperties>> GetEntries()
	{
		return etv;
	}

	public Shape GetThumbnail()
	{
		if (!(DictionaryAccess.GetIndirectValue(ett, PdfName.Qw, true, new ObjectKind[] { ObjectKind.Stream }) is XmlBinaryContent stream))
		{
			return null;
		}
		return Shape.Create(stream);
	}

	public void SetThumbnail(Shape thumbnail)
	{
		if (thumbnail == null)
		{
			ett.Remove(PdfName.Qw);
		}
		else
		{
			ett[PdfName.Qw] = ((ChangeTracker)NodeExtensions.ToKa((ObjectBase)thumbnail)).GetData();
		}
	}

	/// <summary>
	/// Entries can only be added once content exists. Without content the call throws
	/// InvalidOperationException, so CreateContent or LoadContentFromFile must be called first.
	/// </summary>
	public DocumentProperties AddEntry(PdfString key)
	{
		if (key == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508450730));
		}
		if (GetContentStream() == null)
		{
			throw new InvalidOperationException(ResourceStringDecoder.GetString(508135784));
		}
		DocumentProperties res = DocumentProperties.CreateNew();
		// The new entry is stored through the list returned by GetEntries, which is the etv
		// instance built in the constructor.
		GetEntries().Add(new KeyValuePair<PdfString, DocumentProperties>(key, res));
		return res;
	}

	/// <summary>
	/// Any existing XB entries are cleared, so after this call the content sits only under eT.
	/// GetContentStream then finds it there, because AU has been removed by the clear.
	/// </summary>
	private void AttachContent(DocumentProperties content)
	{
		PdfDictionary files = (PdfDictionary)DictionaryAccess.GetIndirectValue(ett, PdfName.XB, true, new ObjectKind[] { ObjectKind.Dictionary });
		if (files == null)
		{
			files = PdfDictionary.kbu();
			ett[PdfName.XB] = files;
		}
		else
		{
			files.Clear();
		}
		files[PdfName.eT] = ((ChangeTracker)NodeExtensions.ToKa((ObjectBase)content).Z()).GetData();
	}

	public DocumentProperties CreateContent()
	{
		DocumentProperties content = DocumentProperties.CreateNew();
		AttachContent(content);
		return content;
	}

	/// <summary>
	/// The file is opened read-only and must exist, or FileStream throws before anything is
	/// attached.
	/// </summary>
	public DocumentProperties LoadContentFromFile(string path)
	{
		using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
		{
			DocumentProperties content = DocumentProperties.CreateNew();
			// The write stream is disposed before AttachContent runs, so the copied bytes are
			// flushed into the content first.
			using (Stream destination = content.OpenWriteStream(true))
			{
				fileStream.CopyTo(destination);
			}
			AttachContent(content);
			return content;
		}
	}

	/// <summary>
	/// Creates an empty VB dictionary when none exists. It then sets the given name and clears the
	/// family name on it, replacing any earlier names.
	/// </summary>
	public PersonName AddSecurityEntry(string name)
	{
		if (GetSecurity() == null)
		{
			ett[PdfName.VB] = PdfDictionary.kbu();
		}
		GetSecurity().SetGivenName(name);
		GetSecurity().SetFamilyName(null);
		return GetSecurity();
	}

	public override string ToString()
	{
		// Returns null when no name key is present, as GetDisplayName does.
		return GetDisplayName();
	}

	internal static RichTextValue FromDictionary(PdfDictionary dictionary)
	{
		// The constructor, and its registration with the dictionary, runs only when GetOrCreate
		// invokes the factory.
		return NodeExtensions.GetOrCreate((ObjectOwner)dictionary, () => new RichTextValue(dictionary));
	}

	/// <summary>
	/// The display name is the file name without its directory. The content is loaded from disk,
	/// then the size, creation time and last write time are copied from FileInfo onto it.
	/// </summary>
	internal static RichTextValue FromFile(string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508450741));
		}
		RichTextValue value = CreateEmpty();
		value.SetDisplayName(Path.GetFileName(path));
		DocumentProperties content = value.LoadContentFromFile(path);
		FileInfo fileInfo = new FileInfo(path);
		// Both SetCreated calls are separate overloads: the first receives the file length cast to
		// int, the second the creation time.
		content.SetCreated(new int?((int)fileInfo.Length));
		content.SetCreated(new DateTimeOffset?(fileInfo.CreationTime));
		content.SetModified(new DateTimeOffset?(fileInfo.LastWriteTime));
		// The extension is passed through m7.Z; the title is set only when the result differs from
		// m7.p.
		string text = m7.Z(Path.GetExtension(path));
		if (!string.Equals(text, m7.p))
		{
			content.SetTitle(text);
		}
		return value;
	}

	/// <summary>
	/// ResolveData is called on the new dictionary before it is given the IU type entry and
	/// wrapped.
	/// </summary>
	internal static RichTextValue CreateEmpty()
	{
		PdfDictionary dictionary = PdfDictionary.kbu();
		((ChangeTracker)dictionary).ResolveData();
		dictionary[PdfName.IU] = PdfName.ET;
		return new RichTextValue(dictionary);
	}
}
