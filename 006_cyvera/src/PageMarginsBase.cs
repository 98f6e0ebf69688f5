/// <summary>
/// Abstract base for dictionary-backed objects whose concrete type is picked from a number under
/// PdfName.Iy, with a matrix stored as a six-number array under PdfName.o0.
/// </summary>
internal abstract class PageMarginsBase : OwnedObject
{
  public abstract cO CreateHandler();
  private protected PageMarginsBase(PdfDictionary dictionary)
    : base(dictionary)
  {
  }

  public Matrix GetContext()
  {
    PdfArray array = DictionaryAccess.C(NodeExtensions.ToKa((ObjectBase) this), PdfName.o0, true, new ObjectKind[1]
    {
      ObjectKind.Array
    }) as PdfArray;
    // A missing or non-array o0 entry yields the default Matrix.Z(), the same value for which
    // SetMargins removes the entry, so reads and writes round-trip.
    return array != null ? Matrix.Z(array) : Matrix.Z();
  }

  public void SetMargins(Matrix matrix)
  {
    ObjectBase item = (ObjectBase) this;
    if (matrix == Matrix.Z())
    {
      NodeExtensions.ToKa(item).Remove(PdfName.o0);
    }
    else
    {
      PdfDictionary dictionary = NodeExtensions.ToKa(item);
      PdfName o0 = PdfName.o0;
      LiteralParser[] values = new LiteralParser[6]
      {
        LiteralParser.hml(matrix.hqf()),
        LiteralParser.hml(matrix.u()),
        LiteralParser.hml(matrix.C()),
        LiteralParser.hml(matrix.y()),
        LiteralParser.hml(matrix.U()),
        LiteralParser.hml(matrix.b())
      };
      dictionary[o0] = PdfArray.u<LiteralParser>(values);
    }
  }

  internal static PageMarginsBase Create(PdfDictionary dictionary)
  {
    PdfNumber number = (PdfNumber) DictionaryAccess.C(dictionary, PdfName.Iy, new ObjectKind[1]
    {
      ObjectKind.Number
    });
    // Type 1 builds a KO object and type 2 a StreamWrapper; any other number is reported as an
    // error for the Iy entry.
    switch (number.Z())
    {
      case 1:
        return KO.Z(dictionary);
      case 2:
        return StreamWrapper.Create(dictionary);
      default:
        throw ErrorFactory.y(dictionary, PdfName.Iy, number, new ObjectKind[1]
        {
          ObjectKind.Number
        });
    }
  }
}
