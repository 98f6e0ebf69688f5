/*
 * Wraps a dictionary and reads four entries into arrays: numbers from B9 and bB, transforms from
 * cn, and booleans from UT. Each getter resolves its entry again on every call.
 */
using System.Linq;

internal sealed class ValueTagSet : ExtGStateKey
{
	private ValueTagSet(PdfDictionary dictionary)
		: base(dictionary)
	{
	}

	public double[] GetContext()
	{
		return ((PdfArray)DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.B9, new ObjectKind[] { ObjectKind.Array })).Select((PdfObject item) => ((LiteralParser)item).Z()).ToArray();
	}

	public double[] GetBounds()
	{
		PdfArray array = (PdfArray)DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.bB, true, new ObjectKind[] { ObjectKind.Array });
		if (array == null)
		{
			// A missing bB yields the pair 0 and 1.
			return new double[2] { 0.0, 1.0 };
		}
		return array.Select((PdfObject item) => ((LiteralParser)item).Z()).ToArray();
	}

	public ColorTransform[] GetEntries()
	{
		PdfObject functions = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.cn, new ObjectKind[] { ObjectKind.Array, ObjectKind.Dictionary, ObjectKind.Stream });
		if (functions is PdfArray array)
		{
			// An array gives one transform per element; a single dictionary or stream becomes a
			// one-element result.
			return array.Select((PdfObject item) => ColorTransform.Z((ChangeTracker)item)).ToArray();
		}
		return new ColorTransform[1] { ColorTransform.Z((ChangeTracker)functions) };
	}

	public bool[] GetFlags()
	{
		PdfArray array = (PdfArray)DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.UT, true, new ObjectKind[] { ObjectKind.Array });
		if (array == null)
		{
			// A missing UT yields two false values.
			return new bool[2];
		}
		return array.Select((PdfObject item) => ((BooleanObject)item).GetValue()).ToArray();
	}

	public static ValueTagSet Create(PdfDictionary dictionary)
	{
		// The constructor is private, so instances come only through GetOrCreate with this
		// factory.
		return NodeExtensions.GetOrCreate((ObjectOwner)dictionary, () => new ValueTagSet(dictionary));
	}
}
