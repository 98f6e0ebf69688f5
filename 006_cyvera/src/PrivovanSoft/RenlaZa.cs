using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;

namespace PrivovanSoft
{
	/// <summary>
	/// The library's front door: converts RTF, text, HTML, DOCX and DOC files to PDF. Every input
	/// becomes an RTF string that RtfToPdfFile hands to the RTF engine with these settings.
	/// Each *ToPdfConvertFile returns 0 when done, 1 when the input can't be opened or read,
	/// 2 when the output can't be created, 3 when the conversion failed.
	/// </summary>
	public class RenlaZa
	{
		private string serial = "";
		private PdfSetting pdfSettings = new PdfSetting();
		private PageSetting pageSettings = new PageSetting(new cyvera.Converter());
		private TextSetting textSettings = new TextSetting();
		private ArrayList waterMarks = new ArrayList();

		public RenlaZa()
		{
		}

		public string Serial
		{
			get { return serial; }
			set { serial = value; }
		}

		public void SetSerial(string value)
		{
			Serial = value;
		}

		public PdfSetting PdfSettings
		{
			get { return pdfSettings; }
		}

		public PageSetting PageSettings
		{
			get { return pageSettings; }
		}

		public TextSetting TextSettings
		{
			get { return textSettings; }
		}

		public ArrayList WaterMarks
		{
			get { return waterMarks; }
		}

		/// <summary>
		/// Converts by the input's extension: .txt as text, .htm/.html as HTML, .docx, .doc,
		/// anything else as RTF.
		/// </summary>
		public int ConvertFile(string inputFile, string outputFile)
		{
			switch (Path.GetExtension(inputFile).ToLowerInvariant())
			{
				case ".txt": return TextToPdfConvertFile(inputFile, outputFile);
				case ".htm":
				case ".html": return HtmlToPdfConvertFile(inputFile, outputFile);
				case ".docx": return DocxToPdfConvertFile(inputFile, outputFile);
				case ".doc": return DocToPdfConvertFile(inputFile, outputFile);
				default: return RtfToPdfConvertFile(inputFile, outputFile);
			}
		}

		public int RtfToPdfConvertFile(string inputFile, string outputFile)
		{
			byte[] rtf;
			try
			{
				rtf = File.ReadAllBytes(inputFile);
			}
			catch (Exception)
			{
				return 1;
			}
			return RtfToPdfFile(Latin1.GetString(rtf), outputFile);
		}

		/// <summary>
		/// The text is read as UTF-8, else as Latin-1, and set as RTF
		/// paragraphs; TextSettings give its face, size, colour and alignment.
		/// </summary>
		public int TextToPdfConvertFile(string inputFile, string outputFile)
		{
			string text;
			try
			{
				byte[] data = File.ReadAllBytes(inputFile);
				try
				{
					text = new UTF8Encoding(false, true).GetString(data).TrimStart('\uFEFF');
				}
				catch (DecoderFallbackException)
				{
					text = Latin1.GetString(data);
				}
			}
			catch (Exception)
			{
				return 1;
			}
			return RtfToPdfFile(TextToRtf(text), outputFile);
		}

		/// <summary>
		/// HTML through cyvera.Converter (images are looked for beside the HTML file) to RTF.
		/// </summary>
		public int HtmlToPdfConvertFile(string inputFile, string outputFile)
		{
			string rtf;
			try
			{
				File.ReadAllBytes(inputFile);
				rtf = new cyvera.Converter().ConvertFileToString(Path.GetFullPath(inputFile));
			}
			catch (Exception)
			{
				return 1;
			}
			if (rtf.Length == 0)
				return 3;
			return RtfToPdfFile(rtf, outputFile);
		}

		public int DocxToPdfConvertFile(string inputFile, string outputFile)
		{
			System.Xml.Linq.XElement body;
			try
			{
				body = WordToRtf.ReadDocxBody(inputFile);
			}
			catch (Exception)
			{
				return 1;
			}
			return RtfToPdfFile(WordToRtf.FromDocx(body), outputFile);
		}

		/// <summary>
		/// The text of the .doc, read by the DOC translator's stand-in (stubs/DocTranslator), set as text.
		/// </summary>
		public int DocToPdfConvertFile(string inputFile, string outputFile)
		{
			string text;
			try
			{
				text = b2xtranslator.DocText.Read(inputFile);
			}
			catch (Exception)
			{
				return 1;
			}
			return RtfToPdfFile(TextToRtf(text), outputFile);
		}

		private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

		/// <summary>
		/// The one shared path: runs the RTF engine on rtf (one byte per char) with PageSettings and
		/// TextSettings and writes the PDF to outputFile. Returns 0, 2 or 3 as the converters do.
		/// </summary>
		private int RtfToPdfFile(string rtf, string outputFile)
		{
			byte[] pdf;
			try
			{
				pdf = new sautinsoft.PDFMeta(pageSettings).RTFtoPDF(Latin1.GetBytes(rtf), textSettings, pageSettings);
			}
			catch (Exception)
			{
				return 3;
			}
			if (pdf == null)
				return 3;
			try
			{
				File.WriteAllBytes(outputFile, pdf);
			}
			catch (Exception)
			{
				return 2;
			}
			return 0;
		}

		/// <summary>
		/// Plain text as RTF: \ { } escaped, each line a paragraph, tabs as \tab, letters above 127
		/// as \'hh (those above 255 as ?).
		/// </summary>
		private static string TextToRtf(string text)
		{
			StringBuilder sb = new StringBuilder("{\\rtf1\\ansi\\deff0\r\n");
			foreach (char ch in text.Replace("\r\n", "\n").Replace('\r', '\n'))
			{
				if (ch == '\\' || ch == '{' || ch == '}')
					sb.Append('\\').Append(ch);
				else if (ch == '\n')
					sb.Append("\\par\r\n");
				else if (ch == '\t')
					sb.Append("\\tab ");
				else if (ch > 255)
					sb.Append('?');
				else if (ch > 127)
					sb.Append("\\'").Append(((int)ch).ToString("x2"));
				else
					sb.Append(ch);
			}
			return sb.Append("\\par\r\n}").ToString();
		}

		/// <summary>
		/// A length given in mm, inches or pixels (96 per inch), kept in points; 0 means auto.
		/// </summary>
		public class Sizes
		{
			internal float points;
			private Action<float> changed;

			public Sizes()
			{
			}

			internal Sizes(float points, Action<float> changed)
			{
				this.points = points;
				this.changed = changed;
			}

			public static Sizes FromMm(float value)
			{
				Sizes s = new Sizes();
				s.Mm = value;
				return s;
			}

			public static Sizes FromInch(float value)
			{
				Sizes s = new Sizes();
				s.Inch = value;
				return s;
			}

			public static Sizes FromPix(float value)
			{
				Sizes s = new Sizes();
				s.Pix = value;
				return s;
			}

			public float Mm
			{
				set { Set(value * 2.835F); }
			}

			public float Inch
			{
				set { Set(value * 2.835F * 25.4F); }
			}

			public float Pix
			{
				set { Set(value * 72F / 96F); }
			}

			private void Set(float value)
			{
				points = value;
				if (changed != null)
					changed(value);
			}
		}

		/// <summary>
		/// Page size, orientation, margins and page numbering: the global ePageStyle under the
		/// names the programs use.
		/// </summary>
		public class PageSetting : ePageStyle
		{
			public enum Orientations { Portrait, Landscape, Auto, poPortrait = Portrait, poLandscape = Landscape, poAuto = Auto }

			public class Margins : ePageMargin
			{
				public void Mm(float value)
				{
					mm(value);
				}
			}

			public class PaperSize : ePageSize
			{
				public PaperSize(cyvera.Converter h) : base(h)
				{
				}

				public Sizes Width
				{
					get { return new Sizes(_valueWidth, p => _valueWidth = p > 0 ? p : -1); }
					set { _valueWidth = value.points > 0 ? value.points : -1; }
				}

				public Sizes Height
				{
					get { return new Sizes(_valueHeigth, p => _valueHeigth = p > 0 ? p : -1); }
					set { _valueHeigth = value.points > 0 ? value.points : -1; }
				}
			}

			public class PageNumbering
			{
				private ePageStyle owner;

				internal PageNumbering(ePageStyle owner)
				{
					this.owner = owner;
				}

				public string Text
				{
					set { owner.PageNumFormat = value; }
				}
			}

			private PageNumbering numbering;

			public PageSetting(cyvera.Converter h) : base(h)
			{
				PageSize = new PaperSize(h);
				PageMarginLeft = new Margins();
				PageMarginTop = new Margins();
				PageMarginRight = new Margins();
				PageMarginBottom = new Margins();
				numbering = new PageNumbering(this);
			}

			public Orientations Orientation
			{
				set
				{
					if (value == Orientations.Portrait)
						PageOrientation.Portrait();
					else if (value == Orientations.Landscape)
						PageOrientation.Landscape();
					else
						PageOrientation.Auto();
				}
			}

			public Margins MarginLeft
			{
				get { return (Margins)PageMarginLeft; }
				set { PageMarginLeft = value; }
			}

			public Margins MarginTop
			{
				get { return (Margins)PageMarginTop; }
				set { PageMarginTop = value; }
			}

			public Margins MarginRight
			{
				get { return (Margins)PageMarginRight; }
				set { PageMarginRight = value; }
			}

			public Margins MarginBottom
			{
				get { return (Margins)PageMarginBottom; }
				set { PageMarginBottom = value; }
			}

			public PaperSize Size
			{
				get { return (PaperSize)PageSize; }
			}

			public PageNumbering Numbering
			{
				get { return numbering; }
			}
		}

		/// <summary>
		/// Font face, size, colour and alignment: the global eTextStyle under the names the programs
		/// use.
		/// </summary>
		public class TextSetting : eTextStyle
		{
			public class FontFaces : eFontFace
			{
			}

			public class Alignments : eTextAlignment
			{
			}

			/// <summary>
			/// Line spacing and text size factors; kept here, the RTF engine has no place for them.
			/// </summary>
			public class TextScaling
			{
				internal float lineSpacing = 1;
				internal float textSize = 1;

				public float LineSpacing
				{
					set { lineSpacing = value; }
				}

				public float TextSize
				{
					set { textSize = value; }
				}
			}

			private TextScaling scaling = new TextScaling();

			public TextSetting()
			{
				base.FontFace = new FontFaces();
				TextAligment = new Alignments();
			}

			public Alignments Aligment
			{
				get { return (Alignments)TextAligment; }
				set { TextAligment = value; }
			}

			public new FontFaces FontFace
			{
				get { return (FontFaces)base.FontFace; }
				set { base.FontFace = value; }
			}

			/// <summary>
			/// Color.Empty means the document's own colours.
			/// </summary>
			public new Color FontColor
			{
				set
				{
					if (value.IsEmpty)
						base.FontColor.Auto();
					else
						base.FontColor.SetRGB(value.R, value.G, value.B);
				}
			}

			public TextScaling Scaling
			{
				get { return scaling; }
			}
		}

		/// <summary>
		/// PDF output options; kept here, the RTF engine writes uncompressed text with the standard
		/// fonts and has no place for them.
		/// </summary>
		public class PdfSetting
		{
			public enum PdfVersions { PDF_12, PDF_13, PDF_14, PDF_15, PDF_16, PDF_17 }

			private string pdfProducer = "";
			private bool compression = true;
			private bool embedAllFonts;
			private int imageQuality = 100;
			private int jpegQuality = 100;

			public string PdfProducer
			{
				get { return pdfProducer; }
				set { pdfProducer = value; }
			}

			public bool Compression
			{
				get { return compression; }
				set { compression = value; }
			}

			public bool EmbedAllFonts
			{
				get { return embedAllFonts; }
				set { embedAllFonts = value; }
			}

			public int ImageQuality
			{
				get { return imageQuality; }
				set { imageQuality = value; }
			}

			public int JpegQuality
			{
				get { return jpegQuality; }
				set { jpegQuality = value; }
			}
		}

		/// <summary>
		/// An image laid over selected pages; kept in WaterMarks, the RTF engine draws none.
		/// </summary>
		public class WaterMark
		{
			public enum PagesPreset { prAll, prEven, prOdd, prOddNoFirst }

			internal Image Img;
			// 0 all pages, n page n, -2 even, -1 odd, -3 odd except the first.
			internal int[] pages = { 0 };
			internal int transparency;
			private Sizes posX = new Sizes();
			private Sizes posY = new Sizes();
			private Sizes posDX = new Sizes();
			private Sizes posDY = new Sizes();

			public WaterMark()
			{
			}

			/// <summary>
			/// Throws when the image can't be loaded.
			/// </summary>
			public WaterMark(string image)
			{
				Img = Image.FromFile(image);
			}

			public PagesPreset SelectedPagesPreset
			{
				set { pages = new int[] { value == PagesPreset.prAll ? 0 : value == PagesPreset.prEven ? -2 : value == PagesPreset.prOdd ? -1 : -3 }; }
			}

			public int[] SelectedPages
			{
				set { pages = value; }
			}

			public Sizes PosX
			{
				get { return posX; }
			}

			public Sizes PosY
			{
				get { return posY; }
			}

			public Sizes PosDX
			{
				get { return posDX; }
			}

			public Sizes PosDY
			{
				get { return posDY; }
			}

			public int Transparency
			{
				set { transparency = value; }
			}
		}

		/// <summary>
		/// The text style under the name the newer engine uses.
		/// </summary>
		public class CTextStyle : TextSetting
		{
		}

		/// <summary>
		/// The page style under the name the newer engine uses.
		/// </summary>
		public class CPageStyle : PageSetting
		{
			public CPageStyle(cyvera.Converter h) : base(h)
			{
			}
		}
	}
}
