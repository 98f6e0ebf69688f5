/*
 * Presents the text strings of a PDF dictionary's OT array as a string list, and also reads and
 * writes the dictionary's n name and fL number. The list depends on n: inserting requires n to be
 * Xx or zB, and setting the flag to true removes OT and sets n to mA. Reads treat a missing OT
 * array as empty, while writes create it when needed. The constructor registers the view with its
 * dictionary, and Create obtains a view through GetOrCreate.
 */
using System;
using System.Collections.Generic;

internal sealed class StringListView : ListBase<string>, global::System.Collections.IList, global::System.Collections.ICollection, global::System.Collections.IEnumerable, global::System.Collections.Generic.IList<string>, global::System.Collections.Generic.ICollection<string>, global::System.Collections.Generic.IEnumerable<string>
{
    private readonly PdfDictionary dictionary;

    private StringListView(PdfDictionary dictionary)
    {
       this.dictionary = dictionary;
       ((ObjectOwner)this.dictionary).Z(this);
    }
    internal override ObjectOwner GetSource()
    {
       return dictionary;
    }
    private protected override int CountItems()
    {
       // A missing OT entry, or one that isn't an array, counts as zero items.
       PdfArray items = DictionaryAccess.C(NodeExtensions.ToKa(this), PdfName.OT, true, new ObjectKind[] { ObjectKind.Array }) as PdfArray;
       if (items == null)
       {
          return 0;
       }
       return items.Count;
    }
    public bool GetFlag()
    {
       // Only the name mA counts as set. A missing n is compared as Empty and gives false.
       return PdfName.mA.Equals(DictionaryAccess.Z<PdfName>(NodeExtensions.ToKa(this), PdfName.n, PdfName.Empty));
    }
    public void SetFlag(bool value)
    {
       if (value)
       {
          NodeExtensions.ToKa(this).Remove(PdfName.OT);
          NodeExtensions.ToKa(this)[PdfName.n] = PdfName.mA;
          return;
       }
       // Clearing the flag recreates an empty OT array if needed and switches n to Xx, but leaves
       // an existing Xx or zB untouched.
       if (!NodeExtensions.ToKa(this).ContainsKey(PdfName.OT))
       {
          NodeExtensions.ToKa(this)[PdfName.OT] = PdfArray.Z();
       }
       PdfName action = DictionaryAccess.Z<PdfName>(NodeExtensions.ToKa(this), PdfName.n, PdfName.Empty);
       if (!PdfName.Xx.Equals(action) && !PdfName.zB.Equals(action))
       {
          NodeExtensions.ToKa(this)[PdfName.n] = PdfName.Xx;
       }
    }
    public bool GetAltFlag()
    {
       return PdfName.zB.Equals(DictionaryAccess.Z<PdfName>(NodeExtensions.ToKa(this), PdfName.n, PdfName.Empty));
    }
    public void SetAltFlag(bool value)
    {
       if (!NodeExtensions.ToKa(this).ContainsKey(PdfName.OT))
       {
          NodeExtensions.ToKa(this)[PdfName.OT] = PdfArray.Z();
       }
       // Unlike SetFlag(false), this always overwrites n, choosing between zB and Xx.
       NodeExtensions.ToKa(this)[PdfName.n] = value ? PdfName.zB : PdfName.Xx;
    }
    public ColorSpaceFlag? GetMode()
    {
       PdfNumber number = DictionaryAccess.C(NodeExtensions.ToKa(this), PdfName.fL, true, new ObjectKind[] { ObjectKind.Number }) as PdfNumber;
       if (number != null)
       {
          // Only 1, 2 and 3 map to a flag. Any other number, or a missing fL, gives null.
          switch (number.Z())
          {
             case 1:
                return ColorSpaceFlag.None;
             case 2:
                return ColorSpaceFlag.FillForms;
             case 3:
                return ColorSpaceFlag.ModifyAnnotations;
          }
       }
       return null;
    }
    public void SetMode(ColorSpaceFlag? mode)
    {
       if (!mode.HasValue)
       {
          NodeExtensions.ToKa(this).Remove(PdfName.fL);
          return;
       }
       // Values outside the three supported flags are rejected before anything is written.
       if (mode.Value != ColorSpaceFlag.None && mode.Value != ColorSpaceFlag.FillForms && mode.Value != ColorSpaceFlag.ModifyAnnotations)
       {
          throw new NotSupportedException(ResourceStringDecoder.GetString(508162700));
       }
       switch (mode.Value)
       {
          case ColorSpaceFlag.None:
             NodeExtensions.ToKa(this)[PdfName.fL] = PdfNumber.Z(1);
             return;
          case ColorSpaceFlag.FillForms:
             NodeExtensions.ToKa(this)[PdfName.fL] = PdfNumber.Z(2);
             return;
          case ColorSpaceFlag.ModifyAnnotations:
             NodeExtensions.ToKa(this)[PdfName.fL] = PdfNumber.Z(3);
             return;
       }
    }
    private protected override IEnumerable<string> EnumerateItems()
    {
       PdfArray items = DictionaryAccess.C(NodeExtensions.ToKa(this), PdfName.OT, true, new ObjectKind[] { ObjectKind.Array }) as PdfArray;
       if (items == null)
       {
          yield break;
       }
       // The version and length are captured once, so a change to enm or to the array's length
       // between steps throws instead of yielding stale items.
       int version = enm;
       int count = items.Count;
       for (int i = 0; i < count; i++)
       {
          if (version != enm || count != items.Count)
          {
             throw ExceptionFactory.InvalidOperation();
          }
          // Entries that aren't strings are skipped, so the enumeration can yield fewer items than
          // Count.
          PdfString text = ArrayAccess.C(items, i, true, new ObjectKind[] { ObjectKind.String }) as PdfString;
          if (text != null)
          {
             yield return text.ToString();
          }
       }
    }
    private protected override void InsertItemCore(int index, string item)
    {
       // Empty strings are rejected along with null.
       if (string.IsNullOrEmpty(item))
       {
          throw new ArgumentNullException(ResourceStringDecoder.GetString(508165408));
       }
       PdfName action = DictionaryAccess.Z<PdfName>(NodeExtensions.ToKa(this), PdfName.n, PdfName.Empty);
       // Insertion is allowed only while n is Xx or zB, which SetFlag(false) and SetAltFlag
       // establish.
       if (!PdfName.Xx.Equals(action) && !PdfName.zB.Equals(action))
       {
          throw new InvalidOperationException(ResourceStringDecoder.GetString(508165419));
       }
       PdfArray items = DictionaryAccess.C(NodeExtensions.ToKa(this), PdfName.OT, true, new ObjectKind[] { ObjectKind.Array }) as PdfArray;
       if (items == null)
       {
          // With no array yet, only index 0 is valid, and the array is created and stored before
          // the insert.
          if (index != 0)
          {
             throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508165580));
          }
          items = PdfArray.Z();
          NodeExtensions.ToKa(this)[PdfName.OT] = items;
       }
       items.Insert(index, PdfString.FromText(item));
    }
    private protected override void RemoveItemCore(int index)
    {
       PdfArray items = DictionaryAccess.C(NodeExtensions.ToKa(this), PdfName.OT, true, new ObjectKind[] { ObjectKind.Array }) as PdfArray;
       if (items == null)
       {
          // Removing from an absent array is treated as out of range.
          throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508165591));
       }
       items.RemoveAt(index);
    }
    public void Add(IStyleItem item)
    {
       if (item == null)
       {
          throw new ArgumentNullException(ResourceStringDecoder.GetString(508165538));
       }
       // Appends the item's ikx text at the end through Insert.
       Insert(Count, item.ikx());
    }
    internal static StringListView Create(PdfDictionary dictionary)
    {
       return NodeExtensions.GetOrCreate<StringListView>((ObjectOwner)dictionary, () => new StringListView(dictionary));
    }
}
