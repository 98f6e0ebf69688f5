/*
 * Lays out one line of RTF text for PDF output. ParseLineCorrect walks rtfByte from tf.posRtf
 * toward posEnd, measures each character against the right margin, and either appends PDF bytes to
 * newLine or, when newLine is null, only measures and moves the cursor. The private helpers below
 * are its per-character and end-of-line steps. They share state through TextFormat and
 * PageProperties, whose ArrayLists act as stacks whose last entry is the current value. Line-break
 * handling rewinds tf.posRtf, and the next call relies on that: its first step skips one
 * non-backslash byte.
 */
using System;
using System.Collections;

namespace cyvera
{    
    public partial class Parser
    {
        #region Field 
        public Table tbl;
        #endregion

        /// <summary>
        /// Returns 1 when the line is broken before posEnd, with tf.posRtf set to where the next
        /// call resumes. Returns 2 when posEnd is reached. Any helper returning true ends
        /// processing of the current byte, and only tf.posRtf++ follows.
        /// </summary>
        public int ParseLineCorrect(XRef xref, byte[] rtfByte, int posEnd, Fonts f, Colors c, Pictures img, PageProperties pp,  TextFormat tf, ByteClass newLine, PrivovanSoft.RenlaZa.CTextStyle ts, PrivovanSoft.RenlaZa.CPageStyle ps, Table tblp)
        {
            // em starts from a static member and is passed by ref to TYkh4dIj5 on each iteration,
            // so changes it makes carry over to later bytes of this line.
            Parser.nyWiihPN1D1ROqbFZY em = Parser.nyWiihPN1D1ROqbFZY.OoSrPttvb;
            float symbolWidth = 0f;
            // Per-line flags and space counters are reset here, so nothing from the previous
            // line's word or symbol state leaks into this one.
            tf.posEndWordRtf = 0; tf.symbolWrite = false; tf.symbolHexWrite = false; tf.symbolUnicodDeleteNext = false; tf.symbolUnicod = false;
            tf.kolSpace = 0; tf.kolSpace2 = 0; tf.kolSpaceResult = 0; tf.spaceWrite = false;
            // The cursor starts at the left margin plus the line's start offset. posEndWordPdf
            // starts there too, so a break before any word end falls back to the line start.
            pp.curx = pp.pageMarginLeft; pp.curx += tf.posStartLine;
            tf.posEndWordPdf = pp.curx; //start posPdf        
            tf.endLine = false;
            tf.endLinePar = false;
            tf.endLineLine = false;
            tf.imageWriteWidth = true;
            tf.writeProp = true;
            byte[] hexBuffer = new byte[25];

            // Pairs with RestoreWordEnd: a rewind leaves posRtf on the byte before the restart
            // point. For example, with a space at 40, the next call starts at 41. A backslash is
            // kept because it begins a control sequence.
            if (rtfByte[tf.posRtf] != 92)
                tf.posRtf++;
            
            // Makes posEnd inclusive while keeping it inside the array. With posEnd 10 and a
            // 20-byte array, the loop covers index 10.
            if (posEnd < rtfByte.Length)
                posEnd++;

            if (tf.deleteSpaceBeginLine == 1)
                tf.deleteSpaceBeginLine = 0;

          
            d8HbhORU3(tf, pp);
            MWEUNffGy(tf, pp);
            r0QCwH99h(tf, pp);
            BirKkNvxi(rtfByte, tf, pp, ts);

            while (tf.posRtf < posEnd)
            {
                // Short-circuit order matters: ProcessImage runs only when TYkh4dIj5 did not take
                // the byte.
                if (!TYkh4dIj5(rtfByte, newLine, ref hexBuffer, ref posEnd, xref, f, c, img, pp, tf, ts, ps, tblp, ref em) && !ProcessImage(ref symbolWidth, xref, rtfByte, newLine, tf.topText, tf, pp, ts, img))//process image        
                {
                    OpenBackgroundColor(tf, pp);
                    ApplyCaps(rtfByte, tf);//Caps

                    // Either of these checks returning true skips all measuring and writing for
                    // this byte.
                    if (!cU25ELTWD(rtfByte, tf))
                    {
                        if (!bDJyInB8f(tf))
                        {
                            pZRcJhqt4(xref, rtfByte, tf, pp, newLine, f, c, hexBuffer);
                            ParseSpace(xref, rtfByte, tf, pp, newLine, f, c, hexBuffer);//Parsing space

                            // The font name is refreshed only while no properties block is open,
                            // so an open run keeps the font it started with.
                            if (tf.writeProp && !tf.endLine)
                                tf.fontNamePdf = ((FontOne)f.GetFontByNum(xref, tf, ts)).fnamePdf;

                            if (tf.symbolHexWrite)
                                ReplaseHexToUnicod(xref, f, c, tf, pp, ts, rtfByte, newLine, hexBuffer);

                            ReplaseTextToUnicod(xref, f, c, tf, pp, ts, rtfByte, newLine, hexBuffer);

                            // DefineSymbolWidth returns true only on its Unicode paths, where the
                            // glyph could not be placed directly. The byte is then neither written
                            // nor advanced over.
                            if (!DefineSymbolWidth(ref symbolWidth, xref, rtfByte, hexBuffer, tf, pp, ts, f))//Define size symbol -> symbolWidth
                            {
                                WriteTextProperties(xref, rtfByte, newLine, hexBuffer, tf, ts, pp, f, c);//Write prop text

                                // The last byte before posEnd forces the line-break branch so the
                                // open areas get closed.
                                if (tf.posRtf == posEnd - 1)
                                    tf.endLine = true;

                                // tf.imageWriteWidth is true at entry, and ProcessImage clears it
                                // in some branches. While it is still true, the first character
                                // reaching here only clears it. It does not move curx and is not
                                // written.
                                if (tf.imageWriteWidth && !tf.endLine)
                                {
                                    tf.imageWriteWidth = false;
                                }                                    
                                else if ((pp.curx + symbolWidth + tf.pageRi > (pp.pageWidth - pp.pageMarginRight)) && newLine == null || tf.endLine == true) //New line
                                {
                                    if (newLine == null)
                                    {
                                        // kolSpace2 captures kolSpace the first time a break is
                                        // seen. kolSpaceResult takes it only when the break is a
                                        // page, paragraph or forced line end.
                                        if (!tf.spaceWrite)
                                        {
                                            tf.spaceWrite = true;
                                            tf.kolSpace2 = tf.kolSpace;
                                        }
                                        if (tf.endPage || tf.endLinePar || tf.endLine)
                                        {
                                            tf.kolSpaceResult = tf.kolSpace2;
                                        }
                                        tf.kolSpace++;
                                    }

                                    

                                    // The break closes hyperlink, background, underline and
                                    // properties state for this line first. RestoreWordEnd then
                                    // decides where the next call resumes.
                                    CloseHyperlinkArea(tf, pp);
                                    CloseBackgroundColor(symbolWidth, tf, pp);
                                    ContinueUnderlineStrike(tf, pp);
                                    FlushTextProperties(newLine, tf, pp, c);
                                    RestoreWordEnd(newLine, tf, posEnd);

                                    if (newLine != null)
                                    {
                                        newLine.Add(ep5l9QKye(tf, pp, c));
                                        newLine.Add(gXgepDIQC(tf, pp));
                                    }

                                    // spaceWidth receives the space count, not a width.
                                    tf.spaceWidth = tf.kolSpaceResult;

                                    // A break caused by overflow rather than endLine means the
                                    // next line continues the same paragraph, so it is marked
                                    // Secondary.
                                    if (tf.endLine == false)
                                    {
                                        tf.firstLine = eFirsLineInPage.Secondary;
                                    }
                                    return 1;
                                }
                                else
                                {
                                    // Line height follows the current font size only once both the
                                    // shape group and the shape lie behind posRtf, so text inside
                                    // a shape does not raise it.
                                    if (tf.shpGrpPosClose < tf.posRtf && tf.shpPosClose < tf.posRtf)
                                    {
                                        if (tf.maxHeigthLine < ((PosStruct)tf.arFs[tf.arFs.Count - 1]).item)
                                        {
                                            tf.maxHeigthLine = ((PosStruct)tf.arFs[tf.arFs.Count - 1]).item;
                                        }
                                    }
                                    // maxUpAdd keeps the largest raise and maxDnAdd the lowest
                                    // lower from the arUpDn stack over the line.
                                    if (tf.maxUpAdd < ((PosStruct)tf.arUpDn[tf.arUpDn.Count - 1]).item)
                                    {
                                        tf.maxUpAdd = ((PosStruct)tf.arUpDn[tf.arUpDn.Count - 1]).item;
                                    }
                                    if (tf.maxDnAdd > ((PosStruct)tf.arUpDn[tf.arUpDn.Count - 1]).item)
                                    {
                                        tf.maxDnAdd = ((PosStruct)tf.arUpDn[tf.arUpDn.Count - 1]).item;
                                    }

                                    // The character fits, so the cursor and widthIdle advance by
                                    // its width before it is written.
                                    pp.curx += symbolWidth; tf.widthIdle += symbolWidth;

                                    // A change in nesting since the last row flags that a line
                                    // must be added, and it resets nestingLastRow.
                                    if (tf.nestingLastRow != tf.nesting)
                                    {
                                        tf.nestingNeedAddLine = true;
                                        tf.nestingLastRow = -1;
                                    }

                                    // The first writer that recognises the pending symbol kind
                                    // handles it, in the order prepared PDF bytes, escaped byte,
                                    // Unicode glyph, hex byte. WriteSymbol copies the raw byte
                                    // last.
                                    if (!WriteSpecialSymbol(ref symbolWidth, xref, newLine, hexBuffer, tf, pp, ts, c, f))
                                    {
                                        if (!WriteEscapedSymbol(rtfByte, newLine, tf))
                                        {
                                            if (!WriteUnicodeSymbol(xref, newLine, tf, pp, ts, c, f))
                                            {
                                                if (!WriteHexSymbol(xref, newLine, hexBuffer, tf, pp, ts, c, f))
                                                {
                                                    WriteSymbol(xref, rtfByte, newLine, hexBuffer, tf, pp, ts, c, f);//Укладываем символ в строку для записи
                                                }
                                            }
                                        }

                                    }

     
                                }
                            }
                        }
                    }
                }
                tf.posRtf++;

            }

            // Reaching posEnd closes the same areas as a break but does not rewind. It then resets
            // widthIdle and marks the next line as First.
            tf.spaceWidth = tf.kolSpaceResult;
            CloseHyperlinkArea(tf, pp);
            CloseBackgroundColor(symbolWidth, tf, pp);
            ContinueUnderlineStrike(tf, pp);
            FlushTextProperties(newLine, tf, pp, c);

            if (newLine != null)
            {
                newLine.Add(ep5l9QKye(tf, pp, c));
                newLine.Add(gXgepDIQC(tf, pp));
            }

            tf.spaceWidth = tf.kolSpaceResult; tf.widthIdle = 0f;
            tf.firstLine = eFirsLineInPage.First;
            return 2;
        }

        /// <summary>
        /// Chooses the restart point after a break. If a word end was recorded and posEnd is not
        /// yet reached, it rewinds to that space. If there was no space and no spaces were counted,
        /// it steps back one byte in the writing pass so the overflowing character begins the next
        /// line.
        /// </summary>
        private void RestoreWordEnd(ByteClass line, TextFormat format, int posEnd)
        {
            if (format.posEndWordRtf != 0)
            {
                if (format.posRtf < posEnd)
                {
                    format.posRtf = format.posEndWordRtf;
                }
            }
            else
            {
                // A nested line with no counted spaces also drops its idle width.
                if (format.nesting > 0 && format.kolSpaceResult == 0)
                {
                    format.widthIdle = 0f;
                }
                if (format.kolSpaceResult == 0 && line != null)
                {
                    format.posRtf--;
                }
            }
        }

        /// <summary>
        /// Treats a byte as a space when either the raw byte or the value ReadHex gives for
        /// hexBuffer is 32.
        /// </summary>
        private void ParseSpace(XRef xref, byte[] rtfByte, TextFormat format, PageProperties page, ByteClass line, Fonts fonts, Colors colors, byte[] hexBuffer)
        {
            // For a non-space, posEndWordPdf takes curx before this character's width is added, so
            // it marks the x where the word's last fitting character ends.
            if (rtfByte[format.posRtf] != 32 && ReadHex(hexBuffer, 2, 2) != 32)
            {
                format.spaceWrite = false;
                format.posEndWordPdf = page.curx;
                format.kolSpaceResult = format.kolSpace2;
            }

            if (rtfByte[format.posRtf] == 32 || ReadHex(hexBuffer, 2, 2) == 32 || format.endLine == true)
            {
                if (format.kolSpaceResult == 0)
                {
                    format.posEndWordRtf--;
                }
                // Records the space (or the forced line-end position) as the RTF restart point
                // used by RestoreWordEnd.
                format.posEndWordRtf = format.posRtf;
                // widthIdle is cleared only at the first space of a run, because spaceWrite is
                // still false there.
                if (!format.spaceWrite)
                {
                    format.widthIdle = 0f;
                }
            }
        }

        /// <summary>
        /// Closes the properties block that WriteTextProperties opened by clearing writeProp. It
        /// appends GWhmFZgqE's output only when a line is being built, and in both passes it sets
        /// writeProp back to true.
        /// </summary>
        private void FlushTextProperties(ByteClass line, TextFormat format, PageProperties page, Colors colors)
        {
            if (!format.writeProp)
            {
                if (line != null)
                {
                    line.Add(GWhmFZgqE(colors, page, format));
                }
                format.writeProp = true;
            }
        }

        /// <summary>
        /// Each open entry (item 1) is marked 3 and a new open entry is added at the left margin
        /// with the same epos, so the decoration carries on to the next line.
        /// </summary>
        private void ContinueUnderlineStrike(TextFormat format, PageProperties page)
        {
            // The loop walks backwards and appends at the end, so the entries added here are never
            // revisited in the same pass.
            for (int i = format.arUline.Count - 1; i >= 0; i--)
            {
                if (((PosStruct)format.arUline[i]).item == 1)
                {
                    ((PosStruct)format.arUline[i]).item = 3;
                    ((PosStruct)format.arUline[i]).item2 = ((PosStruct)format.arColor[format.arColor.Count - 1]).item;
                    format.arUline.Add(new PosStruct(page.pageMarginLeft, ((PosStruct)format.arUline[i]).epos, 1, 0));
                }
            }

            for (int i = format.arStrike.Count - 1; i >= 0; i--)
            {
                if (((PosStruct)format.arStrike[i]).item == 1)
                {
                    ((PosStruct)format.arStrike[i]).item = 3;
                    format.arStrike.Add(new PosStruct(page.pageMarginLeft, ((PosStruct)format.arStrike[i]).epos, 1, 0));
                }
            }
        }

        /// <summary>
        /// Closes the current background spans that have no width yet and queues continuations of
        /// the same colour.
        /// </summary>
        private void CloseBackgroundColor(float symbolWidth, TextFormat format, PageProperties page)
        {
            // A dposx of 0 means the span is still open. Its width runs to curx: bposx 72 and curx
            // 300 give dposx 228.
            if (((ColorBkStruct)format.arColorBk[EGcOm1voj(format)]).dposx == 0)
            {
                ((ColorBkStruct)format.arColorBk[EGcOm1voj(format)]).dposx = page.curx - ((ColorBkStruct)format.arColorBk[EGcOm1voj(format)]).bposx;
                ColorBkStruct g = new ColorBkStruct(((ColorBkStruct)format.arColorBk[EGcOm1voj(format)]).color, 10000, 0f, 0f, 0f, 0f, ((ColorBkStruct)format.arColorBk[EGcOm1voj(format)]).posClose);
                format.arColorBk.Add(g);
            }
            if (((ColorBkStruct)format.arColorBk2[gq(format)]).dposx == 0)
            {
                ((ColorBkStruct)format.arColorBk2[gq(format)]).dposx = format.posEndWordPdf + symbolWidth - ((ColorBkStruct)format.arColorBk2[gq(format)]).bposx;
                ColorBkStruct g = new ColorBkStruct(((ColorBkStruct)format.arColorBk2[gq(format)]).color, 10000, 0f, 0f, 0f,0f, ((ColorBkStruct)format.arColorBk2[gq(format)]).posClose);
                format.arColorBk2.Add(g);
            }
        }

        /// <summary>
        /// When the last hyperlink closes after the current position, its area is cut at this line:
        /// the end x is curx, and the y uses the line's height, or the image height when the line
        /// holds an image.
        /// </summary>
        private void CloseHyperlinkArea(TextFormat format, PageProperties page)
        {
            if (((UrlStruct)format.arUrlAddres[format.arUrlAddres.Count - 1]).posClose > format.posRtf)
            {
                ((UrlStruct)format.arUrlAddres[format.arUrlAddres.Count - 1]).eposx = page.curx;
                ((UrlStruct)format.arUrlAddres[format.arUrlAddres.Count - 1]).eposy = format.maxHeigthLine;
                if (format.maxImageHeigth > 0f)
                {
                    ((UrlStruct)format.arUrlAddres[format.arUrlAddres.Count - 1]).yImg = format.maxImageHeigth;
                }
            }
        }

        /// <summary>
        /// Fallback writer: copies the current byte unchanged and clears the pending symbol flags.
        /// </summary>
        private void WriteSymbol(XRef xref, byte[] rtfByte, ByteClass line, byte[] hexBuffer, TextFormat format, PageProperties page, PrivovanSoft.RenlaZa.CTextStyle style, Colors colors, Fonts fonts)
        {

            if (line != null)
            {
                line.Add(rtfByte[format.posRtf]);
            }
            format.symbolHexWrite = false;
            format.symbolWrite = false;
        }

        private bool WriteSpecialSymbol(ref float symbolWidth, XRef xref, ByteClass line, byte[] hexBuffer, TextFormat format, PageProperties page, PrivovanSoft.RenlaZa.CTextStyle style, Colors colors, Fonts fonts)
        {

            // symbolWrite means symbolPdf already holds the bytes to emit. They are appended and
            // the buffer is cleared for the next symbol.
            if (format.symbolWrite)
            {
                if (line != null)
                {
                    line.Add(format.symbolPdf);
                }
                format.symbolPdf.Clear();
                format.symbolHexWrite = false;
                format.symbolWrite = false;
                return true;
            }
            return false;
        }

        private bool WriteEscapedSymbol(byte[] rtfByte, ByteClass line, TextFormat format)
        {
            // Each listed character is written after the prefix from am.bs. In the measuring pass
            // it is still reported as handled, so WriteUnicodeSymbol and later writers are
            // skipped.
            if (rtfByte[format.posRtf] == (byte)'(' || rtfByte[format.posRtf] == (byte)')' || rtfByte[format.posRtf] == (byte)'{' || rtfByte[format.posRtf] == (byte)'}' || rtfByte[format.posRtf] == (byte)92 || rtfByte[format.posRtf] == (byte)'[' || rtfByte[format.posRtf] == (byte)']' || rtfByte[format.posRtf] == (byte)'<' || rtfByte[format.posRtf] == (byte)'>' || rtfByte[format.posRtf] == (byte)'%' || rtfByte[format.posRtf] == (byte)41)
            {
                if (line != null)
                {
                    line.Add(am.bs("XAA="));
                    format.symbolWrite = false;
                    line.Add(rtfByte[format.posRtf]);
                    return true;
                }
                return true;
            }
            return false;
        }

        private bool WriteHexSymbol(XRef xref, ByteClass line, byte[] hexBuffer, TextFormat format, PageProperties page, PrivovanSoft.RenlaZa.CTextStyle style, Colors colors, Fonts fonts)
        {

            // The hex byte's value is written as a base-8 string after the prefix. For example,
            // 233 becomes "351".
            if (format.symbolHexWrite)
            {
                if (line != null)
                {
                    ReadHex(hexBuffer, 2, 2);
                    line.Add(am.bs("XAA="));
                    line.Add(Convert.ToString(ReadHex(hexBuffer, 2, 2), 8));
                }
                format.symbolHexWrite = false;
                format.symbolWrite = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the current Unicode code point as a glyph entry through the font's Gkp2iWAkn
        /// lookup. In both passes it clears the Unicode state and sets symbolUnicodDeleteNext.
        /// </summary>
        private bool WriteUnicodeSymbol(XRef xref, ByteClass line, TextFormat format, PageProperties page, PrivovanSoft.RenlaZa.CTextStyle style, Colors colors, Fonts fonts)
        {

            if (format.symbolUnicod)
            {
                if (line != null)
                {
                    FontOne font = (FontOne)fonts.GetFontByNum(xref, format, style);
                    int[] width = null;
                   
                    width = font.Gkp2iWAkn.wUVE4hYOu(format.valueUnicod);
                    // When the lookup has no entry, the state is reset and true is returned, so
                    // the character is dropped without output.
                    if (width == null)
                    {
                        format.symbolUnicod = false;
                        format.valueUnicod = -1;
                        format.unicodeWrite = 0;
                        format.symbolUnicodDeleteNext = true;

                        return true;
                    }
                    // The first element of the lookup result is written with the format from
                    // am.bs, between two fixed fragments.
                    int cu = width[0];
                    line.Add(am.bs("KQAgAFQAagAgADAAIAAwACAAVABkACAAWwA8AA=="));
                    line.Add(cu.ToString((am.bs("eAA0AA=="))));
                    line.Add(am.bs("PgBdACAAVABKACAAKAA="));

                }
                format.symbolUnicod = false;
                format.valueUnicod = -1;
                format.unicodeWrite = 0;
                format.symbolUnicodDeleteNext = true;
                
                // The fragment closes the open text block, so the properties are flushed the same
                // way FlushTextProperties does.
                if (!format.writeProp)
                {
                    if (line != null)
                    {
                        line.Add(GWhmFZgqE(colors, page, format));
                    }
                    format.writeProp = true;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Opens a properties block at most once per run by setting writeProp to false.
        /// FlushTextProperties or WriteUnicodeSymbol close it again.
        /// </summary>
        private void WriteTextProperties(XRef xref, byte[] rtfByte, ByteClass line, byte[] hexBuffer, TextFormat format, PrivovanSoft.RenlaZa.CTextStyle style, PageProperties page, Fonts fonts, Colors colors)
        {
            if (format.writeProp && !format.endLine)
            {
                format.writeProp = false;

                // An empty font name is filled from the current font before MP9TWyYYx builds the
                // block.
                if (format.fontNamePdf.len == 0)
                {
                    format.fontNamePdf = ((FontOne)fonts.GetFontByNum(xref, format, style)).fnamePdf;
                }
             
                if (line != null)
                {
                    line.Add(MP9TWyYYx(xref, fonts, colors, format, page, style));

                    // While footnote text is being written, the position len - 6 in the line is
                    // recorded on the last footnote.
                    if(format.FootnoteWrite == true)
                    {
                        ((FootNote)format.arFootnote[format.arFootnote.Count - 1]).arPos.Add(line.len - 6);
                    }

                }
            }
        }

        /// <summary>
        /// Sets symbolWidth for the current byte unless the line is already ending. Returns true
        /// only when a Unicode glyph is missing from the font, or when jnvD0Y6XD supplies a
        /// replacement, so the caller writes nothing for that byte.
        /// </summary>
        private bool DefineSymbolWidth(ref float symbolWidth, XRef xref, byte[] rtfByte, byte[] hexBuffer, TextFormat format, PageProperties page, PrivovanSoft.RenlaZa.CTextStyle style, Fonts fonts)
        {
            if (!format.endLine)
            {
                if (format.symbolUnicod)
                {                  
                    format.unicodeWrite = 1;
                    byte[] pa3 = null;
                    int[] w2 = null;
                  
                    FontOne fn = (FontOne)fonts.GetFontByNum(xref, format, style);
                    Hashtable keys = fn.HTKeys;
                    // A font without Gkp2iWAkn cannot supply Unicode widths, so the character is
                    // dropped.
                    if(fn.Gkp2iWAkn == null)
                    {
                        format.unicodeWrite = 0;
                        format.symbolUnicod = false;
                        format.symbolUnicodDeleteNext = true;
                        return true;
                    }
                    w2 = fn.Gkp2iWAkn.wUVE4hYOu(format.valueUnicod);
                   
                    if (w2 == null)
                    {
                      
                        jnvD0Y6XD(xref, ref w2, ref fn, ref fonts, ref style, ref format);

                        if (w2 == null)
                        {
                            format.unicodeWrite = 0;
                            format.symbolUnicod = false;
                            format.symbolUnicodDeleteNext = true;
                            return true;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    int cu = w2[0];

                    fn.Gkp2iWAkn.da(pa3,true);

                    int key = cu;
                    // HTKeys caches {first element, width, code point} keyed by the first element.
                    // A key that is already present is left as it is.
                    if (!keys.ContainsKey(key))
                    {
                        keys[key] = new int[] { cu, w2[1], format.valueUnicod };
                    }
                    // Widths are per 1000 units of font size: an entry width of 500 at size 12
                    // gives 6.
                    symbolWidth = (float)w2[1] * (float)((PosStruct)format.arFs[format.arFs.Count - 1]).item / 1000f;
                }
                if (!format.symbolUnicod)
                {
                    if (format.symbolHexWrite)
                    {
                        symbolWidth = IAb2K1AvG((byte)ReadHex(hexBuffer, 2, 2), format, fonts);
                    }
                    else if (format.symbolWrite)
                    {
                        symbolWidth = 0f;
                        for(int j = 0; j < format.symbolPdf.len; j++)
                        {
                            // A leading '%' counts as two widths of byte 48 and ends the sum. A
                            // leading backslash adds no width.
                            if (format.symbolPdf.b[j] == (byte)'%' && j == 0)
                            {
                                symbolWidth = symbolWidth + 2 * IAb2K1AvG(48, format, fonts);
                                break;
                            }
                            
                            if (!(format.symbolPdf.b[j] == 92 && j == 0))
                            {
                                symbolWidth = symbolWidth + IAb2K1AvG(format.symbolPdf.b[j], format, fonts);
                            }
                           
                        }
                    }
                    else
                    {
                        symbolWidth = IAb2K1AvG(rtfByte[format.posRtf], format, fonts);
                    }
                }
                // Scaling applies to every kind of symbol: th is a percentage, then expansion is
                // added, then non-normal super/sub text is divided by 1.6. For example, 6 at th
                // 100 with no expansion becomes 3.75.
                symbolWidth = symbolWidth * format.th / 100;
                if (((PosStruct)format.arExpnd[format.arExpnd.Count - 1]).item != 0)
                {
                    symbolWidth = symbolWidth + ((PosStruct)format.arExpnd[format.arExpnd.Count - 1]).item;
                }
                if (((PosStruct)format.arSuperSub[format.arSuperSub.Count - 1]).item != 1)
                {
                    symbolWidth = symbolWidth / 1.6f;
                }
            }
            return false;
        }

        /// <summary>
        /// When caps is on, the byte is uppercased in place in rtfByte, so later passes over the
        /// same buffer see the changed byte.
        /// </summary>
        private void ApplyCaps(byte[] rtfByte, TextFormat format)
        {
            if (((PosStruct)format.arCaps[format.arCaps.Count - 1]).item == 1)
            {
                char symb = (char)rtfByte[format.posRtf];
                char uper = Convert.ToChar(symb.ToString().ToUpper());
                rtfByte[format.posRtf] = (byte)Convert.ToInt16(uper);
            }
        }

        /// <summary>
        /// A bposx of 0 marks a span not yet started. It gets the current x, the current y and a
        /// height of minus the line height.
        /// </summary>
        private void OpenBackgroundColor(TextFormat format, PageProperties page)
        {
            if (((ColorBkStruct)format.arColorBk[EGcOm1voj(format)]).bposx == 0)
            {
                ((ColorBkStruct)format.arColorBk[EGcOm1voj(format)]).bposx = page.curx;
                ((ColorBkStruct)format.arColorBk[EGcOm1voj(format)]).bposy = page.cury;
                ((ColorBkStruct)format.arColorBk[EGcOm1voj(format)]).dposy = -format.maxHeigthLine;
            }
            if (((ColorBkStruct)format.arColorBk2[gq(format)]).bposx == 0)
            {
                ((ColorBkStruct)format.arColorBk2[gq(format)]).bposx = page.curx;
                ((ColorBkStruct)format.arColorBk2[gq(format)]).bposy = page.cury;
                ((ColorBkStruct)format.arColorBk2[gq(format)]).dposy = -format.maxHeigthLine;
            }
        }

        /// <summary>
        /// Returns true when the pending image was emitted, or when no image is left. It returns
        /// false on overflow so the caller goes on to its line-break branch with tf.endLine set.
        /// </summary>
        private bool ProcessImage(ref float symbolWidth, XRef xref, byte[] rtfByte, ByteClass line, ByteClass topLine, TextFormat format, PageProperties page, PrivovanSoft.RenlaZa.CTextStyle style, Pictures pictures)
        {
            if (format.imageWrite && format.arImage.Count > 0)
            {
                ((ImgStruct)format.arImage[format.arImage.Count - 1]).sPosRtf = format.posRtf;
                // Copies the image bytes up to ePosRtf, dropping CR, LF and NUL bytes. posRtf ends
                // at ePosRtf.
                while (((ImgStruct)format.arImage[format.arImage.Count - 1]).ePosRtf > format.posRtf)
                {
                    if (rtfByte[format.posRtf] != 13 && rtfByte[format.posRtf] != 10 && rtfByte[format.posRtf] != 13 && rtfByte[format.posRtf] != 0)
                    {
                        ((ImgStruct)format.arImage[format.arImage.Count - 1]).image.Add(rtfByte[format.posRtf]);
                    }
                    format.posRtf++;
                }
                format.imageWrite = false;

                // In the measuring pass, wUVE4hYOu runs with a fresh XRef and Pictures, and its
                // result is discarded.
                if (line == null)
                {
                    this.wUVE4hYOu(new XRef(), new Pictures(new XRef()), format, page, style);
                }

                if (format.arImage.Count == 0)
                {
                    return true;
                }

                // An image whose shape is already closed is inline and advances the cursor by its
                // width. Otherwise its box comes from the shape offsets: shpLeft 100 and shpRight
                // 250 give a width of 150.
                if (format.shpPosClose < format.posRtf)
                {
                    page.curx += ((ImgStruct)format.arImage[format.arImage.Count - 1]).dposx;
                }
                else
                {
                    ((ImgStruct)format.arImage[format.arImage.Count - 1]).bposx = page.pageMarginLeft + format.shpLeft;
                    ((ImgStruct)format.arImage[format.arImage.Count - 1]).bposy = page.cury - format.shpBottom;
                    ((ImgStruct)format.arImage[format.arImage.Count - 1]).dposx = format.shpRight - format.shpLeft;
                    ((ImgStruct)format.arImage[format.arImage.Count - 1]).dposy = -format.shpTop + format.shpBottom;
                }

                // The first item on a line is emitted without an overflow check. shpwr 3 sends it
                // to topLine instead of the line.
                if (format.imageWriteWidth)
                {
                    if (line != null)
                    {
                        if (format.shpwr == 3)
                        {
                            topLine.Add(wUVE4hYOu(xref, pictures, format, page, style));
                        }
                        else
                        {
                            line.Add(wUVE4hYOu(xref, pictures, format, page, style));
                        }
                    }

                    if (format.shpPosClose <= format.posRtf || format.shpwr == 1)
                    {
                        if (format.arImage.Count > 0 && format.maxImageHeigth < ((ImgStruct)format.arImage[format.arImage.Count - 1]).dposy)
                        {
                            format.maxImageHeigth = ((ImgStruct)format.arImage[format.arImage.Count - 1]).dposy;
                        }
                        format.imageWriteWidth = false;
                    }
                    return true;
                }


                // On overflow the width is taken back, and both the restart point and posRtf move
                // to startPosRtfImage - 6. The image is then read again on the next line.
                if ((page.curx + format.pageRi > page.pageWidth - page.pageMarginRight) )
                {
                    page.curx -= ((ImgStruct)format.arImage[format.arImage.Count - 1]).dposx;
                    symbolWidth = ((ImgStruct)format.arImage[format.arImage.Count - 1]).dposx;
                    format.posEndWordRtf = format.startPosRtfImage - 6;
                    format.posRtf = format.startPosRtfImage - 6;
                    format.endLine = true;
                    format.endLinePar = true;
                    format.imageWriteWidth = false;
                }
                else
                {
                    // Image height counts toward the line only for inline images or shpwr 1.
                    if (format.shpPosClose <= format.posRtf || format.shpwr == 1)
                    {
                        if (format.arImage.Count > 0 && format.maxImageHeigth < ((ImgStruct)format.arImage[format.arImage.Count - 1]).dposy)
                        {
                            format.maxImageHeigth = ((ImgStruct)format.arImage[format.arImage.Count - 1]).dposy;
                        }
                    }
                
                    if (line != null)
                    {
                        if (format.shpwr == 3)
                        {
                            topLine.Add(wUVE4hYOu(xref, pictures, format, page, style));
                        }
                        else
                        {
                            line.Add(wUVE4hYOu(xref, pictures, format, page, style));
                        }
                    }
                    format.imageWriteWidth = false;
                    return true;
                }
            }
            return false;
        }

    }
}
