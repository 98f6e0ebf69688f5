/*
 * Models a positioned piece of text whose figure is either a single PDF string or an array of
 * items. It is placed by a base matrix from ksg(), its own Transform and a font scale read from
 * ksf().jbh(). ComputeTransform and Bounds combine ksg() with Transform and then apply that scale,
 * and ToString decodes the figure through the same font. Setters call QOFgZ() before storing, and
 * copying into another document goes through those setters.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed partial class GeometryShape : ContentElement
{
	internal GeometryShape(Document2 document, TextObject figure) : base(document, null)
	{
		this.figure = figure;
	}

	internal GeometryShape(Document2 document) : base(document, null)
	{
	}

	public override ElementKind Kind()
	{
		return ElementKind.Text;
	}

	public TextObject Figure()
	{
		return this.figure;
	}

	public void SetFigure(TextObject value)
	{
		PdfArray array = value.Z() as PdfArray;
		if (array != null)
		{
			// An empty array or a zero-length string is rejected with the same argument error.
			if (array.Count == 0)
			{
				throw ExceptionFactory.InvalidArgumentFormatted(new object[]
				{
					ResourceStringDecoder.GetString(508172735)
				});
			}
		}
		else if (((PdfString)value.Z()).ByteLength() == 0)
		{
			throw ExceptionFactory.InvalidArgumentFormatted(new object[]
			{
				ResourceStringDecoder.GetString(508172735)
			});
		}
		this.QOFgZ();
		this.figure = value;
	}

	public Matrix Transform()
	{
		return this.transform;
	}

	public void SetTransform(Matrix value)
	{
		this.QOFgZ();
		this.transform = value;
	}

	public Mode OriginPoint()
	{
		return this.ComputeTransform().Z(new Mode(0.0, 0.0));
	}

	public Matrix ComputeTransform()
	{
		Matrix matrix = this.ksg();
		matrix = Matrix.Z(this.Transform(), matrix);
		double scale;
		// A missing font or a zero scale falls back to 1, so the matrix is never scaled down to
		// nothing.
		if (this.ksf().jbh().Z(out scale) == null || scale == 0.0)
		{
			scale = 1.0;
		}
		matrix.Z(scale, scale, 0.0, 0.0);
		return matrix;
	}

	public override QuadBounds Bounds()
	{
		double scale;
		FontFace font = this.ksf().jbh().Z(out scale);
		if (font == null)
		{
			return default(QuadBounds);
		}
		if (scale == 0.0)
		{
			scale = 1.0;
		}
		Matrix matrix = this.ksg();
		matrix = Matrix.Z(this.Transform(), matrix);
		// The vertical extents widen by half of I() and are scaled here, because the matrix used
		// below is not scaled. Example: I()=2, p()=0.8, O()=-0.2 and scale 10 give top
		// (0.8+1)*10=18 and bottom (-0.2-1)*10=-12.
		double halfThickness = font.RVFgC().Z().I() / 2.0;
		double top = (font.RVFgC().Z().p() + halfThickness) * scale;
		double bottom = (font.RVFgC().Z().O() - halfThickness) * scale;
		// The width is the last x-coordinate, or 0 when the sequence is empty.
		double width = this.XCoordinates().LastOrDefault<double>();
		return matrix.Z(new QuadBounds(new Mode(0.0, bottom), new Mode(width, bottom), new Mode(width, top), new Mode(0.0, top)));
	}

	public override string ToString()
	{
		double scale;
		FontFace font = this.ksf().jbh().Z(out scale);
		if (font == null)
		{
			return string.Empty;
		}
		PdfObject content = ma.Z(this.Figure());
		PdfString text = content as PdfString;
		if (text != null)
		{
			return new string(font.RVFgZ(text).SelectMany((TextToken token) => token.GetChars()).ToArray<char>());
		}
		PdfArray array = content as PdfArray;
		if (array != null)
		{
			// Only string items are decoded. Other array entries are skipped, and the decoded
			// pieces are joined with no separator.
			return string.Join(null, from item in array.OfType<PdfString>()
			select new string(font.RVFgZ(item).SelectMany((TextToken token) => token.GetChars()).ToArray<char>()));
		}
		return string.Empty;
	}

	public IEnumerable<double> XCoordinates()
	{
		return new ami(-2) { y = this };
	}

	internal override void rOFgZ(LayoutVisitor visitor, Matrix matrix)
	{
		matrix = Matrix.Z(this.ksg(), matrix);
		matrix = Matrix.Z(this.Transform(), matrix);
		matrix.Z(0.0, this.ksf().jbh().U());
		visitor.oiFgZ(this, matrix);
	}

	internal override Element2 QOFgZ(Document2 document)
	{
		GeometryShape copy = new GeometryShape(document);
		copy.Z(this.ksf());
		copy.Z(this.ksg());
		// Setting the figure through SetFigure on the copy runs the same emptiness checks as on
		// the original.
		copy.SetFigure(this.Figure());
		copy.SetTransform(this.Transform());
		return copy;
	}

	private TextObject figure;

	private Matrix transform;
}
