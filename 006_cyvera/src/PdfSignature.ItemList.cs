/*
 * Presents a PdfArray of dictionaries as a list of ICertificateInfo. Reads wrap the dictionary
 * stored at an index, and writes add, insert or remove the underlying dictionaries in the array
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

internal sealed partial class PdfSignature : ObjectBase
{
    private sealed class ItemList : ListBase<ICertificateInfo>
    {
        private readonly PdfArray items;

        private ItemList(PdfArray items)
        {
            this.items = items;
            ((ObjectOwner)this.items).Z(this);
        }

        internal override ObjectOwner Owner
        {
            get
            {
                return this.items;
            }
        }

        private protected override ICertificateInfo GetItem(int index)
        {
            // The element at the index must resolve as a dictionary before ICertificateInfo.Z
            // receives it.
            return ICertificateInfo.Z((PdfDictionary)ArrayAccess.C(this.items, index, new ObjectKind[]
            {
                ObjectKind.Dictionary
            }));
        }

        private protected override IEnumerable<ICertificateInfo> EnumerateItems()
        {
            // The version counter enm and the array count are captured when enumeration starts and
            // checked before each item, so a change made mid-loop throws on the next step. Because
            // this is an iterator, the capture happens at the first MoveNext, not at the call.
            int version = this.enm;
            int count = this.items.Count;
            for (int index = 0; index < count; index++)
            {
                if (version != this.enm || count != this.items.Count)
                {
                    throw ExceptionFactory.InvalidOperation();
                }
                yield return ICertificateInfo.Z((PdfDictionary)ArrayAccess.C(this.items, index, new ObjectKind[]
                {
                    ObjectKind.Dictionary
                }));
            }
        }

        private protected override void AddItem(ICertificateInfo item)
        {
            // Null is rejected; otherwise the array stores the dictionary that NodeExtensions.ToKa
            // returns for the item, not the wrapper.
            if (item == null)
            {
                throw new ArgumentNullException(ResourceStringDecoder.GetString(508163681));
            }
            this.items.Add(NodeExtensions.ToKa((ObjectBase)item));
        }

        private protected override void InsertItem(int index, ICertificateInfo item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(ResourceStringDecoder.GetString(508163692));
            }
            this.items.Insert(index, NodeExtensions.ToKa((ObjectBase)item));
        }

        private protected override void RemoveItemAt(int index)
        {
            this.items.RemoveAt(index);
        }

        private protected override void ClearItems()
        {
            this.items.Clear();
        }

        public static ItemList Create(PdfArray array)
        {
            return NodeExtensions.GetOrCreate<ItemList>(array, () => new ItemList(array));
        }
    }
}
