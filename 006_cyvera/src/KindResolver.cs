/*
 * Wraps an annotation dictionary and reads its subtype as an AnnotationSubtype through a fixed
 * table of seven names.
 */
using System.Collections.Generic;

internal sealed class KindResolver : Element3
{
    private static readonly Dictionary<PdfName, AnnotationSubtype> SubtypesByName;

    private KindResolver(PdfDictionary dictionary) : base(dictionary)
    {
        Layer = new Fq(this);
    }

    static KindResolver()
    {
        SubtypesByName = new Dictionary<PdfName, AnnotationSubtype>
        {
            { PdfName.iy, (AnnotationSubtype)16 },
            { PdfName.c2, (AnnotationSubtype)19 },
            { PdfName.QS, (AnnotationSubtype)21 },
            { PdfName.By, (AnnotationSubtype)22 },
            { PdfName.uU, (AnnotationSubtype)23 },
            { PdfName.kd, (AnnotationSubtype)24 },
            { PdfName.cjs, (AnnotationSubtype)25 }
        };
    }

    public override AnnotationSubtype Reset
    {
        get
        {
            AnnotationSubtype result;
            // Looks up the name stored under PdfName.bw, using PdfName.Empty when the key is
            // absent; any name not in the table gives default(AnnotationSubtype).
            if (KindResolver.SubtypesByName.TryGetValue(DictionaryAccess.GetValueOrDefault<PdfName>(NodeExtensions.ToKa(this), PdfName.bw, PdfName.Empty), out result))
            {
                return result;
            }
            return default(AnnotationSubtype);
        }
    }

    internal static KindResolver CreateFrom(PdfDictionary dictionary)
    {
        // The constructor is private, so instances are created only through this GetOrCreate
        // factory call.
        return NodeExtensions.GetOrCreate<KindResolver>(dictionary, () => new KindResolver(dictionary));
    }
}
