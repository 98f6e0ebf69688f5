/*
 * Reads numeric, function and boolean arrays from a dictionary wrapper. Required entries are cast
 * directly. Optional entries come back null when absent and are replaced by fixed defaults. The
 * function entry accepts either an array or a single object.
 */
#pragma warning disable CS1591
#pragma warning disable CS0108, CS0114
using System.Linq;

internal sealed class ArrayPropertySet : ExtGStateKey
{
    private ArrayPropertySet(PdfDictionary dictionary)
        : base(dictionary)
    {
    }

    public double[] GetContext()
    {
        // This entry is required. Every item is cast to LiteralParser and mapped through Z().
        return ((PdfArray)DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.B9, new ObjectKind[1] { ObjectKind.Array })).Select((PdfObject item) => ((LiteralParser)item).Z()).ToArray();
    }

    public double[] GetDefaultRange()
    {
        PdfArray array = (PdfArray)DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.bB, true, new ObjectKind[1] { ObjectKind.Array });
        if (array == null)
        {
            // An absent entry defaults to the pair 0 and 1.
            return new double[2] { 0.0, 1.0 };
        }
        return array.Select((PdfObject item) => ((LiteralParser)item).Z()).ToArray();
    }

    public ColorTransform[] GetLinks()
    {
        PdfObject value = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.cn, new ObjectKind[3]
        {
            ObjectKind.Array,
            ObjectKind.Dictionary,
            ObjectKind.Stream
        });
        PdfArray array = value as PdfArray;
        if (array != null)
        {
            return array.Select((PdfObject item) => ColorTransform.Z((ChangeTracker)item)).ToArray();
        }
        // A single dictionary or stream is wrapped in a one-element array, so callers always
        // receive an array.
        return new ColorTransform[1] { ColorTransform.Z((ChangeTracker)value) };
    }

    public bool[] GetFlags()
    {
        PdfArray array = (PdfArray)DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.UT, true, new ObjectKind[1] { ObjectKind.Array });
        if (array == null)
        {
            // An absent entry gives two false values.
            return new bool[2];
        }
        return array.Select((PdfObject item) => ((BooleanObject)item).GetValue()).ToArray();
    }

    public static ArrayPropertySet Create(PdfDictionary dictionary)
    {
        return NodeExtensions.GetOrCreate<ArrayPropertySet>(dictionary, () => new ArrayPropertySet(dictionary));
    }
}
