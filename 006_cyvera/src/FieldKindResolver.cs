/*
 * Resolves an action's kind from the name in its GS entry, using a fixed lookup table that the
 * static constructor builds once.
 */
#pragma warning disable CS1591
#pragma warning disable CS0108, CS0114
using System.Collections.Generic;

internal sealed partial class FieldKindResolver : FieldProvider
{
    private FieldKindResolver(PdfDictionary dictionary) : base(dictionary)
    {
    }

    static FieldKindResolver()
    {
        bmz = new Dictionary<PdfName, ElementKind3>
        {
            { PdfName.pC, ElementKind3.Thread },
            { PdfName.Kw, ElementKind3.Launch },
            { PdfName.ln, ElementKind3.Sound },
            { PdfName.J2, ElementKind3.Movie },
            { PdfName.VS, ElementKind3.ImportData },
            { PdfName.Jn, ElementKind3.SetOcgState },
            { PdfName.uS, ElementKind3.Rendition }
        };
    }

    public override ElementKind3 GetKind()
    {
        // A missing GS entry reads as PdfName.Empty, which is not in the table. That case and any
        // unlisted name both give Unknown.
        if (!bmz.TryGetValue(DictionaryAccess.GetValueOrDefault(NodeExtensions.ToKa(this), PdfName.GS, PdfName.Empty), out var value))
        {
            return ElementKind3.Unknown;
        }
        return value;
    }

    internal static FieldKindResolver Create(PdfDictionary dictionary)
    {
        return NodeExtensions.GetOrCreate<FieldKindResolver>(dictionary, () => new FieldKindResolver(dictionary));
    }
}
