/*
 * Wraps a submit-form action whose flags integer lives in the VT entry. Style and read-only state
 * are bits of that one number, so each setter reads it, changes only its own bits and writes it
 * back. The list in bnx is created once per wrapper.
 */
#pragma warning disable CS1591
#pragma warning disable CS0108, CS0114
using System;

internal sealed partial class FormField4 : FieldProvider
{
    private FormField4(PdfDictionary dictionary)
        : base(dictionary)
    {
        bnx = new PdfNameList(this);
    }

    public override ElementKind3 GetKind()
    {
        return ElementKind3.SubmitForm;
    }

    public ChoiceKind GetStyle()
    {
        // Bits are checked in priority order, so 0x24 gives Xfdf even though bit 4 is also set.
        // When none of the three bits is set, the result is Fdf.
        int num = DictionaryAccess.GetValueOrDefault(NodeExtensions.ToKa(this), PdfName.VT, PdfNumber.u).Z();
        if ((num & 0x100) != 0)
        {
            return ChoiceKind.Pdf;
        }
        if ((num & 0x20) != 0)
        {
            return ChoiceKind.Xfdf;
        }
        if ((num & 4) != 0)
        {
            return ChoiceKind.Html;
        }
        return ChoiceKind.Fdf;
    }

    public void SetStyle(ChoiceKind style)
    {
        int num = DictionaryAccess.GetValueOrDefault(NodeExtensions.ToKa(this), PdfName.VT, PdfNumber.u).Z();
        switch (style)
        {
        case ChoiceKind.Pdf:
            // Each style clears the other two format bits, because -33, -5 and -257 are the
            // complements of 0x20, 4 and 0x100. Example: 0x24 becomes 0x100 for Pdf.
            num &= -33;
            num &= -5;
            num |= 0x100;
            break;
        case ChoiceKind.Xfdf:
            num &= -5;
            num &= -257;
            num |= 0x20;
            break;
        case ChoiceKind.Html:
            num &= -33;
            num &= -257;
            num |= 4;
            break;
        default:
            // Fdf is the absence of all three bits.
            num &= -5;
            num &= -33;
            num &= -257;
            break;
        }
        NodeExtensions.ToKa(this)[PdfName.VT] = PdfNumber.Z(num);
    }

    public bool IsReadOnly()
    {
        return (DictionaryAccess.GetValueOrDefault(NodeExtensions.ToKa(this), PdfName.VT, PdfNumber.u).Z() & 2) != 0;
    }

    public void SetReadOnly(bool readOnly)
    {
        int num = DictionaryAccess.GetValueOrDefault(NodeExtensions.ToKa(this), PdfName.VT, PdfNumber.u).Z();
        // -3 is the complement of 2, so only the read-only bit changes.
        NodeExtensions.ToKa(this)[PdfName.VT] = PdfNumber.Z(readOnly ? (num | 2) : (num & -3));
    }

    public PdfNameList GetActions()
    {
        return bnx;
    }

    public string GetName()
    {
        return DictionaryAccess.GetValueOrDefault(NodeExtensions.ToKa(this), PdfName.eT, PdfString.EmptyString).ToString();
    }

    public void SetName(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            // Both null and empty names are rejected with ArgumentNullException.
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508164295));
        }
        NodeExtensions.ToKa(this)[PdfName.eT] = PdfString.FromText(name);
    }

    internal static FormField4 Create(PdfDictionary dictionary)
    {
        return NodeExtensions.GetOrCreate<FormField4>(dictionary, () => new FormField4(dictionary));
    }

    internal static FormField4 CreateNamed()
    {
        PdfDictionary dictionary = PdfDictionary.kbu();
        dictionary[PdfName.GS] = PdfName.Uw;
        // The empty name lets GetName return an empty string on a new action.
        dictionary[PdfName.eT] = PdfString.EmptyString;
        return Create(dictionary);
    }
}
