/*
 * Exposes the elements of a document array as HeaderField items, where each element is either a
 * bare string or a two-element array of strings. Reads go through Source() or CqToBa() and either
 * yield nothing or throw when there is no array, while Add2 and Insert take one from GetFallback()
 * instead. Adding and inserting both reject a name that is already in the collection. Removing the
 * last element, or clearing the collection, also removes the JL key from hdc.ToKa().
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

internal sealed partial class PdfOutlineCollection : ListBase3<HeaderField>, IList, ICollection, IEnumerable, IList<HeaderField>, ICollection<HeaderField>, IEnumerable<HeaderField>
{
    /// <summary>
    /// Enumerates lazily, so Source() is read on the first MoveNext and not when the enumerable is
    /// created.
    /// </summary>
    private protected override IEnumerable<HeaderField> GetEnumerator2()
    {
        PdfArray pdfArray = Source() as PdfArray;
        if(pdfArray == null)
            yield break;

        // The enm value and the count are captured once and checked again before each element. Any
        // change to the collection during enumeration then throws, instead of reading shifted or
        // missing items.
        int version = enm;
        int count = pdfArray.Count;

        for(int index = 0; index < count; index++)
        {
            if(version != enm || count != pdfArray.Count)
                throw ExceptionFactory.InvalidOperation();

            // Only string or array elements are requested. An array element becomes a two-argument
            // HeaderField built from element 0 and then element 1, each an empty string when
            // absent. Anything else is cast to PdfString.
            PdfObject pdfObject = pdfArray.Get(index, ObjectKind.String, ObjectKind.Array);

            if(pdfObject is PdfArray _pdfArr)
            {
                yield return new HeaderField(
                    _pdfArr.Get<PdfString>(0, PdfString.EmptyString).ToString(),
                    _pdfArr.Get<PdfString>(1, PdfString.EmptyString).ToString()
                );
                continue;
            }

            yield return new HeaderField(((PdfString) pdfObject).ToString());
        }
    }

    private protected override HeaderField GetItem(int index)
    {
        PdfArray pdfArray = this.CqToBa();

        // Unlike enumeration, a missing array here is reported as out of range, since no index can
        // be valid.
        if(pdfArray == null)
            throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508163398));

        PdfObject pdfData = pdfArray.Get(index, ObjectKind.String, ObjectKind.Array);

        if(pdfData is PdfArray _pdfArr)
            return new HeaderField(
                _pdfArr.Get<PdfString>(0, PdfString.EmptyString).ToString(),
                _pdfArr.Get<PdfString>(1, PdfString.EmptyString).ToString()
            );

        return new HeaderField(((PdfString) pdfData).ToString());
    }

    private protected override void Add2(HeaderField item)
    {
        PdfArray pdfArray = Source() as PdfArray;

        if(pdfArray == null)
            pdfArray = (PdfArray) GetFallback();
        else if(this.Any(_item => string.Equals(_item.GetName(), item.GetName())))
            throw ExceptionFactory.InvalidOperationState();

        // A null or empty value stores just the name as a string. Otherwise a [name, value] array
        // is stored, so name "A" and value "B" give ["A", "B"]. A null name or value becomes an
        // empty string.
        pdfArray.Add(string.IsNullOrEmpty(item.GetValue())
                ? PdfString.FromText(item.GetName() ?? string.Empty)
                : PdfArray.From(
                    PdfString.FromText(item.GetName() ?? string.Empty),
                    PdfString.FromText(item.GetValue() ?? string.Empty)
                )
        );
    }

    private protected override void Insert(int index, HeaderField item)
    {
        PdfArray pdfArray = Source() as PdfArray;

        if(pdfArray == null)
        {
            // With no array yet, only index 0 is accepted, as for an empty list.
            if(index != 0)
                throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508163409));

            pdfArray = (PdfArray) GetFallback();
        }
        else if(this.Any(_item => string.Equals(_item.GetName(), item.GetName())))
            throw ExceptionFactory.InvalidOperationState();

        pdfArray.Insert(index,
            string.IsNullOrEmpty(item.GetValue())
                ? PdfString.FromText(item.GetName() ?? string.Empty)
                : PdfArray.From(
                    PdfString.FromText(item.GetName() ?? string.Empty),
                    PdfString.FromText(item.GetValue() ?? string.Empty)
                )
        );
    }

    private protected override void RemoveAtIndex(int index)
    {
        PdfArray pdfArray = this.CqToBa();

        if(pdfArray == null)
            throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508163420));

        pdfArray.RemoveAt(index);

        // The JL key is removed once the array becomes empty.
        if(pdfArray.Count == 0)
            hdc.ToKa().Remove(PdfName.JL);
    }

    /// <summary>
    /// Clears every element and then removes the JL key, ending in the same state as removing the
    /// last element. It does nothing when there is no array.
    /// </summary>
    private protected override void GetCount()
    {
        PdfArray pdfArray = this.CqToBa();

        if(pdfArray == null)
            return;

        pdfArray.Clear();
        hdc.ToKa().Remove(PdfName.JL);
    }
}
