/*
 * Wraps a PDF dictionary that keeps text under nU, encoded and decoded with ColorFactory.Z(). A
 * missing entry reads as EmptyString's bytes, and writing rejects null and empty text. Instances
 * come from Create through NodeExtensions.GetOrCreate, and CreateEmptyText first sets the
 * dictionary's GS entry to nU.
 */
using System;
using System.Text;

internal sealed class TextEntry : qq
{
    private TextEntry(PdfDictionary dictionary) : base(dictionary)
    {
    }

    public override Pq ObjectKind()
    {
        return (Pq)4;
    }

    public string ReadText()
    {
        return ObjectResolver.Z(ColorFactory.Z(), DictionaryAccess.Z<PdfString>(NodeExtensions.ToKa((ObjectBase)this), PdfName.nU, PdfString.EmptyString).ToBytes());
    }

    public void WriteText(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508155099));
        }
        NodeExtensions.ToKa((ObjectBase)this)[PdfName.nU] = PdfString.FromBytes(ObjectResolver.Z(ColorFactory.Z(), text), (PdfEncoding)1);
    }

    internal static TextEntry Create(PdfDictionary dictionary)
    {
        return NodeExtensions.GetOrCreate<TextEntry>(dictionary, () => new TextEntry(dictionary));
    }

    internal static TextEntry CreateEmptyText()
    {
        PdfDictionary dictionary = PdfDictionary.kbu();
        dictionary[PdfName.GS] = PdfName.nU;
        return TextEntry.Create(dictionary);
    }
}
