/*
 * Exposes three lists of signature validation data, stored in a dictionary under PdfName.dB in the
 * source document's properties, and merges new items into them from a signature or a store.
 * FindStorage returns null while no such dictionary exists. EnsureStorage creates an empty one and
 * attaches it.
 */
using System;
using System.Linq;

internal sealed partial class BookmarkSet : ObjectBase
{
	internal BookmarkSet(Document2 source)
	{
		this.source = source;
		this.cms = new BookmarkSet.BinaryEntryList(this);
		this.cmt = new BookmarkSet.StreamEntryList(this);
		this.cmu = new BookmarkSet.ArrayEntryList(this);
	}

	internal override ObjectOwner FindStorage
	{
		get
		{
			return this.GetResourceDictionary(false);
		}
	}

	internal override ObjectOwner EnsureStorage()
	{
		return this.GetResourceDictionary(true);
	}

	public ListBase<ByteBuffer3> GetObjects()
	{
		return this.cms;
	}

	public ListBase<CertificateWrapper> GetAnnotations()
	{
		return this.cmt;
	}

	public ListBase<ByteArrayHolder> GetWidgets()
	{
		return this.cmu;
	}

	private PdfDictionary GetResourceDictionary(bool create)
	{
		// A PdfName.dB entry that is not a dictionary throws from GetIndirectValue rather than
		// returning null.
		PdfDictionary dictionary = DictionaryAccess.GetIndirectValue(this.source.Properties, PdfName.dB, true, new ObjectKind[]
		{
			ObjectKind.Dictionary
		}) as PdfDictionary;
		if (dictionary == null)
		{
			if (!create)
			{
				return null;
			}
			dictionary = PdfDictionary.kbu();
			this.source.Properties[PdfName.dB] = dictionary;
		}
		return dictionary;
	}

	public void MergeFrom(PdfSignature signature)
	{
		if (signature == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508451104));
		}
		// Merges the store reached through the signature's certificate store and kdv().
		this.MergeFrom(signature.GetCertificateStore().kdv());
	}

	public void MergeFrom(EK store)
	{
		if (store == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508451115));
		}
		// Only CertificateWrapper items not already present by Equals are added. Because Where
		// runs lazily while Add grows the list, repeats inside the store are skipped after the
		// first. The other two lists are appended without any duplicate check.
		foreach (CertificateWrapper item in store.hlx().Where(new Func<CertificateWrapper, bool>(this.IsNewAnnotation)))
		{
			this.GetAnnotations().Add(item);
		}
		foreach (ByteBuffer3 item2 in store.Z())
		{
			this.GetObjects().Add(item2);
		}
		foreach (ByteArrayHolder item3 in store.hly())
		{
			this.GetWidgets().Add(item3);
		}
	}

	/// <summary>
	/// Deletes three keys from the storage dictionary if it exists and never creates it.
	/// </summary>
	public void RemoveCachedEntries()
	{
		PdfDictionary dictionary = ((ObjectBase)this).FindStorage as PdfDictionary;
		if (dictionary == null)
		{
			return;
		}
		dictionary.Remove(PdfName.M9);
		dictionary.Remove(PdfName.xL);
		dictionary.Remove(PdfName.ug);
	}

	public override string ToString()
	{
		// The counts go into the decoded format string in the order annotations, objects, widgets.
		return string.Format(ResourceStringDecoder.GetString(508451126), this.GetAnnotations().Count, this.GetObjects().Count, this.GetWidgets().Count);
	}

	private bool IsNewAnnotation(CertificateWrapper candidate)
	{
		return !this.GetAnnotations().Any((CertificateWrapper existing) => existing.Equals(candidate));
	}

	private readonly Document2 source;
}
