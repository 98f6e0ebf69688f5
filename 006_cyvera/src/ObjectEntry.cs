/*
 * Wraps a PDF dictionary whose eg entry holds a destination, either as an array read into a
 * PageDestination or as a string or name read as text. Both writers store to the same eg key, so
 * writing one form replaces the other. Instances come from Create, which goes through
 * NodeExtensions.GetOrCreate. CreateEmptyObject first sets the dictionary's GS entry to Tn.
 */
using System;
using System.Text;

internal sealed class ObjectEntry : qq
{
    private ObjectEntry(PdfDictionary dictionary) : base(dictionary)
    {
    }

    public override Pq ObjectKind()
    {
        return (Pq)1;
    }

    public PageDestination ReadObject()
    {
        // A string or name value, or no value, gives null here; ReadName handles those forms.
        PdfArray array = DictionaryAccess.C(NodeExtensions.ToKa((ObjectBase)this), PdfName.eg, true, new ObjectKind[0]) as PdfArray;
        if (array == null)
        {
            return null;
        }
        return PageDestination.Wrap(array);
    }

    public void WriteObject(PageDestination destination)
    {
        if (destination == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508155130));
        }
        NodeExtensions.ToKa((ObjectBase)this)[PdfName.eg] = ((ObjectBase)destination).HqFgZ().yaFgZ(false);
    }

    public string ReadName()
    {
        PdfObject value = DictionaryAccess.C(NodeExtensions.ToKa((ObjectBase)this), PdfName.eg, true, new ObjectKind[0]);
        PdfString text;
        if ((text = (value as PdfString)) != null)
        {
            return text.ToString();
        }
        PdfName name;
        if ((name = (value as PdfName)) != null)
        {
            return name.GetText();
        }
        // An array destination, or no entry, gives null.
        return null;
    }

    public void WriteName(string name)
    {
        if (name == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508155077));
        }
        NodeExtensions.ToKa((ObjectBase)this)[PdfName.eg] = PdfString.FromText(name);
    }

    /// <summary>
    /// Builds a default destination, sets its target and fit values, stores it under eg, and
    /// returns that same object so the caller can still adjust it.
    /// </summary>
    public PageDestination CreateObject(DestinationObject target, FitType fitType, double?[] values)
    {
        PageDestination destination = PageDestination.CreateDefault();
        destination.SetDestinationObject(target);
        destination.SetFitTypeAndValues(fitType, values);
        this.WriteObject(destination);
        return destination;
    }

    internal static ObjectEntry Create(PdfDictionary dictionary)
    {
        return NodeExtensions.GetOrCreate<ObjectEntry>(dictionary, () => new ObjectEntry(dictionary));
    }

    internal static ObjectEntry CreateEmptyObject()
    {
        PdfDictionary dictionary = PdfDictionary.kbu();
        dictionary[PdfName.GS] = PdfName.Tn;
        return ObjectEntry.Create(dictionary);
    }
}
