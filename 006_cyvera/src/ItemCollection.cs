/*
 * Lazily yields one ObjectItem per name stored under vT in bxg. The value is either a single name,
 * which yields one item at index 0, or an array of names. Enumeration fails with InvalidOperation
 * if the value object, the array's count or bxf changes between steps, so callers must not modify
 * the collection while iterating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

[ComVisible(false)]
internal abstract partial class ItemCollection : IList<ObjectItem>, ICollection<ObjectItem>, IEnumerable<ObjectItem>, IEnumerable
{
    private IEnumerable<ObjectItem> EnumerateItems()
    {
        var version = this.bxf;
        int count = -1;
        int index = -1;
        PdfObject current = null;
        while (true)
        {
            // The entry is read again on every step so that a replaced value is caught, not
            // iterated stale; a null on the first read ends at once with nothing yielded.
            PdfObject value = DictionaryAccess.C(this.bxg, PdfName.vT, true, new ObjectKind[] { ObjectKind.Name, ObjectKind.Array });
            if (!object.ReferenceEquals(current, value))
            {
                if (current != null)
                {
                    throw ExceptionFactory.InvalidOperation();
                }
                current = value;
            }
            else if (value == null)
            {
                yield break;
            }
            PdfName single;
            if ((single = (current as PdfName)) != null)
            {
                yield return ObjectItem.Z(single, this.bxg, 0);
                yield break;
            }
            PdfArray array = (PdfArray)current;
            if (count != array.Count)
            {
                if (count != -1)
                {
                    throw ExceptionFactory.InvalidOperation();
                }
                count = array.Count;
            }
            // The version snapshot taken before the first read must still match bxf; any change
            // made between yields throws here.
            if (!object.Equals(version, this.bxf))
            {
                throw ExceptionFactory.InvalidOperation();
            }
            index++;
            if (index >= count)
            {
                yield break;
            }
            PdfName name;
            // An array element that is not a name after CaFgZ() throws at once, naming the array
            // and position, instead of being skipped.
            if ((name = (array[index].CaFgZ() as PdfName)) == null)
            {
                throw lK.Z(array, index, array[index].CaFgZ(), new ObjectKind[] { ObjectKind.Name });
            }
            yield return ObjectItem.Z(name, this.bxg, index);
        }
    }
}
