using System;
using System.Collections;
using System.IO;
using System.Net;

namespace cyvera
{
	public partial class Converter
	{
		#region constants
		private const int css_members = 22;          // flags in CSSstyles.ablaze
		private const int max_columns = 256;
		private int cssFlagCount = css_members;
		private int maxStyleSheetFonts = 256;                // fonts a style sheet may add
		private int maxStyleSheetColors = 256;                // colors a style sheet may add
		private int minFontSize = 0;                  // font size limits, points
		private int maxFontSize = 200;
		private int WEjHCOIFLj = -1111;
		private int twipsPerPixel = 15;                 // twips in a pixel
		private int textWidthTwips = 9360;               // text width, twips
		private int textWidthPixels = 624;                      // text width, pixels
		private int portraitPageWidth = 12240;              // page width, twips: portrait
		private int landscapePageWidth = 15840;              //                    landscape
		private int cellVAlignTop = 0;                  // cell vertical alignment: top, center, bottom
		private int cellVAlignCenter = 1;
		private int cellVAlignBottom = 2;
		private int cellHAlignCenter = 1;                  // cell horizontal alignment: center, right
		private int cellHAlignRight = 2;
		// hidden literals whose text is not in the first commit
		private string _0GzfA2lsRg = "";
		private string _5GuC3zb7Ma = "";
		private string _9GzGtNnu3J = "";
		private string _bGqzzDB7iy = "";
		#endregion

		#region byte and value helpers
		private bool IsSpaceByte(byte c)
		{
			return c == ' ' || c == '\t' || c == 10 || c == 13;
		}

		private bool IsLetterByte(byte c)
		{
			return char.IsLetter((char)c);
		}

		private bool IsPunctuationOrSymbolByte(byte c)
		{
			return char.IsPunctuation((char)c) || char.IsSymbol((char)c);
		}

		private void SkipEmptyBlock(ByteClass html, ref int i)
		{
			while (i < html.len && IsSpaceByte(html.b[i]))
				i++;
		}

		private int MatchByteClassBackword(ByteClass bc, int from, string sSearched)
		{
			ByteClass bc_tmp = new ByteClass();
			bc_tmp.Add(sSearched);
			for (int j = Math.Min(from, bc.len - bc_tmp.len); j >= 0; j--)
			{
				if (MatchByteClass(bc, j, j + bc_tmp.len, bc_tmp) > 0)
					return j;
			}
			return -1;
		}

		private int MatchByteClass(ByteClass seq1, int i, string seq2)
		{
			ByteClass bc = new ByteClass();
			bc.Add(seq2);
			return MatchByteClass(seq1, i, bc);
		}

		private void StringReplace(ByteClass target, ByteClass source)
		{
			target.Clear();
			target.Add(source);
		}

		private int[,] new_array(int rows, int cols)
		{
			return new int[rows, cols];
		}

		//even column widths, as right edges
		private void EvenColumnEdges(int[] widths, int count, int totalWidth)
		{
			for (int i = 0; i < count; i++)
				widths[i] = totalWidth * (i + 1) / count;
		}

		private int PxToTw(int px)
		{
			return px * twipsPerPixel;
		}

		//the number a CSS or HTML value starts with: "12px" -> 12, "-1.5em" -> -1.5
		private double LeadingNumber(ByteClass value)
		{
			int i = 0;
			while (i < value.len && !is_digit(value.b[i]) && value.b[i] != '-' && value.b[i] != '.')
				i++;
			int start = i;
			if (i < value.len && value.b[i] == '-')
				i++;
			while (i < value.len && (is_digit(value.b[i]) || value.b[i] == '.'))
				i++;
			double number;
			ByteClass digits = new ByteClass(i - start + 1);
			digits.Add(value, start, i - start);
			if (double.TryParse(digits.ByteToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
				return number;
			return 0;
		}

		//a component of rgb(r, g, b): "128" or "50%"
		private int RgbComponent(ByteClass number)
		{
			double v = LeadingNumber(number);
			if (number.len > 0 && number.b[number.len - 1] == '%')
				v = v * 255 / 100;
			return (int)Math.Max(0, Math.Min(255, v));
		}

		//a length in twips
		private double LengthInTwips(ByteClass value)
		{
			return LeadingNumber(value) * twipsPerPixel;
		}

		//a length in pixels
		private float LengthInPixels(ByteClass value)
		{
			return (float)LeadingNumber(value);
		}

		private void ToTwoHexDigits(int value, ByteClass hex)
		{
			hex.Clear();
			hex.Add(value.ToString("x2"));
		}

		private void hexchar(byte c, ByteClass res, int pos)
		{
			res.Add(c);
		}

		private int bc2int(ByteClass hex)
		{
			int v = 0;
			for (int i = 0; i < hex.len; i++)
				v = v * 16 + Convert.ToInt32(((char)hex.b[i]).ToString(), 16);
			return v;
		}

		private eBorderType ParseBorderType(string name)
		{
			foreach (eBorderType t in Enum.GetValues(typeof(eBorderType)))
				if (string.Compare(t.ToString(), name, true) == 0)
					return t;
			return eBorderType.Unknown;
		}

		private bool ReadColorValue(ByteClass html, ref int pos, int end, ByteClass color)
		{
			ReadValue(html, ref pos, end, color);
			return color.len > 0;
		}

		//the text of a web page, "" if it can't be had
		private string DownloadPageText(string url)
		{
			try
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
				OnBeforeImageDownload(request);
				using (WebResponse response = request.GetResponse())
				using (StreamReader reader = new StreamReader(response.GetResponseStream(), System.Text.Encoding.GetEncoding(28591)))
					return reader.ReadToEnd();
			}
			catch
			{
				return "";
			}
		}
		#endregion

		#region HTML to RTF
		private class RtfState
		{
			public ByteClass rtf;
			public TextFormat written;
			public bool paragraphOpen;
			public bool space = true;
			public ArrayList lists = new ArrayList();
			public nest_tables table;
		}

		private void SetPageGeometry(out int width, out int height)
		{
			switch (iPageSize)
			{
				case ePageSize.A4: width = init_A4width; height = init_DefaultPageHeight; break;
				case ePageSize.A3: width = init_A3width; height = init_A3height; break;
				case ePageSize.A5: width = init_A5width; height = init_A5height; break;
				case ePageSize.B5: width = init_B5height * init_A4width / init_DefaultPageHeight; height = init_B5height; break;
				case ePageSize.Legal: width = init_Letterx; height = init_Lettery; break;
				default: width = init_Letterwidth; height = init_Letterheight; break;
			}
			if (fPageSizeWidth > 0) width = (int)(fPageSizeWidth * 56.7f);
			if (fPageSizeHeight > 0) height = (int)(fPageSizeHeight * 56.7f);
			portraitPageWidth = Math.Min(width, height);
			landscapePageWidth = Math.Max(width, height);
			if (iPageOrientation == ePageOrientation.Landscape)
			{
				int w = width; width = height; height = w;
			}
			textWidthTwips = width - (int)((fPageMarginLeft + fPageMarginRight) * 56.7f);
			textWidthPixels = textWidthTwips / twipsPerPixel;
		}

		private eAlign GetDefaultAlign()
		{
			if (iPageAlignment == ePageAlignment.AlignCenter) return eAlign.Center;
			if (iPageAlignment == ePageAlignment.AlignRight) return eAlign.Right;
			if (iPageAlignment == ePageAlignment.AlignJustify) return eAlign.Justify;
			return eAlign.Left;
		}

		/// <summary>
		/// The converter's core: HTML (one byte a char, or UTF-8) to an RTF document.
		/// Images found are added to imageList when it is given.
		/// </summary>
		private string HtmlToRtfDocument(string htmlString, ArrayList imageList)
		{
			ByteClass html = new ByteClass(htmlString.Length + 16);
			StringToBytes(htmlString, html, (iEncoding == eEncoding.UTF_8 || iEncoding == eEncoding.AutoSelect) ? 65001 : 0);

			HtmlFormatter formatter = new HtmlFormatter();
			formatter.defTf = new TextFormatDefault(iFontSize, GetDefaultAlign());
			TextFormat body = new TextFormat();
			body.FillDefault(formatter.defTf);
			body.tagName = eTagName.body;
			formatter.textFormats.Add(body);
			formatter.textFormatsPure.Add(new TextFormat());

			//style sheets
			CSS_params cssParams = new CSS_params();
			ArrayList fontList = new ArrayList();
			ArrayList colorList = new ArrayList();
			for (int i = 0; i + 6 < html.len; i++)
			{
				if (html.b[i] != '<' || (html.b[i + 1] != 's' && html.b[i + 1] != 'S'))
					continue;
				int p = i;
				ParseStyleBlock(cssParams, html.len, html, ref p);
				if (p > i)
				{
					for (int k = i; k <= p && k < html.len; k++)
						html.b[k] = 32;
				}
			}
			if (cssParams.buf.len > 0)
			{
				try
				{
					ParseStyleSheet(cssParams, cssParams.buf, fontList, colorList, ref formatter);
				}
				catch (IndexOutOfRangeException)
				{
					cssParams.CSS_style.Clear();
					cssParams.styles = 0;
				}
			}

			int pageWidth, pageHeight;
			SetPageGeometry(out pageWidth, out pageHeight);

			RtfState st = new RtfState();
			st.rtf = new ByteClass(html.len * 2 + 1024);
			st.written = new TextFormat();
			st.written.fontSize = -1;

			Tag tag = new Tag();
			for (int i = 0; i < html.len; i++)
			{
				byte c = html.b[i];
				if (c == '<' && i + 3 < html.len && html.b[i + 1] == '!' && html.b[i + 2] == '-' && html.b[i + 3] == '-')
				{
					int end = html.IndexOf(i + 4, "-->");
					i = end < 0 ? html.len : end + 2;
					continue;
				}
				if (c == '<' && i + 1 < html.len && (IsLetterByte(html.b[i + 1]) || html.b[i + 1] == '/' || html.b[i + 1] == '!'))
				{
					int start = i;
					i = GetTag(ref formatter, html, i + 1, ref tag);
					if (tag.tagType == eTagType.Closing)
						CloseTag(st, formatter, tag);
					else if (tag.tagType != eTagType.Comments)
						OpenTag(st, formatter, tag, html, start, cssParams, fontList, colorList, imageList);
					continue;
				}
				if (tag.tagVisibility == eVisibility.Hidden)
					continue;
				if (c == '&')
				{
					int end = html.IndexOf(i, ";");
					if (end > i && end - i < 10)
					{
						ByteClass entity = new ByteClass(end - i + 2);
						entity.Add(html, i, end - i + 1);
						string text = WebUtility.HtmlDecode(entity.ByteToString());
						if (text.Length == 1)
						{
							WriteChar(st, formatter, text[0]);
							i = end;
							continue;
						}
					}
				}
				WriteChar(st, formatter, (char)c);
			}

			//document
			ByteClass doc = new ByteClass(st.rtf.len + 1024);
			int lang = 1033, charset = 0, ansicpg = 1252;
			bool bCharset = false;
			rtf_lang_id(iLanguage, ref lang, ref bCharset, ref charset, ref ansicpg);
			doc.Add("{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang" + lang);
			doc.Add("{\\fonttbl{\\f0\\fnil " + get_font_face_str(iFontFace) + ";}{\\f1\\fmodern " + get_font_face_str(eFontFace.f_Courier_New) + ";}");
			for (int f = 0; f < fontList.Count; f++)
				doc.Add("{\\f" + (f + 2) + "\\fnil " + fontList[f].ToString().Trim('"', '\'') + ";}");
			doc.Add("}{\\colortbl;\\red0\\green0\\blue0;\\red0\\green0\\blue255;");
			for (int k = 0; k < colorList.Count; k++)
			{
				System.Drawing.Color color = System.Drawing.Color.Black;
				try
				{
					color = System.Drawing.ColorTranslator.FromHtml(colorList[k].ToString());
				}
				catch (Exception)
				{
				}
				doc.Add("\\red" + color.R + "\\green" + color.G + "\\blue" + color.B + ";");
			}
			doc.Add("}\\paperw" + pageWidth + "\\paperh" + pageHeight);
			doc.Add("\\margl" + (int)(fPageMarginLeft * 56.7f) + "\\margr" + (int)(fPageMarginRight * 56.7f));
			doc.Add("\\margt" + (int)(fPageMarginTop * 56.7f) + "\\margb" + (int)(fPageMarginBottom * 56.7f) + "\r\n");
			doc.Add("\\pard\\plain ");
			doc.Add(st.rtf);
			doc.Add("\\par\r\n}");
			if (iRtfParts == eRtfParts.RtfBody)
			{
				doc.Clear();
				doc.Add(st.rtf);
			}
			return doc.ByteToString();
		}

		private TextFormat CurrentFormat(HtmlFormatter formatter)
		{
			return (TextFormat)formatter.textFormats[formatter.textFormats.Count - 1];
		}

		private void WriteChar(RtfState st, HtmlFormatter formatter, char c)
		{
			TextFormat tf = CurrentFormat(formatter);
			bool pre = tf.tagName == eTagName.pre || tf.fontFamily == 1;
			if (!pre && (c == ' ' || c == '\t' || c == 10 || c == 13))
			{
				if (st.space)
					return;
				st.space = true;
				c = ' ';
			}
			else if (pre && c == 10)
			{
				st.rtf.Add("\\line ");
				return;
			}
			else if (c == 13)
				return;
			else
				st.space = false;
			if (!st.paragraphOpen)
				StartParagraph(st, tf);
			WriteFormat(st, tf);
			if (c == '\\' || c == '{' || c == '}')
			{
				st.rtf.Add((byte)'\\');
				st.rtf.Add((byte)c);
			}
			else if (c == 160)
				st.rtf.Add("\\~");
			else if (c > 255)
				st.rtf.Add("\\u" + (short)c + "?");
			else if (c > 127)
				st.rtf.Add("\\'" + ((int)c).ToString("x2"));
			else
				st.rtf.Add((byte)c);
		}

		private void WriteFormat(RtfState st, TextFormat tf)
		{
			TextFormat w = st.written;
			if (w.fontSize == tf.fontSize && w.fontFamily == tf.fontFamily && w.fontColor == tf.fontColor
				&& w.bold == tf.bold && w.italic == tf.italic && w.underline == tf.underline
				&& w.strike == tf.strike && w.super == tf.super && w.sub == tf.sub)
				return;
			st.rtf.Add("\\plain\\f" + tf.fontFamily + "\\fs" + tf.fontSize * 2);
			if (tf.fontColor > 0) st.rtf.Add("\\cf" + tf.fontColor);
			if (tf.bold) st.rtf.Add("\\b");
			if (tf.italic) st.rtf.Add("\\i");
			if (tf.underline) st.rtf.Add("\\ul");
			if (tf.strike) st.rtf.Add("\\strike");
			if (tf.super) st.rtf.Add("\\super");
			if (tf.sub) st.rtf.Add("\\sub");
			if (st.table != null && st.table.td_open) st.rtf.Add("\\intbl");
			st.rtf.Add((byte)' ');
			w.Copy(tf);
		}

		private void StartParagraph(RtfState st, TextFormat tf)
		{
			st.rtf.Add("\\pard");
			if (st.table != null && st.table.td_open)
				st.rtf.Add("\\intbl");
			if (tf.align == eAlign.Center) st.rtf.Add("\\qc");
			else if (tf.align == eAlign.Right) st.rtf.Add("\\qr");
			else if (tf.align == eAlign.Justify) st.rtf.Add("\\qj");
			else st.rtf.Add("\\ql");
			if (tf.li > 0) st.rtf.Add("\\li" + tf.li);
			if (tf.fi != 0) st.rtf.Add("\\fi" + tf.fi);
			st.rtf.Add((byte)' ');
			st.written.fontSize = -1;
			st.paragraphOpen = true;
		}

		private void EndParagraph(RtfState st)
		{
			if (!st.paragraphOpen)
				return;
			st.rtf.Add("\\par\r\n");
			st.paragraphOpen = false;
			st.space = true;
		}

		private bool IsBlock(eTagName name)
		{
			switch (name)
			{
				case eTagName.p: case eTagName.div: case eTagName.h1: case eTagName.h2: case eTagName.h3:
				case eTagName.h4: case eTagName.h5: case eTagName.h6: case eTagName.li: case eTagName.ul:
				case eTagName.ol: case eTagName.pre: case eTagName.blockquote: case eTagName.center:
				case eTagName.hr: case eTagName.table: case eTagName.tr: case eTagName.caption:
				case eTagName.h: case eTagName.textarea:
					return true;
			}
			return false;
		}

		private void OpenTag(RtfState st, HtmlFormatter formatter, Tag tag, ByteClass html, int start, CSS_params cssParams, ArrayList fontList, ArrayList colorList, ArrayList imageList)
		{
			eTagName name = tag.tagName;
			if (IsBlock(name))
				EndParagraph(st);
			if (name == eTagName.br)
			{
				if (!st.paragraphOpen)
					StartParagraph(st, CurrentFormat(formatter));
				st.rtf.Add("\\line ");
				st.space = true;
				return;
			}
			if (name == eTagName.img)
			{
				WriteImage(st, formatter, tag, imageList);
				return;
			}
			if (name == eTagName.undefined || tag.tagType == eTagType.Single || name == eTagName.hr)
				return;

			ApplyTagStyles(formatter, true, name, html, start, st.rtf, cssParams, fontList, colorList, tag, new TextFormat());
			TextFormat tf = CurrentFormat(formatter);
			switch (name)
			{
				case eTagName.b: case eTagName.strong: case eTagName.th: tf.bold = true; break;
				case eTagName.i: case eTagName.em: case eTagName.cite: tf.italic = true; break;
				case eTagName.u: tf.underline = true; break;
				case eTagName.s: case eTagName.strike: tf.strike = true; break;
				case eTagName.sub: tf.sub = true; break;
				case eTagName.sup: tf.super = true; break;
				case eTagName.a: tf.underline = true; tf.fontColor = 2; break;
				case eTagName.pre: tf.fontFamily = 1; break;
				case eTagName.center: tf.align = eAlign.Center; break;
				case eTagName.blockquote: tf.li += 720; break;
				case eTagName.h1: case eTagName.h2: case eTagName.h3: case eTagName.h4: case eTagName.h5: case eTagName.h6:
					int[] sizes = { 24, 18, 14, 12, 10, 8 };
					tf.bold = true;
					tf.fontSize = sizes[name - eTagName.h1];
					break;
				case eTagName.ul: case eTagName.ol:
					Bullets list = new Bullets();
					list.bulletType = name;
					st.lists.Add(list);
					tf.li += 360 * st.lists.Count;
					break;
				case eTagName.li:
					StartParagraph(st, tf);
					if (st.lists.Count > 0 && ((Bullets)st.lists[st.lists.Count - 1]).bulletType == eTagName.ol)
					{
						Bullets ol = (Bullets)st.lists[st.lists.Count - 1];
						ol.liNum++;
						WriteFormat(st, tf);
						st.rtf.Add(ol.liNum + ". ");
					}
					else
					{
						WriteFormat(st, tf);
						st.rtf.Add("\\bullet  ");
					}
					st.space = true;
					break;
				case eTagName.table:
					OpenTable(st, html, start);
					break;
				case eTagName.tr:
					if (st.table != null)
					{
						st.rtf.Add("\\trowd\\trgaph108");
						for (int col = 0; col < st.table.table_p.cols; col++)
							st.rtf.Add("\\cellx" + st.table.td_width[col]);
						st.rtf.Add("\r\n");
						st.table.tr_open = true;
						st.table.td = 0;
					}
					break;
				case eTagName.td:
					if (st.table != null)
					{
						st.table.td_open = true;
						st.paragraphOpen = false;
						StartParagraph(st, tf);
					}
					break;
			}
		}

		private void OpenTable(RtfState st, ByteClass html, int start)
		{
			nest_tables table = new nest_tables();
			InitializeNested(table);
			ParseTable(html, start, html.len, table.table_p);
			BeautifyTable(html, start, table.table_p);
			if (table.table_p.cols < 1)
				table.table_p.cols = 1;
			table.table = true;
			table.table_level = st.table == null ? 1 : st.table.table_level + 1;
			EvenColumnEdges(table.td_width, Math.Min(table.table_p.cols, max_columns), textWidthTwips);
			if (st.table == null)
				st.table = table;
			else
				table.table = false;
		}

		private void CloseTag(RtfState st, HtmlFormatter formatter, Tag tag)
		{
			eTagName name = tag.tagName;
			if (name == eTagName.undefined)
				return;
			if (name == eTagName.td || name == eTagName.th)
			{
				if (st.table != null && st.table.td_open)
				{
					if (!st.paragraphOpen)
						StartParagraph(st, CurrentFormat(formatter));
					st.rtf.Add("\\cell ");
					st.paragraphOpen = false;
					st.table.td_open = false;
					st.table.td++;
				}
			}
			else if (IsBlock(name))
				EndParagraph(st);
			if (name == eTagName.tr && st.table != null && st.table.tr_open)
			{
				for (; st.table.td < st.table.table_p.cols; st.table.td++)
					st.rtf.Add("\\pard\\intbl\\cell ");
				st.rtf.Add("\\row\r\n");
				st.table.tr_open = false;
			}
			if (name == eTagName.table && st.table != null)
			{
				CleanNested(st.table);
				st.table = null;
				st.rtf.Add("\\pard ");
			}
			if ((name == eTagName.ul || name == eTagName.ol) && st.lists.Count > 0)
				st.lists.RemoveAt(st.lists.Count - 1);
			FindParagr(formatter, name, st.rtf);
		}

		private void WriteImage(RtfState st, HtmlFormatter formatter, Tag tag, ArrayList imageList)
		{
			string src = "";
			for (int a = 0; a < tag.Atts.Count; a++)
				if (((Att)tag.Atts[a]).nameBC.len == 3 && ((Att)tag.Atts[a]).nameBC.IndexOf(0, "src") == 0)
					src = ((Att)tag.Atts[a]).valueS;
			if (src.Length == 0 || !bPreserveImages || bDeleteImages)
				return;
			string path = Path.IsPathRooted(src) ? src : Path.Combine(sHTMLPath.Replace('\\', Path.DirectorySeparatorChar), src);
			if (imageList != null)
			{
				HtmlBeautifierImage image = new HtmlBeautifierImage();
				image.src = src;
				image.path = path;
				imageList.Add(image);
			}
			if (!File.Exists(path))
				return;
			try
			{
				using (System.Drawing.Image img = System.Drawing.Image.FromFile(path))
				using (MemoryStream ms = new MemoryStream())
				{
					img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
					if (!st.paragraphOpen)
						StartParagraph(st, CurrentFormat(formatter));
					st.rtf.Add("{\\pict\\pngblip\\picw" + img.Width + "\\pich" + img.Height
						+ "\\picwgoal" + PxToTw(img.Width) + "\\pichgoal" + PxToTw(img.Height) + " ");
					byte[] data = ms.ToArray();
					for (int k = 0; k < data.Length; k++)
						st.rtf.Add(data[k].ToString("x2"));
					st.rtf.Add("}");
				}
			}
			catch (Exception)
			{
			}
		}
		#endregion
	}
}
