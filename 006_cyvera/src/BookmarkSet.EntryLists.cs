/*
 * Three nested lists each expose one array entry (M9, ug or xL) of the dictionary from
 * owner.GetResourceDictionary as a typed list of CertificateWrapper, ByteBuffer3 or
 * ByteArrayHolder items. Reads pass create false and treat a missing dictionary or array as an
 * empty list. Appends and inserts pass true, so the array is made on the first write. Every item
 * is its own Flate-filtered stream, encoded when written and decoded in full on each access, so
 * nothing is cached between calls. Removing the last item deletes the array key, and an emptied
 * dictionary triggers removal of PdfName.dB from the owner's source.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed partial class BookmarkSet : ObjectBase
{
	/// <summary>
	/// Holds the owner rather than the array because the storage dictionary is looked up again on
	/// every call.
	/// </summary>
	private sealed class StreamEntryList : ListBase<CertificateWrapper>
	{
		private readonly BookmarkSet owner;

		public StreamEntryList(BookmarkSet owner)
		{
			this.owner = owner;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal override ObjectOwner FindStorage()
		{
			// With create false nothing is added to the document, so reading an absent list leaves
			// it unchanged.
			return LoadStorage(create: false);
		}

		internal override ObjectOwner EnsureStorage()
		{
			return LoadStorage(create: true);
		}

		private protected override int ItemCount()
		{
			// No storage counts as an empty list, giving 0 instead of a null dereference.
			if (FindStorage() == null)
			{
				return 0;
			}
			return FindStorage().Count;
		}

		private protected override bool IsStorageReadOnly()
		{
			// A missing array is reported as writable, since the first write will create it.
			return FindStorage()?.IsReadOnly ?? false;
		}

		private PdfArray LoadStorage(bool create)
		{
			// With create false this may be null, and then the whole chain reports no storage.
			PdfDictionary dictionary = owner.GetResourceDictionary(create);
			if (dictionary == null)
			{
				return null;
			}
			// An existing M9 entry is used only when GetIndirectValue resolves it as an array;
			// otherwise the method either gives up or builds one.
			if (DictionaryAccess.GetIndirectValue(dictionary, PdfName.M9, true, new ObjectKind[] { ObjectKind.Array }) is PdfArray array)
			{
				return array;
			}
			if (!create)
			{
				return null;
			}
			// The new array is stored under M9 before it is returned, so the next lookup finds it
			// and items added to it stay with the dictionary.
			array = PdfArray.Z();
			dictionary[PdfName.M9] = array;
			return array;
		}

		private protected override System.Collections.Generic.IEnumerable<CertificateWrapper> EnumerateItems()
		{
			PdfArray array = NodeExtensions.CqToBa(this);
			if (array == null)
			{
				yield break;
			}
			// The value of enm and the array count are captured once; if either differs before a
			// later item, the loop throws instead of reading a list that changed under the caller.
			int version = enm;
			int count = array.Count;
			for (int i = 0; i < count; i++)
			{
				if (version != enm || count != array.Count)
				{
					throw ExceptionFactory.InvalidOperation();
				}
				// The stream stays open while the caller handles the yielded item and is disposed
				// only when the loop resumes or the enumerator is disposed; a non-XmlBinaryContent
				// element makes the cast throw.
				using (System.IO.Stream stream = ((XmlBinaryContent)ArrayAccess.C(array, i, new ObjectKind[] { ObjectKind.Stream })).Open(OpenAccess.Read, OpenShare.None))
				{
					yield return new CertificateWrapper(stream);
				}
			}
		}

		private protected override CertificateWrapper ReadItem(int index)
		{
			PdfArray array = NodeExtensions.CqToBa(this);
			if (array == null)
			{
				// Without storage the list is empty, so every index is out of range.
				throw new System.ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508451188));
			}
			using (System.IO.Stream stream = ((XmlBinaryContent)ArrayAccess.C(array, index, new ObjectKind[] { ObjectKind.Stream })).Open(OpenAccess.Read, OpenShare.None))
			{
				// Each call builds a new wrapper from the stored stream, so two reads of one index
				// give separate objects.
				return new CertificateWrapper(stream);
			}
		}

		private protected override void AppendItem(CertificateWrapper item)
		{
			PdfArray array = LoadStorage(create: true);
			XmlBinaryContent content = XmlBinaryContent.CreateEmpty();
			// The Flate filter is set before any byte is written, so the encoded certificate is
			// stored compressed.
			content.Filters().Z(FilterLevel.Flate);
			using (System.IO.Stream stream = content.Open(OpenAccess.Write, OpenShare.None))
			{
				byte[] data = item.GetEncoded();
				stream.Write(data, 0, data.Length);
			}
			// The write stream is disposed before the copy is taken, so the copy holds the
			// finished content; the array receives the CopyWithFlag(true) result, not content
			// itself.
			array.Add(content.CopyWithFlag(true));
		}

		private protected override void InsertItem(int index, CertificateWrapper item)
		{
			PdfArray array = LoadStorage(create: true);
			XmlBinaryContent content = XmlBinaryContent.CreateEmpty();
			content.Filters().Z(FilterLevel.Flate);
			using (System.IO.Stream stream = content.Open(OpenAccess.Write, OpenShare.None))
			{
				byte[] data = item.GetEncoded();
				stream.Write(data, 0, data.Length);
			}
			// Encoding matches AppendItem; array.Insert decides what an out-of-range index does.
			array.Insert(index, content.CopyWithFlag(true));
		}

		private protected override void RemoveAtIndex(int index)
		{
			PdfArray array = NodeExtensions.CqToBa(this);
			if (array == null)
			{
				throw new System.ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508451199));
			}
			// The cleanup below runs only when this removal emptied the array.
			array.RemoveAt(index);
			if (array.Count == 0)
			{
				// The dictionary is looked up without creating it, since this path only prunes.
				PdfDictionary dictionary = owner.GetResourceDictionary(false);
				if (dictionary != null)
				{
					dictionary.Remove(PdfName.M9);
					if (dictionary.Count == 0)
					{
						// Cleanup happens in two steps: an empty array loses its M9 key, and a
						// dictionary with no keys left causes PdfName.dB to be removed from
						// owner.source.ixl().
						owner.source.ixl().Remove(PdfName.dB);
					}
				}
			}
		}
	}

	/// <summary>
	/// Same storage pattern as StreamEntryList, but over the ug array and with raw bytes as
	/// ByteBuffer3 rather than certificates.
	/// </summary>
	private sealed class BinaryEntryList : ListBase<ByteBuffer3>
	{
		private readonly BookmarkSet owner;

		public BinaryEntryList(BookmarkSet owner)
		{
			this.owner = owner;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal override ObjectOwner FindStorage()
		{
			return LoadStorage(create: false);
		}

		internal override ObjectOwner EnsureStorage()
		{
			return LoadStorage(create: true);
		}

		private protected override int ItemCount()
		{
			if (FindStorage() == null)
			{
				return 0;
			}
			return FindStorage().Count;
		}

		private protected override bool IsStorageReadOnly()
		{
			return FindStorage()?.IsReadOnly ?? false;
		}

		private PdfArray LoadStorage(bool create)
		{
			PdfDictionary dictionary = owner.GetResourceDictionary(create);
			if (dictionary == null)
			{
				return null;
			}
			// Only the key differs between the three LoadStorage methods, so the arrays sit side
			// by side in one dictionary and each is created on its own.
			if (DictionaryAccess.GetIndirectValue(dictionary, PdfName.ug, true, new ObjectKind[] { ObjectKind.Array }) is PdfArray array)
			{
				return array;
			}
			if (!create)
			{
				return null;
			}
			array = PdfArray.Z();
			dictionary[PdfName.ug] = array;
			return array;
		}

		private protected override System.Collections.Generic.IEnumerable<ByteBuffer3> EnumerateItems()
		{
			PdfArray array = NodeExtensions.CqToBa(this);
			if (array == null)
			{
				yield break;
			}
			int version = enm;
			int count = array.Count;
			for (int i = 0; i < count; i++)
			{
				if (version != enm || count != array.Count)
				{
					throw ExceptionFactory.InvalidOperation();
				}
				using (System.IO.Stream stream = ((XmlBinaryContent)ArrayAccess.C(array, i, new ObjectKind[] { ObjectKind.Stream })).Open(OpenAccess.Read, OpenShare.None))
				{
					// The buffer is sized from the stream's Length and filled by a single Read
					// call before being handed to ByteBuffer3.
					byte[] data = new byte[stream.Length];
					stream.Read(data, 0, data.Length);
					yield return new ByteBuffer3(data);
				}
			}
		}

		private protected override ByteBuffer3 ReadItem(int index)
		{
			PdfArray array = NodeExtensions.CqToBa(this);
			if (array == null)
			{
				throw new System.ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508452510));
			}
			using (System.IO.Stream stream = ((XmlBinaryContent)ArrayAccess.C(array, index, new ObjectKind[] { ObjectKind.Stream })).Open(OpenAccess.Read, OpenShare.None))
			{
				byte[] data = new byte[stream.Length];
				stream.Read(data, 0, data.Length);
				return new ByteBuffer3(data);
			}
		}

		private protected override void AppendItem(ByteBuffer3 item)
		{
			PdfArray array = LoadStorage(create: true);
			XmlBinaryContent content = XmlBinaryContent.CreateEmpty();
			content.Filters().Z(FilterLevel.Flate);
			using (System.IO.Stream stream = content.Open(OpenAccess.Write, OpenShare.None))
			{
				// CopyData supplies the bytes, which pass through the Flate filter as they are
				// written.
				byte[] data = item.CopyData();
				stream.Write(data, 0, data.Length);
			}
			array.Add(content.CopyWithFlag(true));
		}

		private protected override void InsertItem(int index, ByteBuffer3 item)
		{
			PdfArray array = LoadStorage(create: true);
			XmlBinaryContent content = XmlBinaryContent.CreateEmpty();
			content.Filters().Z(FilterLevel.Flate);
			using (System.IO.Stream stream = content.Open(OpenAccess.Write, OpenShare.None))
			{
				byte[] data = item.CopyData();
				stream.Write(data, 0, data.Length);
			}
			array.Insert(index, content.CopyWithFlag(true));
		}

		private protected override void RemoveAtIndex(int index)
		{
			PdfArray array = NodeExtensions.CqToBa(this);
			if (array == null)
			{
				throw new System.ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508451177));
			}
			array.RemoveAt(index);
			if (array.Count == 0)
			{
				PdfDictionary dictionary = owner.GetResourceDictionary(false);
				if (dictionary != null)
				{
					dictionary.Remove(PdfName.ug);
					// The dB entry is removed only when no other key such as M9 or xL remains,
					// because the check is on the dictionary's total count.
					if (dictionary.Count == 0)
					{
						owner.source.ixl().Remove(PdfName.dB);
					}
				}
			}
		}
	}

	/// <summary>
	/// Third list of the same shape, stored under xL, with ByteArrayHolder items whose GetBytes
	/// feeds the writes.
	/// </summary>
	private sealed class ArrayEntryList : ListBase<ByteArrayHolder>
	{
		private readonly BookmarkSet owner;

		public ArrayEntryList(BookmarkSet owner)
		{
			this.owner = owner;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal override ObjectOwner FindStorage()
		{
			return LoadStorage(create: false);
		}

		internal override ObjectOwner EnsureStorage()
		{
			return LoadStorage(create: true);
		}

		private protected override int ItemCount()
		{
			if (FindStorage() == null)
			{
				return 0;
			}
			return FindStorage().Count;
		}

		private protected override bool IsStorageReadOnly()
		{
			return FindStorage()?.IsReadOnly ?? false;
		}

		private PdfArray LoadStorage(bool create)
		{
			PdfDictionary dictionary = owner.GetResourceDictionary(create);
			if (dictionary == null)
			{
				return null;
			}
			if (DictionaryAccess.GetIndirectValue(dictionary, PdfName.xL, true, new ObjectKind[] { ObjectKind.Array }) is PdfArray array)
			{
				return array;
			}
			if (!create)
			{
				return null;
			}
			array = PdfArray.Z();
			dictionary[PdfName.xL] = array;
			return array;
		}

		private protected override System.Collections.Generic.IEnumerable<ByteArrayHolder> EnumerateItems()
		{
			PdfArray array = NodeExtensions.CqToBa(this);
			if (array == null)
			{
				yield break;
			}
			int version = enm;
			int count = array.Count;
			for (int i = 0; i < count; i++)
			{
				if (version != enm || count != array.Count)
				{
					throw ExceptionFactory.InvalidOperation();
				}
				// As in the other lists, the item stream stays open across each yield, and a
				// change in enm or the count throws on the next step.
				using (System.IO.Stream stream = ((XmlBinaryContent)ArrayAccess.C(array, i, new ObjectKind[] { ObjectKind.Stream })).Open(OpenAccess.Read, OpenShare.None))
				{
					byte[] data = new byte[stream.Length];
					stream.Read(data, 0, data.Length);
					yield return new ByteArrayHolder(data);
				}
			}
		}

		private protected override ByteArrayHolder ReadItem(int index)
		{
			PdfArray array = NodeExtensions.CqToBa(this);
			if (array == null)
			{
				// This throws only when the array itself is missing; an index past the end of an
				// existing array goes on to ArrayAccess.C.
				throw new System.ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508451146));
			}
			using (System.IO.Stream stream = ((XmlBinaryContent)ArrayAccess.C(array, index, new ObjectKind[] { ObjectKind.Stream })).Open(OpenAccess.Read, OpenShare.None))
			{
				byte[] data = new byte[stream.Length];
				stream.Read(data, 0, data.Length);
				return new ByteArrayHolder(data);
			}
		}

		private protected override void AppendItem(ByteArrayHolder item)
		{
			PdfArray array = LoadStorage(create: true);
			XmlBinaryContent content = XmlBinaryContent.CreateEmpty();
			content.Filters().Z(FilterLevel.Flate);
			using (System.IO.Stream stream = content.Open(OpenAccess.Write, OpenShare.None))
			{
				byte[] data = item.GetBytes();
				stream.Write(data, 0, data.Length);
			}
			array.Add(content.CopyWithFlag(true));
		}

		private protected override void InsertItem(int index, ByteArrayHolder item)
		{
			PdfArray array = LoadStorage(create: true);
			XmlBinaryContent content = XmlBinaryContent.CreateEmpty();
			content.Filters().Z(FilterLevel.Flate);
			using (System.IO.Stream stream = content.Open(OpenAccess.Write, OpenShare.None))
			{
				byte[] data = item.GetBytes();
				stream.Write(data, 0, data.Length);
			}
			// Add and Insert both wrap each item in its own stream, so one list element is always
			// one stream in the array.
			array.Insert(index, content.CopyWithFlag(true));
		}

		private protected override void RemoveAtIndex(int index)
		{
			PdfArray array = NodeExtensions.CqToBa(this);
			if (array == null)
			{
				throw new System.ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508451157));
			}
			array.RemoveAt(index);
			if (array.Count == 0)
			{
				PdfDictionary dictionary = owner.GetResourceDictionary(false);
				if (dictionary != null)
				{
					dictionary.Remove(PdfName.xL);
					if (dictionary.Count == 0)
					{
						owner.source.ixl().Remove(PdfName.dB);
					}
				}
			}
		}
	}
}
