using System;
using System.Collections;
using System.Text;
using PrivovanSoft.RenlaZa;



namespace cyvera
{
    public partial class Parser
    {
        public void ReplaseHexToUnicod(XRef xref, Fonts f, Colors c, TextFormat tf, PageProperties pp, CTextStyle ts, byte[] rtfByte, ByteClass newLine, byte[] keyWord)
        {
            int codePage = tf.fCharSet;
            if (codePage == 134 || codePage == 136 || codePage == 128 || codePage == 129 || codePage == 130)
            {
                while (rtfByte[tf.posRtf] != '\\' && rtfByte[tf.posRtf + 1] != '\'')
                {
                    tf.posRtf--;
                }
                tf.posRtf = tf.posRtf + 2;
                int value = ReadTwoHexForUnicode(rtfByte, ref tf.posRtf);
                if (value == -1)
                    return;
                string s = "";
                s = s + (char)value;
                switch (codePage)
                {
                    case 128:
                        s = ConvertToEncoding(s, Encoding.GetEncoding(932), Encoding.Unicode);
                        break;
                    case 129:
                        s = ConvertToEncoding(s, Encoding.GetEncoding(949), Encoding.Unicode);
                        break;
                    case 130:
                        s = ConvertToEncoding(s, Encoding.GetEncoding(1361), Encoding.Unicode);
                        break;
                    case 134:
                        switch (value)
                        {
                            case 55473:
                                s = "";
                                s = s + '必';
                                break;
                            case 55492:
                                s = "";
                                s = s + '呢';
                                break;
                            case 55498:
                                s = "";
                                s = s + '守';
                                break;
                            case 55500:
                                s = "";
                                s = s + '特';
                                break;
                            case 55742:
                                s = "";
                                s = s + '举';
                                break;
                            case 56004:
                                s = "";
                                s = s + '内';
                                break;
                            case 56006:
                                s = "";
                                s = s + '期';
                                break;
                            case 56019:
                                s = "";
                                s = s + '于';
                                break;
                            case 56020:
                                s = "";
                                s = s + '在';
                                break;
                            case 55989:
                                s = "";
                                s = s + '第';
                                break;
                            case 56505:
                                s = "";
                                s = s + '管';
                                break;
                            case 56508:
                                s = "";
                                s = s + '架';
                                break;
                            case 56513:
                                s = "";
                                s = s + '淋';
                                break;
                            case 56522:
                                s = "";
                                s = s + '受';
                                break;
                            case 56534:
                                s = "";
                                s = s + '周';
                                break;
                            case 56757:
                                s = "";
                                s = s + '递';
                                break;
                            case 56759:
                                s = "";
                                s = s + '份';
                                break;
                            case 56766:
                                s = "";
                                s = s + '据';
                                break;
                            case 57038:
                                s = "";
                                s = s + '无';
                                break;
                            case 57272:
                                s = "";
                                s = s + '高';
                                break;
                            case 57301:
                                s = "";
                                s = s + '者';
                                break;
                            case 55753:
                                s = "";
                                s = s + '少';
                                break;
                            case 55483:
                                s = "";
                                s = s + '回';
                                break;
                            case 55994:
                                s = "";
                                s = s + '黑';
                                break;
                            default:
                                s = ConvertToEncoding(s, Encoding.GetEncoding(936), Encoding.Unicode);
                                break;
                        }
                        break;
                    case 136:
                        if (value == 55478)
                        {
                            s = "";
                            s = s + '嗟';
                        }
                        else
                        {
                            s = ConvertToEncoding(s, Encoding.GetEncoding(950), Encoding.Unicode);
                        }
                        break;

                    case 131:
                    case 132:
                    case 133:
                    case 135:
                        break;
                }
                tf.valueUnicod = s[0];
                tf.symbolUnicodDeleteNext = false;
                tf.posRtf--;
                tf.symbolHexWrite = false;
                tf.symbolUnicod = true;
                tf.unicodeWrite = 1;
                if (!tf.writeProp)
                {
                    if (newLine != null)
                        newLine.Add(GWhmFZgqE(c, pp, tf));
                    tf.writeProp = true;
                }
                tf.fontNamePdf = ((FontOne)f.GetFontByNum(xref, tf, ts)).fnamePdf;
            }
            else if (codePage == 161 || codePage == 177 || codePage == 162 || codePage == 178 || codePage == 179 || codePage == 180 || codePage == 181 || codePage == 204 || codePage == 222 || codePage == 238 || codePage == 0 || codePage == 2 || codePage == 186 || codePage == 163)
            {
                int value = ReadHex(rtfByte, tf.posRtf - 1, 2);
                if (value == -1)
                    return;
                string s = "";
                s = s + (char)value;
                switch (codePage)
                {
                    case 0:
                        s = ConvertToEncoding(s, Encoding.GetEncoding(1252), Encoding.Unicode);
                        break;
                    case 161:
                        s = ConvertToEncoding(s, Encoding.GetEncoding(1253), Encoding.Unicode);
                        break;
                    case 162:
                        s = ConvertToEncoding(s, Encoding.GetEncoding(1254), Encoding.Unicode);
                        break;
                    case 163:
                        s = ConvertToEncoding(s, Encoding.GetEncoding(1258), Encoding.Unicode);
                        break;
                    case 177:
                        s = ConvertToEncoding(s, Encoding.GetEncoding(1255), Encoding.Unicode);
                        break;
                    case 178:
                        s = ConvertToEncoding(s, Encoding.GetEncoding(1256), Encoding.Unicode);
                        break;
                    case 179:
                        s = ConvertToEncoding(s, Encoding.GetEncoding(1256), Encoding.Unicode);
                        break;
                    case 180:
                        s = ConvertToEncoding(s, Encoding.GetEncoding(1256), Encoding.Unicode);
                        break;
                    case 181:
                        s = ConvertToEncoding(s, Encoding.GetEncoding(1255), Encoding.Unicode);
                        break;
                    case 186:
                        s = ConvertToEncoding(s, Encoding.GetEncoding(1257), Encoding.Unicode);
                        break;
                    case 204:
                        s = ConvertToEncoding(s, Encoding.GetEncoding(1251), Encoding.Unicode);
                        break;
                    case 222:
                        s = ConvertToEncoding(s, Encoding.GetEncoding(874), Encoding.Unicode);
                        break;
                    case 238:
                        s = ConvertToEncoding(s, Encoding.GetEncoding(1250), Encoding.Unicode);
                        break;
                }
                tf.valueUnicod = s[0];
                tf.symbolUnicodDeleteNext = false;
                tf.posRtf--;
                tf.symbolHexWrite = false;
                tf.symbolUnicod = true;
                tf.unicodeWrite = 1;
                if (!tf.writeProp)
                {
                    if (newLine != null)
                        newLine.Add(GWhmFZgqE(c, pp, tf));
                    tf.writeProp = true;
                }
                tf.fontNamePdf = ((FontOne)f.GetFontByNum(xref, tf, ts)).fnamePdf;
            }
        }

        private static string ConvertToEncoding(string text, Encoding encoding, Encoding sourceEncoding)
        {
            byte[] bytes = null;
            if (text.Length == 1)
            {
                bytes = new byte[2];
                int i = text[0];
                bytes[1] = (byte)(i / 256);
                bytes[0] = (byte)(i % 256);
            }
            else
            {
                bytes = sourceEncoding.GetBytes(text);
            }

            Decoder dec = encoding.GetDecoder();
            int charCount = dec.GetCharCount(bytes, 0, bytes.Length);
            char[] chars = new char[charCount];
            dec.GetChars(bytes, 0, bytes.Length, chars, 0);
            return new string(chars);
        }

        public int ReadTwoHexForUnicode(byte[] _rtfByte, ref int posStart)
        {
            int posTemp = posStart;
            int value = ReadHex(_rtfByte, ref posStart, 2);
            posStart++;
            while (_rtfByte[posStart] == 0xa || _rtfByte[posStart] == 0xd || _rtfByte[posStart] == 0x9 || _rtfByte[posStart] == 0 || _rtfByte[posStart] == 007 || _rtfByte[posStart] == 0 || _rtfByte[posStart] == 0 || _rtfByte[posStart] == 0)
                posStart++;

            if (_rtfByte[posStart] == '\\' && _rtfByte[posStart + 1] == '\'')
                posStart = posStart + 2;
            else if (_rtfByte[posStart] == 32)
            {
                posStart = posTemp + 1;
                return value;
            }
            else
            {
                posStart = posTemp + 1;
                return -1;
            }

            value = value + 256 * ReadHex(_rtfByte, ref posStart, 2);
            return value;
        }
        public float AddHeigthLine(TextFormat tf)
        {
            float height = 0;
            height += (tf.lineSpacing > 0 ? tf.maxHeigthLine * tf.lineSpacing * 1.1f : -tf.lineSpacing);
            height += -tf.maxDnAdd;
            height += tf.maxUpAdd;
            return height;
        }
        public float AddHeigthCurrentSize(TextFormat tf)
        {
            float height = 0;
            height += (tf.lineSpacing > 0 ? ((PosStruct)tf.arFs[tf.arFs.Count - 1]).item * tf.lineSpacing * 1.1f : -tf.lineSpacing);
            height += -tf.maxDnAdd;
            height += tf.maxUpAdd;
            return height;
        }
        public void DispatchRow(XRef xref, byte[] rtfByte, Fonts f, Colors c, Pictures img, PageProperties pp, TextFormat tf, CTextStyle ts, CPageStyle ps)
        {
            if (tbl.view12 == 1)
            {
                if (tbl.flag == 1 || tbl.flag == 2)
                {
                    tbl.flag = 0;
                }
            }
            if (tbl.view12 == 2)
            {
                if (tbl.flag == 1 || tbl.flag == 2)
                {
                    tbl.flag = 0;
                    for (int i = 0; i < ((ArrayList)tbl.arTrow[tbl.r]).Count; i++)
                    {
                        if (tbl.GetCell(tbl.r, i).mrgv >= 0)
                        {
                            tbl.GetCell(tbl.r, i).color[3] = -1;
                            if (tbl.GetCell(tbl.r, i).mrgv == 1)
                            {
                                tbl.GetCell(tbl.r, i).color[1] = -1;
                            }
                        }
                    }

                    ArrayList arrRow = ScanForward(rtfByte, tf.posRtf);

                    for (int i = 0; i < ((ArrayList)tbl.arTrow[tbl.r]).Count; i++)
                        if (tbl.GetCell(tbl.r, i).mrgv == 1)
                            if (arrRow.Count == 0)
                            {
                                tbl.GetCell(tbl.r, i).color[3] = tbl.GetCell(tbl.r, i).color[0];
                                tbl.GetCell(tbl.r, i).mrgv = -1;
                            }
                            else if (arrRow.Count <= i)
                            {
                                tbl.GetCell(tbl.r, i).color[3] = tbl.GetCell(tbl.r, i).color[0];
                                tbl.GetCell(tbl.r, i).mrgv = -1;
                            }
                            else if ((byte)arrRow[i] == 0)
                            {
                                tbl.GetCell(tbl.r, i).color[3] = tbl.GetCell(tbl.r, i).color[0];
                                tbl.GetCell(tbl.r, i).mrgv = -1;
                            }
                    Fi3GFEaQo(tf.numPageInSect, tf);
                    float maxy = pp.pageHeight;
                    float maxy1 = 0;
                    int i2;
                    for (i2 = 0; i2 < ((ArrayList)tbl.arTrow[tbl.r]).Count; i2++)
                    {
                        if (tbl.GetCell(tbl.r, i2).mrgv < 0)
                        {
                            if (maxy > tbl.GetCell(tbl.r, i2).y2)
                                maxy = tbl.GetCell(tbl.r, i2).y2;
                            if (maxy1 < tbl.GetCell(tbl.r, i2).y1)
                                maxy1 = tbl.GetCell(tbl.r, i2).y1;
                        }
                    }
                    if (maxy1 == 0)
                    {
                        maxy1 = tbl.GetCell(tbl.r, i2).y1 - tbl.rh;
                    }
                    maxy--;
                    if (maxy1 + tbl.rh * 0.66f < maxy)
                        maxy = maxy1 + tbl.rh * 0.66f;
                    maxy = maxy - (int)tbl.pad[3];
                    while (i2 > 0)
                    {
                        i2--;
                        if (tbl.GetCell(tbl.r, i2).mrgv < 0)
                            tbl.GetCell(tbl.r, i2).y2 = maxy;
                        else if (tbl.GetCell(tbl.r, i2).y2 > maxy)
                            tbl.GetCell(tbl.r, i2).y2 = maxy;
                    }
                    pp.cury = maxy;
                    if (tf.lineSpacingAfterPar > 0 && tf.endLinePar)
                    {
                        pp.cury -= tf.lineSpacingAfterPar;
                    }
                }
            }
            tbl.intbl = 0;
            if (tbl.view12 == 1)
            {
                tf.endLine = true;
            }
            tf.RowEnd = true;
            GetAlignmentPar(rtfByte, tf.posRtf, tf, pp, ts);
        }
        public void PaintAllTable(XRef xref, byte[] rtfByte, Fonts f, Colors c, Pictures img, PageProperties pp, TextFormat tf, int posEnd, CTextStyle ts, CPageStyle ps, Table tblp)
        {
            bool b = true;
            for (int i = 0; i < ((ArrayList)tbl.arTrow[0]).Count; i++)
            {
                Cell cell = (Cell)((ArrayList)tbl.arTrow[0])[i];
                if (cell.btext != cell.etext && cell.etext != -1)
                {
                    b = false;
                    break;
                }
            }

            if (!b)
            {
                bool fRow = false;
                for (int i = 0; i < ((ArrayList)tbl.arTrow[0]).Count; i++)
                {
                    fRow = true;
                    int len = toStream.len;
                    tf.TextFormatCopy(((Cell)((ArrayList)tbl.arTrow[0])[i]).tf_cell);
                    toStream.AddToStart(gGHibi4w4(0, i, f, c, img, tf, pp, rtfByte, xref, ts, ps, tblp));
                    if (pp.curPage == -1 && tf.posNumPages != 0)
                        tf.posNumPages += toStream.len - len;
                }
                if (fRow)
                {
                    DispatchRow(xref, rtfByte, f, c, img, pp, tf, ts, ps);
                    int len = toStream.len;
                    toStream.AddToStart(fv6RhB8J9(c, tf));
                    if (pp.curPage == -1 && tf.posNumPages != 0)
                        tf.posNumPages += toStream.len - len;
                    toStream.Add(hViSMJtjV(c, tf, pp));
                }
            }
            tbl.r = 0;
            tbl.intbl = 0;
            tbl.flag = -1;
            tbl.TableCopy(tbls);
            if (tbl.c + 1 == tbl.cn)
            {
                for (int i = 0; i < tblp.arTrow.Count; i++)
                {
                    bool b123 = true;
                    for (int j = 0; j < ((ArrayList)tblp.arTrow[i]).Count; j++)
                    {
                        Cell c12 = (Cell)((ArrayList)tblp.arTrow[i])[j];
                        if (c12.btext != c12.etext)
                        {
                            b123 = false;
                        }
                    }
                    if (b123)
                    {
                        tblp.arTrow.RemoveAt(i);
                        i--;
                    }
                }
            }

        }

        public int Parse(XRef xref, byte[] rtfByte, Fonts f, Colors c, Pictures img, PageProperties pp, TextFormat tf, int posEnd, CTextStyle ts, CPageStyle ps, Table tblp)
        {
            if (tf.posRtf < 0)
            {
                tf.posRtf = 0;
                return 2;
            }
            if (pp.curPage == 0 && tf.nesting == 0)
            {
                tf.getParamParagraph = true;
            }

            toStream.Clear();

            tbl = new Table();
            SMeFiX3Om = new Table();
            tbls = new Table();
            tf.endPage = false;
            if (tf.getParamParagraph)
            {
                GetAlignmentPar(rtfByte, tf.posRtf, tf, pp, ts);
                tf.getParamParagraph = false;
            }

            PageProperties newPP = new PageProperties(pp);
            TextFormat newTF = new TextFormat();
            toStream.Add(am.bs("QgBUACAADQA="));
            tf.imageWriteHeigth = true;
            if (tblp.arTrow.Count > 0)
            {
                tblp.r = 0;
                tblp.TableCopy(tbl);
                tblp.Clear();
                PaintAllTable(xref, rtfByte, f, c, img, pp, tf, posEnd, ts, ps, tblp);
            }
            while (tf.posRtf < posEnd)
            {
                bool scanTable = ScanTblForEndPage(tblp);
                if (tbl.c == tbl.cn && scanTable)
                {
                    if (tf.nesting > 0)
                    {
                        tblp.posStartTbl = tf.posRtf + 1;
                        tblp.bx = pp.cury;
                    }
                    toStream.Add(gr(tf, pp, c, toStream));
                    toStream.Add(am.bs("RQBUACAADQA="));
                    if (tf.topText.len > 0 && tf.nesting == 0)
                    {
                        tf.topText.AddToStart(am.bs(""));
                        tf.topText.Add(am.bs("RQBUAA0ACgA="));
                        toStream.Add(tf.topText);
                        tf.topText.Clear();
                    }
                    return 1;
                }
                tf.maxHeigthLine = -1;
                tf.maxUpAdd = 0;
                tf.maxDnAdd = 0;
                tf.posStartLine = 0;

                if (tf.shpMaxHeigth <= 0)
                {
                    if (tf.shpPosClose > tf.posRtf || tf.shpGrpPosClose > tf.posRtf)
                    {
                        tf.shpMaxHeigth = tf.maxImageHeigth;
                    }
                }
                tf.maxImageHeigth = 0;
                tf.widthIdle = 0;
                newTF.TextFormatCopy(tf);
                newPP.PagePropertiesCopy(pp);
                if (tf.endLinePar)
                {
                    newTF.posStartLine += ((PosStruct)tf.arFi[tf.arFi.Count - 1]).item;
                    newTF.firstLine = eFirsLineInPage.First;
                }
                newTF.posStartLine += tf.pageLi;
                tbls.TableCopy(tbl);
                tbl.view12 = 1;
                int _flag11 = ParseLineCorrect(xref, rtfByte, posEnd, f, c, img, newPP, newTF, null, ts, ps, tblp);
                tbl.view12 = 2;
                int ir = tbls.r;
                int ic = tbls.c;
                tbl.TableCopy(tbls);
                if (tbl.arTrow.Count >= SMeFiX3Om.arTrow.Count)
                {
                    tbl.TableCopy(SMeFiX3Om);
                }
                tbl.r = ir;
                tbl.c = ic;

                tf.itap = newTF.itap;
                tf.nesting = newTF.nesting;

                newTF.lineSpacingAfterPar = tf.lineSpacingAfterPar;
                tf.posStartLine = 0;
                tf.spaceWidth = newTF.spaceWidth;
                if (tf.alignmentText == 2 || tf.alignmentText == 3)
                {
                    tf.posStartLine = newPP.pageWidth - newPP.pageMarginRight - tf.pageRi - newPP.curx + newTF.widthIdle;
                }
                if (tf.alignmentText == 2)
                {
                    tf.posStartLine = tf.posStartLine / 2;

                }
                if (tf.alignmentText == 4)
                {
                    tf.posStartLine = 0;
                    if (newTF.spaceWidth <= 0)
                    {
                        newTF.spaceWidth = 1;
                    }

                    if (_flag11 != 2 && !newTF.endLinePar)
                    {
                        tf.spaceWidth = (newPP.pageWidth - newPP.pageMarginRight - newTF.pageRi - newPP.curx + newTF.widthIdle) / newTF.spaceWidth;
                    }
                    if (newTF.endLinePar)
                    {
                        tf.spaceWidth = 0;
                    }
                    if (newTF.endLineLine && !tf.expshrtn)
                    {
                        tf.spaceWidth = 0;
                    }
                }
                if (tf.endLinePar)
                {
                    tf.firstLine = eFirsLineInPage.First;
                    tf.posStartLine += ((PosStruct)tf.arFi[tf.arFi.Count - 1]).item;
                }
                tf.posStartLine += tf.pageLi;
                tf.maxUpAdd = newTF.maxUpAdd;
                tf.maxDnAdd = newTF.maxDnAdd;
                if (newTF.maxHeigthLine == -1)
                {
                    tf.maxHeigthLine = ((PosStruct)tf.arFs[tf.arFs.Count - 1]).item;
                }
                else
                {
                    tf.maxHeigthLine = newTF.maxHeigthLine;
                }
                tf.maxImageHeigth = newTF.maxImageHeigth;

                if ((tf.maxImageHeigth > 0) && (AddHeigthLine(tf) < tf.maxImageHeigth + 10))
                {
                    pp.cury += AddHeigthLine(tf);
                    pp.cury -= 5 + tf.maxImageHeigth;
                }
                if (_flag11 == 2)
                {
                    if (newTF.nesting > 0)
                    {
                        Fi3GFEaQo(newTF.numPageInSect, newTF);
                    }
                    if (newTF.endPage || ((newPP.cury - -(tf.maxDnAdd) - newTF.maxImageHeigth - AddHeigthLine(tf)) - tbl.pad[3] * (newTF.nesting) < newPP.pageMarginBottom + Fi3GFEaQo(tf.numPageInSect, tf)))
                    {
                        toStream.Add(gr(tf, pp, c, toStream));
                        if (tf.nesting > 0)
                        {
                            tblp.posStartTbl = tf.posRtf + 1;
                            tblp.bx = pp.cury;
                        }
                        tf.endPage = true;
                        tf.spaceWidth = 0;
                        newTF.spaceWidth = 0;
                        toStream.Add(am.bs("RQBUACAADQA="));
                        if (tf.topText.len > 0 && tf.nesting == 0)
                        {
                            tf.topText.AddToStart(am.bs(""));
                            tf.topText.Add(am.bs("RQBUAA0ACgA="));
                            toStream.Add(tf.topText);
                            tf.topText.Clear();
                        }
                        return 1;
                    }
                    else
                    {
                        ParseLineCorrect(xref, rtfByte, posEnd, f, c, img, pp, tf, toStream, ts, ps, tblp);
                        tf.spaceWidth = 0;
                        newTF.spaceWidth = 0;
                        toStream.Add(gr(tf, pp, c, toStream));
                        toStream.Add(am.bs("RQBUACAADQA="));
                        if (newTF.lineSpacingAfterPar > 0 && tf.endLinePar)
                        {
                            pp.cury -= newTF.lineSpacingAfterPar;
                        }
                        if (tf.nesting > 0)
                        {
                            if (tf.nesting > 0)
                            {
                                tblp.posStartTbl = tf.posRtf + 1;
                                tblp.bx = pp.cury;
                            }
                            if (tf.shpPosClose > tf.posRtf || tf.shpGrpPosClose > tf.posRtf)
                            {

                            }
                            else
                            {
                                pp.cury -= AddHeigthLine(tf);
                            }

                            if (tf.nestingLastRow > tf.nesting)
                            {
                                pp.cury += AddHeigthLine(tf);
                                tf.RowEnd = false;
                            }
                            if (newTF.nestingNeedAddLine)
                            {
                                tf.nestingNeedAddLine = false;
                            }
                            if (tf.topText.len > 0 && tf.nesting == 0)
                            {
                                tf.topText.AddToStart(am.bs(""));
                                tf.topText.Add(am.bs("RQBUAA0ACgA="));
                                toStream.Add(tf.topText);
                                tf.topText.Clear();
                            }
                            return 2;
                        }
                        else
                        {
                            if (tf.topText.len > 0 && tf.nesting == 0)
                            {
                                tf.topText.AddToStart(am.bs(""));
                                tf.topText.Add(am.bs("RQBUAA0ACgA="));
                                toStream.Add(tf.topText);
                                tf.topText.Clear();
                            }
                            return 2;
                        }
                    }

                }
                else if (_flag11 == 1)
                {
                    if (tf.lineSpacingBeforePar > 0 && tf.endLinePar)
                    {
                        pp.cury -= tf.lineSpacingBeforePar;
                        newPP.cury -= newTF.lineSpacingBeforePar;
                    }

                    if (newTF.nesting > 0)
                    {
                        Fi3GFEaQo(newTF.numPageInSect, newTF);
                    }
                    if (!newTF.endPage && ((newPP.cury - -(tf.maxDnAdd) - newTF.maxImageHeigth - AddHeigthLine(tf)) - tbl.pad[3] * (newTF.nesting) >= newPP.pageMarginBottom + Fi3GFEaQo(tf.numPageInSect, tf)))
                    {
                        ParseLineCorrect(xref, rtfByte, newTF.posRtf, f, c, img, pp, tf, toStream, ts, ps, tblp);

                        tf.imageWriteHeigth = false;
                        tf.spaceWidth = 0;
                        newTF.spaceWidth = 0;
                        if (newTF.lineSpacingAfterPar > 0 && tf.endLinePar)
                        {
                            if (tf.shpPosClose >= tf.posRtf || tf.shpGrpPosClose >= tf.posRtf)
                            {

                            }
                            else
                                pp.cury -= newTF.lineSpacingAfterPar;
                        }
                        if (tf.shpPosClose > tf.posRtf || tf.shpGrpPosClose > tf.posRtf)
                        {

                        }
                        else
                        {
                            pp.cury -= AddHeigthLine(tf);
                        }
                        for (int q = 0; q < tbl.arTrow.Count; q++)
                        {
                            for (int w = 0; w < ((ArrayList)tbl.arTrow[q]).Count; w++)
                            {
                                ((Cell)((ArrayList)tbls.arTrow[q])[w]).y2 = ((Cell)((ArrayList)tbl.arTrow[q])[w]).y2;
                            }
                        }

                        if (tf.RowEnd)
                        {
                            pp.cury += AddHeigthLine(tf);
                            tf.RowEnd = false;
                        }
                        if (newTF.nestingNeedAddLine)
                        {
                            tf.nestingNeedAddLine = false;
                        }
                    }
                    else
                    {
                        if (tbl.arTrow.Count > 0 && tblp.arTrow.Count == 0)
                        {
                            tbl.TableCopy(tblp);
                            while (tblp.arTrow.Count != 1)
                            {
                                tblp.arTrow.RemoveAt(0);
                            }
                            for (int Ic = 0; Ic < ((ArrayList)tblp.arTrow[0]).Count; Ic++)
                            {
                                ((Cell)((ArrayList)tblp.arTrow[0])[Ic]).y1 = pp.pageHeight - pp.pageMarginTop - Hmynq3vSi(tf.numPageInSect, tf.sectNumber, tf);
                                ((Cell)((ArrayList)tblp.arTrow[0])[Ic]).btext = ((Cell)((ArrayList)tblp.arTrow[0])[Ic]).etext;
                            }
                            tblp.r = 0;
                            tblp.c = 0;
                        }

                        if (tf.imageWriteHeigth && tf.nesting == 0 || newTF.endPage && tf.nesting == 0)
                        {
                            ParseLineCorrect(xref, rtfByte, newTF.posRtf, f, c, img, pp, tf, toStream, ts, ps, tblp);
                        }
                        toStream.Add(gr(tf, pp, c, toStream));
                        if (tf.nesting > 0)
                        {
                            tblp.posStartTbl = tf.posRtf + 1;
                            tblp.bx = pp.cury;
                        }
                        tf.spaceWidth = 0;
                        newTF.spaceWidth = 0;


                        toStream.Add(am.bs("RQBUACAADQA="));
                        if (tf.topText.len > 0 && tf.nesting == 0)
                        {
                            tf.topText.AddToStart(am.bs(""));
                            tf.topText.Add(am.bs("RQBUAA0ACgA="));
                            toStream.Add(tf.topText);
                            tf.topText.Clear();
                        }
                        return 1;
                    }
                }
            }

            if (tf.nesting > 0)
            {
                tblp.posStartTbl = tf.posRtf + 1;
                tblp.bx = pp.cury;
            }
            toStream.Add(gr(tf, pp, c, toStream));
            toStream.Add(am.bs("RQBUACAADQA="));
            if (tf.topText.len > 0 && tf.nesting == 0)
            {
                tf.topText.AddToStart(am.bs(""));
                tf.topText.Add(am.bs("RQBUAA0ACgA="));
                toStream.Add(tf.topText);
                tf.topText.Clear();
            }
            return 2;
        }

        private enum LineKind
        {
            None = 0,
            Start = 1,
            Middle = 2,
            End = 3,
            Break = 4,
            Page = 5,
        }
    }
}
