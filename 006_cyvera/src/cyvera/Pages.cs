using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using PrivovanSoft.RenlaZa;

namespace cyvera
{
    public class Pages : CustomObject
    {
        const int FontCourier = 1;
        const int FontHelvetica = 2;
        const int FontTimes = 3;
        const int FontCourierBold = 11;
        const int FontCourierOblique = 111;
        const int FontCourierBoldOblique = 1111;
        const int FontHelveticaBold = 22;
        const int FontHelveticaOblique = 222;
        const int FontHelveticaBoldOblique = 2222;
        const int FontTimesBold = 33;
        const int FontTimesItalic = 333;
        const int FontTimesBoldItalic = 3333;
        const int FontSymbol = 9;
        const int FontZapfDingbats = 99;
        const int FontCustom = 1000000;

        ArrayList arPage;
        PageProperties pageProp;
        TextFormat textFormat;
        Fonts fonts;
        Colors colors;
        Pictures pictures;
        Resources resources;
        Table table;

        public Pages(XRef xref, CPageStyle ps)
            : base(xref)
        {            
            arPage=new ArrayList(); 
            pageProp=new PageProperties(ps);
            textFormat=new TextFormat();
            fonts=new Fonts(xref);
            colors=new Colors();
            pictures = new Pictures(xref);
            resources = new Resources(xref);            
            table=new Table();
            s.Add(am.bs(""));
            type=ObjectType.Pages; 
        }

        int ParseBracket(byte[] str, TextFormat textFormat)
        {
            textFormat.arPosOpenBrackets.Clear();
            textFormat.arPosCloseBrackets.Clear();
            textFormat.arPosOpenBrackets.Add(0);
            textFormat.arPosCloseBrackets.Add(0);
            int numOpenBracket = 1;
            int numClosedBrackets = 0;
            int i = 0;
            while (numOpenBracket != numClosedBrackets)
            {
                i++;
                if (i >= str.Length) break;
                if (str[i] == '\\')
                {
                    i++;
                    continue;
                }
                if (str[i] == '}')
                {
                    numClosedBrackets++;
                    textFormat.arPosCloseBrackets[GetPosOutsideBrackets(numOpenBracket - numClosedBrackets, textFormat)] =
                         i;
                }
                if (str[i] == '{')
                {
                    textFormat.arPosOpenBrackets.Add(i);
                    textFormat.arPosCloseBrackets.Add(0);
                    numOpenBracket++;
                }
            }
            return i;
        }

        int findPosCloseBracket(TextFormat textFormat, int posOpenBracket)
        {
            int i = 0;
            i = textFormat.arPosOpenBrackets.Count - 1;
            for (; i >= 0; i--)
                if ((int)textFormat.arPosOpenBrackets[i] < posOpenBracket)
                {
                    for (; i >= 0; i--)
                        if ((int)textFormat.arPosCloseBrackets[i] > posOpenBracket) break;
                    break;
                }
            if (i == -1) return 0;
            return (int)textFormat.arPosCloseBrackets[i];
        }

        int GetPosOutsideBrackets(int numOpenBrackets, TextFormat textFormat)
        {
            for (int j = 0; j < textFormat.arPosCloseBrackets.Count; j++)
            {
                if ((int)textFormat.arPosCloseBrackets[j] == 0)
                    numOpenBrackets--;
                if (numOpenBrackets == -1) return j;
            }
            return 0;
        }

        ByteClass ReadRtfToStreamExceptEndingBracket(byte[] rtfByte, ref int pos)
        {
            int charInOutput = 25;
            ByteClass str = new ByteClass(); ;
            bool end = false;
            int numSym = 0;           
            numSym = 0;
            while (pos < rtfByte.Length)
            {
                if (numSym > 1)
                    if (rtfByte[pos] == '{' || rtfByte[pos] == '}' || rtfByte[pos] == '\\' ||
                        rtfByte[pos] == 10 || rtfByte[pos] == 13 || numSym >= charInOutput - 1)
                        break;
                if (end || (str.b[1] == '\'' && numSym == 4))
                    break;
                str.Add(rtfByte[pos]);
                if (rtfByte[pos] == ' ' && numSym > 1) end = true;
                if (numSym == 1 && rtfByte[pos] == '{') break;
                if (numSym == 1 && rtfByte[pos] == '}') break;
                if (numSym == 1 && rtfByte[pos] == '\\') break;
                numSym++;
                pos++;
            }
            pos--;
            return str;
        }

        public void PageManager(XRef xref, ref byte[] rtfByte, CTextStyle ts, CPageStyle ps, string note)
        {
            int posEndTextRtf = rtfByte.Length;

            ParseBracket(rtfByte, textFormat);
            posEndTextRtf = findPosCloseBracket(textFormat, 1);

            try
            {
                if (ps.WaterMarks.Count != 0)
                {
                    for (int i = 0; i < ps.WaterMarks.Count; i++)
                    {
                        if (((WaterMark)ps.WaterMarks[i]).Img != null)
                        {
                            ImageAttributes imgAttr = new ImageAttributes();
                            ColorMap[] colMap = new ColorMap[1];
                            colMap[0] = new ColorMap();
                            colMap[0].OldColor = Color.FromArgb(0, 0, 0, 0);
                            colMap[0].NewColor = Color.White;
                            imgAttr.SetRemapTable(colMap, ColorAdjustType.Bitmap);

                            float alpha = ((WaterMark)ps.WaterMarks[i]).UYSqWxgWQ / 100f;
                            float c = alpha;
                            float gamma = 1;
                            float d = 1 - alpha;

                            float[][] d3_array =
                                {                                        
                                    new float[5] {c, 0, 0, 0, 0}, 
                                    new float[5] {0, c, 0, 0, 0}, 
                                    new float[5] {0, 0, c, 0, 0}, 
                                    new float[5] {0, 0, 0, 1, 0},     
                                    new float[5] {d, d, d, 0, 0}
                                };

                            ColorMatrix colorMatrix = new ColorMatrix(d3_array);

                            imgAttr.SetGamma(gamma, ColorAdjustType.Bitmap);
                            imgAttr.SetColorMatrix(
                                    colorMatrix,
                                    ColorMatrixFlag.Default,
                                    ColorAdjustType.Bitmap);

                            Bitmap newBitmap = new Bitmap(((WaterMark)ps.WaterMarks[i]).Img.Width,
                                                          ((WaterMark)ps.WaterMarks[i]).Img.Height);

                            Graphics graphics = Graphics.FromImage(newBitmap);
                            
                            graphics.DrawImage(((WaterMark)ps.WaterMarks[i]).Img,
                                               new Rectangle(0, 0, newBitmap.Width, newBitmap.Height),
                                               0, 0, newBitmap.Width, newBitmap.Height,
                                               GraphicsUnit.Pixel, imgAttr);

                            ByteClass strBytePicture = new ByteClass(512);

                            Bitmap picture = new Bitmap(((WaterMark)ps.WaterMarks[i]).Img);
                            pictures.AddPicture(xref, newBitmap,
                                                ((WaterMark)ps.WaterMarks[i]).Img.Width,
                                                ((WaterMark)ps.WaterMarks[i]).Img.Height);
                            if (((WaterMark)ps.WaterMarks[i]).RAhYHZ2D5 == 0)
                                ((WaterMark)ps.WaterMarks[i]).RAhYHZ2D5 = ((WaterMark)ps.WaterMarks[i]).Img.Width;
                            if (((WaterMark)ps.WaterMarks[i]).L1NmHKFQK == 0)
                                ((WaterMark)ps.WaterMarks[i]).L1NmHKFQK = ((WaterMark)ps.WaterMarks[i]).Img.Height;
                        }
                        else
                        {
                            ps.WaterMarks.RemoveAt(i);
                        }
                    }
                }
            }
            catch { }

            ReadDocumentSettings(xref, ref rtfByte, fonts, colors, ref posEndTextRtf, ts, ps);

            int res = 0;
            while (res == 0)
            {
                res =
                    CreatePage
                        (xref,
                         rtfByte,
                         posEndTextRtf, ts, ps, note);
                if (res == 1)
                    res = 0;
            }

            for (int i = 0;
                 i < textFormat.arAllFooterInEveryPage.Count;
                 i++)
            {
                string footer = ((ByteClass) textFormat.arAllFooterInEveryPage[i]).ByteToString();
                string strCurPage = (i + 1).ToString();

                if (i <= 9)
                    strCurPage = am.bs("IAA=") + strCurPage;
                footer = footer.Replace(am.bs("JQAoAFAAQQBHAEUAKQAlAA=="), strCurPage);
                footer = footer.Replace(am.bs("JQAoAE4AVQBNAFAAQQBHAEUAUwApACUA"), textFormat.arAllFooterInEveryPage.Count.ToString());
                (((Page) arPage[i])).stream.contents.Add(footer);
            }

            resources.WriteUnicodFont(xref, fonts, ts);
            resources.WriteFont(fonts);
            resources.WritePics(pictures);

        }

        ByteClass GetHeaderFooter(int first, int sectNumber, TextFormat tf, CTextStyle ts)
        {
            ByteClass str = new ByteClass(8);
            if (first == 0)
            {
                if (ts.RAhYHZ2D5().Length > 0)
                {
                    str.Add(((HeaderFooterStruct)tf.HeaderFooter[tf.HeaderFooter.Count - 1]).streamHeaderf);
                }
                else if (ts.Cid230WOS().Length > 0)
                {
                    str.Add(((HeaderFooterStruct) tf.HeaderFooter[tf.HeaderFooter.Count - 1]).streamHeader);
                }
                else if (((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamHeaderf.len > 8)
                {
                    str.Add(((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamHeaderf);
                }
                else if (((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamHeader.len > 8)
                {
                    str.Add(((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamHeader);
                }
                else if (((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamHeaderr.len > 8)
                {
                    str.Add(((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamHeaderr);
                }
                else if (((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamHeaderl.len > 8)
                {
                    str.Add(((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamHeaderl);
                }
                if (ts.SCJwLDwfO().Length > 0)
                {
                    str.Add(((HeaderFooterStruct) tf.HeaderFooter[tf.HeaderFooter.Count - 1]).streamFooterf);
                }
                else if (ts.Ok8XBvXoS().Length > 0)
                {
                    str.Add(((HeaderFooterStruct) tf.HeaderFooter[tf.HeaderFooter.Count - 1]).streamFooter);
                }
                else if (((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamFooterf.len > 8)
                {
                    str.Add(((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamFooterf);
                }
                else if (((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamFooter.len > 8)
                {
                    str.Add(((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamFooter);
                }
                else if (((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamFooterr.len > 8)
                {
                    str.Add(((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamFooterr);
                }
                else if (((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamFooterl.len > 8)
                {
                    str.Add(((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamFooterl);
                }
            }
            else
            {
                if (ts.Cid230WOS().Length > 0)
                {
                    str.Add(((HeaderFooterStruct) tf.HeaderFooter[tf.HeaderFooter.Count - 1]).streamHeader);
                }
                else if (((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamHeader.len > 8)
                {
                    str.Add(((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamHeader);
                }
                else if (((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamHeaderr.len > 8)
                {
                    str.Add(((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamHeaderr);
                }
                else if (((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamHeaderl.len > 8)
                {
                    str.Add(((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamHeaderl);
                }
                if (ts.Ok8XBvXoS().Length > 0)
                {
                    str.Add(((HeaderFooterStruct) tf.HeaderFooter[tf.HeaderFooter.Count - 1]).streamFooter);
                }
                else if (((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamFooter.len > 8)
                {
                    str.Add(((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamFooter);
                }
                else if (((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamFooterr.len > 8)
                {
                    str.Add(((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamFooterr);
                }
                else if (((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamFooterl.len > 8)
                {
                    str.Add(((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamFooterl);
                }
            }
            if (((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).pgnSize != 0)
            {
                if (tf.pgnTitle != 1 || pageProp.curPage != 0)
                {
                    str.Add(am.bs("QgBUAA0A"));

                    str.Add(am.bs("LwBGAA==") + tf.pgnFont + am.bs("IAA=") +
                              ((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).pgnSize.ToString(am.bs("IwAuADAAMAA="), new CultureInfo("")) +
                              am.bs("IABUAGYADQA=") +
                              am.bs("MQAgADAAIAAwACAAMQAgAA==") +
                              ((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).pgnCyrX.ToString(am.bs("IwAuADAAMAAwAA=="), new CultureInfo("")) +
                              am.bs("IAA=") +
                              ((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).pgnCyrY.ToString(am.bs("IwAuADAAMAAwAA=="), new CultureInfo("")) +
                              am.bs("IABUAG0ADQAoAA==") +  
                              (pageProp.curPage + tf.pgnStart).ToString() + am.bs("KQBUAGoAIAANAA==") + am.bs("RQBUAA0A"));
                }
            }
            return str;
        }

        ByteClass GetWaterMarks(int sstrNumPage, PageProperties pageProp, TextFormat tf, CTextStyle ts, CPageStyle ps)
        {

            ByteClass str = new ByteClass(8);
            if (ps.WaterMarks.Count == 0)
                return str;
            for (int j = 0; j < ps.WaterMarks.Count; j++)
            {
                int[] numPage = ((WaterMark)ps.WaterMarks[j]).lm2DkMtc3;
                for (int i = 0; i < numPage.Length; i++)
                {
                    bool Ok = false;
                    if (numPage[i] == 0)
                        Ok = true;
                    if (sstrNumPage == numPage[i])
                        Ok = true;
                    if (numPage[i] < 0)
                    {
                        if (sstrNumPage % 2 == 1)
                        {
                            if (sstrNumPage == 1 && numPage[i] == -1)
                                Ok = true;
                            if (sstrNumPage != 1 && numPage[i] % 2 == -1)
                                Ok = true;
                        }
                        if (sstrNumPage % 2 == 0 && numPage[i] == -2)
                            Ok = true;
                    }
                    if (Ok)
                    {
                        str.Add(am.bs("cQANAA=="));
                        str.Add(((WaterMark)ps.WaterMarks[j]).RAhYHZ2D5.ToString(am.bs("IwAuADAAMAAwAA=="), new CultureInfo("")));
                        str.Add(am.bs("IAAwACAAMAAgAA=="));

                        str.Add(((WaterMark)ps.WaterMarks[j]).L1NmHKFQK.ToString(am.bs("IwAuADAAMAAwAA=="), new CultureInfo("")));
                        str.Add((byte)32);
                        str.Add(((WaterMark)ps.WaterMarks[j]).BQiHclW4Z.ToString(am.bs("IwAuADAAMAAwAA=="), new CultureInfo("")));
                        str.Add((byte)32);
                        str.Add((pageProp.pageHeight - ((WaterMark)ps.WaterMarks[j]).L1NmHKFQK - ((WaterMark)ps.WaterMarks[j]).dw).ToString(am.bs("IwAuADAAMAAwAA=="), new CultureInfo("")));

                        str.Add(am.bs("IABjAG0ADQAvAEkA"));
                        str.Add(j.ToString());
                        str.Add(am.bs("IABEAG8ADQBRAA0A"));
                    }
                }
            }
            return str;            
        }

        float GetPosOnPageToAddHeaderFooter(int first, int sectNumber, TextFormat tf)
        {
            float returnPos = 0;
            if (first == 0)
            {
                if (((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamHeaderf.len > 10)
                {
                    returnPos = ((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).addHeaderfMargin;
                }
                else if (((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamHeader.len > 10)
                {
                    returnPos = ((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).addHeaderMargin;
                }
                else if (((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamHeaderr.len > 10)
                {
                    returnPos = ((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).addHeaderrMargin;
                }
                else if (((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamHeaderl.len > 10)
                {
                    returnPos = ((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).addHeaderlMargin;
                }
            }
            else
            {
                if (((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamHeader.len > 10)
                {
                    returnPos = ((HeaderFooterStruct)tf.HeaderFooter[sectNumber]).addHeaderMargin;
                }
                else if (((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamHeaderr.len > 10)
                {
                    returnPos = ((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).addHeaderrMargin;
                }
                else if (((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).streamHeaderl.len > 10)
                {
                    returnPos = ((HeaderFooterStruct) tf.HeaderFooter[sectNumber]).addHeaderlMargin;
                }
            }
            return returnPos;
        }

        void WritedPageProperites(int sectNumber, PageProperties pageProp, CPageStyle ps)
        {
            if (ps.PageMarginBottom.BQiHclW4Z())
                pageProp.pageMarginBottom = (float) pageProp.arPageMarginBottom[sectNumber];
            if (ps.PageMarginTop.BQiHclW4Z())
                pageProp.pageMarginTop = (float) pageProp.arPageMarginTop[sectNumber];
            if (ps.PageMarginRight.BQiHclW4Z())
                pageProp.pageMarginRight = (float) pageProp.arPageMarginRight[sectNumber];
            if (ps.PageMarginLeft.BQiHclW4Z())
                pageProp.pageMarginLeft = (float) pageProp.arPageMarginLeft[sectNumber];
            if (ps.PageOrientation.BQiHclW4Z != 0)
                return;
            if (ps.PageSize.dq == -1)
                pageProp.pageWidth = (float) pageProp.arPageWidth[sectNumber];
            if (ps.PageSize.RAhYHZ2D5 == -1)
                pageProp.pageHeight = (float) pageProp.arPageHeight[sectNumber];
        }

        public void SetPosYInFootnote(FootNote fn)
        {
            float addPos = fn.addUpY;
            for (int j = 0; j < fn.arPos.Count; j++)
            {
                int i = (int) fn.arPos[j];
                int posString = i;
                float Pos = ReadFloatEnd(fn.Stream.b, ref posString);
                Pos += addPos;
                posString++;
                int DlString = ((int) Pos).ToString().Length;
                int mult = 1;
                for (; DlString > 1; DlString--) mult *= 10;
                while (Pos > 0)
                {
                    if (mult == 0)
                    {
                        fn.Stream.b[posString] = (byte) '.';
                        break;
                    }
                    fn.Stream.b[posString] = (byte) ('0' + (float) Pos/mult);
                    Pos = Pos%mult;
                    mult /= 10;
                    posString++;
                }
            }
        }

        int CreatePage(XRef xref, byte[] rtfByte, int posEndRtf, CTextStyle ts,
                                        CPageStyle ps, string note)
        {            
            int res;
            Parser parsertxt = new Parser();
            WritedPageProperites(textFormat.sectNumber, pageProp, ps);
            pageProp.cury = pageProp.pageHeight - pageProp.pageMarginTop -
                            GetPosOnPageToAddHeaderFooter(textFormat.numPageInSect, textFormat.sectNumber, textFormat);
            var page = new Page(xref, rtfByte, pageProp, textFormat, fonts, colors, pictures);
                               
            UrlStruct urlStr = new UrlStruct();
            urlStr.posClose = 5;
            urlStr.bposx = 15;
            urlStr.bposy = 10;
            urlStr.eposx = 213;
            urlStr.eposy = -9;
            urlStr.UrlAddres.Add(
                am.bs(
                    "aAB0AHQAcAA6AC8ALwB3AHcAdwAuAHMAYQB1AHQAaQBuAHMAbwBmAHQALgBjAG8AbQAvAHAAcgBvAGQAdQBjAHQAcwAvAHAAZABmAC0AbQBlAHQAYQBtAG8AcgBwAGgAbwBzAGkAcwAvAG8AcgBkAGUAcgAuAHAAaABwAA=="));
            textFormat.arUrlAddres.Add(urlStr);
            int tmpSectNum = textFormat.sectNumber;
            int tmpNumPageInSect = textFormat.numPageInSect;
            res = page.LaunchParser(xref, parsertxt, posEndRtf, ts, ps, table);
            if (textFormat.posNumPages > 0 && pageProp.curPage != -1)
                textFormat.arPosNumPages.Add(textFormat.posNumPages +
                                             parsertxt.toStream.len);
            textFormat.arAllFooterInEveryPage.Add(
                GetHeaderFooter(tmpNumPageInSect, tmpSectNum, textFormat, ts));            
            parsertxt.toStream.AddToStart(GetWaterMarks(pageProp.curPage + 1, pageProp, textFormat, ts, ps));
            for (int i = 0; i < textFormat.arFootnote.Count; i++)
            {
                if (i == 0)
                {
                    float allAddAfterFootNote = 0;
                    for (int j = 0; j < textFormat.arFootnote.Count; j++)
                    {
                        allAddAfterFootNote += ((FootNote) textFormat.arFootnote[j]).addUpY;
                        allAddAfterFootNote = (int) allAddAfterFootNote;
                    }
                    parsertxt.toStream.Add(am.bs("cQANACAALgAwADAAMAAgAC4AMAAwADAAIAAuADAAMAAwACAAUgBHACAALgA1ADAAIAB3ACAAMQAgAEoAIAA="));
                    parsertxt.toStream.Add(((int)pageProp.pageMarginLeft) + am.bs("IAA=") +
                                  ((int)pageProp.pageMarginBottom + allAddAfterFootNote + 7f) + am.bs("IABtACAA"));
                    parsertxt.toStream.Add((((int)pageProp.pageMarginLeft) + 180) + am.bs("IAA=") +
                                  ((int)pageProp.pageMarginBottom + allAddAfterFootNote + 7f) + am.bs("IABsACAAUwAgAA0AUQAgAA=="));
                }
                SetPosYInFootnote((FootNote) textFormat.arFootnote[i]);
                parsertxt.toStream.Add(((FootNote) textFormat.arFootnote[i]).Stream);                
            }
            textFormat.arFootnote.Clear(); 
            page.WriteMediaBox(pageProp.pageWidth, pageProp.pageHeight);
            page.WriteResources(xref);
            page.WriteContents(xref);
            if (tmpSectNum == textFormat.sectNumber)
                textFormat.numPageInSect++;
            else
                textFormat.numPageInSect = 0;

            if (pageProp.curPage >= 2)
                res = 2;
            if (res == 2)
            {
                parsertxt.toStream.Add(am.bs("IABCAFQAIAAuADUAMAAgAC4ANQAwACAALgA1ADAAIAByAGcADQAgAC8ARgAwACAAMQA0AC4ANwAwACAAVABmAA0AIAAxACAAMAAgADAAIAAxACAAMQA1AC4AMAAwACAANAA2AC4AMAAwACAAVABtAA0A"));
                parsertxt.toStream.Add(am.bs("KABDAG8AbgB2AGUAcgB0AGUAZAAgAGIAeQAgAHQAcgBpAGEAbAAgAHYAZQByAHMAaQBvAG4AIABvAGYAIAB0AGgAZQAgAFAARABGACAATQBlAHQAYQBtAG8AcgBwAGgAbwBzAGkAcwAgAC4ATgBlAHQAKQAgAFQAagANAEUAVAANAA=="));

                parsertxt.toStream.Add(am.bs("IABCAFQAIAAuADUAMAAgAC4ANQAwACAALgA1ADAAIAByAGcADQAgAC8ARgAwACAAMQA0AC4ANwAwACAAVABmAA0AIAAxACAAMAAgADAAIAAxACAAMQA1AC4AMAAwACAAMgA4AC4AMAAwACAAVABtAA0A"));
                parsertxt.toStream.Add(am.bs("KABUAHIAaQBhAGwAIAB2AGUAcgBzAGkAbwBuACAAYwBvAG4AdgBlAHIAdABzACAAbwBuAGwAeQAgAGYAaQByAHMAdAAgADMAIABwAGEAZwBlAHMAIQApACAAVABqAA0ARQBUAA0A"));

                parsertxt.toStream.Add(am.bs("IABCAFQAIAAuADUAMAAgAC4ANQAwACAALgA5ADAAIAByAGcADQAgAC8ARgAwACAAMQA0AC4ANwAwACAAVABmAA0AIAAxACAAMAAgADAAIAAxACAAMQA1AC4AMAAwACAAMQAwAC4AMAAwACAAVABtAA0A"));


                parsertxt.toStream.Add(am.bs("KABHAGUAdAAgAHQAaABlACAAZgB1AGwAbAAgAGYAZQBhAHQAdQByAGUAZAAgAHYAZQByAHMAaQBvAG4AIABuAG8AdwAhACkAIABUAGoADQBFAFQADQA="));
            }
            else
            {
                parsertxt.toStream.Add(
                     am.bs(
                        "IABCAFQAIAAuADUAMAAgAC4ANQAwACAALgA5ADAAIAByAGcADQAgAC8ARgAwACAAOAAuADIAMQAgAFQAZgANACAAMQAgADAAIAAwACAAMQAgADEANQAuADAAMAAgADEAMAAuADAAMAAgAFQAbQANAA=="));

                parsertxt.toStream.Add(am.bs("KAB1AG4AcgBlAGcAaQBzAHQAZQByAGUAZAAgAHYAZQByAHMAaQBvAG4ALAAgAHAAbABlAGEAcwBlACAAcgBlAGcAaQBzAHQAZQByACAAbwBuACAAdwB3AHcALgBzAGEAdQB0AGkAbgBzAG8AZgB0AC4AYwBvAG0AKQAgAFQAagANAEUAVAANAA=="));
            }
            page.WriteLinks(xref);
            arPage.Add(page);
            
            pageProp.curPage++;
            return res;
        }

        public void WriteKids(CPageStyle ps, CTextStyle ts, XRef xref)
        {
            s.Add(am.bs(""));
            #region WriteNume_Of_Page
            for (int i = 0; i < arPage.Count; i++)
            {
                s.Add(am.bs("IAA="));
                s.Add(((Page) arPage[i]).GetRef());

                if (ps.PageNumFormat != "" && ps.PageNumFormat.ToLower().IndexOf(am.bs("ewBuAG8AbgBlAH0A")) == -1)
                {
                    ((Page) arPage[i]).stream.contents.Add(am.bs("QgBUAA0A"));
                    string formatString = ps.PageNumFormat;


                    bool OkStr = true;
                    float fontSize = 10;
                    float posX = 0;
                    float posY = 0;


                    bool bold = false;
                    float twip = 2.835f;
                    float milimetr = 25.4f;

                    while (OkStr)
                    {
                        OkStr = false;
                        if (formatString.ToLower().IndexOf(am.bs("ewBuAHUAbQBwAGEAZwBlAHMAfQA=")) != -1)
                            OkStr = true;
                        if (OkStr)
                        {
                            formatString = formatString.Substring(0, formatString.ToLower().IndexOf(am.bs("ewBuAHUAbQBwAGEAZwBlAHMAfQA="))) +
                                (arPage).Count.ToString() +
                                formatString.Substring(
                                formatString.ToLower().IndexOf(am.bs("ewBuAHUAbQBwAGEAZwBlAHMAfQA=")) + 10, formatString.Length - formatString.ToLower().IndexOf(am.bs("ewBuAHUAbQBwAGEAZwBlAHMAfQA=")) - 10);
                            continue;
                        }

                        if (formatString.ToLower().IndexOf(am.bs("ewBwAGEAZwBlAH0A")) != -1)
                            OkStr = true;
                        if (OkStr)
                        {
                            formatString = formatString.Substring(0, formatString.ToLower().IndexOf(am.bs("ewBwAGEAZwBlAH0A"))) +
                                (i + 1).ToString() +
                                formatString.Substring(
                                formatString.ToLower().IndexOf(am.bs("ewBwAGEAZwBlAH0A")) + 6, formatString.Length - formatString.ToLower().IndexOf(am.bs("ewBwAGEAZwBlAH0A")) - 6);
                            continue;
                        }
                        if (formatString.ToLower().IndexOf(am.bs("ewBmAG8AbgB0AHMAaQB6AGUAPQA=")) != -1)
                            OkStr = true;
                        if (OkStr)
                        {
                            int DlString = 10 + formatString.ToLower().IndexOf(am.bs("ewBmAG8AbgB0AHMAaQB6AGUAPQA="));
                            while (formatString[DlString] >= '0' && formatString[DlString] <= '9' ||
                                   formatString[DlString] == '.') DlString++;
                            DlString--;
                            fontSize = ReadFloatEnd(formatString, DlString);
                            formatString = formatString.Substring(0, formatString.ToLower().IndexOf(am.bs("ewBmAG8AbgB0AHMAaQB6AGUAPQA="))) +
                                formatString.Substring(
                                1 + formatString.ToLower().IndexOf(am.bs("fQA="),
                                                                   formatString.ToLower().IndexOf(am.bs("ewBmAG8AbgB0AHMAaQB6AGUAPQA="))),
                                formatString.Length - 1 -
                                formatString.ToLower().IndexOf(am.bs("fQA="),
                                                               formatString.ToLower().IndexOf(am.bs("ewBmAG8AbgB0AHMAaQB6AGUAPQA="))));
                            continue;
                        }
                        if (formatString.ToLower().IndexOf(am.bs("ewBwAG8AcwB4AG0AbQA9AA==")) != -1)
                            OkStr = true;
                        if (OkStr)
                        {
                            int DlString = 10 + formatString.ToLower().IndexOf(am.bs("ewBwAG8AcwB4AG0AbQA9AA=="));
                            while (formatString[DlString] >= '0' && formatString[DlString] <= '9' ||
                                   formatString[DlString] == '.') DlString++;
                            DlString--;
                            posX = twip*ReadFloatEnd(formatString, DlString);
                            formatString = formatString.Substring(0, formatString.ToLower().IndexOf(am.bs("ewBwAG8AcwB4AG0AbQA9AA=="))) +
                                formatString.Substring(
                                1 + formatString.ToLower().IndexOf(am.bs("fQA="),
                                                                   formatString.ToLower().IndexOf(am.bs("ewBwAG8AcwB4AG0AbQA9AA=="))),
                                formatString.Length - 1 -
                                formatString.ToLower().IndexOf(am.bs("fQA="),
                                                               formatString.ToLower().IndexOf(am.bs("ewBwAG8AcwB4AG0AbQA9AA=="))));
                            continue;
                        }


                        if (formatString.ToLower().IndexOf(am.bs("")) != -1)
                            OkStr = true;
                        if (OkStr)
                        {
                            int DlString = 10 + formatString.ToLower().IndexOf(am.bs(""));
                            while (formatString[DlString] >= '0' && formatString[DlString] <= '9' ||
                                   formatString[DlString] == '.') DlString++;
                            DlString--;
                            posX = milimetr*twip*ReadFloatEnd(formatString, DlString);
                            formatString = formatString.Substring(0, formatString.ToLower().IndexOf(am.bs(""))) +
                                formatString.Substring(
                                1 +
                                formatString.ToLower().IndexOf(am.bs("fQA="),
                                                               formatString.ToLower().IndexOf(am.bs(""))),
                                formatString.Length - 1 -
                                formatString.ToLower().IndexOf(am.bs("fQA="),
                                                               formatString.ToLower().IndexOf(am.bs(""))));
                            continue;
                        }


                        if (formatString.ToLower().IndexOf(am.bs("ewBwAG8AcwB5AG0AbQA9AA==")) != -1)
                            OkStr = true;
                        if (OkStr)
                        {
                            int DlString = 10 + formatString.ToLower().IndexOf(am.bs("ewBwAG8AcwB5AG0AbQA9AA=="));
                            while (formatString[DlString] >= '0' && formatString[DlString] <= '9' ||
                                   formatString[DlString] == '.') DlString++;
                            DlString--;
                            posY = twip*ReadFloatEnd(formatString, DlString);
                            formatString = formatString.Substring(0, formatString.ToLower().IndexOf(am.bs("ewBwAG8AcwB5AG0AbQA9AA=="))) +
                                formatString.Substring(
                                1 + formatString.ToLower().IndexOf(am.bs("fQA="),
                                                                   formatString.ToLower().IndexOf(am.bs("ewBwAG8AcwB5AG0AbQA9AA=="))),
                                formatString.Length - 1 -
                                formatString.ToLower().IndexOf(am.bs("fQA="),
                                                               formatString.ToLower().IndexOf(am.bs("ewBwAG8AcwB5AG0AbQA9AA=="))));
                            continue;
                        }

                        if (formatString.ToLower().IndexOf(am.bs("")) != -1)
                            OkStr = true;
                        if (OkStr)
                        {
                            int DlString = 10 + formatString.ToLower().IndexOf(am.bs(""));
                            while (formatString[DlString] >= '0' && formatString[DlString] <= '9' ||
                                   formatString[DlString] == '.') DlString++;
                            DlString--;
                            posY = milimetr*twip*ReadFloatEnd(formatString, DlString);
                            formatString = formatString.Substring(0, formatString.ToLower().IndexOf(am.bs(""))) +
                                formatString.Substring(
                                1 +
                                formatString.ToLower().IndexOf(am.bs("fQA="),
                                                               formatString.ToLower().IndexOf(am.bs(""))),
                                formatString.Length - 1 -
                                formatString.ToLower().IndexOf(am.bs("fQA="),
                                                               formatString.ToLower().IndexOf(am.bs(""))));
                            continue;
                        }

                        if (formatString.ToLower().IndexOf(am.bs("ewBmAG8AbgB0AG4AYQBtAGUAPQA=")) != -1)
                            OkStr = true;
                        if (OkStr)
                        {
                            bold = true;
                            formatString = formatString.Substring(0, formatString.ToLower().IndexOf(am.bs("ewBmAG8AbgB0AG4AYQBtAGUAPQA="))) +
                                formatString.Substring(
                                1 + formatString.ToLower().IndexOf(am.bs("fQA="),
                                                                   formatString.ToLower().IndexOf(am.bs("ewBmAG8AbgB0AG4AYQBtAGUAPQA="))),
                                formatString.Length - 1 -
                                formatString.ToLower().IndexOf(am.bs("fQA="),
                                                               formatString.ToLower().IndexOf(am.bs("ewBmAG8AbgB0AG4AYQBtAGUAPQA="))));
                            continue;
                        }
                    }
                    ((Page) arPage[i]).stream.contents.Add(am.bs("MAAgAGcADQA="));
                    if (fontSize < 1)
                        fontSize = 10;
                    if (bold)
                        ((Page) arPage[i]).stream.contents.Add(am.bs("LwBGADEAIAA=") + fontSize.ToString(am.bs("IwAuADAAMAAwAA=="), new CultureInfo("")) +
                                               am.bs("IABUAGYADQA="));
                    else
                        ((Page) arPage[i]).stream.contents.Add(am.bs("LwBGADAAIAA=") + fontSize.ToString(am.bs("IwAuADAAMAAwAA=="), new CultureInfo("")) +
                                               am.bs("IABUAGYADQA="));
                                               
                    ((Page) arPage[i]).stream.contents.Add(am.bs("MQAgADAAIAAwACAAMQAgAA=="));
                    if (posX < 1)
                        ((Page) arPage[i]).stream.contents.Add(((pageProp.pageWidth - pageProp.pageMarginRight -
                                                formatString.Length * (int) (fontSize * 0.6f)).ToString(am.bs("IwAuADAAMAAwAA=="), new CultureInfo(""))));
                    else
                        ((Page) arPage[i]).stream.contents.Add((posX.ToString(am.bs("IwAuADAAMAAwAA=="), new CultureInfo(""))));
                    if (posY < 1)
                        ((Page) arPage[i]).stream.contents.Add((am.bs("IAAxADUALgAwADAAIABUAG0ADQA=")));
                    else
                        ((Page) arPage[i]).stream.contents.Add(am.bs("IAA=") + posY.ToString(am.bs("IwAuADAAMAAwAA=="), new CultureInfo("")) +
                                               am.bs("IABUAG0ADQA="));
                    ((Page) arPage[i]).stream.contents.Add(am.bs("KAA=") + formatString + am.bs("KQAgAFQAagANAA=="));

                    
                    ((Page) arPage[i]).stream.contents.Add(am.bs("RQBUAA0A"));
                }


                if ((int)ts.CompressionType == 0)
                {
                    byte[] source = ((Page)arPage[i]).stream.contents.b;
                    int len = ((Page)arPage[i]).stream.contents.len;
                    byte[] b = Encode(source);
                    ((Page)arPage[i]).stream.contents.b = b;
                    ((Page)arPage[i]).stream.contents.len = b.Length;

                    ((Page)arPage[i]).stream.WriteLengthWithEncode(len);
                }
                else
                {
                    ((Page)arPage[i]).stream.WriteLength();
                }
            }                
            #endregion
            s.Add(am.bs("XQANAA=="));
        }

        #region Zlib compress
        public static byte[] CompressDeflate(byte[] data)
        {
            MemoryStream target = new MemoryStream();            
            return target.ToArray();            
        }
        #endregion

        public byte[] Encode(byte[] data)
        {
            MemoryStream target = new MemoryStream();
            G0JhteVaBin4eoBX1X.Rx0V6ny7VQDUxMLxLG compress =
                new G0JhteVaBin4eoBX1X.Rx0V6ny7VQDUxMLxLG(target);
            compress.Write(data, 0, data.Length);
            compress.Finish();
            byte[] res = target.ToArray();
            compress.Close();
            return res;
        }

        public void WriteCount()
        {
            s.Add(am.bs("LwBDAG8AdQBuAHQAIAA="));
            s.Add((arPage.Count).ToString());
            s.Add(am.bs("DQA="));
        }

        int ReadInt(byte[] arByte, ref int PosString)
        {
            int i = 0;
            int res = 0;
            if (PosString < 0 || PosString >= arByte.Length ||
                arByte[PosString + i] < '0' || arByte[PosString + i] > '9')
                return -1;
            while (true)
            {
                if (PosString + i >= arByte.Length) break;
                if (arByte[PosString + i] < '0' || arByte[PosString + i] > '9') break;
                res *= 10;
                res += (arByte[PosString + i] - '0');
                i++;
            }
            PosString = PosString + (i - 1);
            return res;
        }
        int ReadInt(string Str, ref int PosString)
        {
            int i = 0;
            int res = 0;
            if (PosString < 0 || PosString >= Str.Length ||
                Str[PosString + i] < '0' || Str[PosString + i] > '9')
                return -1;
            while (true)
            {
                if (PosString + i >= Str.Length) break;
                if (Str[PosString + i] < '0' || Str[PosString + i] > '9') break;
                res *= 10;
                res += (Str[PosString + i] - '0');
                i++;
            }
            PosString = PosString + (i - 1);
            return res;
        }
        public float ReadFloatEnd(byte[] arByte, int PosString)
        {
            int i = PosString;
            return ReadFloatEnd(arByte, ref i);
        }
        public float ReadFloatEnd(byte[] arByte, ref int PosString)
        {
            int i = 0;
            float res = 0;
            if (arByte[PosString + i] < '0' || arByte[PosString + i] > '9')
                return 0;
            int mult = 1;
            do
            {
                if (arByte[PosString + i] >= '0' && arByte[PosString + i] <= '9')
                {
                    res += mult*(arByte[PosString + i] - '0');
                    mult *= 10;
                }
                else
                {
                    if (arByte[PosString + i] == '.')
                    {
                        res /= mult;
                        i--;
                        if (i + PosString < 0) i++;
                        mult = 1;
                        do
                        {
                            if (arByte[PosString + i] < '0' || arByte[PosString + i] > '9') break;
                            res += mult*(arByte[PosString + i] - '0');
                            mult *= 10;
                            i--;
                        } while (i + PosString >= 0);
                        if (i + PosString >= 0 && arByte[PosString + i] == '-')
                        {
                            res = -res;
                            i--;
                        }
                        PosString = PosString + i;
                        return res;
                    }
                    break;
                }
                i--;
            } while (i + PosString >= 0);
            if (PosString + i >= 0 && arByte[PosString + i] == '-')
            {
                res = -res;
                i--;
            }
            PosString = PosString + i;
            return res;
        }
        public float ReadFloatEnd(string Str, int PosString)
        {
            int i = PosString;
            return ReadFloatEnd(Str, ref i);
        }
        public float ReadFloatEnd(string Str, ref int PosString)
        {
            int i = 0;
            float res = 0;
            if (Str[PosString + i] < '0' || Str[PosString + i] > '9')
                return 0;
            int mult = 1;
            do
            {
                if (Str[PosString + i] >= '0' && Str[PosString + i] <= '9')
                {
                    res += mult*(Str[PosString + i] - '0');
                    mult *= 10;
                }
                else
                {
                    if (Str[PosString + i] == '.')
                    {
                        res /= mult;
                        i--;
                        if (i + PosString < 0) i++;
                        mult = 1;
                        do
                        {
                            if (Str[PosString + i] < '0' || Str[PosString + i] > '9') break;
                            res += mult*(Str[PosString + i] - '0');
                            mult *= 10;
                            i--;
                        } while (i + PosString >= 0);
                        if (i + PosString >= 0 && Str[PosString + i] == '-')
                        {
                            res = -res;
                            i--;
                        }
                        PosString = PosString + i;
                        return res;
                    }
                    break;
                }
                i--;
            } while (i + PosString >= 0);
            if (PosString + i >= 0 && Str[PosString + i] == '-')
            {
                res = -res;
                i--;
            }
            PosString = PosString + i;
            return res;
        }
        #region funs for Parse

        bool IsCharEndingRtfTag(byte n)
        {
            if (n == ' ' || n == '{' || n == '}' || n == '\\' || n == 13 || n == 10 || n == 0 ||
                (n >= '0' && n <= '9'))
                return true;
            return false;
        }

        void ExpandByteArray(ref byte[] arByte, int length)
        {
            byte[] bytemp;

            bytemp = new byte[arByte.Length + length];
            for (int i = 0; i < arByte.Length; i++)
                bytemp[i] = arByte[i];
            arByte = bytemp;
        }

        int FindShapeSpellingInShp(int shapeSpelling, ArrayList arShapeSpelling)
        {
            for (int j = 0; j < arShapeSpelling.Count; j++)
            {
                if ((int) arShapeSpelling[j] == shapeSpelling)
                    return j;
            }
            return -1;
        }

        void InsertEpsPtrInArByte(ref byte[] arByte, ByteClass arPtr, int startPos)
        {
            int oldLen = arByte.Length;
            int ptrLen = arPtr.len;
            if (ptrLen == 0) return;
            ExpandByteArray(ref arByte, arPtr.len);
            int j;
            for (j = oldLen - 1; j >= startPos; j--)
                arByte[ptrLen + j] = arByte[j];
            for (; ptrLen > 0; ptrLen--)
                arByte[j + ptrLen + 1] = arPtr.b[ptrLen - 1];
            oldLen += ptrLen;
        }

        ByteClass GetColorFromInt(CTextStyle ts)
        {
            ByteClass color = new ByteClass(128);

            if (ts.FontFace.mwe9uw1ao == FontCourier)
            {
                color.Add(am.bs(""));
            }
            if (ts.FontFace.mwe9uw1ao == FontHelvetica)
            {
                color.Add(am.bs("SGVsdmV0aWNh"));
            }
            if (ts.FontFace.mwe9uw1ao == FontTimes)
            {
                color.Add(am.bs("VGltZXMtUm9tYW4="));
            }
            if (ts.FontFace.mwe9uw1ao == FontCourierBold)
            {
                color.Add(am.bs("QwBvAHUAcgBpAGUAcgAtAEIAbwBsAGQA"));
            }
            if (ts.FontFace.mwe9uw1ao == FontCourierOblique)
            {
                color.Add(am.bs("QwBvAHUAcgBpAGUAcgAtAE8AYgBsAGkAcQB1AGUA"));
            }
            if (ts.FontFace.mwe9uw1ao == FontCourierBoldOblique)
            {
                color.Add(am.bs("Q291cmllcg=="));
            }
            if (ts.FontFace.mwe9uw1ao == FontHelveticaBold)
            {
                color.Add(am.bs("SGVsdmV0aWNh"));
            }
            if (ts.FontFace.mwe9uw1ao == FontHelveticaOblique)
            {
                color.Add(am.bs("SGVsdmV0aWNh"));
            }
            if (ts.FontFace.mwe9uw1ao == FontHelveticaBoldOblique)
            {
                color.Add(am.bs("SGVsdmV0aWNh"));
            }
            if (ts.FontFace.mwe9uw1ao == FontTimesBold)
            {
                color.Add(am.bs("VGltZXMtUm9tYW4="));
            }
            if (ts.FontFace.mwe9uw1ao == FontTimesItalic)
            {
                color.Add(am.bs("VABpAG0AZQBzAC0ASQB0AGEAbABpAGMA"));
            }
            if (ts.FontFace.mwe9uw1ao == FontTimesBoldItalic)
            {
                color.Add(am.bs("VGltZXMtUm9tYW4="));
            }
            if (ts.FontFace.mwe9uw1ao == FontSymbol)
            {
                color.Add(am.bs(""));
            }
            if (ts.FontFace.mwe9uw1ao == FontZapfDingbats)
            {
                color.Add(am.bs(""));
            }
            if (ts.FontFace.mwe9uw1ao == FontCustom)
            {
                color.Add(ts.FontFace.n68lvkg96);
            }
            return color;
        }

        void ReadDocumentSettings(XRef xref, ref byte[] rtfByte, Fonts fonts, Colors colors,
                                      ref int posEndRtf, CTextStyle ts, CPageStyle ps)
        {
            int unmarkedSym = ts.Cid230WOS().Length + ts.RAhYHZ2D5().Length + ts.Ok8XBvXoS().Length +
                              ts.SCJwLDwfO().Length;


            pageProp.arPageMarginLeft.Add(pageProp.pageMarginLeft);
            pageProp.arPageMarginRight.Add(pageProp.pageMarginRight);
            pageProp.arPageMarginTop.Add(pageProp.pageMarginTop);
            pageProp.arPageMarginBottom.Add(pageProp.pageMarginBottom);
            pageProp.arPageWidth.Add(pageProp.pageWidth);
            pageProp.arPageHeight.Add(pageProp.pageHeight);
            textFormat.sectSbk.Add((int) SectionBreaks.NewPage);
            int i = 0;

            pageProp.curPage = -1;

            int tmpPosEndRtf = posEndRtf;

            ByteClass firstFontString = new ByteClass(20);
            if (ts.FontFace.mwe9uw1ao != -1)
            {
                firstFontString.Add(GetColorFromInt(ts));
                fonts.AddFont(xref, -1, firstFontString, ts, 0);
                textFormat.arFont.Add(new PosStruct(0, rtfByte.Length + unmarkedSym, (int)((FontOne)fonts.FontTable[0]).nrtf[0], 0));
            }
            else
            {
                firstFontString.Add(am.bs(""));
                if (fonts.FontTable.Count < 1)
                    fonts.AddFont(xref, -1, firstFontString, ts, 0);
                textFormat.arFont.Add(new PosStruct(0, rtfByte.Length + unmarkedSym, (int)((FontOne)fonts.FontTable[0]).nrtf[0], 0));
            }
            if (ps.PageNumFormat.Length > 0)
            {
                int posFontName = ps.PageNumFormat.ToLower().IndexOf(am.bs("ewBmAG8AbgB0AG4AYQBtAGUAPQA="));
                int endPosFontName = 0;
                string nameFont = "";
                if (posFontName != -1)
                {
                    endPosFontName = ps.PageNumFormat.ToLower().IndexOf(am.bs("fQA="), posFontName);
                    if (endPosFontName != -1)
                    {
                        nameFont = ps.PageNumFormat.ToLower().Substring(posFontName + 10,
                                                                               endPosFontName - posFontName - 10);
                    }
                    nameFont = nameFont.Trim(new char[] {';', ' ', '}', '"'});
                }
                if (nameFont.Length > 0)
                {
                    firstFontString.Clear();

                    firstFontString.Add(nameFont);
                    fonts.AddFont(xref, -2, firstFontString, ts, 0);
                }
            }

            while (i < tmpPosEndRtf - 8)
            {
                if (rtfByte[i] == '\\')
                {
                    if (rtfByte[i + 1] == 's' && rtfByte[i + 2] == 't' && rtfByte[i + 3] == 'y' &&
                        rtfByte[i + 4] == 'l' && rtfByte[i + 5] == 'e' && rtfByte[i + 6] == 's' &&
                        rtfByte[i + 7] == 'h' && rtfByte[i + 8] == 'e' && rtfByte[i + 9] == 'e' &&
                        rtfByte[i + 10] == 't' && IsCharEndingRtfTag(rtfByte[i + 11]))
                    {
                        int posMaxEndStyle = findPosCloseBracket(textFormat, i);


                        i += 11;
                        bool Ok = true;
                        ArrayList arPos = new ArrayList();
                        ArrayList arShapeSpelling = new ArrayList();

                        ByteClass tempPosParam = new ByteClass();
                        ByteClass str = new ByteClass();
                        while (i < posMaxEndStyle)
                        {
                            if (rtfByte[i] == '\\')
                            {
                                str.Clear();
                                str.Add(ReadRtfToStreamExceptEndingBracket(rtfByte, ref i));

                                if (Ok)
                                {
                                    if (str.b[1] == 's' && str.b[2] >= '0' && str.b[2] <= '9')
                                    {
                                        int i1 = 2;
                                        arShapeSpelling.Add(ReadInt(str.b, ref i1));
                                        str.Clear();
                                    }
                                    else
                                    {
                                        arShapeSpelling.Add(0);
                                    }
                                    tempPosParam.Add(str);
                                    Ok = false;
                                    continue;
                                }
                                else
                                {
                                    if (str.b[1] == 's' && str.b[2] >= '0' && str.b[2] <= '9')
                                    {
                                        int i1 = 2;
                                        ByteClass temp = new ByteClass(tempPosParam.len + 1);
                                        temp.Add(tempPosParam);
                                        arPos.Add(temp);
                                        tempPosParam.Clear();
                                        arShapeSpelling.Add(ReadInt(str.b, ref i1));
                                        continue;
                                    }
                                    else
                                        tempPosParam.Add(str);
                                    if (str.b[1] == '*')
                                    {
                                        i = findPosCloseBracket(textFormat, i);
                                        i--;
                                    }
                                }
                            }
                            i++;
                        }

                        ByteClass cc = new ByteClass(tempPosParam.len + 1);
                        cc.Add(tempPosParam);
                        arPos.Add(cc);

                        tempPosParam.Clear();

                        for (; i < posMaxEndStyle - 2; i++)
                        {
                            if (rtfByte[i] == '\\' && rtfByte[i + 1] == 's' &&
                                rtfByte[i + 2] >= '0' && rtfByte[i + 2] <= '9')
                            {
                                int temp = i + 2;
                                int posParam = FindShapeSpellingInShp(ReadInt(rtfByte, ref temp),
                                                                      arShapeSpelling);

                                textFormat.posRtf = temp;
                                if (posParam >= 0 && posParam < arPos.Count)
                                {                                    
                                    InsertEpsPtrInArByte(ref rtfByte, (ByteClass) arPos[posParam], i - 1);
                                    int dlStr = ((ByteClass) arPos[posParam]).len;
                                    i += dlStr;
                                    posEndRtf += dlStr;
                                }
                            }
                        }
                        ParseBracket(rtfByte, textFormat);
                    }

                    if (rtfByte[i + 1] == 'f' && rtfByte[i + 2] == 'o' && rtfByte[i + 3] == 'n' &&
                        rtfByte[i + 4] == 't' && rtfByte[i + 5] == 't' && rtfByte[i + 6] == 'b' &&
                        rtfByte[i + 7] == 'l' && IsCharEndingRtfTag(rtfByte[i + 8]) && fonts.FontTable.Count <= 2)
                    {
                        int posEndFontTable = findPosCloseBracket(textFormat, i);
                        i += 8;
                        for (; i < posEndFontTable; i++)
                        {
                            if (rtfByte[i + 1] == '\\' && rtfByte[i + 2] == 'f' && IsCharEndingRtfTag(rtfByte[i + 3]))
                            {
                                i += 3;
                                int numFont = ReadInt(rtfByte, ref i);
                                i++;
                                int charset = 0;
                                int posEndFont = findPosCloseBracket(textFormat, i);
                                ByteClass fontName = new ByteClass(200);
                                for (; i < posEndFont; i++)
                                {
                                    if (rtfByte[i] == '{' && rtfByte[i + 1] == '\\' && rtfByte[i + 2] == '*')
                                    {
                                        i = findPosCloseBracket(textFormat, i + 1);
                                        i--;
                                    }
                                    else if (rtfByte[i] == '\\' && rtfByte[i + 1] == 'f' && rtfByte[i + 2] == 'c' &&
                                             rtfByte[i + 3] == 'h' && rtfByte[i + 4] == 'a' && rtfByte[i + 5] == 'r' &&
                                             rtfByte[i + 6] == 's' && rtfByte[i + 7] == 'e' && rtfByte[i + 8] == 't')
                                    {
                                        i += 9;
                                        charset = ReadInt(rtfByte, ref i);
                                    }
                                    else
                                    {
                                        if (rtfByte[i] == ';')
                                            break;
                                        if (rtfByte[i] == '\\')
                                        {
                                            while (!IsCharEndingRtfTag(rtfByte[i + 1]) ||
                                                   (rtfByte[i + 1] >= '0' && rtfByte[i + 1] <= '9' || rtfByte[i + 1] == ';'))
                                                i++;
                                        }
                                        else
                                            fontName.Add(rtfByte[i]);
                                    }
                                }
                                if (ts.FontFace.mwe9uw1ao != -1 && fontName.IndexOf(am.bs("")) == -1 &&
                                    fontName.IndexOf(am.bs("")) == -1 && fontName.IndexOf(am.bs("")) == -1)
                                {
                                    fontName.Clear();
                                    fontName.Add(GetColorFromInt(ts));
                                }
                                fonts.AddFont(xref, numFont, fontName, ts, charset);
                            }
                        }
                        continue;
                    }

                    if (rtfByte[i + 1] == 'c' && rtfByte[i + 2] == 'o' && rtfByte[i + 3] == 'l' &&
                        rtfByte[i + 4] == 'o' && rtfByte[i + 5] == 'r' && rtfByte[i + 6] == 't' &&
                        rtfByte[i + 7] == 'b' && rtfByte[i + 8] == 'l')
                    {
                        i += 9;
                        int posEndColorTable = findPosCloseBracket(textFormat, i);
                        int red = 0;
                        int green = 0;
                        int blue = 0;
                        for (; i <= posEndColorTable; i++)
                        {
                            if (rtfByte[i] == '\\' && rtfByte[i + 1] == 'r' && rtfByte[i + 2] == 'e' &&
                                rtfByte[i + 3] == 'd' && IsCharEndingRtfTag(rtfByte[i + 4]))
                            {
                                i += 4;
                                red = ReadInt(rtfByte, ref i);
                                i += 7;
                                green = ReadInt(rtfByte, ref i);
                                i += 6;
                                blue = ReadInt(rtfByte, ref i);
                            }
                            if (rtfByte[i] == ';')
                            {
                                colors.AddColor(red, green, blue);
                                red = 0;
                                green = 0;
                                blue = 0;
                            }
                        }
                    }

                    if (rtfByte[i + 1] == 's' && rtfByte[i + 2] == 'e' && rtfByte[i + 3] == 'c' &&
                        rtfByte[i + 4] == 't' && IsCharEndingRtfTag(rtfByte[i + 5]))
                    {
                        textFormat.sectNumber++;
                        textFormat.sectSbk.Add((int) textFormat.sectSbk[textFormat.sectSbk.Count - 1]);
                        pageProp.arPageMarginLeft.Add((float) pageProp.arPageMarginLeft[pageProp.arPageMarginLeft.Count - 1]);
                        pageProp.arPageMarginRight.Add((float) pageProp.arPageMarginRight[pageProp.arPageMarginRight.Count - 1]);
                        pageProp.arPageMarginTop.Add((float) pageProp.arPageMarginTop[pageProp.arPageMarginTop.Count - 1]);
                        pageProp.arPageMarginBottom.Add((float) pageProp.arPageMarginBottom[pageProp.arPageMarginBottom.Count - 1]);
                        pageProp.arPageWidth.Add((float) pageProp.arPageWidth[pageProp.arPageWidth.Count - 1]);
                        pageProp.arPageHeight.Add((float) pageProp.arPageHeight[pageProp.arPageHeight.Count - 1]);
                    }

                    if (rtfByte[i + 1] == 's' && rtfByte[i + 2] == 'b' && rtfByte[i + 3] == 'k' &&
                        rtfByte[i + 4] == 'n' && rtfByte[i + 5] == 'o' && rtfByte[i + 6] == 'n' &&
                        rtfByte[i + 7] == 'e' && IsCharEndingRtfTag(rtfByte[i + 8]))
                    {
                        i += 8;
                        textFormat.sectSbk[textFormat.sectSbk.Count - 1] = (int) SectionBreaks.None;
                        continue;
                    }
                    if (rtfByte[i + 1] == 's' && rtfByte[i + 2] == 'b' && rtfByte[i + 3] == 'k' &&
                        rtfByte[i + 4] == 'c' && rtfByte[i + 5] == 'o' && rtfByte[i + 6] == 'l' &&
                        IsCharEndingRtfTag(rtfByte[i + 7]))
                    {
                        i += 8;
                        textFormat.sectSbk[textFormat.sectSbk.Count - 1] = (int) SectionBreaks.Column;
                        continue;
                    }
                    if (rtfByte[i + 1] == 's' && rtfByte[i + 2] == 'b' && rtfByte[i + 3] == 'k' &&
                        rtfByte[i + 4] == 'p' && rtfByte[i + 5] == 'a' && rtfByte[i + 6] == 'g' &&
                        rtfByte[i + 7] == 'e' && IsCharEndingRtfTag(rtfByte[i + 8]))
                    {
                        i += 8;
                        textFormat.sectSbk[textFormat.sectSbk.Count - 1] = (int) SectionBreaks.NewPage;
                        continue;
                    }
                    if (rtfByte[i + 1] == 's' && rtfByte[i + 2] == 'b' && rtfByte[i + 3] == 'k' &&
                        rtfByte[i + 4] == 'e' && rtfByte[i + 5] == 'v' && rtfByte[i + 6] == 'e' &&
                        rtfByte[i + 7] == 'n' && IsCharEndingRtfTag(rtfByte[i + 8]))
                    {
                        i += 8;
                        textFormat.sectSbk[textFormat.sectSbk.Count - 1] = (int) SectionBreaks.Even;
                        continue;
                    }
                    if (rtfByte[i + 1] == 's' && rtfByte[i + 2] == 'b' && rtfByte[i + 3] == 'k' &&
                        rtfByte[i + 4] == 'o' && rtfByte[i + 5] == 'd' && rtfByte[i + 6] == 'd' &&
                        IsCharEndingRtfTag(rtfByte[i + 7]))
                    {
                        i += 8;
                        textFormat.sectSbk[textFormat.sectSbk.Count - 1] = (int) SectionBreaks.Odd;
                        continue;
                    }

                    if (rtfByte[i + 1] == 'p' && rtfByte[i + 2] == 'g' && rtfByte[i + 3] == 'h' &&
                        rtfByte[i + 4] == 's' && rtfByte[i + 5] == 'x' && rtfByte[i + 6] == 'n' &&
                        IsCharEndingRtfTag(rtfByte[i + 7]))
                    {
                        i += 7;
                        pageProp.pageHeight = ReadInt(rtfByte, ref i)/20;
                        pageProp.arPageHeight[textFormat.sectNumber] = pageProp.pageHeight;
                        continue;
                    }
                    if (rtfByte[i + 1] == 'p' && rtfByte[i + 2] == 'g' && rtfByte[i + 3] == 'w' &&
                        rtfByte[i + 4] == 's' && rtfByte[i + 5] == 'x' && rtfByte[i + 6] == 'n' &&
                        IsCharEndingRtfTag(rtfByte[i + 7]))
                    {
                        i += 7;
                        pageProp.pageWidth = ReadInt(rtfByte, ref i)/20;
                        pageProp.arPageWidth[textFormat.sectNumber] = pageProp.pageWidth;
                        continue;
                    }
                    if (rtfByte[i + 1] == 'p' && rtfByte[i + 2] == 'a' && rtfByte[i + 3] == 'p' &&
                        rtfByte[i + 4] == 'e' && rtfByte[i + 5] == 'r' && rtfByte[i + 6] == 'h' &&
                        IsCharEndingRtfTag(rtfByte[i + 7]))
                    {
                        i += 7;
                        pageProp.pageHeight = ReadInt(rtfByte, ref i)/20;
                        pageProp.arPageHeight[textFormat.sectNumber] = pageProp.pageHeight;
                        continue;
                    }
                    if (rtfByte[i + 1] == 'p' && rtfByte[i + 2] == 'a' && rtfByte[i + 3] == 'p' &&
                        rtfByte[i + 4] == 'e' && rtfByte[i + 5] == 'r' && rtfByte[i + 6] == 'w' &&
                        IsCharEndingRtfTag(rtfByte[i + 7]))
                    {
                        i += 7;
                        pageProp.pageWidth = ReadInt(rtfByte, ref i)/20;
                        pageProp.arPageWidth[textFormat.sectNumber] = pageProp.pageWidth;
                        continue;
                    }
                    if (rtfByte[i + 1] == 'm' && rtfByte[i + 2] == 'a' && rtfByte[i + 3] == 'r' &&
                        rtfByte[i + 4] == 'g' && rtfByte[i + 5] == 'l' && IsCharEndingRtfTag(rtfByte[i + 6]))
                    {
                        i += 6;
                        pageProp.pageMarginLeft = ReadInt(rtfByte, ref i)/20;
                        pageProp.arPageMarginLeft[textFormat.sectNumber] = pageProp.pageMarginLeft;
                        continue;
                    }
                    if (rtfByte[i + 1] == 'm' && rtfByte[i + 2] == 'a' && rtfByte[i + 3] == 'r' &&
                        rtfByte[i + 4] == 'g' && rtfByte[i + 5] == 'r' && IsCharEndingRtfTag(rtfByte[i + 6]))
                    {
                        i += 6;
                        pageProp.pageMarginRight = ReadInt(rtfByte, ref i)/20;
                        pageProp.arPageMarginRight[textFormat.sectNumber] = pageProp.pageMarginRight;
                        continue;
                    }
                    if (rtfByte[i + 1] == 'm' && rtfByte[i + 2] == 'a' && rtfByte[i + 3] == 'r' &&
                        rtfByte[i + 4] == 'g' && rtfByte[i + 5] == 'b' && IsCharEndingRtfTag(rtfByte[i + 6]))
                    {
                        i += 6;
                        pageProp.pageMarginBottom = ReadInt(rtfByte, ref i)/20;
                        pageProp.arPageMarginBottom[textFormat.sectNumber] = pageProp.pageMarginBottom;
                        continue;
                    }
                    if (rtfByte[i + 1] == 'm' && rtfByte[i + 2] == 'a' && rtfByte[i + 3] == 'r' &&
                        rtfByte[i + 4] == 'g' && rtfByte[i + 5] == 't' && IsCharEndingRtfTag(rtfByte[i + 6]))
                    {
                        i += 6;
                        pageProp.pageMarginTop = ReadInt(rtfByte, ref i)/20;
                        pageProp.arPageMarginTop[textFormat.sectNumber] = pageProp.pageMarginTop;
                        continue;
                    }
                }
                i++;
            }

            if (colors.ColorTable.Count < 1)
                colors.AddColor(0, 0, 0);
            textFormat.arColor.Add(new PosStruct(0, rtfByte.Length + unmarkedSym, 0, 0));
            if (ts.FontColor.BQiHclW4Z != -1 && ts.FontColor.dr != -1 && ts.FontColor.RAhYHZ2D5 != -1)
            {
                colors.ColorTable.Clear();
                colors.AddColor(ts.FontColor.BQiHclW4Z, ts.FontColor.dr, ts.FontColor.RAhYHZ2D5);
                textFormat.arColor.Clear();
                textFormat.arColor.Add(new PosStruct(0, rtfByte.Length + unmarkedSym, 0, 0));
            }
            textFormat.arBold.Add(new PosStruct(0, rtfByte.Length + unmarkedSym, 0, 0));
            textFormat.arItalic.Add(new PosStruct(0, rtfByte.Length + unmarkedSym, 0, 0));
            textFormat.arCaps.Add(new PosStruct(0, rtfByte.Length + unmarkedSym, 0, 0));
            textFormat.arV.Add(new PosStruct(0, rtfByte.Length + unmarkedSym, 1, 0));
            textFormat.arFi.Add(new PosStruct(0, rtfByte.Length + unmarkedSym, 0, 0));
            if (ts.FontSize == 0)
                textFormat.arFs.Add(new PosStruct(0, rtfByte.Length + unmarkedSym, 12, 0));
            else
                textFormat.arFs.Add(new PosStruct(0, rtfByte.Length + unmarkedSym, ts.FontSize, 0));
            textFormat.arUpDn.Add(new PosStruct(1, rtfByte.Length + unmarkedSym, 0, 0));
            textFormat.arExpnd.Add(new PosStruct(1, rtfByte.Length + unmarkedSym, 0, 0));
            textFormat.arSuperSub.Add(new PosStruct(1, rtfByte.Length + unmarkedSym, 1, 0));
            ByteClass emptyUrl = new ByteClass();
            textFormat.arUrlAddres.Add(new UrlStruct(emptyUrl, 1, 1, 1, 1, 0, 1));
            textFormat.arColorBk.Add(new ColorBkStruct(0, 10000, 1, 1, 1, 1, rtfByte.Length + unmarkedSym));
            textFormat.arColorBk2.Add(new ColorBkStruct(0, 10000, 1, 1, 1, 1, rtfByte.Length + unmarkedSym));
            if (ts.TextAligment.BQiHclW4Z != -1)
                textFormat.alignmentText = ts.TextAligment.BQiHclW4Z;
            if (!ps.PageMarginLeft.BQiHclW4Z())
                pageProp.pageMarginLeft = ps.PageMarginLeft.L1NmHKFQK;
            if (!ps.PageMarginRight.BQiHclW4Z())
                pageProp.pageMarginRight = ps.PageMarginRight.L1NmHKFQK;
            if (!ps.PageMarginTop.BQiHclW4Z())
                pageProp.pageMarginTop = ps.PageMarginTop.L1NmHKFQK;
            if (!ps.PageMarginBottom.BQiHclW4Z())
                pageProp.pageMarginBottom = ps.PageMarginBottom.L1NmHKFQK;
            if (ps.PageSize.RAhYHZ2D5 != -1)
                pageProp.pageHeight = ps.PageSize.RAhYHZ2D5;
            if (ps.PageSize.dq != -1)
                pageProp.pageWidth = ps.PageSize.dq;
            if (ps.PageOrientation.BQiHclW4Z != 0)
            {
                if (ps.PageOrientation.BQiHclW4Z != -1 && pageProp.pageWidth > pageProp.pageHeight)
                {
                    float swap = pageProp.pageWidth;
                    pageProp.pageWidth = pageProp.pageHeight;
                    pageProp.pageHeight = swap;
                }
                if (ps.PageOrientation.BQiHclW4Z != 1 && pageProp.pageWidth < pageProp.pageHeight)
                {
                    float swap = pageProp.pageWidth;
                    pageProp.pageWidth = pageProp.pageHeight;
                    pageProp.pageHeight = swap;
                }
            }
            pageProp.textWidth = pageProp.pageWidth - pageProp.pageMarginRight - pageProp.pageMarginLeft;
            pageProp.textHeight = pageProp.pageHeight - pageProp.pageMarginTop - pageProp.pageMarginBottom;
            pageProp.curx = pageProp.pageMarginLeft;
            pageProp.cury = pageProp.pageHeight - pageProp.pageMarginTop;
            textFormat.HeaderFooter.Add(new HeaderFooterStruct());
            textFormat.sectNumber = 0;
            i = 0;

            for (; i < tmpPosEndRtf - 8; i++)
            {
                if (rtfByte[i] == '\\')
                {
                    if (rtfByte[i + 1] == 's' && rtfByte[i + 2] == 'e' && rtfByte[i + 3] == 'c' &&
                        rtfByte[i + 4] == 't' && IsCharEndingRtfTag(rtfByte[i + 5]))
                    {
                        textFormat.sectNumber++;
                        textFormat.HeaderFooter.Add(new HeaderFooterStruct((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]));
                    }

                    if (rtfByte[i + 1] == 't' && rtfByte[i + 2] == 'i' && rtfByte[i + 3] == 't' &&
                        rtfByte[i + 4] == 'l' && rtfByte[i + 5] == 'e' && rtfByte[i + 6] == 'p' &&
                        rtfByte[i + 7] == 'g' && IsCharEndingRtfTag(rtfByte[i + 8]))
                    {
                        textFormat.pgnTitle = 1;
                    }
                    if (rtfByte[i + 1] == 'p' && rtfByte[i + 2] == 'g' && rtfByte[i + 3] == 'n' &&
                        rtfByte[i + 4] == 's' && rtfByte[i + 5] == 't' && rtfByte[i + 6] == 'a' &&
                        rtfByte[i + 7] == 'r' && rtfByte[i + 8] == 't' && IsCharEndingRtfTag(rtfByte[i + 9]))
                    {
                        int temp = i + 9;
                        textFormat.pgnStart = ReadInt(rtfByte, ref temp);
                    }

                    if (rtfByte[i + 1] == 'h' && rtfByte[i + 2] == 'e' && rtfByte[i + 3] == 'a' &&
                        rtfByte[i + 4] == 'd' && rtfByte[i + 5] == 'e' && rtfByte[i + 6] == 'r' &&
                        rtfByte[i + 7] == 'y' && IsCharEndingRtfTag(rtfByte[i + 8]))
                    {
                        i += 8;
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).posHeaderY =
                            ReadInt(rtfByte, ref i)/20;
                    }
                    if (rtfByte[i + 1] == 'f' && rtfByte[i + 2] == 'o' && rtfByte[i + 3] == 'o' &&
                        rtfByte[i + 4] == 't' && rtfByte[i + 5] == 'e' && rtfByte[i + 6] == 'r' &&
                        rtfByte[i + 7] == 'y' && IsCharEndingRtfTag(rtfByte[i + 8]))
                    {
                        i += 8;
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).posFooterY =
                            ReadInt(rtfByte, ref i)/20;
                    }
                    if (rtfByte[i + 1] == 'h' && rtfByte[i + 2] == 'e' && rtfByte[i + 3] == 'a' &&
                        rtfByte[i + 4] == 'd' && rtfByte[i + 5] == 'e' && rtfByte[i + 6] == 'r' &&
                        IsCharEndingRtfTag(rtfByte[i + 7]) && ts.Cid230WOS().Length <= 0)
                    {
                        TextFormat tf = new TextFormat();
                        PageProperties ph = new PageProperties(pageProp);
                        ph.cury = pageProp.pageHeight - ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).posHeaderY;
                        tf.TextFormatCopy(textFormat);
                        tf.posRtf = i + 6;
                        if (IsCharEndingRtfTag(rtfByte[tf.posRtf + 1]))
                        {
                            tf.posRtf += 1;
                        }
                        Parser temp = new Parser();
                        tf.getParamParagraph = true;
                        ph.pageMarginBottom = -1000;
                        temp.Parse(xref, rtfByte, fonts, colors, pictures, ph, tf, findPosCloseBracket(textFormat, i), ts, ps, new Table());                        
                        ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).streamHeader.Clear();
                        ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).streamHeader.Add(
                            temp.toStream);
                        if (ph.cury < pageProp.pageHeight - pageProp.pageMarginTop)
                            ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addHeaderMargin =
                                pageProp.pageHeight - pageProp.pageMarginTop - ph.cury;
                        else
                            ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addHeaderMargin = 0;

                        if (tf.shpPosMinPos != 100000 &&
                            tf.shpPosMinPos < ph.cury)
                        {
                            ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addHeaderMargin =
                                 pageProp.pageHeight - pageProp.pageMarginTop - tf.shpPosMinPos;
                        }
                        
                        textFormat.posNumPages = tf.posNumPages;
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnCyrX = tf.pgnCyrX;
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnCyrY = tf.pgnCyrY;
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnSize = tf.pgnSize;
                    }

                    if (rtfByte[i + 1] == 'h' && rtfByte[i + 2] == 'e' && rtfByte[i + 3] == 'a' &&
                        rtfByte[i + 4] == 'd' && rtfByte[i + 5] == 'e' && rtfByte[i + 6] == 'r' &&
                        rtfByte[i + 7] == 'r' && IsCharEndingRtfTag(rtfByte[i + 8]) && ts.Cid230WOS().Length <= 0)
                    {
                        TextFormat tf = new TextFormat();
                        PageProperties ph = new PageProperties(pageProp);
                        ph.cury = pageProp.pageHeight - ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).posHeaderY;
                        tf.TextFormatCopy(textFormat);
                        tf.posRtf = i + 7;
                        if (IsCharEndingRtfTag(rtfByte[tf.posRtf + 1]))
                        {
                            tf.posRtf += 1;
                        }
                        
                        Parser temp = new Parser();
                        tf.getParamParagraph = true;
                        ph.pageMarginBottom = -1000;
                        temp.Parse(xref, rtfByte, fonts, colors, pictures, ph, tf, findPosCloseBracket(textFormat, i), ts, ps, new Table());

                        ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).streamHeaderr.Clear();
                        ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).streamHeaderr.Add(
                            temp.toStream);
                        if (ph.cury < pageProp.pageHeight - pageProp.pageMarginTop)
                            ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addHeaderrMargin =
                                pageProp.pageHeight - pageProp.pageMarginTop - ph.cury;
                        else
                            ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addHeaderrMargin = 0;

                        textFormat.posNumPages = tf.posNumPages;
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnCyrX = tf.pgnCyrX;
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnCyrY = tf.pgnCyrY;
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnSize = tf.pgnSize;
                    }

                    if (rtfByte[i + 1] == 'h' && rtfByte[i + 2] == 'e' && rtfByte[i + 3] == 'a' &&
                        rtfByte[i + 4] == 'd' && rtfByte[i + 5] == 'e' && rtfByte[i + 6] == 'r' &&
                        rtfByte[i + 7] == 'f' && IsCharEndingRtfTag(rtfByte[i + 8]) && ts.Cid230WOS().Length <= 0)
                    {
                        TextFormat tf = new TextFormat();
                        PageProperties ph = new PageProperties(pageProp);
                        ph.cury = pageProp.pageHeight - ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).posHeaderY;
                        tf.TextFormatCopy(textFormat);
                        
                        tf.posRtf = i + 7;
                        if (IsCharEndingRtfTag(rtfByte[tf.posRtf + 1]))
                        {
                            tf.posRtf += 1;
                        }
                        Parser temp = new Parser();
                        tf.getParamParagraph = true;
                        ph.pageMarginBottom = -1000;



                        int posEndText = findPosCloseBracket(textFormat, i);
                        temp.Parse(xref, rtfByte, fonts, colors, pictures, ph, tf, posEndText, ts, ps, new Table());

                        ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).streamHeaderf.Clear();
                        ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).streamHeaderf.Add(
                            temp.toStream);
                        if (ph.cury < pageProp.pageHeight - pageProp.pageMarginTop)
                            ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addHeaderfMargin =
                                pageProp.pageHeight - pageProp.pageMarginTop - ph.cury;
                        else
                            ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addHeaderfMargin = 0;

                        textFormat.posNumPages = tf.posNumPages;
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnCyrX = tf.pgnCyrX;
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnCyrY = tf.pgnCyrY;
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnSize = tf.pgnSize;
                    }

                    if (rtfByte[i + 1] == 'h' && rtfByte[i + 2] == 'e' && rtfByte[i + 3] == 'a' &&
                        rtfByte[i + 4] == 'd' && rtfByte[i + 5] == 'e' && rtfByte[i + 6] == 'r' &&
                        rtfByte[i + 7] == 'l' && IsCharEndingRtfTag(rtfByte[i + 8]) && ts.Cid230WOS().Length <= 0)
                    {
                        TextFormat tf = new TextFormat();
                        PageProperties ph = new PageProperties(pageProp);
                        ph.cury = pageProp.pageHeight - ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).posHeaderY;
                        tf.TextFormatCopy(textFormat);
                        tf.posRtf = i + 7;
                        if (IsCharEndingRtfTag(rtfByte[tf.posRtf + 1]))
                        {
                            tf.posRtf += 1;
                        }
                        Parser temp = new Parser();
                        tf.getParamParagraph = true;
                        ph.pageMarginBottom = -1000;
                        
                        int posEndText = findPosCloseBracket(textFormat, i);
                        temp.Parse(xref, rtfByte, fonts, colors, pictures, ph, tf, posEndText, ts, ps, new Table());
                        ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).streamHeaderl.Clear();
                        ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).streamHeaderl.Add(
                            temp.toStream);
                        if (ph.cury < pageProp.pageHeight - pageProp.pageMarginTop)
                            ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addHeaderlMargin =
                                pageProp.pageHeight - pageProp.pageMarginTop - ph.cury;
                        else
                            ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addHeaderlMargin = 0;

                        textFormat.posNumPages = tf.posNumPages;
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnCyrX = tf.pgnCyrX;
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnCyrY = tf.pgnCyrY;
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnSize = tf.pgnSize;
                    }

                    if (rtfByte[i + 1] == 'f' && rtfByte[i + 2] == 'o' && rtfByte[i + 3] == 'o' &&
                        rtfByte[i + 4] == 't' && rtfByte[i + 5] == 'e' && rtfByte[i + 6] == 'r' &&
                        IsCharEndingRtfTag(rtfByte[i + 7]) && ts.Ok8XBvXoS().Length <= 0)
                    {                        
                        int posEndText = findPosCloseBracket(textFormat, i);
                        TextFormat tf = new TextFormat();
                        PageProperties pf = new PageProperties(pageProp);
                        pf.cury = pageProp.pageHeight - pageProp.pageMarginTop;
                        tf.TextFormatCopy(textFormat);
                        tf.posRtf = i + 6;
                        if (IsCharEndingRtfTag(rtfByte[tf.posRtf + 1]))
                        {
                            tf.posRtf += 1;
                        }
                        Parser temp = new Parser();
                        tf.getParamParagraph = true;
                        temp.Parse(xref, rtfByte, fonts, colors, pictures, pf, tf, posEndText, ts, ps, new Table());

                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnCyrX = tf.pgnCyrX;
                        textFormat.posNumPages = tf.posNumPages;
                        float temp2 = pageProp.pageHeight - pageProp.pageMarginTop - pf.cury;
                        temp.toStream.Clear();


                        tf.TextFormatCopy(textFormat);
                        tf.headerFooterWrite = -1;
                        pf.PagePropertiesCopy(pageProp);
                        tf.posRtf = i + 6;

                        if (IsCharEndingRtfTag(rtfByte[tf.posRtf + 1]))
                        {
                            tf.posRtf += 1;
                        }

                        if (temp2 >
                            pageProp.pageMarginBottom -
                            ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).posFooterY)
                            ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addFooterMargin =
                                temp2 -
                                (pageProp.pageMarginBottom -
                                 ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).posFooterY);
                        else
                            ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addFooterMargin = 0;

                        pf.cury = temp2 +
                                  ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).posFooterY;


                        pf.pageMarginBottom = -1000;

                        tf.getParamParagraph = true;

                        temp.Parse(xref, rtfByte, fonts, colors, pictures, pf, tf, posEndText, ts,
                              ps, new Table());

                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addFooterMargin +=
                                 (float)2.0 * temp.AddHeigthLine(tf);

                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).streamFooter.Clear();
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).streamFooter.Add(temp.toStream);
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnCyrY = tf.pgnCyrY;
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnSize = tf.pgnSize;
                    }

                    if (rtfByte[i + 1] == 'f' && rtfByte[i + 2] == 'o' && rtfByte[i + 3] == 'o' &&
                        rtfByte[i + 4] == 't' && rtfByte[i + 5] == 'e' && rtfByte[i + 6] == 'r' &&
                        rtfByte[i + 7] == 'r' && IsCharEndingRtfTag(rtfByte[i + 8]) && ts.Ok8XBvXoS().Length <= 0)
                    {
                        int posEndText = findPosCloseBracket(textFormat, i);
                        TextFormat tf = new TextFormat();
                        PageProperties pf = new PageProperties(pageProp);
                        pf.cury = pageProp.pageHeight - pageProp.pageMarginTop;
                        tf.TextFormatCopy(textFormat);
                        tf.posRtf = i + 7;

                        Parser temp = new Parser();
                        tf.getParamParagraph = true;
                        if (IsCharEndingRtfTag(rtfByte[tf.posRtf + 1]))
                        {
                            tf.posRtf += 1;
                        }

                        temp.Parse(xref, rtfByte, fonts, colors, pictures, pf, tf, posEndText, ts, ps, new Table());

                        textFormat.posNumPages = tf.posNumPages;
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnCyrX = tf.pgnCyrX;

                        float temp2 = pageProp.pageHeight - pageProp.pageMarginTop - pf.cury;

                        temp.toStream.Clear();

                        tf.TextFormatCopy(textFormat);
                        tf.headerFooterWrite = -1;
                        pf.PagePropertiesCopy(pageProp);
                        tf.posRtf = i + 7;

                        if (temp2 >
                            pageProp.pageMarginBottom -
                            ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).posFooterY)
                            ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addFooterrMargin =
                                temp2 -
                                (pageProp.pageMarginBottom -
                                 ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).posFooterY);
                        else
                            ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addFooterrMargin = 0;
                        pf.cury = temp2 + ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).
                                              posFooterY;
                        pf.pageMarginBottom = -1000;
                        if (IsCharEndingRtfTag(rtfByte[tf.posRtf + 1]))
                        {
                            tf.posRtf += 1;
                        }
                        tf.getParamParagraph = true;

                        temp.Parse(xref, rtfByte, fonts, colors, pictures, pf, tf, posEndText, ts, ps, new Table());

                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).streamFooterr.Clear();
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).streamFooterr.Add(temp.toStream);
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnCyrY = tf.pgnCyrY;
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnSize = tf.pgnSize;
                    
                    }

                    if (rtfByte[i + 1] == 'f' && rtfByte[i + 2] == 'o' && rtfByte[i + 3] == 'o' &&
                        rtfByte[i + 4] == 't' && rtfByte[i + 5] == 'e' && rtfByte[i + 6] == 'r' &&
                        rtfByte[i + 7] == 'l' && IsCharEndingRtfTag(rtfByte[i + 8]) && ts.Ok8XBvXoS().Length <= 0)
                    {
                        int posEndText = findPosCloseBracket(textFormat, i);
                        TextFormat tf = new TextFormat();
                        PageProperties pf = new PageProperties(pageProp);
                        pf.cury = pageProp.pageHeight - pageProp.pageMarginTop;
                        tf.TextFormatCopy(textFormat);
                        tf.posRtf = i + 7;

                        Parser temp = new Parser();
                        tf.getParamParagraph = true;
                        if (IsCharEndingRtfTag(rtfByte[tf.posRtf + 1]))
                        {
                            tf.posRtf += 1;
                        }

                        temp.Parse(xref, rtfByte, fonts, colors, pictures, pf, tf, posEndText, ts, ps, new Table());

                        textFormat.posNumPages = tf.posNumPages;

                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnCyrX = tf.pgnCyrX;
                        float temp2 = pageProp.pageHeight - pageProp.pageMarginTop - pf.cury;

                        temp.toStream.Clear();

                        tf.TextFormatCopy(textFormat);
                        tf.headerFooterWrite = -1;
                        pf.PagePropertiesCopy(pageProp);
                        tf.posRtf = i + 7;

                        if (temp2 >
                            pageProp.pageMarginBottom -
                            ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).posFooterY)
                            ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addFooterlMargin =
                                temp2 -
                                (pageProp.pageMarginBottom -
                                 ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).posFooterY);
                        else
                            ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addFooterlMargin = 0;
                        pf.cury = temp2 + ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).
                                              posFooterY;
                        pf.pageMarginBottom = -1000;
                        if (IsCharEndingRtfTag(rtfByte[tf.posRtf + 1]))
                        {
                            tf.posRtf += 1;
                        }
                        tf.getParamParagraph = true;

                        temp.Parse(xref, rtfByte, fonts, colors, pictures, pf, tf, posEndText, ts, ps, new Table());

                        ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).streamFooterl.Clear();
                        ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).streamFooterl.Add(
                            temp.toStream);
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnCyrY = tf.pgnCyrY;
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnSize = tf.pgnSize;
                    }

                    if (rtfByte[i + 1] == 'f' && rtfByte[i + 2] == 'o' && rtfByte[i + 3] == 'o' &&
                        rtfByte[i + 4] == 't' && rtfByte[i + 5] == 'e' && rtfByte[i + 6] == 'r' &&
                        rtfByte[i + 7] == 'f' && IsCharEndingRtfTag(rtfByte[i + 8]) && ts.Ok8XBvXoS().Length <= 0)
                    {
                        int posEndText = findPosCloseBracket(textFormat, i);
                        TextFormat tf = new TextFormat();
                        PageProperties pf = new PageProperties(pageProp);
                        pf.cury = pageProp.pageHeight;
                        tf.TextFormatCopy(textFormat);
                        tf.posRtf = i + 7;

                        Parser temp = new Parser();
                        tf.getParamParagraph = true;
                        if (IsCharEndingRtfTag(rtfByte[tf.posRtf + 1]))
                        {
                            tf.posRtf += 1;
                        }

                        temp.Parse(xref, rtfByte, fonts, colors, pictures, pf, tf, posEndText, ts, ps, new Table());

                        textFormat.posNumPages = tf.posNumPages;

                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnCyrX = tf.pgnCyrX;
                        float temp2 = pageProp.pageHeight - pf.cury;

                        temp.toStream.Clear();

                        tf.TextFormatCopy(textFormat);
                        tf.headerFooterWrite = -1;
                        pf.PagePropertiesCopy(pageProp);
                        tf.posRtf = i + 7;

                        if (temp2 >
                            pageProp.pageMarginBottom -
                            ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).posFooterY)
                            ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addFooterfMargin =
                                temp2 -
                                (pageProp.pageMarginBottom -
                                 ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).posFooterY);
                        else
                            ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addFooterfMargin = 0;
                        pf.cury = temp2 + ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).
                                              posFooterY;
                        pf.pageMarginBottom = -1000;
                        if (IsCharEndingRtfTag(rtfByte[tf.posRtf + 1]))
                        {
                            tf.posRtf += 1;
                        }
                        tf.getParamParagraph = true;

                        temp.Parse(xref, rtfByte, fonts, colors, pictures, pf, tf, posEndText, ts, ps, new Table());

                        ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).streamFooterf.Clear();
                        ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).streamFooterf.Add(
                            temp.toStream);
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnCyrY = tf.pgnCyrY;
                        ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnSize = tf.pgnSize;
                    }
                }
            }

            if (ts.Cid230WOS().Length > 0)
            {
                TextFormat tf = new TextFormat();
                PageProperties ph = new PageProperties(pageProp);
                ph.cury = pageProp.pageHeight - ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).posHeaderY;
                tf.TextFormatCopy(textFormat);
                tf.posRtf = i + 6;
                if (IsCharEndingRtfTag(rtfByte[tf.posRtf + 1]))
                {
                    tf.posRtf += 1;
                }
                Parser temp = new Parser();
                tf.getParamParagraph = true;
                ph.pageMarginBottom = -1000;

                if (ts.Cid230WOS().Length > 0)
                {
                    ByteClass strr = new ByteClass(ts.Cid230WOS().Length + 2);
                    strr.Add(am.bs("IAA="));
                    strr.Add(ts.Cid230WOS());
                    strr.Add(am.bs("IAA="));
                    tf.posRtf = 0;
                    ParseBracket(strr.b, tf);
                    temp.GetAlignmentPar(strr.b, 0, tf, ph, ts);
                    tf.getParamParagraph = false;
                    temp.Parse(xref, strr.b, fonts, colors, pictures, ph, tf, ts.Cid230WOS().Length + 2, ts, ps,
                               new Table());
                }
                else
                    temp.Parse(xref, rtfByte, fonts, colors, pictures, ph, tf, findPosCloseBracket(textFormat, i), ts, ps, new Table());

                ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).streamHeader.Clear();
                ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).streamHeader.Add(temp.toStream);
                if (ph.cury < pageProp.pageHeight - pageProp.pageMarginTop)
                    ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addHeaderMargin =
                        pageProp.pageHeight - pageProp.pageMarginTop - ph.cury;
                else
                    ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addHeaderMargin = 0;
                
                if (tf.shpPosMinPos != 100000 && tf.shpPosMinPos < ph.cury)
                {
                    ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addHeaderMargin =
                        pageProp.pageHeight - pageProp.pageMarginTop - tf.shpPosMinPos;
                }
                textFormat.posNumPages = tf.posNumPages;
                ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnCyrX = tf.pgnCyrX;
                ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnCyrY = tf.pgnCyrY;
                ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnSize = tf.pgnSize;
            }
            if (ts.RAhYHZ2D5().Length > 0)                
            {
                TextFormat tf = new TextFormat();
                PageProperties ph = new PageProperties(pageProp);
                ph.cury = pageProp.pageHeight - ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).posHeaderY;
                tf.TextFormatCopy(textFormat);
                tf.posRtf = i + 6;
                if (IsCharEndingRtfTag(rtfByte[tf.posRtf + 1]))
                {
                    tf.posRtf += 1;
                }
                Parser temp = new Parser();
                tf.getParamParagraph = true;
                ph.pageMarginBottom = -1000;

                if (ts.RAhYHZ2D5().Length > 0)
                {
                    ByteClass strr = new ByteClass(ts.Cid230WOS().Length + 2);
                    strr.Add(am.bs("IAA="));
                    strr.Add(ts.RAhYHZ2D5());
                    strr.Add(am.bs("IAA="));
                    tf.posRtf = 0;
                    ParseBracket(strr.b, tf);
                    temp.GetAlignmentPar(strr.b, 0, tf, ph, ts);
                    tf.getParamParagraph = false;
                    temp.Parse(xref, strr.b, fonts, colors, pictures, ph, tf, ts.RAhYHZ2D5().Length + 2, ts, ps,
                               new Table());
                }
                else
                    temp.Parse(xref, rtfByte, fonts, colors, pictures, ph, tf, findPosCloseBracket(textFormat, i), ts, ps, new Table());

                ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).streamHeaderf.Clear();
                ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).streamHeaderf.Add(temp.toStream);
                if (ph.cury < pageProp.pageHeight - pageProp.pageMarginTop)
                    ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addHeaderfMargin =
                        pageProp.pageHeight - pageProp.pageMarginTop - ph.cury;
                else
                    ((HeaderFooterStruct) textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addHeaderfMargin = 0;
                
                if (tf.shpPosMinPos != 100000 && tf.shpPosMinPos < ph.cury)
                {
                    ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addHeaderfMargin =
                        pageProp.pageHeight - pageProp.pageMarginTop - tf.shpPosMinPos;
                }
                textFormat.posNumPages = tf.posNumPages;
                ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnCyrX = tf.pgnCyrX;
                ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnCyrY = tf.pgnCyrY;
                ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnSize = tf.pgnSize;
            }
            if (ts.Ok8XBvXoS().Length > 0)                
            {
                int posEndText = findPosCloseBracket(textFormat, i);
                TextFormat tf = new TextFormat();
                PageProperties pf = new PageProperties(pageProp);
                pf.cury = pageProp.pageHeight - pageProp.pageMarginTop;
                tf.TextFormatCopy(textFormat);
                tf.posRtf = i + 6;
                if (IsCharEndingRtfTag(rtfByte[tf.posRtf + 1]))
                {
                    tf.posRtf += 1;
                }
                Parser temp = new Parser();
                tf.getParamParagraph = true;
                if (ts.Ok8XBvXoS().Length > 0)
                {
                    ByteClass str = new ByteClass(ts.Ok8XBvXoS().Length + 2);
                    str.Add(am.bs("IAA="));                    
                    str.Add(ts.Ok8XBvXoS());
                    str.Add(am.bs("IAA="));
                    tf.posRtf = 0;
                    ParseBracket(str.b, tf);
                    temp.GetAlignmentPar(str.b, 0, tf, pf, ts);
                    tf.getParamParagraph = false;
                    temp.Parse(xref, str.b, fonts, colors, pictures, pf, tf, ts.Ok8XBvXoS().Length + 2, ts, ps,
                               new Table());
                }
                ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnCyrX = tf.pgnCyrX;
                textFormat.posNumPages = tf.posNumPages;
                float temp2 = pageProp.pageHeight - pageProp.pageMarginTop - pf.cury;
                temp.toStream.Clear();

                tf.TextFormatCopy(textFormat);
                tf.headerFooterWrite = -1;
                pf.PagePropertiesCopy(pageProp);
                tf.posRtf = i + 6;
                if (IsCharEndingRtfTag(rtfByte[tf.posRtf+1]))
                {
                    tf.posRtf += 1;
                }
                if (temp2 >
                    pageProp.pageMarginBottom - ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).posFooterY)
                    ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addFooterMargin = temp2 -
                                            (pageProp.pageMarginBottom -
                                             ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).posFooterY);
                else
                    ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addFooterMargin = 0;
                pf.cury = temp2 + ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).posFooterY;
                pf.pageMarginBottom = -1000;
                if (ts.Ok8XBvXoS().Length > 0)
                {
                    ByteClass str = new ByteClass(ts.Ok8XBvXoS().Length + 2);
                    str.Add(am.bs("IAA="));
                    str.Add(ts.Ok8XBvXoS());
                    str.Add(am.bs("IAA="));
                    tf.posRtf = 0;
                    ParseBracket(str.b, tf);
                    temp.GetAlignmentPar(str.b, 0, tf, pf, ts);
                    tf.getParamParagraph = false;
                    temp.Parse(xref, str.b, fonts, colors, pictures, pf, tf, ts.Ok8XBvXoS().Length + 2, ts, ps,
                               new Table());
                }
                ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).streamFooter.Clear();
                ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).streamFooter.Add(temp.toStream);
                ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnCyrY = tf.pgnCyrY;
                ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnSize = tf.pgnSize;
            }
            if (ts.SCJwLDwfO().Length > 0)
            {
                int posEndText = findPosCloseBracket(textFormat, i);
                TextFormat tf = new TextFormat();
                PageProperties pf = new PageProperties(pageProp);
                pf.cury = pageProp.pageHeight - pageProp.pageMarginTop;
                tf.TextFormatCopy(textFormat);
                tf.posRtf = i + 6;
                if (IsCharEndingRtfTag(rtfByte[tf.posRtf + 1]))
                {
                    tf.posRtf += 1;
                }
                Parser temp = new Parser();
                tf.getParamParagraph = true;
                if (ts.SCJwLDwfO().Length > 0)
                {
                    ByteClass str = new ByteClass(ts.SCJwLDwfO().Length + 2);
                    str.Add(am.bs("IAA="));
                    str.Add(ts.SCJwLDwfO());
                    str.Add(am.bs("IAA="));
                    tf.posRtf = 0;
                    ParseBracket(str.b, tf);
                    temp.GetAlignmentPar(str.b, 0, tf, pf, ts);
                    tf.getParamParagraph = false;
                    temp.Parse(xref, str.b, fonts, colors, pictures, pf, tf, ts.SCJwLDwfO().Length + 2, ts, ps,
                               new Table());
                }

                ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnCyrX = tf.pgnCyrX;
                textFormat.posNumPages = tf.posNumPages;
                float temp2 = pageProp.pageHeight - pageProp.pageMarginTop - pf.cury;
                temp.toStream.Clear();

                tf.TextFormatCopy(textFormat);
                tf.headerFooterWrite = -1;
                pf.PagePropertiesCopy(pageProp);
                tf.posRtf = i + 6;
                if (IsCharEndingRtfTag(rtfByte[tf.posRtf + 1]))
                {
                    tf.posRtf += 1;
                }
                if (temp2 >
                    pageProp.pageMarginBottom - ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).posFooterY)
                    ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addFooterfMargin = temp2 -
                                            (pageProp.pageMarginBottom -
                                             ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).posFooterY);
                else
                    ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).addFooterfMargin = 0;
                pf.cury = temp2 + ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).posFooterY;
                pf.pageMarginBottom = -1000;
                if (ts.SCJwLDwfO().Length > 0)
                {
                    ByteClass str = new ByteClass(ts.SCJwLDwfO().Length + 2);
                    str.Add(am.bs("IAA="));
                    str.Add(ts.SCJwLDwfO());
                    str.Add(am.bs("IAA="));
                    tf.posRtf = 0;
                    ParseBracket(str.b, tf);
                    temp.GetAlignmentPar(str.b, 0, tf, pf, ts);
                    tf.getParamParagraph = false;
                    temp.Parse(xref, str.b, fonts, colors, pictures, pf, tf, ts.SCJwLDwfO().Length + 2, ts, ps,
                               new Table());
                } 
                ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).streamFooterf.Clear();
                ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).streamFooterf.Add(temp.toStream);
                ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnCyrY = tf.pgnCyrY;
                ((HeaderFooterStruct)textFormat.HeaderFooter[textFormat.HeaderFooter.Count - 1]).pgnSize = tf.pgnSize;
            }


            textFormat.posRtf = 0;
            textFormat.sectNumber = 0;
            textFormat.numPageInSect = 0;
            pageProp.curPage = 1 - 1;
        }

        #endregion
    }
}
