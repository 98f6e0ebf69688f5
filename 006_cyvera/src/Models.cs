/*
 * Keeps a page's annotations as a live view over a PDF array, builds signature fields that record
 * which fields they lock and that drive signing, and exposes ICC-based colour spaces. Collection
 * edits write straight into the underlying array and give each added element an fL entry pointing
 * back to the owner fkb; removal clears that entry and drops fkb's cA entry once the array is
 * empty. Signing goes through SignDocument. The first call builds the signature dictionary and its
 * reference entries, then installs a PdfSigner as the document's writer, while a call on an
 * already signed field writes at once through the document's engine. The colour space reads its
 * component count and alternate space from the profile stream at array index 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal sealed class AnnotationCollection2 : ListBase3<Element3>, IList, ICollection, IEnumerable, IList<Element3>, ICollection<Element3>, IEnumerable<Element3>
{
	/// <summary>
	/// Yields nothing when there is no array. The counter enm and the array length are captured up
	/// front and checked before each step, so adding or removing annotations during a foreach
	/// throws instead of skipping or repeating entries.
	/// </summary>
	private protected override IEnumerable<Element3> EnumerateItems()
	{
		PdfArray array = ((ObjectBase)this).HqFgZ() as PdfArray;
		if (array == null)
		{
			yield break;
		}
		int version = enm;
		int count = array.Count;
		for (int index = 0; index < count; index++)
		{
			if (version != enm || count != array.Count)
			{
				throw ExceptionFactory.InvalidOperation();
			}
			// Each entry must resolve to a dictionary, and CreateFrom wraps it as an element.
			yield return Element3.CreateFrom((PdfDictionary)ArrayAccess.C(array, index, new ObjectKind[] { ObjectKind.Dictionary }));
		}
	}

	private protected override Element3 GetItem(int index)
	{
		PdfArray array = NodeExtensions.CqToBa(this);
		// With no backing array the list counts as empty, so every index, 0 included, is out of
		// range.
		if (array == null)
		{
			throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508155015));
		}
		return Element3.CreateFrom((PdfDictionary)ArrayAccess.C(array, index, new ObjectKind[] { ObjectKind.Dictionary }));
	}

	private protected override void AddItem(Element3 item)
	{
		if (item == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508155026));
		}
		// Elements whose GetResources returns something are refused, so only elements where it
		// returns null can be added.
		if (item.GetResources() != null)
		{
			throw ExceptionFactory.InvalidOperationFormattedA(new object[] { ResourceStringDecoder.GetString(508155037), ResourceStringDecoder.GetString(508155761) });
		}
		PdfArray array = ((ObjectBase)this).HqFgZ() as PdfArray;
		// When there is no array yet, GetFallback supplies one, and its result must be a PdfArray
		// for the cast to hold.
		if (array == null)
		{
			array = (PdfArray)GetFallback();
		}
		array.Add(NodeExtensions.ToKa(item).CopyWithFlag(true));
		// The back-reference is written only after the element is in the array; RemoveAtIndex
		// undoes it by removing fL.
		NodeExtensions.ToKa(item)[PdfName.fL] = NodeExtensions.ToKa(fkb).CopyWithFlag(true);
	}

	private protected override void InsertItem(int index, Element3 item)
	{
		if (item == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508155727));
		}
		if (item.GetResources() != null)
		{
			throw ExceptionFactory.InvalidOperationFormattedA(new object[] { ResourceStringDecoder.GetString(508155037), ResourceStringDecoder.GetString(508155761) });
		}
		PdfArray array = ((ObjectBase)this).HqFgZ() as PdfArray;
		if (array == null)
		{
			// Without an array only index 0 is valid, which matches inserting into an empty list.
			if (index != 0)
			{
				throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508155738));
			}
			array = (PdfArray)GetFallback();
		}
		array.Insert(index, NodeExtensions.ToKa(item).CopyWithFlag(true));
		NodeExtensions.ToKa(item)[PdfName.fL] = NodeExtensions.ToKa(fkb).CopyWithFlag(true);
	}

	private protected override void RemoveAtIndex(int index)
	{
		// The element is read before RemoveAt, because removal shifts the later indices and the
		// element is still needed for the clean-up below.
		Element3 item = this[index];
		NodeExtensions.ToKa(item).Remove(PdfName.fL);
		PdfArray array = NodeExtensions.CqToBa(this);
		array.RemoveAt(index);
		// Removing the last annotation also drops fkb's cA entry, so no empty entry is left
		// behind.
		if (array.Count == 0)
		{
			NodeExtensions.ToKa(fkb).Remove(PdfName.cA);
		}
		// Only field elements get further work: InitializeFromChildren runs on each of them, and a
		// signature field also resets the document's Fonts() state with Z(0).
		IStyleItem field = item as IStyleItem;
		if (field == null)
		{
			return;
		}
		field.InitializeFromChildren();
		if (field is ElementHost)
		{
			((ChangeTracker)((ObjectBase)fkb).HqFgZ()).EnsureWritable().Fonts()
				.Z(0);
		}
	}

	/// <summary>
	/// Builds the box from origin (x, y) and the given size. The square is added before its
	/// geometry and layer settings are applied, so those calls act on an element that is already
	/// linked to the owner; C() runs after all the settings.
	/// </summary>
	public ShapeElement5 AddSquare(double x, double y, double width, double height)
	{
		Box box = Box.FromOriginSize(x, y, new Dimensions(width, height));
		ShapeElement5 square = ShapeElement5.CreateDefault();
		Add(square);
		square.SetPoints(box);
		square.GetLayer().Z(0.0);
		square.GetLayer().Z(new ColorEntry?(ColorDefaults.b));
		square.GetLayer().Z(Behavior.Solid);
		square.GetLayer().C();
		return square;
	}

	public IconAnnotation AddFileAttachment(double x, double y, string path)
	{
		// A zero-size box places the icon at (x, y) alone, for example (100, 200) gives a box with
		// width and height 0.
		Box box = Box.FromOriginSize(x, y, new Dimensions(0.0, 0.0));
		IconAnnotation annotation = IconAnnotation.CreateDefault();
		((AnnotationBase)annotation).u(ResourceStringDecoder.GetString(508155685));
		Add(annotation);
		// Sets flag bit 28 on the annotation before its position, contents and appearance are set.
		annotation.SetFlag(true, 28);
		annotation.SetPoints(box);
		annotation.CreateTextContents(path).CreateContent();
		annotation.GetAppearanceCache().Z(IconKind.Paperclip);
		// The colour uses the GetSingle space with fixed components; the same values appear in
		// AddAttachmentWithContent, so both attachment kinds look alike.
		annotation.GetAppearanceCache().Z(new ColorEntry?(new ColorEntry(NumericValue.GetSingle(), 0.25, 0.333328, 1.0)));
		annotation.GetAppearanceCache().C();
		return annotation;
	}

	public IconAnnotation AddAttachmentWithContent(double x, double y, string path)
	{
		Box box = Box.FromOriginSize(x, y, new Dimensions(0.0, 0.0));
		// The file is read before the annotation is created or added, so a failed read throws and
		// leaves the collection unchanged.
		RichTextValue file = RichTextValue.FromFile(path);
		IconAnnotation annotation = IconAnnotation.CreateDefault();
		((AnnotationBase)annotation).u(ResourceStringDecoder.GetString(508155685));
		Add(annotation);
		annotation.SetFlag(true, 28);
		annotation.SetPoints(box);
		annotation.SetContentsObject(file);
		annotation.GetAppearanceCache().Z(IconKind.Paperclip);
		annotation.GetAppearanceCache().Z(new ColorEntry?(new ColorEntry(NumericValue.GetSingle(), 0.25, 0.333328, 1.0)));
		annotation.GetAppearanceCache().C();
		return annotation;
	}
}
/// <summary>
/// Signature form field. Its Layer is a PointSymbolizer that SignDocument and Reset rebuild, and
/// its signature dictionary sits under fU.
/// </summary>
internal sealed class ElementHost : IStyleItem
{
	private ElementHost(PdfDictionary dictionary)
		: base(dictionary)
	{
		Layer = new PointSymbolizer(this);
	}

	public PointSymbolizer GetLayer()
	{
		return (PointSymbolizer)Layer;
	}

	public override LayerKind2 InitializeFromChildren()
	{
		// Always reports the Signature kind, whatever the field's contents.
		return LayerKind2.Signature;
	}

	public StringListView GetSignatureInfo()
	{
		// Reads the Q0 dictionary and returns null when it is missing or not a dictionary.
		PdfDictionary dictionary = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.Q0, true, new ObjectKind[] { ObjectKind.Dictionary }) as PdfDictionary;
		if (dictionary == null)
		{
			return null;
		}
		return StringListView.Create(dictionary);
	}

	public void SetSignatureInfo(StringListView info)
	{
		// Only null is accepted, and it clears Q0. A new Q0 is set through ClearOwnArray or the
		// CreateSignatureInfo methods.
		if (info != null)
		{
			throw new InvalidOperationException(ResourceStringDecoder.GetString(508162211));
		}
		NodeExtensions.ToKa(this).Remove(PdfName.Q0);
	}

	public bool IsReadOnly()
	{
		// IsReadOnly and SetHidden both work on flag bit 2, so setting one changes what the other
		// reports.
		return HasFlag(2);
	}

	public void SetHidden(bool value)
	{
		SetFlag(value, 2);
	}

	public PdfSignature GetSignatureResult()
	{
		return (PdfSignature)ReadSecondaryValue();
	}

	public void SetSignatureResult(PdfSignature signature)
	{
		WriteSecondaryValue(signature);
	}

	public StringListView ClearOwnArray()
	{
		// Replaces any existing Q0 with a new empty dictionary and marks the returned view with
		// SetFlag(true).
		PdfDictionary dictionary = PdfDictionary.kbu();
		NodeExtensions.ToKa(this)[PdfName.Q0] = dictionary.CopyWithFlag(true);
		StringListView info = StringListView.Create(dictionary);
		info.SetFlag(true);
		return info;
	}

	public StringListView CreateSignatureInfoFromFields(IStyleItem[] fields)
	{
		return CreateSignatureInfoFromFieldSequence(false, (IEnumerable<IStyleItem>)fields);
	}

	public StringListView CreateSignatureInfoFromFieldArray(bool flag, IStyleItem[] fields)
	{
		return CreateSignatureInfoFromFieldSequence(flag, (IEnumerable<IStyleItem>)fields);
	}

	public StringListView CreateSignatureInfoFromFieldSequence(bool flag, IEnumerable<IStyleItem> fields)
	{
		// A null or empty sequence throws ArgumentNullException in both cases. Any earlier Q0 is
		// replaced, not merged.
		if (fields == null || !fields.Any())
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508162926));
		}
		PdfDictionary dictionary = PdfDictionary.kbu();
		NodeExtensions.ToKa(this)[PdfName.Q0] = dictionary.CopyWithFlag(true);
		StringListView info = StringListView.Create(dictionary);
		// The flag argument goes to SetAltFlag; the convenience overloads pass false.
		info.SetAltFlag(flag);
		foreach (IStyleItem field in fields)
		{
			info.Add(field);
		}
		return info;
	}

	public StringListView CreateSignatureInfoFromFieldSequence(bool flag, IEnumerable<string> names)
	{
		if (names == null || !names.Any())
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508162937));
		}
		PdfDictionary dictionary = PdfDictionary.kbu();
		NodeExtensions.ToKa(this)[PdfName.Q0] = dictionary.CopyWithFlag(true);
		StringListView info = StringListView.Create(dictionary);
		info.SetAltFlag(flag);
		foreach (string name in names)
		{
			info.Add(name);
		}
		return info;
	}

	public StringListView CreateSignatureInfoFromNameArray(bool flag, string[] names)
	{
		return CreateSignatureInfoFromFieldSequence(flag, (IEnumerable<string>)names);
	}

	public StringListView CreateSignatureInfoFromFieldSequenceDefault(IEnumerable<IStyleItem> fields)
	{
		return CreateSignatureInfoFromFieldSequence(false, fields);
	}

	public StringListView CreateSignatureInfoFromFieldSequenceDefault(IEnumerable<string> names)
	{
		return CreateSignatureInfoFromFieldSequence(false, names);
	}

	public StringListView CreateSignatureInfoFromNameArrayDefault(string[] names)
	{
		return CreateSignatureInfoFromFieldSequence(false, (IEnumerable<string>)names);
	}

	public PdfSignature SignWithCallback(Func<Stream, byte[]> signer, SignatureSubFilter subFilter, int size)
	{
		if (signer == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508162884));
		}
		// Wraps the callback in a PdfStream carrying the sub-filter and the byte size to reserve,
		// then follows the common signing path.
		return SignDocument(new PdfStream(stream => signer(stream), subFilter, size));
	}

	public PdfSignature SignDocument(PdfStream options)
	{
		if (options == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508162895));
		}
		Document2 document = ((ChangeTracker)((ObjectBase)this).HqFgZ()).EnsureWritable();
		// Only one signing may be pending: a document that already has a writer refuses a second
		// one.
		if (document.Writer() != null)
		{
			throw new InvalidOperationException(ResourceStringDecoder.GetString(508162906));
		}
		// The field must already be in the document's field list, for example added through the
		// annotation collection, or signing throws.
		if (!document.Fonts().Z()
			.Contains(this))
		{
			throw new InvalidOperationException(ResourceStringDecoder.GetString(508163041));
		}
		if (GetSignatureResult() == null)
		{
			// When options.idh() has a value, no other signature field may exist in the document;
			// the field being signed does not count, as IsOtherSignatureField shows.
			if (options.idh().HasValue && document.Fonts().Z().Any<IStyleItem>(IsOtherSignatureField))
			{
				throw new InvalidOperationException(ResourceStringDecoder.GetString(508162995));
			}
			PdfSignature signature = PdfSignature.Create(options.idm(), options.NKFgZ());
			// Links the new signature dictionary under fU in gmg, which is where
			// ReadSecondaryValue later finds it.
			gmg[PdfName.fU] = ((ObjectBase)signature).HqFgZ().CopyWithFlag(true);
			document.Fonts().Z(3);
			PdfDictionary reference = PdfDictionary.kbu();
			if (!string.IsNullOrEmpty(options.Z()))
			{
				reference[PdfName.T2] = PdfName.Z(options.Z());
			}
			if (!string.IsNullOrEmpty(options.u()))
			{
				reference[PdfName.zR] = PdfString.FromText(options.u());
			}
			// The bR entry is written only when a T2 name or a zR text was given, so empty option
			// strings add nothing.
			if (reference.Count > 0)
			{
				NodeExtensions.ToKa(signature)[PdfName.bR] = PdfDictionary.Z(new NamedReference2[] { new NamedReference2(PdfName.QA, reference) });
			}
			signature.Reason = options.C();
			signature.SigningTime = options.idi();
			signature.ContactInfo = options.U();
			signature.SignerName = options.b();
			signature.Location = options.D();
			if (options.idh().HasValue)
			{
				NodeExtensions.ToKa(signature)[PdfName.QR] = PdfArray.Z();
				PdfDictionary transform = PdfDictionary.kbu();
				transform[PdfName.lw] = PdfName.ZB;
				PdfDictionary parameters = PdfDictionary.kbu();
				transform[PdfName.ow] = parameters;
				parameters[PdfName.fU] = PdfName.Z(ResourceStringDecoder.GetString(508162766));
				// Maps the option to the fL number: None gives 1, FillForms gives 2,
				// ModifyAnnotations gives 3; any other value leaves fL unset.
				switch (options.idh().Value)
				{
				case ColorSpaceFlag.None:
					parameters[PdfName.fL] = PdfNumber.Z(1);
					break;
				case ColorSpaceFlag.FillForms:
					parameters[PdfName.fL] = PdfNumber.Z(2);
					break;
				case ColorSpaceFlag.ModifyAnnotations:
					parameters[PdfName.fL] = PdfNumber.Z(3);
					break;
				}
				// SHA1 selects LS and every other hash algorithm selects t2; the lock reference
				// below uses the same rule.
				transform[PdfName.Sg] = ((options.idj() == HashAlgorithmKind.SHA1) ? PdfName.LS : PdfName.t2);
				signature.GetCertificates().Add(ICertificateInfo.Z(transform));
				// The document's Ey dictionary is created if missing or emptied if present, so
				// afterwards its ZB entry holds only this signature.
				PdfDictionary permissions = DictionaryAccess.GetIndirectValue(document.Properties(), PdfName.Ey, true, new ObjectKind[] { ObjectKind.Dictionary }) as PdfDictionary;
				if (permissions == null)
				{
					permissions = PdfDictionary.kbu();
					document.Properties()[PdfName.Ey] = permissions;
				}
				else
				{
					permissions.Clear();
				}
				permissions[PdfName.ZB] = NodeExtensions.ToKa(signature).CopyWithFlag(true);
			}
			if (GetSignatureInfo() != null)
			{
				// The QR array may already exist from the branch above; it is created here only
				// when it is missing, so both references end up in one array.
				if (signature.GetCertificates() == null)
				{
					NodeExtensions.ToKa(signature)[PdfName.QR] = PdfArray.Z();
				}
				PdfDictionary lockReference = PdfDictionary.kbu();
				lockReference[PdfName.lw] = PdfName.pT;
				// Copies the field's Q0 lock dictionary through Z(true) and adds the same fU name
				// used by the certification transform.
				PdfDictionary lockParameters = NodeExtensions.ToKa(GetSignatureInfo()).Z(true);
				lockParameters[PdfName.fU] = PdfName.Z(ResourceStringDecoder.GetString(508162766));
				lockReference[PdfName.ow] = lockParameters.CopyWithFlag(true);
				lockReference[PdfName.Ig] = ((ChangeTracker)document.Properties()).GetData();
				lockReference[PdfName.Sg] = ((options.idj() == HashAlgorithmKind.SHA1) ? PdfName.LS : PdfName.t2);
				signature.GetCertificates().Add(ICertificateInfo.Z(lockReference));
			}
			// The reference array is set read-only once all entries are added.
			if (signature.GetCertificates() != null)
			{
				((ChangeTracker)((ObjectBase)signature.GetCertificates()).HqFgZ()).SetReadOnly(true);
			}
			// Appearance layers are built from the options before the signer is installed, and the
			// signer created with false is set as the document's writer rather than writing now.
			GetLayer().BuildLayers(options);
			document.SetWriter(new PdfSigner(options, this, false));
			return signature;
		}
		// For a field that is already signed, a signer created with true writes immediately
		// through the document's engine, and the stored signature is read back and returned.
		PdfSigner signer = new PdfSigner(options, this, true);
		signer.Write(document.Engine());
		return GetSignatureResult();
	}

	public PdfSignature SignWithData(object data)
	{
		return SignDocument(new PdfStream(data));
	}

	public PdfSignature SignWithPaths(string certificatePath, string password)
	{
		return SignDocument(new PdfStream(certificatePath, password));
	}

	public PdfSignature SignWithTimestampSource(TimeStampClient client)
	{
		if (client == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508162776));
		}
		// Timestamp signing always uses the RFC3161 sub-filter and reserves the size the client
		// estimates for its token.
		return SignDocument(new PdfStream(stream => client.RequestTimeStamp(stream), SignatureSubFilter.RFC3161, client.EstimateTokenSize()));
	}

	private protected override object ReadSecondaryValue()
	{
		// Returns null when fU is missing or not a dictionary.
		PdfDictionary dictionary = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.fU, true, new ObjectKind[] { ObjectKind.Dictionary }) as PdfDictionary;
		if (dictionary == null)
		{
			return null;
		}
		return PdfSignature.FromDictionary(dictionary);
	}

	private protected override void WriteSecondaryValue(object value)
	{
		// Only null is accepted. Clearing removes fU, resets the document's Fonts() state with
		// Z(0) and calls C() on the layer.
		if (value != null)
		{
			throw new InvalidOperationException(ResourceStringDecoder.GetString(508162723));
		}
		gmg.Remove(PdfName.fU);
		((ChangeTracker)gmg).EnsureWritable().Fonts().Z(0);
		Layer.C();
	}

	internal override Element3 CreateChild(Document2 document)
	{
		// Layer.u() runs before the copy is made. The new field's data is accepted into the target
		// document before CopyFrom fills it from this field.
		Layer.u();
		ElementHost field = CreateSignatureField();
		((ChangeTracker)NodeExtensions.ToKa(field)).GetData().Accept(document);
		field.CopyFrom(this);
		return field;
	}

	internal override void Reset()
	{
		GetLayer().BuildLayers(null);
	}

	internal static ElementHost CreateFrom(PdfDictionary dictionary)
	{
		return NodeExtensions.GetOrCreate<ElementHost>(dictionary, () => new ElementHost(dictionary));
	}

	internal static ElementHost CreateSignatureField()
	{
		PdfDictionary dictionary = PdfDictionary.kbu();
		dictionary.ResolveData();
		// Every new field gets fresh bw and vn names and a new Guid string under w2, so two
		// created fields never share a w2 value.
		dictionary[PdfName.bw] = PdfName.xd;
		dictionary[PdfName.vn] = PdfName.aS;
		dictionary[PdfName.w2] = PdfString.FromText(Guid.NewGuid().ToString());
		return CreateFrom(dictionary);
	}

	private bool IsOtherSignatureField(IStyleItem field)
	{
		// True for any other ElementHost instance, compared by reference, and false for this field
		// and for non-signature fields.
		if (field is ElementHost)
		{
			return !ReferenceEquals(this, field);
		}
		return false;
	}
}
internal sealed class IccBasedColorSpace : NumericValue
{
	private IccBasedColorSpace(PdfArray array)
		: base(array)
	{
	}

	public override ColorFamily GetColorSpaceFamily()
	{
		return ColorFamily.ICCBased;
	}

	private XmlBinaryContent GetProfileStream()
	{
		// The profile stream must sit at array index 1 and be a stream.
		return (XmlBinaryContent)ArrayAccess.C(NodeExtensions.ToBa(this), 1, new ObjectKind[] { ObjectKind.Stream });
	}

	public override int GetComponentCount()
	{
		// G2 is read as a required number from the profile stream's dictionary, with no default.
		return ((PdfNumber)DictionaryAccess.GetIndirectValue(GetProfileStream().Owner(), PdfName.G2, new ObjectKind[] { ObjectKind.Number })).Z();
	}

	public NumericValue GetAlternateSpace()
	{
		// IA may be a name or an array. When it is absent, the component count decides: 3 gives
		// GetSingle, 4 gives GetDouble, and any other count gives GetContext.
		PdfObject alternate = DictionaryAccess.GetIndirectValue(GetProfileStream().Owner(), PdfName.IA, true, new ObjectKind[] { ObjectKind.Array, ObjectKind.Name });
		PdfName name = alternate as PdfName;
		if (name != null)
		{
			return NumericValue.FromType(name);
		}
		PdfArray array = alternate as PdfArray;
		if (array != null)
		{
			return NumericValue.FromNode(array);
		}
		if (GetComponentCount() == 3)
		{
			return NumericValue.GetSingle();
		}
		if (GetComponentCount() == 4)
		{
			return NumericValue.GetDouble();
		}
		return NumericValue.GetContext();
	}

	internal override bool TryGetValues(double[] values, out double first, out double second, out double third)
	{
		// Colour conversion is handed to the alternate space, so its results follow that space's
		// rules.
		return GetAlternateSpace().TryGetValues(values, out first, out second, out third);
	}

	internal override ColorEntry GetInitialColor()
	{
		// One zero per component, for example 3 components give {0, 0, 0}.
		return new ColorEntry(this, (PageMarginsBase)null, Enumerable.Repeat(0.0, GetComponentCount()).ToArray());
	}

	internal override double[] GetDefaultDecode()
	{
		// Builds a 0-then-1 pair for each component: with 3 components i runs from 0 to 5 and i %
		// 2 gives {0, 1, 0, 1, 0, 1}.
		return Enumerable.Range(0, GetComponentCount() * 2).Select(i => (double)(i % 2)).ToArray();
	}

	public static IccBasedColorSpace FromNode(PdfArray array)
	{
		// The wrapper is obtained through GetOrCreate on the array, and the private constructor
		// runs only from its factory lambda.
		return NodeExtensions.GetOrCreate<IccBasedColorSpace>(array, () => new IccBasedColorSpace(array));
	}
}
