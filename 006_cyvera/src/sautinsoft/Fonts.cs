/*
 * FontOne is a Type1 font object for one RTF font number and bold/italic combination; it maps the
 * RTF font name to a standard PDF base font. Fonts keeps FontTable, where each entry's position is
 * its PDF font number, written as "/Name /Fn". AddFont registers the regular face of a font-table
 * entry. GetFontByNum finds the face matching the current TextFormat stacks, creating and
 * appending a variant when none matches, and stores its base name in tf.fontNamePdf.
 */
using System;
using System.Collections;

namespace sautinsoft
{
    public class FontOne : CustomObject
    {
        public int nrtf;
        public int npdf;
        public ByteClass fnameRtf;
        public ByteClass fnamePdf;
        /// <summary>
        /// The switch key fsBold*10+fsItalic handles only 0, 1, 10 and 11, so these flags are
        /// expected to be 0 or 1.
        /// </summary>
        public int fsBold;
        public int fsItalic;

        public FontOne(XRef xref, int n, ByteClass name, int b, int i)
            : base(xref)
        {
            type = ObjectType.Font;
            fsBold = b;
            fsItalic = i;
            nrtf = n;
            // A copy: callers clear and refill the ByteClass they pass for the next font.
            fnameRtf = new ByteClass(200);
            fnameRtf.Add(name);
            fnamePdf = new ByteClass(200);
            // CorrectFont clears and rewrites this name straight away.
            fnamePdf.Add("Helvetica");
            CorrectFont();

            s.Add("/Type/Font\r");
            s.Add("/Subtype /Type1\r");
            //Example:
            //1 0 obj
            //<</Type/Font
            //  /Subtype /Type1
            //  /Name /F1
            //  /BaseFont /Helvetica
            //  /Encoding /WinAnsiEncoding
            //>>
            //endobj
        }

        public void CorrectFont()
        {
            // Times is the default family; for example, an unlisted name in bold italic gives
            // "Times-BoldItalic". Any other key leaves plain "Times".
            fnamePdf.Clear();
            fnamePdf.Add("Times");
            switch (fsBold * 10 + fsItalic)
            {
                case 0:		//Roman
                    fnamePdf.Add("-Roman");
                    break;
                case 10:		//Bold
                    fnamePdf.Add("-Bold");
                    break;
                case 1:		//Italic
                    fnamePdf.Add("-Italic");
                    break;
                case 11:		//BoldItalic
                    fnamePdf.Add("-BoldItalic");
                    break;
            }

            // Substring tests on the RTF name pick the family, and the first match in this chain
            // wins. Arial italic gives "Helvetica-Oblique", while a regular Helvetica face gets no
            // suffix.
            if (fnameRtf.IndexOf("Helvetica") >= 0 || fnameRtf.IndexOf("Arial") >= 0)
            {
                fnamePdf.Clear();
                fnamePdf.Add("Helvetica");
                switch (fsBold * 10 + fsItalic)
                {
                    case 10:		//Bold
                        fnamePdf.Add("-Bold");
                        break;
                    case 1:		//Italic
                        fnamePdf.Add("-Oblique");
                        break;
                    case 11:		//BoldItalic
                        fnamePdf.Add("-BoldOblique");
                        break;
                }
            }
            else if (fnameRtf.IndexOf("Courier") >= 0)
            {
                fnamePdf.Clear();
                fnamePdf.Add("Courier");
                switch (fsBold * 10 + fsItalic)
                {
                    case 10:		//Bold
                        fnamePdf.Add("-Bold");
                        break;
                    case 1:		//Italic
                        fnamePdf.Add("-Oblique");
                        break;
                    case 11:		//BoldItalic
                        fnamePdf.Add("-BoldOblique");
                        break;
                }
            }
            else if (fnameRtf.IndexOf("Symbol") >= 0)
            {
                fnamePdf.Clear();
                fnamePdf.Add("Symbol");
                //no bold nor italic
            }
            else if (fnameRtf.IndexOf("Wingdings") >= 0)
            {
                fnamePdf.Clear();
                fnamePdf.Add("ZapfDingbats");
                //no bold nor italic
            }

            // Webdings is tested in a separate if, but it also ends up as ZapfDingbats.
            if (fnameRtf.IndexOf("Webdings") >= 0)
            {
                fnamePdf.Clear();
                fnamePdf.Add("ZapfDingbats");
                //no bold nor italic
            }
        }

        public void SetPdfFontNum(int n)
        {
            npdf = n;
        }

        public void WriteFontName()
        {
            // For example, npdf 3 writes "/Name /F3".
            s.Add("/Name /F");
            s.Add(npdf.ToString());
            s.Add("\r");
        }

        public void WriteBaseFont()
        {
            s.Add("/BaseFont /");
            s.Add(fnamePdf);
            s.Add("\r");
        }

        public void WriteEncoding()
        {
            s.Add("/Encoding /WinAnsiEncoding\r");
        }
    }

    public class Fonts
    {
        public ArrayList FontTable;

        public Fonts(XRef xref)
        {
            FontTable = new ArrayList();
        }

        public void AddFont(XRef xref, int nrtf, ByteClass fnameRtf)
        {
            // AddFont always creates the regular face (bold 0, italic 0). The PDF number is the
            // table count before adding, so numbers match list positions.
            FontOne fo = new FontOne(xref, nrtf, fnameRtf, 0, 0);
            fo.SetPdfFontNum(FontTable.Count);
            fo.WriteFontName();
            fo.WriteBaseFont();
            // Symbol and ZapfDingbats get no /Encoding entry; every other base font gets
            // WinAnsiEncoding.
            if (fo.fnamePdf.IndexOf("Symbol") == -1 && fo.fnamePdf.IndexOf("ZapfDingbats") == -1)
                fo.WriteEncoding();
            FontTable.Add(fo);
        }

        public object GetFontByNum(XRef xref, TextFormat tf)
        {
            // The search runs backward, so the latest entry matching font number, bold and italic
            // wins. Each stack's last element is its current state.
            int k = this.FontTable.Count;
            bool flag = false;
            while (!flag && k > 0)
            {
                k--;
                if (((FontOne)FontTable[k]).nrtf == ((PosStruct)tf.arFont[tf.arFont.Count - 1]).item &&
                    ((FontOne)FontTable[k]).fsBold == ((PosStruct)tf.arBold[tf.arBold.Count - 1]).item &&
                    ((FontOne)FontTable[k]).fsItalic == ((PosStruct)tf.arItalic[tf.arItalic.Count - 1]).item)
                    flag = true;
            }
            if (flag)
            {
                tf.fontNamePdf = ((FontOne)FontTable[k]).fnamePdf;
                return (FontOne)FontTable[k];
            }
            else
            {
                // With no exact match, the new variant takes the RTF name of the first entry with
                // the same font number, so it maps to the same family. Helvetica is used only when
                // the number is absent.
                ByteClass fnameRtf = new ByteClass(200);
                fnameRtf.Add("Helvetica");
                k = 0;
                while (k < FontTable.Count)
                {
                    if (((PosStruct)tf.arFont[tf.arFont.Count - 1]).item == ((FontOne)FontTable[k]).nrtf)
                    {
                        fnameRtf = ((FontOne)FontTable[k]).fnameRtf;
                        break;
                    }
                    k++;
                }
                FontOne one = new FontOne(xref, ((PosStruct)tf.arFont[tf.arFont.Count - 1]).item, fnameRtf,
                    ((PosStruct)tf.arBold[tf.arBold.Count - 1]).item, ((PosStruct)tf.arItalic[tf.arItalic.Count - 1]).item);
                // The variant gets the next PDF number and is appended, so later lookups with the
                // same state find it.
                one.SetPdfFontNum(FontTable.Count);
                one.WriteFontName();
                one.WriteBaseFont();
                if (one.fnamePdf.IndexOf("Symbol") == -1 && one.fnamePdf.IndexOf("ZapfDingbats") == -1)
                    one.WriteEncoding();
                FontTable.Add(one);
                // Both branches set tf.fontNamePdf before returning, and the return type is
                // object, so callers cast the result to FontOne.
                tf.fontNamePdf = one.fnamePdf;
                return one;
            }
        }
    }
}
