/*
 * Turns RTF bytes into PDF page content, appending text, font, color, underline, background,
 * table-border and image operators to toStream. Parse handles one line at a time: ParseLineCorrect
 * first runs on copies of the text and page state with no output to measure the line, Parse
 * derives alignment and justification from that measurement, then ParseLineCorrect runs again to
 * write the line. RtfControlWordRead reads each control word and RtfControlWordDispatch applies
 * it, pushing formatting entries tagged with their group's closing-brace position from
 * CutBrackets; ParseLineCorrect pops them once that brace is passed. Table cells are laid out
 * recursively through PaintTextTbl.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using FontWidth = cyvera.FontWidth;

namespace sautinsoft
{
    /// <summary>
    /// One Parser holds the output buffer and table state of a single layout run; PaintTextTbl
    /// creates a separate Parser for each cell, so a cell's stream and tables stay apart from the
    /// outer ones while the TextFormat and PageProperties objects are shared.
    /// </summary>
    public class Parser
    {
        /// <summary>
        /// Receives the content stream that Parse builds. Parse clears it at the start of every
        /// call, so a caller must take the bytes out before calling Parse again; PaintTextTbl
        /// copies a nested parser's toStream into its own result.
        /// </summary>
        public ByteClass toStream;
        /// <summary>
        /// Working table state read and changed by RtfControlWordDispatch and ParseLineCorrect. Its
        /// view12 field is 1 during the measuring pass and 2 during the writing pass, which decides
        /// whether control words build rows and cells or only move indices and draw.
        /// </summary>
        public Table tbl;
        /// <summary>
        /// Holds a copy of tbl around each measuring pass: Parse calls tbls.TableCopy(tbl) before
        /// measuring and tbl.TableCopy(tbls) after it, then sets tbl.r from tbls.r, so the writing
        /// pass replays the same control words from the same table position.
        /// </summary>
        public Table tbls;

        /// <summary>
        /// Only toStream is created here; tbl and tbls stay null until Parse assigns them, so
        /// RtfControlWordDispatch and ParseLineCorrect must not be reached before Parse has run on
        /// this instance.
        /// </summary>
        public Parser()
        {
            toStream = new ByteClass();
        }


        /// <summary>
        /// scan the text below that no part of it moves to the next page
        /// </summary>
        /// <param name="rtfByte"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        public ArrayList ScanBellow(byte[] rtfByte, int pos)
        {

            // Collects one byte for each \cellx met after the first \trowd ahead: 1 when a \clvmrg
            // came since the previous \cellx, else 0. The \row handler reads entry q as the flag
            // for column q of the next row, to decide whether a vertically merged cell continues
            // below.
            ArrayList arTextBellow = new ArrayList();

            // Stays 0 until the first \trowd ahead is seen; a second \trowd then returns the list,
            // so at most one row definition is collected.
            int flagNoPar = 0;
            // Set by \clvmrg and consumed by the next \cellx, so it marks whether that particular
            // column continues a vertical merge.
            byte flagiDePng = 0;

            // Stops five bytes before the end because every test reads at least pos+5. After a
            // match, pos is advanced over the word's letters and the loop increment moves past the
            // last one.
            for (; pos < rtfByte.Length - 5; pos++)
            {
                if (rtfByte[pos] == '\\')
                {
                    // \trowd: the first one starts collection, the second ends the scan because
                    // the next row's definition is complete.
                    if (rtfByte[pos + 1] == 't' && rtfByte[pos + 2] == 'r' && rtfByte[pos + 3] == 'o' && rtfByte[pos + 4] == 'w' && rtfByte[pos + 5] == 'd' && TestCloseWord(rtfByte[pos + 6]))
                    {
                        if (flagNoPar == 1)
                        {
                            return arTextBellow;
                        }
                        if (flagNoPar == 0)
                        {
                            flagNoPar = 1;
                        }
                        pos = pos + 5;
                    }
                    

                    // \intbl: both branches end in a return, so reaching \intbl always ends the
                    // scan with whatever has been collected so far.
                    if (rtfByte[pos + 1] == 'i' && rtfByte[pos + 2] == 'n' && rtfByte[pos + 3] == 't' && rtfByte[pos + 4] == 'b' && rtfByte[pos + 5] == 'l' && TestCloseWord(rtfByte[pos + 6]))
                    {
                        if (flagNoPar == 0)
                        {
                            flagNoPar = 1;
                        }
                        if (flagNoPar == 1)
                        {
                            return arTextBellow;
                        }
                        pos = pos + 5;
                    }

                   

                    // \clvmrg only counts once a row definition has started; earlier ones belong
                    // to the current row and are ignored.
                    if (rtfByte[pos + 1] == 'c' && rtfByte[pos + 2] == 'l' && rtfByte[pos + 3] == 'v' && rtfByte[pos + 4] == 'm' && rtfByte[pos + 5] == 'r' && rtfByte[pos + 6] == 'g' && TestCloseWord(rtfByte[pos + 7]))
                    {
                        if (flagNoPar == 1)
                        {
                            flagiDePng = 1;
                        }
                        pos = pos + 6;
                    }


                    // \cellx closes one column; columns before the first \trowd are not recorded.
                    if (rtfByte[pos + 1] == 'c' && rtfByte[pos + 2] == 'e' && rtfByte[pos + 3] == 'l' && rtfByte[pos + 4] == 'l' && rtfByte[pos + 5] == 'x' && TestCloseWord(rtfByte[pos + 6]))
                    {
                        if (flagNoPar == 1)
                        {
                            arTextBellow.Add(flagiDePng);
                            flagiDePng = 0;
                        }
                        
                        pos = pos + 5;
                    }


                    // When encounter \par
                    if (rtfByte[pos + 1] == 'p' && rtfByte[pos + 2] == 'a' && rtfByte[pos + 3] == 'r' && TestCloseWord(rtfByte[pos + 4]))
                    {
                        // A \par reached with nothing collected means no table row follows
                        // directly, so an empty list is returned; once entries exist, \par no
                        // longer stops the scan.
                        if (arTextBellow.Count == 0)// If there is nothing there below.
                        {
                            return arTextBellow;
                        }
                        pos = pos + 3;
                    }
                }
            }
            // Reached when the buffer ends before a second \trowd; the entries collected so far
            // are returned.
            return arTextBellow;
        }
       
        /// <summary>
        /// Testing attribute Alignment
        /// </summary>
        /// <param name="rtfByte"></param>
        /// <param name="pos"></param>
        /// <param name="tf"></param>
        /// <param name="pp"></param>
        /// <param name="ts"></param>

        public void GetAlignmentPar(byte[] rtfByte, int pos, TextFormat tf, PageProperties pp, eTextStyle ts)
        {
            
            // End position of a \pntext or \listtext group. While it is positive, a \pard inside
            // that group keeps the current indents; it is cleared once a closing brace at or
            // beyond it is reached.
            int posStop = 0;
            // Walks forward from the current word until \par or \cell, so the properties of the
            // paragraph that follows are loaded before its first line is measured.
            for (; pos < rtfByte.Length - 5; pos++)
            {
                
                // A '{\*' destination or a \pict word is skipped as a whole: CutBrackets returns
                // the position of the brace that closes the group, so nothing inside it changes
                // paragraph state.
                if ((rtfByte[pos] != '\\' && rtfByte[pos + 1] == '{' && rtfByte[pos + 2] == '\\' && rtfByte[pos + 3] == '*') || (rtfByte[pos] != '\\' && rtfByte[pos + 1] == '\\' && rtfByte[pos + 2] == 'p' && rtfByte[pos + 3] == 'i' && rtfByte[pos + 4] == 'c' && rtfByte[pos + 5] == 't' && TestCloseWord(rtfByte[pos + 6])))
                {
                    pos = CutBrackets(rtfByte, pos + 3);
                }

                // The list-label group has closed, so later \pard words reset indents again.
                if ((posStop > 0) && rtfByte[pos] == '}' && (posStop <= pos))
                {
                    posStop = 0;
                }

                // An unescaped '}' ahead ends a group; first-line indents whose group closed at or
                // before this point are dropped, keeping the last entry of arFi equal to the
                // indent in scope.
                if (rtfByte[pos] != '\\' && rtfByte[pos + 1] == '}')
                {
                    for (int i = tf.arFi.Count - 1; i >= 0; i--)
                    {
                        if (((PosStruct)tf.arFi[i]).epos <= pos)
                        {
                            tf.arFi.RemoveAt(i);
                        }
                    }
                }

                if (rtfByte[pos] == '\\')
                {

                    // Alignment is read from RTF only when the style leaves it unset (-1). Codes
                    // used across this class: 1 left, 2 centre, 3 right, 4 justify; Parse turns 2
                    // and 3 into a start offset and 4 into extra space width.
                    if ((ts.TextAligment.TextAlignment == -1) && (rtfByte[pos + 1] == 'q'))
                    {
                        if (rtfByte[pos + 2] == 'l' && TestCloseWord(rtfByte[pos + 3])) { tf.alignmentText = 1; }
                        if (rtfByte[pos + 2] == 'r' && TestCloseWord(rtfByte[pos + 3])) { tf.alignmentText = 3; }
                        if (rtfByte[pos + 2] == 'c' && TestCloseWord(rtfByte[pos + 3])) { tf.alignmentText = 2; }
                        if (rtfByte[pos + 2] == 'j' && TestCloseWord(rtfByte[pos + 3])) { tf.alignmentText = 4; }
                    }


                    // Indentation from the left for the first string.
                    if (rtfByte[pos + 1] == 'f' && rtfByte[pos + 2] == 'i' && rtfByte[pos + 3] == '-' && TestCloseWord(rtfByte[pos + 4]))
                    {
                        // \fi-N is in twips: the value is negated and divided by 20 in integer
                        // arithmetic, then pushed with the enclosing group's end. Example: \fi-360
                        // gives -18 points. The '-' form is tested separately because
                        // TestCloseWord rejects '-'.
                        tf.arFi.Add(new PosStruct(tf.posRtf, CutBrackets(rtfByte, pos), ((int)(- ReadInt(rtfByte, pos + 4) / 20))));
                    }
                    if (rtfByte[pos + 1] == 'f' && rtfByte[pos + 2] == 'i' && TestCloseWord(rtfByte[pos + 3]))
                    {                        
                        // Positive first-line indent; example: \fi720 pushes 36 points, valid
                        // until the group closes.
                        tf.arFi.Add(new PosStruct(tf.posRtf, CutBrackets(rtfByte, pos), ((int)(ReadInt(rtfByte, pos + 3) / 20))));
                    }

                    // Indentation from the left
                    if (rtfByte[pos + 1] == 'l' && rtfByte[pos + 2] == 'i' && rtfByte[pos + 3] == '-' && TestCloseWord(rtfByte[pos + 4]))
                    {
                        // \li-N as a float in points: \li-720 gives -36. Unlike \fi, the left
                        // indent is a single value, not a stack.
                        tf.pageLi = -ReadInt(rtfByte, pos + 4) / 20f;
                    }
                    if (rtfByte[pos + 1] == 'l' && rtfByte[pos + 2] == 'i' && TestCloseWord(rtfByte[pos + 3]))
                    {
                        // \liN: \li1440 gives 72 points; Parse adds pageLi to the start of every
                        // line of the paragraph.
                        tf.pageLi = ReadInt(rtfByte, pos + 3) / 20f;
                    }

                    // Indentation from the right
                    if (rtfByte[pos + 1] == 'r' && rtfByte[pos + 2] == 'i' && rtfByte[pos + 3] == '-' && TestCloseWord(rtfByte[pos + 4]))
                    {
                        // Negative right indent, twips to points.
                        tf.pageRi = -ReadInt(rtfByte, pos + 4) / 20f;
                    }
                    if (rtfByte[pos + 1] == 'r' && rtfByte[pos + 2] == 'i' && TestCloseWord(rtfByte[pos + 3]))
                    {
                        // \riN in points; ParseLineCorrect compares curx + pageRi with the right
                        // page edge to decide when a line is full.
                        tf.pageRi = ReadInt(rtfByte, pos + 3) / 20f;
                    }
                                      
                     //Tabulation
                    if (rtfByte[pos + 1] == 't' && rtfByte[pos + 2] == 'x' && TestCloseWord(rtfByte[pos + 3]))
                    {
                        // \txN tab stop in points, shifted left by 15; integer division happens
                        // before the cast. Example: \tx1440 gives 72 - 15 = 57; the \tab handler
                        // adds pageMarginLeft to each stop.
                        tf.arTabTx.Add((float)(ReadInt(rtfByte, pos + 3) / 20 - 15));
                    }

                    // page Break before
                    if (rtfByte[pos + 1] == 'p' && rtfByte[pos + 2] == 'a' && rtfByte[pos + 3] == 'g' && rtfByte[pos + 4] == 'e' && rtfByte[pos + 5] == 'b' && rtfByte[pos + 6] == 'b' && TestCloseWord(rtfByte[pos + 7]))
                    {
                        // \pagebb asks for the paragraph to start on a new page; Parse checks
                        // tfTmp.endPage when deciding whether the line may still go on this page.
                        tf.endPage = true;
                    }

                    // Color background + print with shading
                    if (rtfByte[pos + 1] == 'c' && rtfByte[pos + 2] == 'b' && rtfByte[pos + 3] == 'p' && rtfByte[pos + 4] == 'a' && rtfByte[pos + 5] == 't' && TestCloseWord(rtfByte[pos + 6]))
                    {
                        // \cbpat paints a paragraph-wide background band. The bands live in
                        // arColorBkWidth; the last entry is the one currently open when its dposy
                        // is still 0.
                        if (tf.arColorBkWidth.Count > 0)
                        {
                            // Line advance used throughout the class: 1.29 × maxHeigthLine ×
                            // lineSpacing for relative spacing, or exactly -lineSpacing points for
                            // an exact \sl- value. Example: 12-point text at single spacing gives
                            // 15.48; lineSpacing -14 gives 14. Here an open plain band (shading
                            // 10000) is closed one line above cury.
                            if ((((ColorBkStruct)tf.arColorBkWidth[tf.arColorBkWidth.Count - 1]).shading == 10000) && (((ColorBkStruct)tf.arColorBkWidth[tf.arColorBkWidth.Count - 1]).dposy == 0))
                            {
                                ((ColorBkStruct)tf.arColorBkWidth[tf.arColorBkWidth.Count - 1]).dposy = pp.cury - (1.29f * (tf.lineSpacing > 0 ? tf.maxHeigthLine * (0 + tf.lineSpacing) : (0 - tf.lineSpacing / 1.29f))) - ((ColorBkStruct)tf.arColorBkWidth[tf.arColorBkWidth.Count - 1]).bposy;
                            }
                            
                            // A band that already has a shading value takes this color instead of
                            // starting a new band.
                            if (((ColorBkStruct)tf.arColorBkWidth[tf.arColorBkWidth.Count - 1]).shading != 10000)
                            {
                                ((ColorBkStruct)tf.arColorBkWidth[tf.arColorBkWidth.Count - 1]).color = ReadInt(rtfByte, pos + 6);
                            }
                            else
                            {
                                // New band from the left margin plus left indent to the right
                                // margin, starting one line above cury and ending with the group
                                // that holds \cbpat.
                                ColorBkStruct tmpColorBk = new ColorBkStruct();
                                tmpColorBk.color = ReadInt(rtfByte, pos + 6);
                                tmpColorBk.bposy = pp.cury - 1.29f * (tf.lineSpacing > 0 ? tf.maxHeigthLine * (0 + tf.lineSpacing) : (0 - tf.lineSpacing / 1.29f));
                                tmpColorBk.bposx = pp.pageMarginLeft + tf.pageLi;
                                tmpColorBk.dposx = pp.pageWidth - pp.pageMarginLeft - tf.pageLi - pp.pageMarginRight;
                                tmpColorBk.posClose = CutBrackets(rtfByte, pos + 6);
                                tf.arColorBkWidth.Add(tmpColorBk);
                            }
                        }
                        else
                        {
                            // First band of the document: same set-up as a new band above.
                            ColorBkStruct tmpColorBk = new ColorBkStruct();                            
                            tmpColorBk.color = ReadInt(rtfByte, pos + 6);
                            tmpColorBk.bposy = pp.cury - 1.29f * (tf.lineSpacing > 0 ? tf.maxHeigthLine * (0 + tf.lineSpacing) : (0 - tf.lineSpacing / 1.29f));
                            tmpColorBk.bposx = pp.pageMarginLeft + tf.pageLi;
                            tmpColorBk.dposx = pp.pageWidth - pp.pageMarginLeft - tf.pageLi - pp.pageMarginRight;
                            tmpColorBk.posClose = CutBrackets(rtfByte, pos + 6);
                            tf.arColorBkWidth.Add(tmpColorBk);
                        }
                    }

                    // Shading + print with shading
                    if (rtfByte[pos + 1] == 's' && rtfByte[pos + 2] == 'h' && rtfByte[pos + 3] == 'a' && rtfByte[pos + 4] == 'd' && rtfByte[pos + 5] == 'i' && rtfByte[pos + 6] == 'n' && rtfByte[pos + 7] == 'g' && TestCloseWord(rtfByte[pos + 8]))
                    {
                        // \shadingN sets the shading of the open band, or starts a full-width band
                        // when the last one is already closed.
                        if (tf.arColorBkWidth.Count > 0)// If a collection of background color there is
                        {
                            // Last band still open: the shading value applies to it and no new
                            // band is made.
                            if (((ColorBkStruct)tf.arColorBkWidth[tf.arColorBkWidth.Count - 1]).dposy == 0)
                            {
                                ((ColorBkStruct)tf.arColorBkWidth[tf.arColorBkWidth.Count - 1]).shading = ReadInt(rtfByte, pos + 8);
                            }
                            else
                            {
                                // Last band closed: the shading starts a new band spanning the
                                // margins only, without the left indent.
                                ColorBkStruct tmpColorBk = new ColorBkStruct();                               
                                tmpColorBk.bposy = pp.cury - 1.29f * (tf.lineSpacing > 0 ? tf.maxHeigthLine * (0 + tf.lineSpacing) : (0 - tf.lineSpacing / 1.29f));
                                tmpColorBk.bposx = pp.pageMarginLeft;
                                tmpColorBk.dposx = pp.pageWidth - pp.pageMarginLeft - pp.pageMarginRight;
                                tmpColorBk.posClose = CutBrackets(rtfByte, pos + 6);
                                tmpColorBk.shading = ReadInt(rtfByte, pos + 8);
                                tf.arColorBkWidth.Add(tmpColorBk);
                            }
                        }
                        else// If there is no collection of background colors
                        {
                            // No band yet: a new full-width band carries only the shading value.
                            ColorBkStruct tmpColorBk = new ColorBkStruct();                            
                            tmpColorBk.bposy = pp.cury - 1.29f * (tf.lineSpacing > 0 ? tf.maxHeigthLine * (0 + tf.lineSpacing) : (0 - tf.lineSpacing / 1.29f));
                            tmpColorBk.bposx = pp.pageMarginLeft;
                            tmpColorBk.dposx = pp.pageWidth - pp.pageMarginLeft - pp.pageMarginRight;
                            tmpColorBk.shading = ReadInt(rtfByte, pos + 8);
                            tmpColorBk.posClose = CutBrackets(rtfByte, pos + 8);
                            tf.arColorBkWidth.Add(tmpColorBk);
                        }
                    }

                    // Space after the paragraph.
                    if (rtfByte[pos + 1] == 's' && rtfByte[pos + 2] == 'a' && TestCloseWord(rtfByte[pos + 3]))
                    {
                        // \saN space after the paragraph in whole points: \sa120 gives 6. Parse
                        // subtracts it from cury after the paragraph's last line.
                        tf.lineSpacingAfterPar = ReadInt(rtfByte, pos + 3) / 20;
                    }

                    // Space before the paragraph.
                    if (rtfByte[pos + 1] == 's' && rtfByte[pos + 2] == 'b' && TestCloseWord(rtfByte[pos + 3]))
                    {
                        // \sbN space before the paragraph: \sb240 gives 12, applied when the first
                        // line of a paragraph is written.
                        tf.lineSpacingBeforePar = ReadInt(rtfByte, pos + 3) / 20;
                    }

                    // \par - the scan stops
                    if (rtfByte[pos + 1] == 'p' && rtfByte[pos + 2] == 'a' && rtfByte[pos + 3] == 'r' && TestCloseWord(rtfByte[pos + 4]))
                    {
                        // \par ends the scan: words after it belong to the next paragraph and are
                        // read when that \par is dispatched.
                        return;
                    }
                    //\cell (end cell) - the scan stops
                    if (rtfByte[pos + 1] == 'c' && rtfByte[pos + 2] == 'e' && rtfByte[pos + 3] == 'l' && rtfByte[pos + 4] == 'l' && TestCloseWord(rtfByte[pos + 5]))
                    {
                        // \cell also ends the scan, so each cell's paragraph gets its own
                        // properties.
                        return;
                    }

                    // Save - \pntext
                    if ((rtfByte[pos + 1] == 'p' && rtfByte[pos + 2] == 'n' && rtfByte[pos + 3] == 't' && rtfByte[pos + 4] == 'e' && rtfByte[pos + 5] == 'x' && rtfByte[pos + 6] == 't' && TestCloseWord(rtfByte[pos + 7]))
                        || (rtfByte[pos + 1] == 'l' && rtfByte[pos + 2] == 'i' && rtfByte[pos + 3] == 's' && rtfByte[pos + 4] == 't' && rtfByte[pos + 5] == 't' && rtfByte[pos + 6] == 'e' && rtfByte[pos + 7] == 'x' && rtfByte[pos + 8] == 't' && TestCloseWord(rtfByte[pos + 9])))
                    {
                        // posStop is set to the end of the list-label group so a \pard inside the
                        // label does not clear the indents of the list item.
                        posStop = CutBrackets(rtfByte, pos);
                    }

                    // \pard - paragraph properties are reset
                    if (rtfByte[pos + 1] == 'p' && rtfByte[pos + 2] == 'a' && rtfByte[pos + 3] == 'r' && rtfByte[pos + 4] == 'd' && TestCloseWord(rtfByte[pos + 5]))
                    {
                        
                        // \pard resets alignment to left only when the style does not fix
                        // alignment; spacing, tabs and the page-break flag are always reset.
                        if (ts.TextAligment.TextAlignment == -1)
                        {
                            tf.alignmentText = 1;
                        }

                        tf.lineSpacing = 1;
                        tf.lineSpacingAfterPar = 0;
                        tf.lineSpacingBeforePar = 0;
                        tf.arTabTx.Clear();

                        tf.endPage = false;

                        // Close the open paragraph band at one line above cury, because the
                        // paragraph properties that created it no longer apply.
                        if (tf.arColorBkWidth.Count > 0)                        // If the collection of background colors there is  
                        {
                            if (((ColorBkStruct)tf.arColorBkWidth[tf.arColorBkWidth.Count - 1]).dposy == 0)
                            {
                                ((ColorBkStruct)tf.arColorBkWidth[tf.arColorBkWidth.Count - 1]).dposy = pp.cury - (1.29f * (tf.lineSpacing > 0 ? tf.maxHeigthLine * (0 + tf.lineSpacing) : (0 - tf.lineSpacing / 1.29f))) - ((ColorBkStruct)tf.arColorBkWidth[tf.arColorBkWidth.Count - 1]).bposy;
                            }
                        }

                        // If there were no right and left offset
                        if (posStop <= 0)
                        {                           
                            // Outside a list label, \pard pushes a zero first-line indent reaching
                            // to the end of the enclosing group and clears both side indents.
                            tf.arFi.Add(new PosStruct(tf.posRtf, CutBrackets(rtfByte, pos), 0));
                            tf.pageLi = 0;
                            tf.pageRi = 0;
                        }
                      
                    }
                }
            }
        }
                  
        /// <summary>
        /// Returns the advance of one character in points for the current font: the width from
        /// FontWidth for the first matching standard PDF font name, in thousandths of the font
        /// size, times the current size. Example: width 500 at 12 points gives 6. A name that
        /// matches none keeps 760.
        /// </summary>
        float AddPosX_Width(byte _charAdd, TextFormat tf)
        {           
            ByteClass fontName = tf.fontNamePdf; 
            int width = 760;
                        
            FontWidth FW = new FontWidth();

            // IndexOf matches substrings, so the longer names (Courier-BoldOblique before
            // Courier-Bold before Courier) must be tested first or every variant would take the
            // plain width table.
            if (fontName.IndexOf("Courier-BoldOblique") != -1) width = FW.courierBoldObliqueWidthsTab((char)_charAdd);
            else if (fontName.IndexOf("Courier-Bold") != -1) width = FW.courierBoldWidthsTab((char)_charAdd);
            else if (fontName.IndexOf("Courier-Oblique") != -1) width = FW.courierObliqueWidthsTab((char)_charAdd);
            else if (fontName.IndexOf("Courier") != -1) width = FW.courierWidthsTab((char)_charAdd);
            else if (fontName.IndexOf("Helvetica-BoldOblique") != -1) width = FW.helveticaBoldObliqueWidthsTab((char)_charAdd);
            else if (fontName.IndexOf("Helvetica-Bold") != -1) width = FW.helveticaBoldWidthsTab((char)_charAdd);
            else if (fontName.IndexOf("Helvetica-Oblique") != -1) width = FW.helveticaObliqueWidthsTab((char)_charAdd);
            else if (fontName.IndexOf("Helvetica") != -1) width = FW.helveticaWidthsTab((char)_charAdd);
            else if (fontName.IndexOf("Symbol") != -1) width = FW.symbolWidthsTab((char)_charAdd);
            else if (fontName.IndexOf("Times-BoldItalic") != -1) width = FW.timesBoldItalicWidthsTab((char)_charAdd);
            else if (fontName.IndexOf("Times-Bold") != -1) width = FW.timesBoldWidthsTab((char)_charAdd);
            else if (fontName.IndexOf("Times-Italic") != -1) width = FW.timesItalicWidthsTab((char)_charAdd);
            else if (fontName.IndexOf("Times-Roman") != -1) width = FW.timesRomanWidthsTab((char)_charAdd);
            else if (fontName.IndexOf("ZapfDingbats") != -1) width = FW.zapfDingbatsWidthsTab((char)_charAdd);

            float posAdd = 0;
            // arFs must hold at least one entry; its last item is the font size in effect.
            posAdd = (float)width * (float)((PosStruct)tf.arFs[tf.arFs.Count - 1]).item / 1000;
            return posAdd;
           
        }

        /// <summary>
        /// When a transfer is made on the next string
        /// </summary>
        /// <param name="xref"></param>
        /// <param name="f"></param>
        /// <param name="c"></param>
        /// <param name="tf"></param>
        /// <param name="pp"></param>
        ByteClass OutPutTextToNewCurX(XRef xref, Fonts f, Colors c, TextFormat tf, PageProperties pp)
        {
            // Ends the current PDF string, moves the text matrix to (curx, baseline) and opens a
            // new string. Justified lines call this after each space so the added gap shows, since
            // the stretch is applied to the pen rather than to the text itself.
            ByteClass tmpStream = new ByteClass();
            tmpStream.Add(")Tj \r");
            tmpStream.Add("1 0 0 1 ");
            // The invariant culture keeps a dot as decimal separator; the '#.000' pattern writes
            // 72.5 as 72.500 and omits a leading zero.
            tmpStream.Add((pp.curx).ToString("#.000", new CultureInfo("")));
            tmpStream.Add(" ");
            int dCuryUpDn = 0;

            if (tf.arUpDn.Count > 0) { dCuryUpDn = ((PosStruct)tf.arUpDn[tf.arUpDn.Count - 1]).item; }
            // Superscript entries store 3 and subscript entries -4, so the baseline moves by
            // size/3 or size/-4 in integer arithmetic. Example: size 12 gives +4 for \super and -3
            // for \sub; item 1 means neither.
            if (((PosStruct)tf.arSuperSub[tf.arSuperSub.Count - 1]).item != 1) { dCuryUpDn += (((PosStruct)tf.arFs[tf.arFs.Count - 1]).item / ((PosStruct)tf.arSuperSub[tf.arSuperSub.Count - 1]).item); }
            // Baseline = cury minus the tallest size on the line minus the largest raise, plus
            // this run's own shift; e.g. cury 700, size 12, no raise gives 688.
            tmpStream.Add((pp.cury - tf.maxHeigthLine - tf.maxUpAdd + dCuryUpDn).ToString("#.000", new CultureInfo("")));

            tmpStream.Add(" Tm\r(");
            return tmpStream;
        }
                
        ByteClass OpenProp(XRef xref, Fonts f, Colors c, TextFormat tf, PageProperties pp)
        {
            // Starts a run of text: first flushes finished underlines through PaintUl (which
            // leaves and re-enters the text object), then sets fill color, font and size,
            // positions the text matrix and opens a PDF string with '('. CloseProp ends the run.
            ByteClass tmpStream = new ByteClass();
            tmpStream.Add(PaintUl(tf, pp));

            // Fill color from the color stack, written as an rg operator.
            tmpStream.Add(c.GetColorByNum(tf));
            tmpStream.Add(" rg\r");

            tmpStream.Add("/F");
            // Font resources are named /F followed by the font's npdf number from the Fonts table.
            tmpStream.Add(((FontOne)(f.GetFontByNum(xref, tf))).npdf.ToString());
            tmpStream.Add(" ");
            // Super- and subscript text is drawn at size/1.6: size 12 becomes 7.50.
            // ParseLineCorrect divides character widths by the same factor so measuring and
            // drawing agree.
            if (((PosStruct)tf.arSuperSub[tf.arSuperSub.Count - 1]).item != 1) { tmpStream.Add((((PosStruct)tf.arFs[tf.arFs.Count - 1]).item / 1.6f).ToString("#.00", new CultureInfo(""))); }
            else { tmpStream.Add(((PosStruct)tf.arFs[tf.arFs.Count - 1]).item.ToString("#.00", new CultureInfo(""))); }
            tmpStream.Add(" Tf\r");
            tmpStream.Add("1 0 0 1 ");
            tmpStream.Add((pp.curx).ToString("#.000", new CultureInfo("")));
            tmpStream.Add(" ");
            int dCuryUpDn = 0;

            // Same baseline computation as in OutPutTextToNewCurX, so a run opened here and a run
            // restarted after a justified space sit on the same line.
            if (tf.arUpDn.Count > 1) { dCuryUpDn = ((PosStruct)tf.arUpDn[tf.arUpDn.Count - 1]).item; }
            if (((PosStruct)tf.arSuperSub[tf.arSuperSub.Count - 1]).item != 1) { dCuryUpDn += (((PosStruct)tf.arFs[tf.arFs.Count - 1]).item / ((PosStruct)tf.arSuperSub[tf.arSuperSub.Count - 1]).item); }
            tmpStream.Add((pp.cury - tf.maxHeigthLine - tf.maxUpAdd + dCuryUpDn).ToString("#.000", new CultureInfo("")));

            tmpStream.Add(" Tm\r(");

            return tmpStream;
        }

        /// <summary>
        /// Closes the string opened by OpenProp or OutPutTextToNewCurX with the Tj show operator.
        /// </summary>
        ByteClass CloseProp(Colors c, PageProperties pp, TextFormat tf)
        {
            ByteClass tmpStream = new ByteClass();

            tmpStream.Add(") Tj\r");
            return tmpStream;
        }
                
        /// <summary>
        /// Test character is not a letter, punctuation
        /// </summary>
        /// <param name="simvol"></param>
        /// <returns></returns>

        bool TestCloseWord(byte simvol)
        {
            
            // Accepts bytes that can follow a control word's letters: a digit (a parameter
            // starts), backslash, brace, space, CR, LF or zero. Zero lets words that fill the
            // keyword buffer's written part pass; '-' is not accepted, so negative parameters are
            // matched as separate spellings.
            if (simvol == '\n' || (simvol >= '0' && simvol <= '9') || simvol == '\\' || simvol == '{' || simvol == '}' || simvol == ' ' || simvol == '\r' || simvol == 0) 
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reading Keyword RTF
        /// </summary>
        /// <param name="rtfByte"></param>
        /// <param name="pos"></param>
        /// <param name="tf"></param>
        /// <returns></returns>
        byte[] RtfControlWordRead(byte[] rtfByte, ref int pos, TextFormat tf)
        {
            // Copies the control word starting at the backslash into a zero-filled 25-byte buffer:
            // keyWord[0] is the backslash and the letters start at index 1.
            int n = 25;
            byte[] keyWord = new byte[n];
            bool space = false;

            int i;

            i = 0;
            while (pos < rtfByte.Length)
            {
                // Stops before a brace, backslash, CR or LF once two bytes are stored, after a
                // delimiting space has been copied, at 24 bytes, or after the two digits of a hex
                // escape. Example: for \b0 Text the buffer holds backslash, b, 0 and a space.
                if ((i > 1 && ((rtfByte[pos] == '{') || (rtfByte[pos] == '}') || (rtfByte[pos] == '\\') || (rtfByte[pos] == '\n') || (rtfByte[pos] == '\r') || (i >= n - 1))) || space || (keyWord[1] == '\'' && i == 4))
                {
                    break;
                }
                keyWord[i] = rtfByte[pos];
                // A space ends the word but is stored, so TestCloseWord sees it as the byte after
                // the letters.
                if (rtfByte[pos] == ' ' && i > 1) { space = true; }
                // A brace or backslash right after the backslash is an escaped symbol: the loop
                // stops without counting it, so pos is left on the backslash and the RtfSymbol
                // case steps onto the symbol.
                if ((i == 1 && rtfByte[pos] == '{') || (i == 1 && rtfByte[pos] == '}') || (i == 1 && rtfByte[pos] == '\\'))
                {
                    break;
                }
                i++;
                pos = pos + 1;
            }
            // Steps back one byte so the caller's loop increment lands on the first byte after the
            // word; for \b0 followed by a space, the space is the last byte consumed.
            pos = pos - 1;

            return keyWord;
        }

        /// <summary>
        /// Result of RtfControlWordDispatch that steers ParseLineCorrect: RtfComments skips the
        /// rest of the enclosing group, RtfSymbol and RtfHexSymbol make the next output a
        /// character, RtfControlWord closes any open PDF string, RtfUnknownControlWord changes
        /// nothing.
        /// </summary>
        enum eRtfKeyWordType
        {
            RtfComments, //Commented RTF-code - will be ignored

            RtfSymbol, //RTF symbol, not a keyword control word, for example: <
            RtfHexSymbol, //Hex-symbol in form '0e, for example: '1a (for Symbol font - greek letter alpha)
            RtfUnicodeSymbol, //Unicode symbol, for example: {\u-1}

            RtfControlWord, //Control word, is an RTF keyword, for example: \par, \f1, {, }, \*

            RtfUnknownControlWord //Unknown RTF control word, will be ignored
        }



        /// <summary>
        /// Dispatcher for RTF keywords
        /// </summary>
        /// <param name="rtfByte"></param>
        /// <param name="keyWord"></param>
        /// <param name="pp"></param>
        /// <param name="tf"></param>
        /// <param name="ts"></param>
        eRtfKeyWordType RtfControlWordDispatch(byte[] rtfByte, byte[] keyWord, PageProperties pp, TextFormat tf, eTextStyle ts)
        {
            // \bullet
            if (keyWord[1] == 'b' && keyWord[2] == 'u' && keyWord[3] == 'l' && keyWord[4] == 'l' && keyWord[5] == 'e' && keyWord[6] == 't' && TestCloseWord(keyWord[7]))
            {
                // \bullet is rewritten in place as the hex escape 'b7, so the hex path prints that
                // byte; 39 is the apostrophe that marks a hex escape.
                keyWord[1] = 39;
                keyWord[2] = (byte)'b';
                keyWord[3] = (byte)'7';
                keyWord[4] = (byte)' ';
                return eRtfKeyWordType.RtfHexSymbol;
            }

            /****************
             * Identify Symbols
             ****************/

            if (keyWord[1] == 39) //if we found '
            {
                // Hex escape: the two digits are in keyWord[2] and keyWord[3] and are decoded
                // later with ReadHex.
                return eRtfKeyWordType.RtfHexSymbol;
            }

            if (keyWord[1] == '{') //if we found {
            {
                // Escaped brace: printed as a literal character.
                return eRtfKeyWordType.RtfSymbol;
            }

            if (keyWord[1] == '}') //if we found }
            {
                return eRtfKeyWordType.RtfSymbol;
            }

            if (keyWord[1] == '\\') //if we found \
            {
                // Escaped backslash, printed as a literal character and escaped again for the PDF
                // string.
                return eRtfKeyWordType.RtfSymbol;
            }



            #region Headers and footers
            // \v
            if (keyWord[1] == 'v' && TestCloseWord(keyWord[2]))
            {
                //simply ignore it;
                return eRtfKeyWordType.RtfComments;
            }

            // \header
            if (keyWord[1] == 'h' && keyWord[2] == 'e' && keyWord[3] == 'a' && keyWord[4] == 'd' && keyWord[5] == 'e' && keyWord[6] == 'r' && TestCloseWord(keyWord[7]))
            {
                // headerFooterWrite holds an end position; while it is not -1 ParseLineCorrect
                // prints no characters, and the next closing brace handled at or before that
                // position sets it back to -1.
                tf.headerFooterWrite = CutBrackets(rtfByte, tf.posRtf + 2);
                return eRtfKeyWordType.RtfControlWord;
            }

            // \footer
            if (keyWord[1] == 'f' && keyWord[2] == 'o' && keyWord[3] == 'o' && keyWord[4] == 't' && keyWord[5] == 'e' && keyWord[6] == 'r' && TestCloseWord(keyWord[7]))
            {
                tf.headerFooterWrite = CutBrackets(rtfByte, tf.posRtf + 2);
                return eRtfKeyWordType.RtfControlWord;
            }

            // \headerr
            if (keyWord[1] == 'h' && keyWord[2] == 'e' && keyWord[3] == 'a' && keyWord[4] == 'd' && keyWord[5] == 'e' && keyWord[6] == 'r' && keyWord[7] == 'r' && TestCloseWord(keyWord[8]))
            {
                tf.headerFooterWrite = CutBrackets(rtfByte, tf.posRtf + 2);
                return eRtfKeyWordType.RtfControlWord;
            }

            // \footerr
            if (keyWord[1] == 'f' && keyWord[2] == 'o' && keyWord[3] == 'o' && keyWord[4] == 't' && keyWord[5] == 'e' && keyWord[6] == 'r' && keyWord[7] == 'r' && TestCloseWord(keyWord[8]))
            {
                tf.headerFooterWrite = CutBrackets(rtfByte, tf.posRtf + 2);
                return eRtfKeyWordType.RtfControlWord;
            }

            // \headerl
            if (keyWord[1] == 'h' && keyWord[2] == 'e' && keyWord[3] == 'a' && keyWord[4] == 'd' && keyWord[5] == 'e' && keyWord[6] == 'r' && keyWord[7] == 'l' && TestCloseWord(keyWord[8]))
            {
                tf.headerFooterWrite = CutBrackets(rtfByte, tf.posRtf + 2);
                return eRtfKeyWordType.RtfControlWord;
            }

            // \footerl
            if (keyWord[1] == 'f' && keyWord[2] == 'o' && keyWord[3] == 'o' && keyWord[4] == 't' && keyWord[5] == 'e' && keyWord[6] == 'r' && keyWord[7] == 'l' && TestCloseWord(keyWord[8]))
            {
                tf.headerFooterWrite = CutBrackets(rtfByte, tf.posRtf + 2);
                return eRtfKeyWordType.RtfControlWord;
            }

            // \headerf
            if (keyWord[1] == 'h' && keyWord[2] == 'e' && keyWord[3] == 'a' && keyWord[4] == 'd' && keyWord[5] == 'e' && keyWord[6] == 'r' && keyWord[7] == 'f' && TestCloseWord(keyWord[8]))
            {
                tf.headerFooterWrite = CutBrackets(rtfByte, tf.posRtf + 2);
                return eRtfKeyWordType.RtfControlWord;
            }

            // \footerf
            if (keyWord[1] == 'f' && keyWord[2] == 'o' && keyWord[3] == 'o' && keyWord[4] == 't' && keyWord[5] == 'e' && keyWord[6] == 'r' && keyWord[7] == 'f' && TestCloseWord(keyWord[8]))
            {
                tf.headerFooterWrite = CutBrackets(rtfByte, tf.posRtf + 2);
                return eRtfKeyWordType.RtfControlWord;
            }
            #endregion

            // {\*\shpinst {\sp {\sn posth}{\sv 2}} {\sp {\sn rh}{\sv 2}} {\sp {\sn pv}{\sv 2}}  {\sp {\sn pr}{\sv 2}}} {

            if (keyWord[1] == '*') // * - may be an extended control keyword
            {
                // tf.posRtf is on the '*', so the following destination word starts one byte later
                // with its backslash.
                if (rtfByte[tf.posRtf + 1] == '\\' && rtfByte[tf.posRtf + 2] == 's' && rtfByte[tf.posRtf + 3] == 'h' && rtfByte[tf.posRtf + 4] == 'p' && rtfByte[tf.posRtf + 5] == 'p' && rtfByte[tf.posRtf + 6] == 'i' && rtfByte[tf.posRtf + 7] == 'c' && rtfByte[tf.posRtf + 8] == 't' && TestCloseWord(rtfByte[tf.posRtf + 9]))
                {
                    return eRtfKeyWordType.RtfUnknownControlWord;
                }

                if (rtfByte[tf.posRtf + 1] == '\\' && rtfByte[tf.posRtf + 2] == 's' && rtfByte[tf.posRtf + 3] == 'h' && rtfByte[tf.posRtf + 4] == 'p' && rtfByte[tf.posRtf + 5] == 'i' && rtfByte[tf.posRtf + 6] == 'n' && rtfByte[tf.posRtf + 7] == 's' && rtfByte[tf.posRtf + 8] == 't' && TestCloseWord(rtfByte[tf.posRtf + 9]))
                {
                    return eRtfKeyWordType.RtfUnknownControlWord;
                }


                if (rtfByte[tf.posRtf + 1] == '\\' && rtfByte[tf.posRtf + 2] == 'n' && rtfByte[tf.posRtf + 3] == 'e' && rtfByte[tf.posRtf + 4] == 's' && rtfByte[tf.posRtf + 5] == 't' && rtfByte[tf.posRtf + 6] == 't' && rtfByte[tf.posRtf + 7] == 'a' && rtfByte[tf.posRtf + 8] == 'b' &&
                    rtfByte[tf.posRtf + 9] == 'l' && rtfByte[tf.posRtf + 10] == 'e' &&
                    rtfByte[tf.posRtf + 11] == 'p' && rtfByte[tf.posRtf + 12] == 'r' &&
                    rtfByte[tf.posRtf + 13] == 'o' && rtfByte[tf.posRtf + 14] == 'p' && rtfByte[tf.posRtf + 15] == 's' && TestCloseWord(rtfByte[tf.posRtf + 16]))
                {
                    return eRtfKeyWordType.RtfUnknownControlWord;
                }

                return eRtfKeyWordType.RtfComments;
            }


            // \sp shape property groups are skipped.
            if (keyWord[1] == 's' && keyWord[2] == 'p' && TestCloseWord(keyWord[3])) //{\sp  etc...
            {
                return eRtfKeyWordType.RtfComments;
            }


            if (keyWord[1] == ' ')
            {
                // A backslash followed by a space is treated as a printable symbol.
                return eRtfKeyWordType.RtfSymbol;
            }


            // Font table content is not drawn; the whole group is skipped.
            if (keyWord[1] == 'f' && keyWord[2] == 'o' && keyWord[3] == 'n' && keyWord[4] == 't' && keyWord[5] == 't' && keyWord[6] == 'b' && keyWord[7] == 'l' && TestCloseWord(keyWord[8]))
            {
                //simply ignore
                return eRtfKeyWordType.RtfComments;
            }

            // \nonshppict alternatives are skipped, so only one representation of a picture is
            // kept.
            if (keyWord[1] == 'n' && keyWord[2] == 'o' && keyWord[3] == 'n' && keyWord[4] == 's' && keyWord[5] == 'h' && keyWord[6] == 'p' && keyWord[7] == 'p' && keyWord[8] == 'i' && keyWord[9] == 'c' && keyWord[10] == 't' && TestCloseWord(keyWord[11]))
            {
                //simply ignore
                return eRtfKeyWordType.RtfComments;
            }

            // Color table content is skipped here.
            if (keyWord[1] == 'c' && keyWord[2] == 'o' && keyWord[3] == 'l' && keyWord[4] == 'o' && keyWord[5] == 'r' && keyWord[6] == 't' && keyWord[7] == 'b' && keyWord[8] == 'l' && TestCloseWord(keyWord[9]))
            {
                //simply ignore
                return eRtfKeyWordType.RtfComments;
            }

            //{\*\stylesheet ... }
            if (keyWord[1] == 's' && keyWord[2] == 't' && keyWord[3] == 'y' && keyWord[4] == 'l' && keyWord[5] == 'e' && TestCloseWord(keyWord[6]))
            {
                //simply ignore
                return eRtfKeyWordType.RtfComments;
            }

            if (keyWord[1] == 's' && keyWord[2] == 't' && keyWord[3] == 'y' && keyWord[4] == 'l' && keyWord[5] == 'e' && keyWord[6] == 's' && keyWord[7] == 'h' && keyWord[8] == 'e' && keyWord[9] == 'e' && keyWord[10] == 't' && TestCloseWord(keyWord[11]))
            {
                //simply ignore
                return eRtfKeyWordType.RtfComments;
            }

            // Document information group, skipped.
            if (keyWord[1] == 'i' && keyWord[2] == 'n' && keyWord[3] == 'f' && keyWord[4] == 'o' && TestCloseWord(keyWord[5]))
            {	   /* information group */
                /* the RTF 1.5 standard has renamed this to userprops */
                //simply ignore
                return eRtfKeyWordType.RtfComments;
            }

            // Embedded objects are skipped; their result pictures come through \pict.
            if (keyWord[1] == 'o' && keyWord[2] == 'b' && keyWord[3] == 'j' && keyWord[4] == 'e' && keyWord[5] == 'c' && keyWord[6] == 't' && TestCloseWord(keyWord[7]))
            {
                //simply ignore
                return eRtfKeyWordType.RtfComments;
            }

            // List-number text after the number (\pntxta) is skipped.
            if (keyWord[1] == 'p' && keyWord[2] == 'n' && keyWord[3] == 't' && keyWord[4] == 'x' && keyWord[5] == 't' && keyWord[6] == 'a' && TestCloseWord(keyWord[7]))
            {
                //simply ignore
                return eRtfKeyWordType.RtfComments;
            }

            if (keyWord[1] == 'p' && keyWord[2] == 'i' && keyWord[3] == 'c' && keyWord[4] == 't' && TestCloseWord(keyWord[5]))
            {
                // Opens an image record at the current pen position. ePosRtf is the end of the
                // \pict group, up to which ParseLineCorrect copies the hex data; imageWrite makes
                // the following \pic words and blip types apply to this record.
                tf.imageWrite = true;
                tf.arImage.Add(new ImgStruct());
                ((ImgStruct)tf.arImage[tf.arImage.Count - 1]).ePosRtf = CutBrackets(rtfByte, tf.posRtf);
                ((ImgStruct)tf.arImage[tf.arImage.Count - 1]).bposx = (float)pp.curx;
                ((ImgStruct)tf.arImage[tf.arImage.Count - 1]).bposy = (float)pp.cury;
                tf.startPosRtfImage = tf.posRtf;
                return eRtfKeyWordType.RtfControlWord;
            }

            if (keyWord[1] == 'p' && keyWord[2] == 'i' && keyWord[3] == 'c' && keyWord[4] == 'w' && TestCloseWord(keyWord[5]))
            {
                // \picwN is divided by 20 in integer arithmetic: \picw2880 gives 144.
                if (tf.imageWrite)
                {
                    ((ImgStruct)tf.arImage[tf.arImage.Count - 1]).width = ReadInt(keyWord, 5) / 20;  //ширина
                }
                return eRtfKeyWordType.RtfControlWord;
            }

            if (keyWord[1] == 'p' && keyWord[2] == 'i' && keyWord[3] == 'c' && keyWord[4] == 'h' && TestCloseWord(keyWord[5]))
            {
                // \pichN is divided by 20 the same way and stored as the record's height.
                if (tf.imageWrite)
                {
                    ((ImgStruct)tf.arImage[tf.arImage.Count - 1]).heigth = ReadInt(keyWord, 5) / 20;  //высота
                }
                return eRtfKeyWordType.RtfControlWord;
            }

            if (keyWord[1] == 'p' && keyWord[2] == 'i' && keyWord[3] == 'c' && keyWord[4] == 'w' && keyWord[5] == 'g' && keyWord[6] == 'o' && keyWord[7] == 'a' && keyWord[8] == 'l' && TestCloseWord(keyWord[9]))
            {
                // dposx is multiplied, not set, so its value before this word matters. If dposx
                // holds d, \picwgoal1440 makes it 72d, and a later \picscalex50 makes it 36d.
                if (tf.imageWrite)
                {
                    ((ImgStruct)tf.arImage[tf.arImage.Count - 1]).dposx *= (float)ReadInt(keyWord, 9) / 20;
                }
                return eRtfKeyWordType.RtfControlWord;
            }

            if (keyWord[1] == 'p' && keyWord[2] == 'i' && keyWord[3] == 'c' && keyWord[4] == 'h' && keyWord[5] == 'g' && keyWord[6] == 'o' && keyWord[7] == 'a' && keyWord[8] == 'l' && TestCloseWord(keyWord[9]))
            {
                // Same scaling for the drawn height dposy: goal in twips divided by 20.
                if (tf.imageWrite)
                {
                    ((ImgStruct)tf.arImage[tf.arImage.Count - 1]).dposy *= (float)ReadInt(keyWord, 9) / 20;
                }
                return eRtfKeyWordType.RtfControlWord;
            }

            if (keyWord[1] == 'p' && keyWord[2] == 'i' && keyWord[3] == 'c' && keyWord[4] == 's' && keyWord[5] == 'c' && keyWord[6] == 'a' && keyWord[7] == 'l' && keyWord[8] == 'e' && keyWord[9] == 'x' && TestCloseWord(keyWord[10]))
            {
                // \picscalexN is a percentage applied to the drawn width: 50 halves it.
                if (tf.imageWrite)
                {
                    ((ImgStruct)tf.arImage[tf.arImage.Count - 1]).dposx *= (float)ReadInt(keyWord, 10) / 100;
                }
                return eRtfKeyWordType.RtfControlWord;
            }

            if (keyWord[1] == 'p' && keyWord[2] == 'i' && keyWord[3] == 'c' && keyWord[4] == 's' && keyWord[5] == 'c' && keyWord[6] == 'a' && keyWord[7] == 'l' && keyWord[8] == 'e' && keyWord[9] == 'y' && TestCloseWord(keyWord[10]))
            {
                // \picscaleyN percentage for the drawn height.
                if (tf.imageWrite)
                {
                    ((ImgStruct)tf.arImage[tf.arImage.Count - 1]).dposy *= (float)ReadInt(keyWord, 10) / 100;
                }
                return eRtfKeyWordType.RtfControlWord;
            }

            if (keyWord[1] == 'j' && keyWord[2] == 'p' && keyWord[3] == 'e' && keyWord[4] == 'g' && keyWord[5] == 'b' && keyWord[6] == 'l' && keyWord[7] == 'i' && keyWord[8] == 'p' && TestCloseWord(keyWord[9]))
            {
                // typeImage codes used here: 1 JPEG, 2 PNG, 3 metafile, 10 bitmap. SetFormatForJpg
                // re-encodes the data as JPEG whatever the code.
                if (tf.imageWrite)
                {
                    ((ImgStruct)tf.arImage[tf.arImage.Count - 1]).typeImage = 1;
                }
                return eRtfKeyWordType.RtfControlWord;
            }

            if (keyWord[1] == 'p' && keyWord[2] == 'n' && keyWord[3] == 'g' && keyWord[4] == 'b' && keyWord[5] == 'l' && keyWord[6] == 'i' && keyWord[7] == 'p' && TestCloseWord(keyWord[8]))
            {
                // PNG blip.
                if (tf.imageWrite)
                {
                    ((ImgStruct)tf.arImage[tf.arImage.Count - 1]).typeImage = 2;
                }
                return eRtfKeyWordType.RtfControlWord;
            }

            if (keyWord[1] == 'w' && keyWord[2] == 'm' && keyWord[3] == 'e' && keyWord[4] == 't' && keyWord[5] == 'a' && keyWord[6] == 'f' && keyWord[7] == 'i' && keyWord[8] == 'l' && keyWord[9] == 'e' && TestCloseWord(keyWord[10]))
            {
                // Metafile blip.
                if (tf.imageWrite)
                {
                    ((ImgStruct)tf.arImage[tf.arImage.Count - 1]).typeImage = 3;
                }
                return eRtfKeyWordType.RtfControlWord;
            }

            if (keyWord[1] == 'w' && keyWord[2] == 'b' && keyWord[3] == 'i' && keyWord[4] == 't' && keyWord[5] == 'm' && keyWord[6] == 'a' && keyWord[7] == 'p' && TestCloseWord(keyWord[8]))
            {
                // A bitmap gets a fixed hex header string placed before its data; that line sits
                // outside the imageWrite test, so an image record must already exist.
                if (tf.imageWrite)
                {
                    ((ImgStruct)tf.arImage[tf.arImage.Count - 1]).typeImage = 10;
                }
                ((ImgStruct)tf.arImage[tf.arImage.Count - 1]).image.Add("424D7A0000000000000076000000");
                return eRtfKeyWordType.RtfControlWord;
            }

            if (keyWord[1] == 'd' && keyWord[2] == 'b' && keyWord[3] == 'i' && keyWord[4] == 't' && keyWord[5] == 'm' && keyWord[6] == 'a' && keyWord[7] == 'p' && TestCloseWord(keyWord[8]))
            {
                // Same as \wbitmap for device-independent bitmaps.
                if (tf.imageWrite)
                {
                    ((ImgStruct)tf.arImage[tf.arImage.Count - 1]).typeImage = 10;
                }
                ((ImgStruct)tf.arImage[tf.arImage.Count - 1]).image.Add("424D7A0000000000000076000000");
                return eRtfKeyWordType.RtfControlWord;
            }

            /******************
             * Identify Controls Codes
             *******************/

            // Tabulation
            if (keyWord[1] == 't' && keyWord[2] == 'a' && keyWord[3] == 'b' && TestCloseWord(keyWord[4]))
            {
                // \tab moves to the first tab stop right of the pen, each stop measured from the
                // left margin. Example: margin 72, stops 57 and 129: a pen at 100 goes to 129, a
                // pen at 150 goes to 201.
                for (int i = 0; i < tf.arTabTx.Count; i++)
                {
                    if (pp.curx < pp.pageMarginLeft + (float)tf.arTabTx[i])
                    {
                        pp.curx = pp.pageMarginLeft + (float)tf.arTabTx[i];
                        return eRtfKeyWordType.RtfControlWord;
                    }
                }

                // With no later stop, a pen at the line start (within 1 point of the left indent)
                // moves 2 points in.
                if (pp.curx <= tf.pageLi + pp.pageMarginLeft + 1)
                {
                    pp.curx = tf.pageLi + pp.pageMarginLeft + 2;
                    return eRtfKeyWordType.RtfControlWord;
                }

                // Otherwise the pen advances by 40 minus its offset from the margin modulo 35.
                // Example: margin 72, pen 100: offset 28, advance 12, new pen 112.
                pp.curx += (float)(0 + (40 - (pp.curx - pp.pageMarginLeft) % 35));
                return eRtfKeyWordType.RtfControlWord;
            }

            //Font size
            if (keyWord[1] == 'f' && keyWord[2] == 's' && TestCloseWord(keyWord[3]))
            {
                // \fsN is in half points: \fs24 pushes 12, valid until the group closes. Nothing
                // is pushed when the style fixes the font size.
                if (ts.FontSize == 0)
                {
                    tf.arFs.Add(new PosStruct(tf.posRtf, CutBrackets(rtfByte, tf.posRtf), ReadInt(keyWord, 3) / 2));
                }
                return eRtfKeyWordType.RtfControlWord;
            }

            if (keyWord[1] == 'p' && keyWord[2] == 'l' && keyWord[3] == 'a' && keyWord[4] == 'i' && keyWord[5] == 'n' && TestCloseWord(keyWord[6]))
            {
                // \plain resets size to 12 (unless the style fixes it), bold, italic and underline
                // off, color 0 and font 0, all valid until the enclosing group closes.
                int tmp = CutBrackets(rtfByte, tf.posRtf);
                if (ts.FontSize == 0)
                {
                    tf.arFs.Add(new PosStruct(tf.posRtf, tmp, 12));
                }

                tf.arBold.Add(new PosStruct(pp.curx, tmp, 0));
                tf.arItalic.Add(new PosStruct(pp.curx, tmp, 0));
                UlineDisp(0, tmp, pp.curx, tf);
                PosStruct item = new PosStruct();


                item.item = 0;
                item.epos = tmp;
                tf.arColor.Add(item);
                item = new PosStruct();
                item.item = 0;
                item.epos = tmp;
                tf.arFont.Add(item);
                return eRtfKeyWordType.RtfControlWord;
            }
                     
            // \pard
            if (keyWord[1] == 'p' && keyWord[2] == 'a' && keyWord[3] == 'r' && keyWord[4] == 'd' && TestCloseWord(keyWord[5]))
            {
                // \pard needs no action here: GetAlignmentPar applies its reset when scanning from
                // the preceding \par or \cell.
                return eRtfKeyWordType.RtfControlWord;
            }
            //end of paragraph
            if (keyWord[1] == 'p' && keyWord[2] == 'a' && keyWord[3] == 'r' && TestCloseWord(keyWord[4]))
            {
                // Inside a table cell, \par does not end the outer line; the cell text is laid out
                // separately by PaintTextTbl.
                if (tbl.intbl == 1)
                {
                    return eRtfKeyWordType.RtfControlWord;
                }
                // A \par after a table has ended (rows recorded, not inside a cell) discards the
                // table.
                if ((tbl.arTrow.Count) > 0 && (tbl.intbl == 0))
                {
                    tbl.Clear();
                }

                tf.deleteSpaceBeginLine = 2; // A unique case for displaying an empty line - when there is a space after paragraph
                // Ends the line and the paragraph, then scans ahead to the next \par or \cell to
                // load the following paragraph's alignment, indents, tabs and spacing before its
                // first line is measured.
                tf.endLine = true;
                tf.endLinePar = true;

                GetAlignmentPar(rtfByte, tf.posRtf, tf, pp, ts);
                return eRtfKeyWordType.RtfControlWord;
            }

            //New Page
            if (keyWord[1] == 'p' && keyWord[2] == 'a' && keyWord[3] == 'g' && keyWord[4] == 'e' && TestCloseWord(keyWord[5]))
            {
                // \page ends the line and asks Parse to start a new page.
                tf.endLinePar = true;
                tf.endLine = true;
                tf.endPage = true;
                return eRtfKeyWordType.RtfControlWord;
            }

            //a Line Break (soft return).Text will flow to the next line. Not the same as the end of a paragraph.
            if (keyWord[1] == 'l' && keyWord[2] == 'i' && keyWord[3] == 'n' && keyWord[4] == 'e' && TestCloseWord(keyWord[5]))
            {

                // \line inside a cell is left to the cell layout; outside a table it ends the line
                // without ending the paragraph, so no first-line indent or paragraph spacing
                // follows.
                if (tbl.intbl == 1)
                {
                    return eRtfKeyWordType.RtfControlWord;
                }
                if (((tbl.arTrow.Count > 0) && (tbl.intbl == 0)))
                {
                    tbl.Clear();
                }

                tf.endLine = true;
                return eRtfKeyWordType.RtfControlWord;
            }

            //Special destination text_pncard for WORD 95
            if (keyWord[1] == 'p' && keyWord[2] == 'n' && keyWord[3] == 't' && keyWord[4] == 'e' && keyWord[5] == 'x' && keyWord[6] == 't' && TestCloseWord(keyWord[7]))
            {
                // List-label text: bold, italic and underline are switched off for the label
                // group, and pnText holds the group end; ParseLineCorrect clears it at that
                // group's closing brace and restarts underlines there.
                tf.arItalic.Add(new PosStruct(pp.curx, CutBrackets(rtfByte, tf.posRtf), 0));
                tf.arBold.Add(new PosStruct(pp.curx, CutBrackets(rtfByte, tf.posRtf), 0));
                UlineDisp(0, CutBrackets(rtfByte, tf.posRtf), pp.curx, tf);
                tf.pnText = CutBrackets(rtfByte, tf.posRtf);
                return eRtfKeyWordType.RtfControlWord;
            }

            // \listtext
            if (keyWord[1] == 'l' && keyWord[2] == 'i' && keyWord[3] == 's' && keyWord[4] == 't' && keyWord[5] == 't' && keyWord[6] == 'e' && keyWord[7] == 'x' && keyWord[8] == 't' && TestCloseWord(keyWord[9]))
            {
                // \listtext records the label group end the same way but keeps the character
                // formatting.
                tf.pnText = CutBrackets(rtfByte, tf.posRtf);
                return eRtfKeyWordType.RtfControlWord;
            }

            //Line spacing, if positive spacing - spacing more than simple 
            if (keyWord[1] == 's' && keyWord[2] == 'l' && keyWord[3] == '-' && TestCloseWord(keyWord[4]))
            {
                // \sl-N means exact spacing and is stored as a negative point value: \sl-280 gives
                // -14, which the line-advance formula turns into exactly 14 points.
                tf.lineSpacing = -(float)(ReadInt(keyWord, 4) / 20);
                return eRtfKeyWordType.RtfControlWord;
            }

            if (keyWord[1] == 's' && keyWord[2] == 'l' && TestCloseWord(keyWord[3]))
            {
                // \slN means a multiple of single spacing with 240 as 1.0: \sl360 gives 1.5,
                // \sl240 gives 1.
                tf.lineSpacing = (float)ReadInt(keyWord, 3) / 240;
                return eRtfKeyWordType.RtfControlWord;
            }

            // \f ( Define font number.)                          

            if (keyWord[1] == 'f' && TestCloseWord(keyWord[2]))
            {
                // \fN pushes font number N until the group closes, unless the style fixes the
                // face; -1 means the document chooses the font.
                if (ts.FontFace.FontFace == -1)
                {
                    PosStruct tmp = new PosStruct();
                    tmp.item = ReadInt(keyWord, 2);
                    tmp.epos = CutBrackets(rtfByte, tf.posRtf);
                    tf.arFont.Add(tmp);
                }
                return eRtfKeyWordType.RtfControlWord;
            }


            // \cf (Select the font color)
            if (keyWord[1] == 'c' && keyWord[2] == 'f' && TestCloseWord(keyWord[3]))
            {
                // \cfN pushes color number N, unless all three style color channels are set.
                if (ts.FontColor.r == -1 || ts.FontColor.g == -1 || ts.FontColor.b == -1)
                {
                    PosStruct tmp = new PosStruct();
                    tmp.item = ReadInt(keyWord, 3);
                    tmp.epos = CutBrackets(rtfByte, tf.posRtf);
                    tf.arColor.Add(tmp);
                }
                return eRtfKeyWordType.RtfControlWord;
            }

            // \highlight (text background color)
            if (keyWord[1] == 'h' && keyWord[2] == 'i' && keyWord[3] == 'g' && keyWord[4] == 'h' && keyWord[5] == 'l' && keyWord[6] == 'i' && keyWord[7] == 'g' && keyWord[8] == 'h' && keyWord[9] == 't' && TestCloseWord(keyWord[10]))
            {
                // \highlight first closes the previous highlight run at the pen if its width is
                // still 0, then opens a new run at the pen, one line high downward, ending with
                // the group. GetCBk needs arColorBk to hold an entry at index 0.
                if (((ColorBkStruct)tf.arColorBk[GetCBk(tf)]).dposx == 0)
                {
                    ((ColorBkStruct)tf.arColorBk[GetCBk(tf)]).dposx = (pp.curx) - (((ColorBkStruct)tf.arColorBk[GetCBk(tf)]).bposx);
                }
                // Highlight runs are drawn by PaintBackgraund; dposy is negative so the rectangle
                // extends below bposy.
                ColorBkStruct highlight = new ColorBkStruct();
                highlight.color = ReadInt(keyWord, 10);
                highlight.bposx = pp.curx;
                highlight.bposy = pp.cury;
                highlight.dposy = -tf.maxHeigthLine;
                highlight.posClose = CutBrackets(rtfByte, tf.posRtf);
                tf.arColorBk.Add(highlight);
                return eRtfKeyWordType.RtfControlWord;
            }

            // \chcbpat (character shading color)
            if (keyWord[1] == 'c' && keyWord[2] == 'h' && keyWord[3] == 'c' && keyWord[4] == 'b' && keyWord[5] == 'p' && keyWord[6] == 'a' && keyWord[7] == 't' && TestCloseWord(keyWord[8]))
            {
                // \chcbpat works like \highlight but in arColorBk2, which PaintBackgraund draws
                // before the highlights and closes at the end of the last word rather than at the
                // pen.
                if (((ColorBkStruct)tf.arColorBk2[GetCBk2(tf)]).dposx == 0)
                {
                    ((ColorBkStruct)tf.arColorBk2[GetCBk2(tf)]).dposx = (pp.curx) - (((ColorBkStruct)tf.arColorBk2[GetCBk2(tf)]).bposx);
                }
                ColorBkStruct shading = new ColorBkStruct();
                shading.color = ReadInt(keyWord, 8);
                shading.bposx = pp.curx;
                shading.bposy = pp.cury;
                shading.dposy = -tf.maxHeigthLine;
                shading.posClose = CutBrackets(rtfByte, tf.posRtf);
                tf.arColorBk2.Add(shading);
                return eRtfKeyWordType.RtfControlWord;
            }

            // \ulnone, \ul0 (Underline off)
            if ((keyWord[1] == 'u' && keyWord[2] == 'l' && keyWord[3] == 'n' && keyWord[4] == 'o' && keyWord[5] == 'n' && keyWord[6] == 'e' && TestCloseWord(keyWord[7])) ||
                (keyWord[1] == 'u' && keyWord[2] == 'l' && keyWord[3] == '0' && TestCloseWord(keyWord[4])))
            {
                UlineDisp(0, CutBrackets(rtfByte, tf.posRtf), pp.curx, tf);
                return eRtfKeyWordType.RtfControlWord;
            }

            // \ul, \ulw, \uld, \uldb (Underline on)
            if ((keyWord[1] == 'u' && keyWord[2] == 'l' && TestCloseWord(keyWord[3])) ||
                (keyWord[1] == 'u' && keyWord[2] == 'l' && keyWord[3] == 'w' && TestCloseWord(keyWord[4])) ||
                (keyWord[1] == 'u' && keyWord[2] == 'l' && keyWord[3] == 'd' && TestCloseWord(keyWord[4])) ||
                (keyWord[1] == 'u' && keyWord[2] == 'l' && keyWord[3] == 'd' && keyWord[4] == 'b' && TestCloseWord(keyWord[5])))
            {
                // Underline on: a new active entry starts at the pen and lasts until the group
                // closes or an off word finishes it.
                UlineDisp(1, CutBrackets(rtfByte, tf.posRtf), pp.curx, tf);
                return eRtfKeyWordType.RtfControlWord;
            }


            // \b0 ( Undo boldface )
            if (keyWord[1] == 'b' && keyWord[2] == '0' && TestCloseWord(keyWord[3]))
            {
                // \b0 must be tested before \b, since the digit after b satisfies TestCloseWord
                // and \b0 would otherwise turn bold on.
                tf.arBold.Add(new PosStruct(pp.curx, CutBrackets(rtfByte, tf.posRtf), 0));
                return eRtfKeyWordType.RtfControlWord;
            }


            // \b ( Boldface )
            if (keyWord[1] == 'b' && TestCloseWord(keyWord[2]))
            {
                // Bold on from the pen until the group closes; Fonts.GetFontByNum reads the bold
                // stack when choosing the font.
                tf.arBold.Add(new PosStruct(pp.curx, CutBrackets(rtfByte, tf.posRtf), 1));
                return eRtfKeyWordType.RtfControlWord;
            }
                     
            // \i0 (Undo emphasis)
            if (keyWord[1] == 'i' && keyWord[2] == '0' && TestCloseWord(keyWord[3]))
            {
                // \i0 is tested before \i for the same reason as \b0.
                tf.arItalic.Add(new PosStruct(pp.curx, CutBrackets(rtfByte, tf.posRtf), 0));
                return eRtfKeyWordType.RtfControlWord;
            }

            // \i ( Emphasize)
            if (keyWord[1] == 'i' && TestCloseWord(keyWord[2]))
            {
                tf.arItalic.Add(new PosStruct(pp.curx, CutBrackets(rtfByte, tf.posRtf), 1));
                return eRtfKeyWordType.RtfControlWord;
            }

            // \up (raise text)
            if (keyWord[1] == 'u' && keyWord[2] == 'p' && TestCloseWord(keyWord[3]))
            {
                tf.arUpDn.Add(new PosStruct(0, CutBrackets(rtfByte, tf.posRtf), (int)((int)(ReadInt(keyWord, 3) / 2f))));
                return eRtfKeyWordType.RtfControlWord;
            }

            // \dn (lower text)
            if (keyWord[1] == 'd' && keyWord[2] == 'n' && TestCloseWord(keyWord[3]))
            {
                // \dnN lowers: \dn6 stores -3; the smallest value on the line becomes maxDnAdd.
                tf.arUpDn.Add(new PosStruct(0, CutBrackets(rtfByte, tf.posRtf), (int)(0f - (int)(ReadInt(keyWord, 3) / 2f))));
                return eRtfKeyWordType.RtfControlWord;
            }

            // \super
            if (keyWord[1] == 's' && keyWord[2] == 'u' && keyWord[3] == 'p' && keyWord[4] == 'e' && keyWord[5] == 'r' && TestCloseWord(keyWord[6]))
            {
                // Superscript stores 3, the divisor of the font size for the baseline raise, and
                // marks the text for the reduced size.
                tf.arSuperSub.Add(new PosStruct(0.5f, CutBrackets(rtfByte, tf.posRtf), 3));
                return eRtfKeyWordType.RtfControlWord;
            }

            // \sub
            if (keyWord[1] == 's' && keyWord[2] == 'u' && keyWord[3] == 'b' && TestCloseWord(keyWord[4]))
            {
                // Subscript stores -4, so the baseline moves down by a quarter of the size.
                tf.arSuperSub.Add(new PosStruct(0.5f, CutBrackets(rtfByte, tf.posRtf), -4));
                return eRtfKeyWordType.RtfControlWord;
            }

            // \nosupersub 
            if (keyWord[1] == 'n' && keyWord[2] == 'o' && keyWord[3] == 's' && keyWord[4] == 'u' && keyWord[5] == 'p' && keyWord[6] == 'e' && keyWord[7] == 'r' && keyWord[8] == 's' && keyWord[9] == 'u' && keyWord[10] == 'b' && TestCloseWord(keyWord[11]))
            {
                // Item 1 returns to normal size and baseline; every super/sub test compares with
                // 1.
                tf.arSuperSub.Add(new PosStruct(1f, CutBrackets(rtfByte, tf.posRtf), 1));
                return eRtfKeyWordType.RtfControlWord;
            }

            //\fieldURL addres
            if (keyWord[1] == 'f' && keyWord[2] == 'i' && keyWord[3] == 'e' && keyWord[4] == 'l' && keyWord[5] == 'd' && TestCloseWord(keyWord[6]))
            {
                // Collects the bytes between the first pair of double quotes inside the field
                // group as the link target. The link starts at the pen; its end is filled in when
                // the group closes or the line ends.
                UrlStruct UrlTmp = new UrlStruct();
                UrlTmp.posClose = CutBrackets(rtfByte, tf.posRtf);
                int i = tf.posRtf;
                bool write = false;
                for (; i < UrlTmp.posClose; i++)
                {
                    if (rtfByte[i] == '"')
                    {
                        if (write)
                        {
                            write = false;
                            break;
                        }
                        write = true;                        
                        continue;
                    }
                    
                    if (write)
                    {
                        UrlTmp.UrlAddres.Add(rtfByte[i]);
                    }
                }
                UrlTmp.bposx = pp.curx;
                UrlTmp.bposy = pp.cury;
                tf.arUrlAddres.Add(UrlTmp);
                return eRtfKeyWordType.RtfControlWord;
            }




            // \trowd etc
            if (keyWord[1] == 't' && keyWord[2] == 'r' && keyWord[3] == 'o' && keyWord[4] == 'w' && keyWord[5] == 'd' && TestCloseWord(keyWord[6]))
            {
                // Table flag states as used here: -1 between rows, 1 while a row is being defined
                // or filled, 2 when a \trowd came while a row was open, 0 after \row until the
                // row's borders are handled. In the measuring pass (view12 1) a new row gets a
                // cell template at the pen.
                if (tbl.view12 == 1)
                {
                    if ((tbl.flag == 0) || (tbl.flag == -1))
                    {
                        tbl.flag = 1;
                        tbl.AddRow();
                        tbl.r++;
                        tbl.c = 0;
                        tbl.tmpCell.Clear();
                        tbl.tmpCell.x1 = pp.curx;
                        tbl.tmpCell.y1 = pp.cury;
                        tbl.bx = 0;
                    }
                    else { tbl.flag = 2; }
                }

                // In the writing pass rows are not added again; only the row and column indices
                // advance.
                if (tbl.view12 == 2)
                {
                    if ((tbl.flag == 0) || (tbl.flag == -1))
                    {
                        tbl.flag = 1;
                        tbl.r += 1;
                        tbl.c = 0;
                    }
                }
                // A row definition is not cell content, so cell layout stops until the next
                // \intbl.
                tbl.intbl = 0;
                return eRtfKeyWordType.RtfControlWord;
            }

            // \trrh  //Row Height 
            if (keyWord[1] == 't' && keyWord[2] == 'r' && keyWord[3] == 'r' && keyWord[4] == 'h' && TestCloseWord(keyWord[5]))
            {
                if (tbl.view12 == 1)
                {
                    // \trrhN row height in points: 400 gives 20. The \row handler makes the row at
                    // least this tall.
                    tbl.rh = (int)((ReadInt(keyWord, 5)) / 20);
                }
                return eRtfKeyWordType.RtfControlWord;
            }

            // \trleft //Row Indent from Margin
            if (keyWord[1] == 't' && keyWord[2] == 'r' && keyWord[3] == 'l' && keyWord[4] == 'e' && keyWord[5] == 'f' && keyWord[6] == 't' && TestCloseWord(keyWord[7]))
            {
                if ((tbl.view12 == 1) && (tbl.flag == 1))
                {
                    // \trleftN shifts the row's left edge: bx is kept so \cellx positions, which
                    // are measured from the unshifted edge, can subtract it again.
                    tbl.bx = (float)(ReadInt(keyWord, 7)) / 20;
                    tbl.tmpCell.x1 += tbl.bx;
                }
                return eRtfKeyWordType.RtfControlWord;
            }

            // \trleft-
            if (keyWord[1] == 't' && keyWord[2] == 'r' && keyWord[3] == 'l' && keyWord[4] == 'e' && keyWord[5] == 'f' && keyWord[6] == 't' && keyWord[7] == '-' && TestCloseWord(keyWord[8]))
            {
                if ((tbl.view12 == 1) && (tbl.flag == 1))
                {
                    // Negative form of \trleft: \trleft-108 gives bx -5.4.
                    tbl.bx = (float)-(ReadInt(keyWord, 8)) / 20;
                    tbl.tmpCell.x1 += tbl.bx;
                }
                return eRtfKeyWordType.RtfControlWord;
            }

            // \trgaph //Space between adjacent cells, the left and right
            if (keyWord[1] == 't' && keyWord[2] == 'r' && keyWord[3] == 'g' && keyWord[4] == 'a' && keyWord[5] == 'p' && keyWord[6] == 'h' && TestCloseWord(keyWord[7]))
            {
                if ((tbl.view12 == 1) && (tbl.flag == 1))
                {
                    // \trgaphN is split over the four paddings. Example: \trgaph108 gives 108/20 =
                    // 5 in integer arithmetic, then 2.5 for each side.
                    double t = (float)((ReadInt(keyWord, 7)) / 20);
                    for (int i = 0; i < 4; i++)
                    {
                        tbl.pad[i] = (double)t / 2;
                    }

                }
                return eRtfKeyWordType.RtfControlWord;
            }

            // \trpaddl //Left 
            if (keyWord[1] == 't' && keyWord[2] == 'r' && keyWord[3] == 'p' && keyWord[4] == 'a' && keyWord[5] == 'd' && keyWord[6] == 'd' && keyWord[7] == 'l' && TestCloseWord(keyWord[8]))
            {
                // Padding slots used by the layout: 0 left, 1 top, 2 right, 3 bottom. PaintTextTbl
                // reads 0, 1 and 2; the \row handler subtracts slot 3.
                if ((tbl.view12 == 1) && (tbl.flag == 1))
                {
                    tbl.pad[0] = (ReadInt(keyWord, 8)) / 20;
                }
                return eRtfKeyWordType.RtfControlWord;
            }

            // \trpaddt // top
            if (keyWord[1] == 't' && keyWord[2] == 'r' && keyWord[3] == 'p' && keyWord[4] == 'a' && keyWord[5] == 'd' && keyWord[6] == 'd' && keyWord[7] == 't' && TestCloseWord(keyWord[8]))
            {
                if ((tbl.view12 == 1) && (tbl.flag == 1))
                {
                    tbl.pad[1] = (float)((ReadInt(keyWord, 8)) / 20);
                }
                return eRtfKeyWordType.RtfControlWord;
            }

            // \trpaddr // right
            if (keyWord[1] == 't' && keyWord[2] == 'r' && keyWord[3] == 'p' && keyWord[4] == 'a' && keyWord[5] == 'd' && keyWord[6] == 'd' && keyWord[7] == 'r' && TestCloseWord(keyWord[8]))
            {
                if ((tbl.view12 == 1) && (tbl.flag == 1))
                {
                    tbl.pad[2] = (float)((ReadInt(keyWord, 8)) / 20);
                }
                return eRtfKeyWordType.RtfControlWord;
            }

            // \trpaddb // bottom
            if (keyWord[1] == 't' && keyWord[2] == 'r' && keyWord[3] == 'p' && keyWord[4] == 'a' && keyWord[5] == 'd' && keyWord[6] == 'd' && keyWord[7] == 'b' && TestCloseWord(keyWord[8]))
            {
                if ((tbl.view12 == 1) && (tbl.flag == 1))
                {
                    tbl.pad[3] = (float)((ReadInt(keyWord, 8)) / 20);
                }
                return eRtfKeyWordType.RtfControlWord;
            }

            // \clpadl, \clpadt, \clpadr, \clpadb // cell padding left/top/right/bottom
            if (keyWord[1] == 'c' && keyWord[2] == 'l' && keyWord[3] == 'p' && keyWord[4] == 'a' && keyWord[5] == 'd' && keyWord[6] == 'l' && TestCloseWord(keyWord[7]))
            {
                // Cell-level padding overwrites the same row-level slots, so the last padding word
                // read wins.
                if ((tbl.view12 == 1) && (tbl.flag == 1))
                {
                    tbl.pad[0] = (ReadInt(keyWord, 7)) / 20;
                }
                return eRtfKeyWordType.RtfControlWord;
            }
            if (keyWord[1] == 'c' && keyWord[2] == 'l' && keyWord[3] == 'p' && keyWord[4] == 'a' && keyWord[5] == 'd' && keyWord[6] == 't' && TestCloseWord(keyWord[7]))
            {
                if ((tbl.view12 == 1) && (tbl.flag == 1))
                {
                    tbl.pad[1] = (float)((ReadInt(keyWord, 7)) / 20);
                }
                return eRtfKeyWordType.RtfControlWord;
            }
            if (keyWord[1] == 'c' && keyWord[2] == 'l' && keyWord[3] == 'p' && keyWord[4] == 'a' && keyWord[5] == 'd' && keyWord[6] == 'r' && TestCloseWord(keyWord[7]))
            {
                if ((tbl.view12 == 1) && (tbl.flag == 1))
                {
                    tbl.pad[2] = (float)((ReadInt(keyWord, 7)) / 20);
                }
                return eRtfKeyWordType.RtfControlWord;
            }
            if (keyWord[1] == 'c' && keyWord[2] == 'l' && keyWord[3] == 'p' && keyWord[4] == 'a' && keyWord[5] == 'd' && keyWord[6] == 'b' && TestCloseWord(keyWord[7]))
            {
                if ((tbl.view12 == 1) && (tbl.flag == 1))
                {
                    tbl.pad[3] = (float)((ReadInt(keyWord, 7)) / 20);
                }
                return eRtfKeyWordType.RtfControlWord;
            }

            // \clvmgf
            if (keyWord[1] == 'c' && keyWord[2] == 'l' && keyWord[3] == 'v' && keyWord[4] == 'm' && keyWord[5] == 'g' && keyWord[6] == 'f' && TestCloseWord(keyWord[7]))
            {
                // Merge codes on the template: 0 starts a vertical merge, 1 continues one, 2
                // starts a horizontal merge, 3 continues one; \cellx turns them into the cell's
                // mrgv and mrg fields.
                tbl.tmpCell.mrg = 0;
                return eRtfKeyWordType.RtfControlWord;
            }

            // \clvmrg
            if (keyWord[1] == 'c' && keyWord[2] == 'l' && keyWord[3] == 'v' && keyWord[4] == 'm' && keyWord[5] == 'r' && keyWord[6] == 'g' && TestCloseWord(keyWord[7]))
            {
                tbl.tmpCell.mrg = 1;
                return eRtfKeyWordType.RtfControlWord;
            }

            // \clmgf
            if (keyWord[1] == 'c' && keyWord[2] == 'l' && keyWord[3] == 'm' && keyWord[4] == 'g' && keyWord[5] == 'f' && TestCloseWord(keyWord[6]))
            {
                tbl.tmpCell.mrg = 2;
                return eRtfKeyWordType.RtfControlWord;
            }

            // \clmrg
            if (keyWord[1] == 'c' && keyWord[2] == 'l' && keyWord[3] == 'm' && keyWord[4] == 'r' && keyWord[5] == 'g' && TestCloseWord(keyWord[6]))
            {
                tbl.tmpCell.mrg = 3;
                return eRtfKeyWordType.RtfControlWord;
            }

            // \clbrdrl
            if (keyWord[1] == 'c' && keyWord[2] == 'l' && keyWord[3] == 'b' && keyWord[4] == 'r' && keyWord[5] == 'd' && keyWord[6] == 'r' && keyWord[7] == 'l' && TestCloseWord(keyWord[8]))
            {
                // Border slots: 0 left, 1 top, 2 right, 3 bottom. Naming a side makes it black
                // (color 0) and makes brdr point at it, so following \brdrcf and \brdrw words
                // change that side.
                tbl.tmpCell.color[0] = 0; //чёрный цвет
                tbl.tmpCell.brdr = 0;
                return eRtfKeyWordType.RtfControlWord;
            }

            // \clbrdrt
            if (keyWord[1] == 'c' && keyWord[2] == 'l' && keyWord[3] == 'b' && keyWord[4] == 'r' && keyWord[5] == 'd' && keyWord[6] == 'r' && keyWord[7] == 't' && TestCloseWord(keyWord[8]))
            {
                tbl.tmpCell.color[1] = 0; //чёрный цвет
                tbl.tmpCell.brdr = 1;
                return eRtfKeyWordType.RtfControlWord;
            }

            // \clbrdrr
            if (keyWord[1] == 'c' && keyWord[2] == 'l' && keyWord[3] == 'b' && keyWord[4] == 'r' && keyWord[5] == 'd' && keyWord[6] == 'r' && keyWord[7] == 'r' && TestCloseWord(keyWord[8]))
            {
                tbl.tmpCell.color[2] = 0; //чёрный цвет
                tbl.tmpCell.brdr = 2;
                return eRtfKeyWordType.RtfControlWord;
            }

            // \clbrdrb
            if (keyWord[1] == 'c' && keyWord[2] == 'l' && keyWord[3] == 'b' && keyWord[4] == 'r' && keyWord[5] == 'd' && keyWord[6] == 'r' && keyWord[7] == 'b' && TestCloseWord(keyWord[8]))
            {
                tbl.tmpCell.color[3] = 0; //чёрный цвет
                tbl.tmpCell.brdr = 3;
                return eRtfKeyWordType.RtfControlWord;
            }

            // \brdrcf
            if (keyWord[1] == 'b' && keyWord[2] == 'r' && keyWord[3] == 'd' && keyWord[4] == 'r' && keyWord[5] == 'c' && keyWord[6] == 'f' && TestCloseWord(keyWord[7]))
            {
                // \brdrcfN sets the color of the side last named by a border word.
                int clr = ReadInt(keyWord, 7);
                tbl.tmpCell.color[tbl.tmpCell.brdr] = clr;
                return eRtfKeyWordType.RtfControlWord;
            }

            // \brdrnone
            if (keyWord[1] == 'b' && keyWord[2] == 'r' && keyWord[3] == 'd' && keyWord[4] == 'r' && keyWord[5] == 'n' && keyWord[6] == 'o' && keyWord[7] == 'n' && keyWord[8] == 'e' && TestCloseWord(keyWord[9]))
            {
                // -1 makes PaintRow skip that side.
                tbl.tmpCell.color[tbl.tmpCell.brdr] = -1;
                return eRtfKeyWordType.RtfControlWord;
            }

            // \brdrtbl
            if (keyWord[1] == 'b' && keyWord[2] == 'r' && keyWord[3] == 'd' && keyWord[4] == 'r' && keyWord[5] == 't' && keyWord[6] == 'b' && keyWord[7] == 'l' && TestCloseWord(keyWord[8]))
            {
                tbl.tmpCell.color[tbl.tmpCell.brdr] = -1;
                return eRtfKeyWordType.RtfControlWord;
            }

            // \brdrw
            if (keyWord[1] == 'b' && keyWord[2] == 'r' && keyWord[3] == 'd' && keyWord[4] == 'r' && keyWord[5] == 'w' && TestCloseWord(keyWord[6]))
            {
                // \brdrwN in twips to points: \brdrw10 gives 0.5. It is ignored while no side has
                // been named.
                double tolshina = (double)(ReadInt(keyWord, 6)) / 20;
                if (tbl.tmpCell.brdr != -1)
                {
                    tbl.tmpCell.width[tbl.tmpCell.brdr] = tolshina;
                }
                return eRtfKeyWordType.RtfControlWord;
            }

            // \trbrdrl
            if (keyWord[1] == 't' && keyWord[2] == 'r' && keyWord[3] == 'b' && keyWord[4] == 'r' && keyWord[5] == 'd' && keyWord[6] == 'r' && keyWord[7] == 'l' && TestCloseWord(keyWord[8]))
            {
                // Row-level border words set the same template slots as the cell-level ones.
                tbl.tmpCell.color[0] = 0; //чёрный цвет
                tbl.tmpCell.brdr = 0;
                return eRtfKeyWordType.RtfControlWord;
            }

            // \trbrdrt
            if (keyWord[1] == 't' && keyWord[2] == 'r' && keyWord[3] == 'b' && keyWord[4] == 'r' && keyWord[5] == 'd' && keyWord[6] == 'r' && keyWord[7] == 't' && TestCloseWord(keyWord[8]))
            {
                tbl.tmpCell.color[1] = 0; //чёрный цвет
                tbl.tmpCell.brdr = 1;
                return eRtfKeyWordType.RtfControlWord;
            }

            // \trbrdrr
            if (keyWord[1] == 't' && keyWord[2] == 'r' && keyWord[3] == 'b' && keyWord[4] == 'r' && keyWord[5] == 'd' && keyWord[6] == 'r' && keyWord[7] == 'r' && TestCloseWord(keyWord[8]))
            {
                tbl.tmpCell.color[2] = 0; //чёрный цвет
                tbl.tmpCell.brdr = 2;
                return eRtfKeyWordType.RtfControlWord;
            }

            // \trbrdrb
            if (keyWord[1] == 't' && keyWord[2] == 'r' && keyWord[3] == 'b' && keyWord[4] == 'r' && keyWord[5] == 'd' && keyWord[6] == 'r' && keyWord[7] == 'b' && TestCloseWord(keyWord[8]))
            {
                tbl.tmpCell.color[3] = 0; //чёрный цвет
                tbl.tmpCell.brdr = 3;
                return eRtfKeyWordType.RtfControlWord;
            }

            // \cellx   //reading 
            if (keyWord[1] == 'c' && keyWord[2] == 'e' && keyWord[3] == 'l' && keyWord[4] == 'l' && keyWord[5] == 'x' && TestCloseWord(keyWord[6]))
            {
                // \cellxN is the cell's right edge in twips from the row's unshifted left edge.
                // Example: pen 72 and \trleft-108 give x1 66.6; \cellx2880 then gives x2 = 66.6 +
                // 5.4 + 144 = 216.
                if ((tbl.view12 == 1) && (tbl.flag == 1))
                {
                    float x1 = (float)(ReadInt(keyWord, 6)) / 20;
                    //чтение рамки:
                    if (tbl.c == 0)
                    {
                        tbl.tmpCell.x2 = (tbl.tmpCell.x1 - tbl.bx) + x1;
                    }
                    else
                    {
                        // Later cells measure from the first cell of the row, undoing bx the same
                        // way.
                        tbl.tmpCell.x2 = tbl.GetCell(tbl.r, 0).x1 - tbl.bx + x1;
                    }

                    // A horizontally continued cell widens the previous cell to this right edge
                    // and raises its mrg count instead of adding a cell; the template then starts
                    // at the new right edge.
                    if (tbl.tmpCell.mrg == 3)
                    {
                        tbl.c--;
                        Cell CellTmp = tbl.GetCell(tbl.r, tbl.c);
                        CellTmp.x2 = tbl.tmpCell.x2;
                        CellTmp.mrg++;
                        tbl.tmpCell.Clear();
                        tbl.tmpCell.x1 = CellTmp.x2;

                        // The next template's top is the bottom of the previous row's cell in the
                        // following column when this cell continues a vertical merge and such a
                        // cell exists; otherwise it is this cell's top.
                        if ((CellTmp.mrgv == 1) && (tbl.r > 0) && (((ArrayList)tbl.arTrow[tbl.r - 1]).Count > (tbl.c + 1)))
                        {
                            tbl.tmpCell.y1 = tbl.GetCell(tbl.r - 1, tbl.c + 1).y2;
                        }
                        else { tbl.tmpCell.y1 = CellTmp.y1; }
                        tbl.c += 1;
                    }
                    else
                    {
                        // A normal cell copies the template; mrg -1 marks a cell that is not a
                        // horizontal merge start, and border colors and widths are copied per
                        // side.
                        Cell Ctmp = tbl.AddCell();
                        Ctmp.x1 = tbl.tmpCell.x1;
                        Ctmp.y1 = tbl.tmpCell.y1;
                        Ctmp.x2 = tbl.tmpCell.x2;
                        Ctmp.mrg = -1;
                        switch (tbl.tmpCell.mrg)
                        {
                            case 0: Ctmp.mrgv = 0; break; /* start of vertically merged cells */
                            case 1: Ctmp.mrgv = 1; break; /* part/cell of vertically merged cells */
                            case 2: Ctmp.mrg = 0; break; /* start of horizontally merged cells */
                        }
                        for (int t = 0; t < 4; t++)
                        {
                            Ctmp.color[t] = tbl.tmpCell.color[t];
                            Ctmp.width[t] = tbl.tmpCell.width[t];
                        }
                        tbl.tmpCell.Clear();
                        tbl.tmpCell.x1 = Ctmp.x2;
                        if ((Ctmp.mrgv == 1) && (tbl.r > 0) && (((ArrayList)tbl.arTrow[tbl.r - 1]).Count) > (tbl.c + 1))
                        {
                            tbl.tmpCell.y1 = tbl.GetCell(tbl.r - 1, tbl.c + 1).y2;
                        }
                        else { tbl.tmpCell.y1 = Ctmp.y1; }
                        tbl.c += 1;
                    }
                }
                return eRtfKeyWordType.RtfControlWord;
            }

            // \cellx- //reading 
            if (keyWord[1] == 'c' && keyWord[2] == 'e' && keyWord[3] == 'l' && keyWord[4] == 'l' && keyWord[5] == 'x' && keyWord[6] == '-' && TestCloseWord(keyWord[7]))
            {
                // Negative \cellx: the cell is added directly, without merge handling.
                if ((tbl.view12 == 1) && (tbl.flag == 1))
                {
                    float x1 = (float)-(ReadInt(keyWord, 7)) / 20;
                    //чтение рамки:
                    if (tbl.c == 0)
                    {
                        tbl.tmpCell.x2 = (tbl.tmpCell.x1 - tbl.bx) + x1;
                    }
                    else
                    {
                        tbl.tmpCell.x2 = tbl.GetCell(tbl.r, 0).x1 - tbl.bx + x1;
                    }
                    Cell Ctmp = tbl.AddCell();
                    Ctmp.x1 = tbl.tmpCell.x1;
                    Ctmp.y1 = tbl.tmpCell.y1;
                    Ctmp.x2 = tbl.tmpCell.x2;

                    for (int t = 0; t < 4; t++)
                    {
                        Ctmp.color[t] = tbl.tmpCell.color[t];
                        Ctmp.width[t] = tbl.tmpCell.width[t];
                    }
                    tbl.tmpCell.Clear();
                    tbl.tmpCell.x1 = tbl.GetCell(tbl.r, tbl.c).x2;
                    tbl.tmpCell.y1 = tbl.GetCell(tbl.r, tbl.c).y1;
                    tbl.c += 1;
                }
                return eRtfKeyWordType.RtfControlWord;
            }

            // \intbl   //reading collection of Rows
            if (keyWord[1] == 'i' && keyWord[2] == 'n' && keyWord[3] == 't' && keyWord[4] == 'b' && keyWord[5] == 'l' && TestCloseWord(keyWord[6]))
            {
                // Writing pass: when a new row starts (flag -1) the row index advances, and the
                // current cell's remaining merge count mrg2 is lowered.
                if (tbl.view12 == 2 && tbl.c >= 0 && tbl.r >= 0)
                {
                    if (tbl.flag == -1)
                    {
                        tbl.flag = 1;
                        tbl.r += 1;
                        tbl.c = 0;
                    }
                    if (tbl.c < ((ArrayList)tbl.arTrow[tbl.r]).Count)
                    {
                        if ((tbl.GetCell(tbl.r, tbl.c).mrg2 >= 0) &&
                            (tbl.view12 == 2))
                        {
                            tbl.GetCell(tbl.r, tbl.c).mrg2 -= 1;
                        }
                    }
                    tbl.intbl = 1;
                }

                // Measuring pass, first \intbl of a paragraph only. A row without its own \trowd
                // (flag -1) is created by copying the previous row's cell edges and borders, with
                // the top at the pen.
                if ((tbl.view12 == 1) && (tbl.intbl == 0) && tbl.c >= 0 && tbl.r >= 0)
                {
                    if (tbl.flag == -1)
                    {
                        tbl.flag = 1;
                        tbl.AddRow();
                        tbl.r++;
                        tbl.c = -1;

                        for (int i = 0; i < ((ArrayList)tbl.arTrow[tbl.r - 1]).Count; i++)
                        {
                            tbl.c++;
                            Cell Ctmp = tbl.AddCell();
                            Ctmp.x1 = tbl.GetCell(tbl.r - 1, tbl.c).x1;
                            Ctmp.y1 = pp.cury;
                            Ctmp.x2 = tbl.GetCell(tbl.r - 1, tbl.c).x2;
                            for (int t = 0; t < 4; t++)
                            {
                                Ctmp.color[t] = tbl.GetCell(tbl.r - 1, tbl.c).color[t];
                                Ctmp.width[t] = tbl.GetCell(tbl.r - 1, tbl.c).width[t];
                            }
                        }
                        tbl.c = 0;
                    }
                    else if (tbl.flag == 1)
                    {
                        tbl.c = 0;
                    }

                    // The cell's text starts right after this word; mrg2 keeps the horizontal
                    // merge count for the \cell handler.
                    if (tbl.r < tbl.arTrow.Count && tbl.c < ((ArrayList)tbl.arTrow[tbl.r]).Count)
                    {
                        if (tbl.GetCell(tbl.r, tbl.c).mrg >= 0)
                        {
                            tbl.GetCell(tbl.r, tbl.c).mrg2 = tbl.GetCell(tbl.r, tbl.c).mrg;
                        }

                        tbl.GetCell(tbl.r, tbl.c).btext = tf.posRtf + 1;
                    }
                    tbl.intbl = 1;
                }
                return eRtfKeyWordType.RtfControlWord;
            }

            // \cell     //reading
            if (keyWord[1] == 'c' && keyWord[2] == 'e' && keyWord[3] == 'l' && keyWord[4] == 'l' && TestCloseWord(keyWord[5]))
            {
                // Loads the next paragraph's properties first, as \par does, so the following cell
                // starts with its own alignment.
                GetAlignmentPar(rtfByte, tf.posRtf, tf, pp, ts);

                if ((tbl.view12 == 1) && (tbl.flag == 1) && tbl.r >= 0 && tbl.c >= 0 && tbl.r < tbl.arTrow.Count && tbl.c < ((ArrayList)tbl.arTrow[tbl.r]).Count)
                {
                    // The first \cell of a cell fixes its text span; a horizontally merged cell
                    // then absorbs one more \cell per merged column, lowering mrg each time, and
                    // the column advances once mrg drops below zero.
                    if (((tbl.GetCell(tbl.r, tbl.c).mrg) >= 0) && ((tbl.GetCell(tbl.r, tbl.c).mrg) < (tbl.GetCell(tbl.r, tbl.c).mrg2)))
                    {
                        tbl.GetCell(tbl.r, tbl.c).mrg--;
                    }
                    else
                    {
                        Cell thisCell = tbl.GetCell(tbl.r, tbl.c);
                        // etext starts three bytes before the current position and moves back
                        // until one of rtfByte[etext+1], [etext+2], [etext+3] equals backslash,
                        // 'c' or 'e' respectively.
                        thisCell.etext = tf.posRtf - 3;

                        while (rtfByte[thisCell.etext + 1] != '\\' && rtfByte[thisCell.etext + 2] != 'c' && rtfByte[thisCell.etext + 3] != 'e')
                        {
                            thisCell.etext -= 1;
                        }

                        // For later columns the text starts after the previous cell's closing
                        // word: 5 bytes past its etext when the byte there is a backslash,
                        // otherwise 6.
                        if (tbl.c > 0)
                        {
                            if (rtfByte[tbl.GetCell(tbl.r, tbl.c - 1).etext] == '\\')
                            {
                                thisCell.btext = tbl.GetCell(tbl.r, tbl.c - 1).etext + 5;
                            }
                            else
                            {
                                thisCell.btext = tbl.GetCell(tbl.r, tbl.c - 1).etext + 6;
                            }
                        }

                        // Leading spaces are skipped; a cell that is only spaces ends with btext
                        // equal to etext.
                        while (rtfByte[thisCell.btext] == ' ' && thisCell.btext != thisCell.etext)
                        {
                            thisCell.btext += 1;
                        }

                        // An empty range is collapsed so btext never lies past etext.
                        if (thisCell.btext > thisCell.etext) { thisCell.etext = thisCell.btext; }
                        thisCell.mrg--;
                    }

                    if ((tbl.GetCell(tbl.r, tbl.c).mrg) < 0) { tbl.c += 1; }
                }

                // Writing pass: the column advances only when the cell's merge count is used up.
                if (tbl.view12 == 2 && tbl.flag == 1 && tbl.c < ((ArrayList)tbl.arTrow[tbl.r]).Count)
                {
                    if (tbl.GetCell(tbl.r, tbl.c).mrg2 > 0)
                    {
                        tbl.GetCell(tbl.r, tbl.c).mrg2 -= 1;
                    }
                    else
                    {
                        tbl.GetCell(tbl.r, tbl.c).mrg2 -= 1;
                        tbl.c += 1;
                    }
                }
                return eRtfKeyWordType.RtfControlWord;
            }

            // \row       //Reading border around the lines
            if (keyWord[1] == 'r' && keyWord[2] == 'o' && keyWord[3] == 'w' && TestCloseWord(keyWord[4]))
            {
                // Measuring pass: the row is complete; the flag returns to 0 so the next \trowd
                // starts a new row.
                if (tbl.view12 == 1)
                {
                    if (tbl.flag == 1 || tbl.flag == 2)
                    {
                        tbl.flag = 0;
                    }
                }

                // Writing pass: cells in a vertical merge lose their bottom border, and
                // continuation cells also lose their top border, so the merged block looks like
                // one cell.
                if (tbl.view12 == 2)
                {
                    if (tbl.flag == 1 || tbl.flag == 2)
                    {
                        tbl.flag = 0;
                        int q = 0;
                        for (; q < ((ArrayList)tbl.arTrow[tbl.r]).Count; q++)
                        {
                            if ((tbl.GetCell(tbl.r, q).mrgv) >= 0)
                            {
                                tbl.GetCell(tbl.r, q).color[3] = -1;
                                if ((tbl.GetCell(tbl.r, q).mrgv) == 1)
                                {
                                    tbl.GetCell(tbl.r, q).color[1] = -1;
                                }
                            }
                        }

                        // Looks at the next row's definition to learn which columns continue the
                        // merge below.
                        ArrayList arTextBellow = ScanBellow(rtfByte, tf.posRtf);
                        q = 0;
                        for (; q < ((ArrayList)tbl.arTrow[tbl.r]).Count; q++)
                        {
                            if ((tbl.GetCell(tbl.r, q).mrgv) == 1)
                            {
                                // When no merge continues below this column, the bottom border is
                                // restored using the cell's left-border color and the cell leaves
                                // the merge.
                                if (arTextBellow.Count == 0)
                                {
                                    tbl.GetCell(tbl.r, q).color[3] = tbl.GetCell(tbl.r, q).color[0];
                                    tbl.GetCell(tbl.r, q).mrgv = -1;
                                }
                                else
                                {
                                    if (q >= arTextBellow.Count || (byte)arTextBellow[q] == 0)
                                    {
                                        tbl.GetCell(tbl.r, q).color[3] = tbl.GetCell(tbl.r, q).color[0];
                                        tbl.GetCell(tbl.r, q).mrgv = -1;
                                    }
                                }
                            }
                        }

                        // Row bottom: the lowest y2 among cells not in a vertical merge (PDF y
                        // grows upward, so lowest is the smallest value).
                        float dMinY = pp.pageHeight;
                        q = 0;
                        for (; q < ((ArrayList)tbl.arTrow[tbl.r]).Count; q++)
                        {
                            if ((((Cell)((ArrayList)tbl.arTrow[tbl.r])[q]).mrgv < 0) && (dMinY > ((Cell)((ArrayList)tbl.arTrow[tbl.r])[q]).y2))
                            {
                                dMinY = ((Cell)((ArrayList)tbl.arTrow[tbl.r])[q]).y2;
                            }
                        }


                        // If no cell text went below the pen, the row gets at least one line of
                        // height.
                        if (pp.cury == dMinY)
                        {
                            dMinY -= 1.29f * (tf.lineSpacing > 0 ? tf.maxHeigthLine * (0 + tf.lineSpacing) : (0 - tf.lineSpacing / 1.29f));
                        }

                        // The row is at least rh tall. Example: cury 500, rh 20, lowest cell
                        // bottom 470: dMinY stays 470, minus bottom padding 3 gives 467.
                        if ((pp.cury - tbl.rh) < dMinY)
                        {
                            dMinY = pp.cury - tbl.rh;
                        }
                        dMinY -= (int)tbl.pad[3];

                        while (q > 0)
                        {
                            q--;
                            if (((Cell)((ArrayList)tbl.arTrow[tbl.r])[q]).mrgv < 0)
                            {
                                ((Cell)((ArrayList)tbl.arTrow[tbl.r])[q]).y2 = dMinY;
                            }
                        }
                        // Every non-merged cell gets the common bottom, and the pen is set one
                        // line advance above it, since Parse lowers it by a line after this line
                        // is written. With 467 and a 15.48 advance, cury becomes 482.48.
                        pp.cury = dMinY;
                        pp.cury += 1.29f * (tf.lineSpacing > 0 ? tf.maxHeigthLine * (0 + tf.lineSpacing) : (0 - tf.lineSpacing / 1.29f));
                    }
                }
                // In both passes \row leaves the cell and ends the current line.
                tbl.intbl = 0;
                tf.endLine = true;
                return eRtfKeyWordType.RtfControlWord;
            }





            // Words not listed above have no effect.
            return eRtfKeyWordType.RtfUnknownControlWord;
        }

        /// <summary>
        /// Read in Hex String
        /// </summary>
        /// <param name="_rtfByte"></param>
        /// <param name="PosStringRtf"></param>
        /// <param name="kolChar"></param>
        /// <returns></returns>
        public int ReadHex(byte[] _rtfByte, int PosStringRtf, int kolChar)
        {
            // Wraps the ref overload so the caller's position variable is not moved.
            int i = PosStringRtf;
            i = ReadHex(_rtfByte, ref i, kolChar);
            return i;
        }


        /// <summary>
        /// Read in Hex String
        /// </summary>
        /// <param name="_rtfByte"></param>
        /// <param name="PosStringRtf"></param>
        /// <param name="kolChar"></param>
        /// <returns></returns>
        public int ReadHex(byte[] _rtfByte, ref int PosStringRtf, int kolChar)
        {
            // Parses up to kolChar hex digits of either case at PosStringRtf. Returns -1 when the
            // position is outside the buffer or no hex digit stands there. Example: 'e9' with
            // kolChar 2 gives 233. A kolChar of 0 or less still reads one digit.
            int i = 0;
            int dataKeyWord = 0;
            if (PosStringRtf < 0 || PosStringRtf >= _rtfByte.Length) { return -1; }
            if ((_rtfByte[PosStringRtf + i] >= '0' && _rtfByte[PosStringRtf + i] <= '9') || (_rtfByte[PosStringRtf + i] >= 'a' && _rtfByte[PosStringRtf + i] <= 'f') || (_rtfByte[PosStringRtf + i] >= 'A' && _rtfByte[PosStringRtf + i] <= 'F')) { ; }
            else { return -1; }
            while (PosStringRtf + i < _rtfByte.Length && ((_rtfByte[PosStringRtf + i] >= '0' && _rtfByte[PosStringRtf + i] <= '9') || (_rtfByte[PosStringRtf + i] >= 'a' && _rtfByte[PosStringRtf + i] <= 'f') || (_rtfByte[PosStringRtf + i] >= 'A' && _rtfByte[PosStringRtf + i] <= 'F')))
            {
                kolChar--;
                dataKeyWord *= 16;
                if (_rtfByte[PosStringRtf + i] >= '0' && _rtfByte[PosStringRtf + i] <= '9') { dataKeyWord += _rtfByte[PosStringRtf + i] - '0'; }
                else if (_rtfByte[PosStringRtf + i] >= 'A' && _rtfByte[PosStringRtf + i] <= 'F') { dataKeyWord += 10 + _rtfByte[PosStringRtf + i] - 'A'; }
                else { dataKeyWord += 10 + _rtfByte[PosStringRtf + i] - 'a'; }

                i++;
                if (kolChar < 1) { break; }
            }
            // Leaves the position on the last digit read, the convention the caller loops rely on.
            PosStringRtf = PosStringRtf + (i - 1);
            return dataKeyWord;
        }




        /// <summary>
        /// Read the numbers in the string
        /// </summary>
        /// <param name="_rtfByte"></param>
        /// <param name="PosStringRtf"></param>
        /// <returns></returns>
        public int ReadInt(byte[] _rtfByte, int PosStringRtf)
        {
            // Wraps the ref overload so the caller's position is not moved.
            int i = PosStringRtf;
            i = ReadInt(_rtfByte, ref i);
            return i;
        }

        public int ReadInt(byte[] _rtfByte, ref int PosStringRtf)
        {
            // Reads an unsigned run of decimal digits; no sign is accepted, which is why negative
            // words are matched separately and negated by the caller. Returns -1 when no digit
            // stands at the position, so a word without a number such as a bare \fs gives -1/2 =
            // 0. Long runs wrap in the default unchecked context.
            int i = 0;
            int dataControlWord = 0;
            if (PosStringRtf < 0 || PosStringRtf >= _rtfByte.Length) { return -1; }
            if ((_rtfByte[PosStringRtf + i] >= '0' && _rtfByte[PosStringRtf + i] <= '9')) { ; }
            else { return -1; }
            while (PosStringRtf + i < _rtfByte.Length && _rtfByte[PosStringRtf + i] >= '0' && _rtfByte[PosStringRtf + i] <= '9')
            {
                dataControlWord *= 10;
                dataControlWord += _rtfByte[PosStringRtf + i] - '0';
                i++;
            }
            // Leaves the position on the last digit, matching ReadHex.
            PosStringRtf = PosStringRtf + (i - 1);
            return dataControlWord;
        }


        /// <summary>
        /// Returns the index of the '}' that closes the group open at posStart: it counts one open
        /// brace to begin with, scans from posStart+1, and ignores braces preceded by a backslash.
        /// Example: for a{b}c} starting at 'a' (index 0) the result is 5. A group that never closes
        /// gives rtfByte.Length.
        /// </summary>
        int CutBrackets(byte[] rtfByte, int posStart)
        {
            int countOpen = 1;
            int countClose = 0;// скобки {}
            int i = posStart;
            while (countOpen != countClose && i < rtfByte.Length)
            {
                i++;
                if (i > rtfByte.Length - 1) { break; }
                if (rtfByte[i - 1] != '\\' && rtfByte[i] == '}') { countClose++; }
                if (rtfByte[i - 1] != '\\' && rtfByte[i] == '{') { countOpen++; }
            }
            return i;
        }


        /// <summary>
        /// Records an underline change at pen bp, valid until group end ep. Item codes: 0 off, 1
        /// active, 3 finished and waiting for PaintUl. Turning on just pushes; turning off first
        /// finishes active entries whose group ends by ep and drops other ended entries.
        /// </summary>
        void UlineDisp(int it, int ep, float bp, TextFormat tf)
        {
            if (it == 1)
            {
                tf.arUline.Add(new PosStruct(bp, ep, it));
                return;
            }

            for (int i = tf.arUline.Count - 1; i >= 0; i--)
            {
                if (((PosStruct)tf.arUline[i]).epos <= ep)
                {
                    if (((PosStruct)tf.arUline[i]).item == 1)
                    {
                        ((PosStruct)tf.arUline[i]).item = 3;
                    }
                    else { tf.arUline.RemoveAt(i); }
                }
            }
            // The off entry is pushed so the stack still records the state for the rest of the
            // group.
            tf.arUline.Add(new PosStruct(bp, ep, it));
        }


        /// <summary>
        /// Moves the start of every active underline to the pen; called at each line start and
        /// after a list label so an underline begins where its text does.
        /// </summary>
        void SetStartUl(TextFormat tf, PageProperties pp)
        {
            for (int i = tf.arUline.Count - 1; i >= 0; i--)
            {
                if (((PosStruct)tf.arUline[i]).item == 1)
                {
                    ((PosStruct)tf.arUline[i]).bpos = pp.curx;
                }
            }
        }


        /// <summary>
        /// Innermost highlight run whose group is still open: scans from the top down to index 1
        /// and stops at the first entry with posClose beyond posRtf, falling back to 0. Example:
        /// posClose 900 at index 1 and 300 at index 2 with posRtf 450 gives 1.
        /// </summary>
        int GetCBk(TextFormat tf)
        {
            int index = tf.arColorBk.Count - 1;
            for (; index >= 1; index--)
            {
                if (((ColorBkStruct)tf.arColorBk[index]).posClose > tf.posRtf) { break; }
            }
            return index;
        }


        /// <summary>
        /// Same search over the character-shading runs in arColorBk2.
        /// </summary>
        int GetCBk2(TextFormat tf)
        {
            int index = tf.arColorBk2.Count - 1;
            for (; index >= 1; index--)
            {
                if (((ColorBkStruct)tf.arColorBk2[index]).posClose > tf.posRtf) { break; }
            }
            return index;
        }


        /// <summary>
        /// Works on the last image record only: decodes its hex text into bytes, loads them with
        /// System.Drawing, stores the pixel size, and replaces the data with a JPEG encoding
        /// followed by a CR. Returns false only when the list is empty; data that Image.FromStream
        /// cannot read makes it throw.
        /// </summary>
        bool SetFormatForJpg(ArrayList arImg)
        {
            if (arImg.Count > 0)
            {
                int i = arImg.Count - 1;
                ByteClass _rtfByte = new ByteClass();

                int ii = 0;
                for (; ii < ((ImgStruct)arImg[i]).image.len; ii += 2)
                {
                    // Two hex characters make one byte.
                    _rtfByte.Add((byte)(ReadHex(((ImgStruct)arImg[i]).image.b, ii, 2)));
                }

                _rtfByte.Add("\r");


                using (MemoryStream sourceStream = new MemoryStream(_rtfByte.b))
                using (System.Drawing.Image myBitMap = System.Drawing.Image.FromStream(sourceStream))
                using (MemoryStream myMS = new MemoryStream())
                {
                    ((ImgStruct)arImg[i]).width = myBitMap.Width;
                    ((ImgStruct)arImg[i]).heigth = myBitMap.Height;



                    // Every image is re-encoded as JPEG, whatever blip type the RTF gave.
                    myBitMap.Save(myMS, ImageFormat.Jpeg);
                    byte[] tmp;

                    tmp = myMS.ToArray();

                    ((ImgStruct)arImg[i]).image.Clear();

                    for (int ik = 0; ik < tmp.Length; ik++)
                    {
                        ((ImgStruct)arImg[i]).image.Add(tmp[ik]);
                    }
                }

                ((ImgStruct)arImg[i]).image.Add("\r");
                return true;
            }
            return false;
        }

        


        /// <summary>
        /// Format a picture
        /// </summary>
        /// <param name="xref"></param>
        /// <param name="img"></param>
        /// <param name="tf"></param>
        /// <returns></returns>

        ByteClass PaintImage(XRef xref, Pictures img, TextFormat tf)
        {
            // Draws every pending image outside the text object: ET before and BT after, with a
            // q/cm/Do/Q block per image. Each image is registered with img.AddPicture and drawn
            // under the name /I plus the last ImgTable index.
            ByteClass tmpStream = new ByteClass();


            if ((tf.arImage.Count) > 0)
            {
                tmpStream.Add("ET\r");
                // SetFormatForJpg always converts the last record; since this loop walks from the
                // end and removes each record once drawn, the last record is always the one at i.
                for (int i = tf.arImage.Count - 1; i >= 0; i--)
                {

                    SetFormatForJpg(tf.arImage);


                    img.AddPicture(xref, ((ImgStruct)tf.arImage[i]).image, ((ImgStruct)tf.arImage[i]).width, ((ImgStruct)tf.arImage[i]).heigth);

                    tmpStream.Add("q\r");

                    // The cm matrix scales the unit image to dposx by dposy and moves its corner
                    // to bposx.
                    tmpStream.Add(((ImgStruct)tf.arImage[i]).dposx.ToString("#.000", new CultureInfo("")));
                    tmpStream.Add(" 0 0 ");
                    tmpStream.Add(((ImgStruct)tf.arImage[i]).dposy.ToString("#.000", new CultureInfo("")));
                    tmpStream.Add((byte)' ');
                    tmpStream.Add(((ImgStruct)tf.arImage[i]).bposx.ToString("#.000", new CultureInfo("")));
                    tmpStream.Add((byte)' ');

                    // Vertical position is bposy + 3 minus one line height; for negative
                    // lineSpacing the height here is maxHeigthLine - lineSpacing. Example: size 12
                    // at single spacing gives bposy - 12.48.
                    tmpStream.Add((((ImgStruct)tf.arImage[i]).bposy + 3 - 1.29f * (tf.lineSpacing > 0 ? tf.maxHeigthLine * (0 + tf.lineSpacing) : tf.maxHeigthLine - tf.lineSpacing)).ToString("#.000", new CultureInfo("")));

                    tmpStream.Add(" cm\r/I");
                    tmpStream.Add((img.ImgTable.Count - 1).ToString());
                    tmpStream.Add(" Do\r");
                    tmpStream.Add("Q\r");
                    tf.arImage.RemoveAt(i);

                }
                tmpStream.Add("BT\r");
            }
            // posRtf steps back one byte whether or not anything was drawn, so after the caller's
            // continue the loop increment returns to the same byte.
            tf.posRtf -= 1;
            return tmpStream;
        }


        /// <summary>
        /// Format background color of the text
        /// </summary>
        /// <param name="tf"></param>
        /// <param name="pp"></param>
        /// <param name="c"></param>
        /// <param name="stream"></param>
        /// <returns></returns>
        ByteClass PaintBackgraund(TextFormat tf, PageProperties pp, Colors c, ByteClass stream)
        {
            // Emits filled rectangles for paragraph bands (arColorBkWidth), character shading
            // (arColorBk2) and highlights (arColorBk). If any was drawn, the passed stream is
            // appended after them and cleared, so the caller's toStream ends up with the
            // rectangles first and the text painted over them.
            ByteClass tmpStream = new ByteClass();
            int i = tf.arColorBkWidth.Count - 1;
            bool wrt = false;


            if (tf.arColorBkWidth.Count >= 1)
            {
                for (; i >= 0; i--)
                {
                    // Bands with bposx 0 have not been placed and are skipped.
                    if (((ColorBkStruct)tf.arColorBkWidth[i]).bposx != 0)
                    {
                        tmpStream.Add(c.GetColorByNum(((ColorBkStruct)tf.arColorBkWidth[i]).color, ((ColorBkStruct)tf.arColorBkWidth[i]).shading));
                        tmpStream.Add(" rg ");
                        tmpStream.Add(c.GetColorByNum(((ColorBkStruct)tf.arColorBkWidth[i]).color, ((ColorBkStruct)tf.arColorBkWidth[i]).shading));
                        tmpStream.Add(" RG\r");

                        tmpStream.Add(((ColorBkStruct)tf.arColorBkWidth[i]).bposx.ToString("#.000", new CultureInfo("")));
                        tmpStream.Add(" ");
                        tmpStream.Add(((ColorBkStruct)tf.arColorBkWidth[i]).bposy.ToString("#.000", new CultureInfo("")));
                        tmpStream.Add(" ");
                        tmpStream.Add(((ColorBkStruct)tf.arColorBkWidth[i]).dposx.ToString("#.000", new CultureInfo("")));
                        tmpStream.Add(" ");
                        // An open band (dposy 0) is drawn from its top to the pen and kept for the
                        // next line; a closed band is drawn at its stored height and removed.
                        if (((ColorBkStruct)tf.arColorBkWidth[i]).dposy == 0)
                        {
                            tmpStream.Add((pp.cury - ((ColorBkStruct)tf.arColorBkWidth[i]).bposy).ToString("#.000", new CultureInfo("")));
                        }
                        else
                        {
                            tmpStream.Add((((ColorBkStruct)tf.arColorBkWidth[i]).dposy).ToString("#.000", new CultureInfo("")));
                            tf.arColorBkWidth.RemoveAt(i);
                        }
                        tmpStream.Add(" re B \r");
                        wrt = true;
                    }
                }
            }

            i = tf.arColorBk2.Count - 1;
            bool wrt2 = false;
            if (tf.arColorBk2.Count > 1)
            {
                for (; i >= 1; i--)
                {
                    // Shading runs are drawn only when color table entry 0 is black and the run
                    // has a nonzero color and a start position. Index 0 is a base entry that is
                    // never drawn or removed.
                    if (((ColorBkStruct)tf.arColorBk2[i]).color != 0 && ((ColorOne)c.ColorTable[0]).r == 0 && ((ColorOne)c.ColorTable[0]).g == 0 && ((ColorOne)c.ColorTable[0]).b == 0 && ((ColorBkStruct)tf.arColorBk2[i]).bposx != 0)
                    {
                        // The rectangle grows with the run height h = -dposy: aaaa = 0.29h, the
                        // bottom moves down by 0.11·aaaa and the height grows by 0.69·aaaa.
                        // Example: dposy -12 gives aaaa 3.48, y = bposy - 0.38, height -14.40.
                        float aaaa = 0;
                        float bbbb = 0 - ((ColorBkStruct)tf.arColorBk2[i]).dposy;
                        aaaa += 0.29f * bbbb;
                        tmpStream.Add(c.GetColorByNum(((ColorBkStruct)tf.arColorBk2[i]).color));
                        tmpStream.Add(" rg ");
                        tmpStream.Add(c.GetColorByNum(((ColorBkStruct)tf.arColorBk2[i]).color));
                        tmpStream.Add(" RG\r");

                        tmpStream.Add(((ColorBkStruct)tf.arColorBk2[i]).bposx.ToString("#.000", new CultureInfo("")));
                        tmpStream.Add(" ");
                        tmpStream.Add((((ColorBkStruct)tf.arColorBk2[i]).bposy - aaaa * 0.11).ToString("#.000", new CultureInfo("")));
                        tmpStream.Add(" ");
                        tmpStream.Add(((ColorBkStruct)tf.arColorBk2[i]).dposx.ToString("#.000", new CultureInfo("")));
                        tmpStream.Add(" ");
                        tmpStream.Add((((ColorBkStruct)tf.arColorBk2[i]).dposy - aaaa * 0.69).ToString("#.000", new CultureInfo("")));
                        tmpStream.Add(" re B \r");
                        wrt2 = true;
                    }

                    // Runs whose group has closed are dropped; open runs are zeroed so the first
                    // printed character of the next line restarts them.
                    if (((ColorBkStruct)tf.arColorBk2[i]).posClose <= tf.posRtf)
                    {
                        tf.arColorBk2.RemoveAt(i);
                    }
                    else
                    {
                        ((ColorBkStruct)tf.arColorBk2[i]).bposx = 0;
                        ((ColorBkStruct)tf.arColorBk2[i]).bposy = 0;
                        ((ColorBkStruct)tf.arColorBk2[i]).dposx = 0;
                        ((ColorBkStruct)tf.arColorBk2[i]).dposy = 0;
                    }
                }
            }

            i = tf.arColorBk.Count - 1;
            if (tf.arColorBk.Count > 1)
            {
                for (; i >= 1; i--)
                {
                    // Highlights use the same rule and geometry, and also need a nonzero width.
                    if (((ColorBkStruct)tf.arColorBk[i]).color != 0 && ((ColorBkStruct)tf.arColorBk[i]).dposx != 0 && ((ColorOne)c.ColorTable[0]).r == 0 && ((ColorOne)c.ColorTable[0]).g == 0 && ((ColorOne)c.ColorTable[0]).b == 0 && ((ColorBkStruct)tf.arColorBk[i]).bposx != 0)
                    {
                        float aaaa = 0f;
                        float bbbb = 0 - ((ColorBkStruct)tf.arColorBk[i]).dposy;
                        aaaa += 0.29f * bbbb;
                        tmpStream.Add(c.GetColorByNum(((ColorBkStruct)tf.arColorBk[i]).color));
                        tmpStream.Add(" rg ");
                        tmpStream.Add(c.GetColorByNum(((ColorBkStruct)tf.arColorBk[i]).color));
                        tmpStream.Add(" RG\r");

                        tmpStream.Add(((ColorBkStruct)tf.arColorBk[i]).bposx.ToString("#.000", new CultureInfo("")));
                        tmpStream.Add(" ");
                        tmpStream.Add((((ColorBkStruct)tf.arColorBk[i]).bposy - aaaa * 0.11).ToString("#.000", new CultureInfo("")));
                        tmpStream.Add(" ");
                        tmpStream.Add(((ColorBkStruct)tf.arColorBk[i]).dposx.ToString("#.000", new CultureInfo("")));
                        tmpStream.Add(" ");
                        tmpStream.Add((((ColorBkStruct)tf.arColorBk[i]).dposy - aaaa * 0.69).ToString("#.000", new CultureInfo("")));


                        tmpStream.Add(" re B \r");
                        wrt2 = true;
                    }

                    if (((ColorBkStruct)tf.arColorBk[i]).posClose <= tf.posRtf)
                    {
                        tf.arColorBk.RemoveAt(i);
                    }
                    else
                    {
                        ((ColorBkStruct)tf.arColorBk[i]).bposx = 0;
                        ((ColorBkStruct)tf.arColorBk[i]).bposy = 0;
                        ((ColorBkStruct)tf.arColorBk[i]).dposx = 0;
                        ((ColorBkStruct)tf.arColorBk[i]).dposy = 0;
                    }
                }
            }

            // Only when something was drawn is the text moved behind the rectangles; otherwise the
            // caller's stream is left as it is and the result is empty.
            if ((wrt == true) || (wrt2 == true))
            {
                tmpStream.Add(stream);
                stream.Clear();
            }
            return tmpStream;
        }


        /// <summary>
        /// Format Underscore
        /// </summary>
        /// <param name="tf"></param>
        /// <param name="pp"></param>
        /// <returns></returns>
        ByteClass PaintUl(TextFormat tf, PageProperties pp)
        {
            // Draws a 0.7-point black line for each finished underline (item 3) that has positive
            // length, from its start to the pen, or to the end of the last word when the line is
            // ending. Finished entries are removed whether drawn or not.
            ByteClass tmpStream = new ByteClass();
            for (int i = tf.arUline.Count - 1; i >= 0; i--)
            {
                if (((PosStruct)tf.arUline[i]).item == 3)
                {
                    if ((((!tf.endLine) && (((PosStruct)tf.arUline[i]).bpos < pp.curx)) || ((tf.endLine) && ((((PosStruct)tf.arUline[i]).bpos < tf.posEndWordPdf)))))
                    {
                        tmpStream.Add("ET\r");
                        tmpStream.Add("q\r");
                        tmpStream.Add("0 G 0.7 w 0 J ");
                        tmpStream.Add(((PosStruct)tf.arUline[i]).bpos.ToString("#.00", new CultureInfo("")));
                        tmpStream.Add(" ");
                        // The line sits 2 points below the baseline, adjusted for raised and
                        // lowered text: cury 700, size 12, no shifts gives 686.
                        tmpStream.Add((pp.cury - tf.maxHeigthLine - tf.maxUpAdd + tf.maxDnAdd - 2).ToString("#.00", new CultureInfo("")));
                        tmpStream.Add(" m ");
                        if (tf.endLine)
                        {
                            tmpStream.Add(tf.posEndWordPdf.ToString("#.00", new CultureInfo("")));
                        }
                        else
                        {
                            tmpStream.Add(pp.curx.ToString("#.00", new CultureInfo("")));
                        }
                        tmpStream.Add(" ");
                        tmpStream.Add((pp.cury - tf.maxHeigthLine - tf.maxUpAdd + tf.maxDnAdd - 2).ToString("#.00", new CultureInfo("")));
                        tmpStream.Add(" l ");
                        tmpStream.Add("S\r");
                        tmpStream.Add("Q\r");
                        tmpStream.Add("BT\r");
                    }
                    tf.arUline.RemoveAt(i);
                }
            }
            return tmpStream;
        }

        /// <summary>
        /// Formatting table border
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        ByteClass PaintRow(Colors c)
        {
            // Strokes the borders of every cell in row tbl.r: top (slot 1) along y1, left (0) at
            // x1, right (2) at x2, bottom (3) along y2. Color and width are emitted again only
            // when they differ from the previous edge, starting from color 0 at 0.5 points; -1
            // skips an edge.
            ByteClass stackPaint = new ByteClass();
            int rr = tbl.r;

            int clrPaint = 0;
            double brwPaint = 0.5;
            // Borders are path operators, which need the text object closed; BT reopens it at the
            // end.
            stackPaint.Add("ET\r");
            stackPaint.Add("q\r");
            stackPaint.Add(c.GetColorByNum(clrPaint));
            stackPaint.Add(" RG ");
            stackPaint.Add(brwPaint.ToString("#.00", new CultureInfo("")));
            stackPaint.Add(" w 1 J ");

            for (int i = 0; i < ((ArrayList)tbl.arTrow[tbl.r]).Count; i++)
            {
                Cell tmpCell = tbl.GetCell(rr, i);

                if (tmpCell.color[1] != -1)
                {
                    if (tmpCell.color[1] != clrPaint || tmpCell.width[1] != brwPaint)
                    {
                        clrPaint = tmpCell.color[1];
                        brwPaint = tmpCell.width[1];
                        stackPaint.Add(c.GetColorByNum(clrPaint));
                        stackPaint.Add(" RG ");
                        stackPaint.Add(brwPaint.ToString("#.00", new CultureInfo("")));
                        stackPaint.Add(" w 1 J ");
                    }
                    stackPaint.Add(tmpCell.x1.ToString("#.00", new CultureInfo("")));
                    stackPaint.Add(" ");
                    stackPaint.Add(tmpCell.y1.ToString("#.00", new CultureInfo("")));
                    stackPaint.Add(" ");
                    stackPaint.Add("m ");
                    stackPaint.Add(tmpCell.x2.ToString("#.00", new CultureInfo("")));
                    stackPaint.Add(" ");
                    stackPaint.Add(tmpCell.y1.ToString("#.00", new CultureInfo("")));
                    stackPaint.Add(" ");
                    stackPaint.Add("l S\r");
                }

                if (tmpCell.color[0] != -1)
                {
                    if (tmpCell.color[0] != clrPaint || tmpCell.width[0] != brwPaint)
                    {
                        clrPaint = tmpCell.color[0];
                        brwPaint = tmpCell.width[0];
                        stackPaint.Add(c.GetColorByNum(clrPaint));
                        stackPaint.Add(" RG ");
                        stackPaint.Add(brwPaint.ToString("#.00", new CultureInfo("")));
                        stackPaint.Add(" w 1 J ");
                    }
                    stackPaint.Add(tmpCell.x1.ToString("#.00", new CultureInfo("")));
                    stackPaint.Add(" ");
                    stackPaint.Add(tmpCell.y1.ToString("#.00", new CultureInfo("")));
                    stackPaint.Add(" ");
                    stackPaint.Add("m ");
                    stackPaint.Add(tmpCell.x1.ToString("#.00", new CultureInfo("")));
                    stackPaint.Add(" ");
                    stackPaint.Add(tmpCell.y2.ToString("#.00", new CultureInfo("")));
                    stackPaint.Add(" ");
                    stackPaint.Add("l S\r");
                }

                if (tmpCell.color[2] != -1)
                {
                    if (tmpCell.color[2] != clrPaint || tmpCell.width[2] != brwPaint)
                    {
                        clrPaint = tmpCell.color[2];
                        brwPaint = tmpCell.width[2];
                        stackPaint.Add(c.GetColorByNum(clrPaint));
                        stackPaint.Add(" RG ");
                        stackPaint.Add(brwPaint.ToString("#.00", new CultureInfo("")));
                        stackPaint.Add(" w 1 J ");
                    }
                    stackPaint.Add(tmpCell.x2.ToString("#.00", new CultureInfo("")));
                    stackPaint.Add(" ");
                    stackPaint.Add(tmpCell.y1.ToString("#.00", new CultureInfo("")));
                    stackPaint.Add(" ");
                    stackPaint.Add("m ");
                    stackPaint.Add(tmpCell.x2.ToString("#.00", new CultureInfo("")));
                    stackPaint.Add(" ");
                    stackPaint.Add(tmpCell.y2.ToString("#.00", new CultureInfo("")));
                    stackPaint.Add(" ");
                    stackPaint.Add("l S\r");
                }

                if (tmpCell.color[3] != -1)
                {
                    if (tmpCell.color[3] != clrPaint || tmpCell.width[3] != brwPaint)
                    {
                        clrPaint = tmpCell.color[3];
                        brwPaint = tmpCell.width[3];
                        stackPaint.Add(c.GetColorByNum(clrPaint));
                        stackPaint.Add(" RG ");
                        stackPaint.Add(brwPaint.ToString("#.00", new CultureInfo("")));
                        stackPaint.Add(" w 1 J ");
                    }
                    stackPaint.Add(tmpCell.x2.ToString("#.00", new CultureInfo("")));
                    stackPaint.Add(" ");
                    stackPaint.Add(tmpCell.y2.ToString("#.00", new CultureInfo("")));
                    stackPaint.Add(" ");
                    stackPaint.Add("m ");
                    stackPaint.Add(tmpCell.x1.ToString("#.00", new CultureInfo("")));
                    stackPaint.Add(" ");
                    stackPaint.Add(tmpCell.y2.ToString("#.00", new CultureInfo("")));
                    stackPaint.Add(" ");
                    stackPaint.Add("l S\r");
                }
            }
            stackPaint.Add("Q\r");
            stackPaint.Add("BT\r");
            return stackPaint;
        }



        /// <summary>
        /// Rendering text in a table
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="yEnd"></param>
        /// <param name="xEnd"></param>
        /// <param name="posBegin"></param>
        /// <param name="posEnd"></param>
        /// <param name="f"></param>
        /// <param name="c"></param>
        /// <param name="img"></param>
        /// <param name="pp"></param>
        /// <param name="rtfByte"></param>
        /// <param name="xref"></param>
        /// <param name="ts"></param>
        /// <param name="ps"></param>
        /// <returns></returns>
        ByteClass PaintTextTbl(float x, float y, float xEnd, ref float yEnd, int posBegin, int posEnd, Fonts f, Colors c, Pictures img, TextFormat tf, PageProperties pp, byte[] rtfByte, XRef xref, eTextStyle ts, ePageStyle ps)
        {
            // Lays out one cell's text with a nested Parser: the page margins are narrowed to the
            // cell minus left and right padding, cury becomes the cell top minus top padding and
            // posRtf points just before the text. Margins, cury and posRtf (now at the cell end)
            // are then restored.
            ByteClass stack = new ByteClass();
            // ppppp keeps the outer margins and cury for the restore below.
            PageProperties ppppp = new PageProperties(pp);
            ppppp.PagePropertiesCopy(pp);
            ppppp.pageMarginLeft = pp.pageMarginLeft;
            ppppp.pageMarginRight = pp.pageMarginRight;
            ppppp.cury = pp.cury;
            ppppp.pageMarginLeft = pp.pageMarginLeft;
            ppppp.pageMarginRight = pp.pageMarginRight;
            ppppp.cury = pp.cury;

            tf.posRtf = posBegin - 1;
            pp.pageMarginLeft = (int)x + (int)tbl.pad[0];
            // Example: cell 72 to 216 on a 612 page with padding 2.5: the left margin is 72 + 2 =
            // 74 and the right margin 612 - 216 + 2 = 398, so text ends at 214. Integer casts drop
            // the fractions.
            pp.pageMarginRight = (int)pp.pageWidth - (int)xEnd + (int)tbl.pad[2];
            pp.cury = y - (int)tbl.pad[1];
            Parser p = new Parser();
            // A vertical-merge continuation with a cell above is not parsed; it takes its bottom
            // from that cell. Otherwise the cell's bottom is where the nested parse left cury.
            if (((Cell)(((ArrayList)tbl.arTrow[tbl.r])[tbl.c])).mrgv != 1 || tbl.r < 1 || tbl.c >= ((ArrayList)tbl.arTrow[tbl.r - 1]).Count)
            {
                // posEnd + 2 offsets Parse's own loop test (posRtf < posEnd - 2), so the nested
                // parse runs up to the cell's etext.
                p.Parse(xref, rtfByte, f, c, img, pp, tf, posEnd + 2, ts, ps);
                yEnd = pp.cury;
            }
            else
            {
                yEnd = tbl.GetCell(tbl.r - 1, tbl.c).y2;
            }
            tf.posRtf = posEnd;
            pp.pageMarginLeft = ppppp.pageMarginLeft;
            pp.pageMarginRight = ppppp.pageMarginRight;
            pp.cury = ppppp.cury;
            // The nested content is placed at the start of the result, which the caller again puts
            // at the start of the line.
            stack.AddToStart(p.toStream);

            return stack;
        }

        // Parses one line of text.
        // newLine == null - measuring pass, nothing is written.
        // Returns 1 when the line reached the right border, 2 when the text ended.
        public int ParseLineCorrect(XRef xref, byte[] rtfByte, int posEnd, Fonts f, Colors c, Pictures img, PageProperties pp, TextFormat tf, ByteClass newLine, eTextStyle ts, ePageStyle ps)
        {
            // spaceCount, spaceFlag and spaceCountMax track spaces during the measuring pass;
            // spaceCountMax ends up in tf.spaceWidth, which Parse uses as the divisor when it
            // stretches a justified line.
            int spaceCount = 0;
            int spaceCountMax = 0;
            int spaceFlag = 0;
            bool spaceBefore = false;
            // Each line starts at the left margin plus tf.posStartLine, the offset Parse computed
            // from alignment, first-line indent and left indent.
            pp.curx = pp.pageMarginLeft;
            pp.curx += tf.posStartLine; // перенос строки - делаем только тогда - когда первый проход начинается
            int coordEnterRtf = 0;
            // posEndWordPdf is the pen after the last printed non-space character; line-ending
            // underlines and shading stop there.
            tf.posEndWordPdf = pp.curx;
            SetStartUl(tf, pp);
            tf.endLine = false;
            tf.endLinePar = false;
            // imageWriteWidth lets an image at the very start of a line be placed even when wider
            // than the space left.
            tf.imageWriteWidth = true;
            // True while no PDF string is open: OpenProp opens one before the next printed
            // character, and control words, closing braces and line ends close it.
            bool operatorBTflag = true;

            byte[] keyWord = new byte[25];

            // posRtf is left on the last consumed byte between calls, so the line starts one byte
            // later.
            tf.posRtf += 1; // Go one character forward


            // posEnd grows by one when inside the buffer so the byte at the original posEnd is
            // still processed.
            if (posEnd < rtfByte.Length)
            {
                posEnd += 1;
            }

            // deleteSpaceBeginLine: 1 after a visible character on the previous line, reset to 0
            // here so leading spaces of this line are dropped; 2, set by \par, keeps a space that
            // follows a paragraph end.
            if (tf.deleteSpaceBeginLine == 1)
            {
                tf.deleteSpaceBeginLine = 0;
            }

            // These mark that the current byte is to be printed as an escaped symbol or a decoded
            // hex character.
            bool flagSymb = false;
            bool flagHexSymb = false;

            //Parse main cicl
            for (; tf.posRtf < posEnd; tf.posRtf++)
            {
                float charAdd = 0;


                if (rtfByte[tf.posRtf] == '\\') // Go to the code
                {
                    // posRtf ends on the last byte of the word, so the loop increment moves past
                    // it.
                    keyWord = RtfControlWordRead(rtfByte, ref tf.posRtf, tf);


                    eRtfKeyWordType typeKeyWord = RtfControlWordDispatch(rtfByte, keyWord, pp, tf, ts);
                    switch (typeKeyWord)
                    {
                        case eRtfKeyWordType.RtfComments:
                            // The rest of the enclosing group is skipped: CutBrackets from the
                            // byte before returns its closing brace.
                            tf.posRtf = CutBrackets(rtfByte, tf.posRtf - 1);
                            break;

                        case eRtfKeyWordType.RtfSymbol:
                            flagSymb = true;
                            // Steps onto the escaped character so it is printed below.
                            tf.posRtf += 1;
                            break;

                        case eRtfKeyWordType.RtfHexSymbol:
                            flagHexSymb = true;
                            break;

                        case eRtfKeyWordType.RtfControlWord:
                            // Any known control word may change font or color, so an open string
                            // is closed first.
                            if (!operatorBTflag)
                            {
                                if (newLine != null)
                                {
                                    newLine.Add(CloseProp(c, pp, tf));
                                }
                                operatorBTflag = true;
                            }
                            break;

                        case eRtfKeyWordType.RtfUnknownControlWord:
                            break;
                    }


                    // In the measuring pass a plain control word needs no more work, unless it
                    // ended the line or produced a character.
                    if ((tf.endLine == false) && !flagHexSymb && !flagSymb && (tbl.view12 == 1))
                    {
                        continue;
                    }

                    // Once \row has set flag 0, the writing pass draws that row's borders; both
                    // passes then move the flag to -1, between rows.
                    if (tbl.flag == 0)
                    {
                        if (tbl.view12 == 2)
                        {
                            newLine.Add(PaintRow(c));
                        }
                        tbl.flag = -1;
                    }

                    // Writing pass inside a cell: PaintTextTbl lays out the whole cell and leaves
                    // posRtf at the cell's etext, so the loop resumes at the \cell word. An empty
                    // cell that is not a merge continuation only gets its bottom set to the pen.
                    if ((tbl.intbl == 1) && (tbl.view12 == 2))
                    {
                        if ((tbl.flag == 1) || (tbl.flag == 2))
                        {
                            if (tbl.r >= 0 && tbl.c >= 0)
                            {
                                if ((newLine != null) && (tbl.c < ((ArrayList)tbl.arTrow[tbl.r]).Count))
                                {
                                    if (((rtfByte[tbl.GetCell(tbl.r, tbl.c).btext]) == '\\')
                                    && (tbl.GetCell(tbl.r, tbl.c).btext == tbl.GetCell(tbl.r, tbl.c).etext)
                                     && ((tbl.GetCell(tbl.r, tbl.c).mrgv) != 1))
                                    {
                                        tbl.GetCell(tbl.r, tbl.c).y2 = pp.cury;
                                    }
                                    else
                                    {
                                        newLine.AddToStart(PaintTextTbl(tbl.GetCell(tbl.r, tbl.c).x1, tbl.GetCell(tbl.r, tbl.c).y1, tbl.GetCell(tbl.r, tbl.c).x2, ref tbl.GetCell(tbl.r, tbl.c).y2, tbl.GetCell(tbl.r, tbl.c).btext, tbl.GetCell(tbl.r, tbl.c).etext, f, c, img, tf, pp, rtfByte, xref, ts, ps));
                                    }
                                }
                                continue;
                            }
                        }
                    }

                    // A control word ends the iteration here unless it ended the line or produced
                    // a character to print.
                    if ((tbl.flag != -1) || ((tf.endLine == false) && !flagHexSymb && !flagSymb))
                    {
                        continue;
                    }
                }

                // Text bytes outside a cell; inside a cell the bytes are handled by the nested
                // parse.
                if (tbl.intbl != 1)
                {
                    // A closing brace pops every formatting entry whose group ends at or before
                    // this position.
                    if ((rtfByte[tf.posRtf] == '}') && !flagHexSymb && !flagSymb && (tf.endLine == false) && (tf.endLinePar == false))  // Закрывающая скобка }
                    {
                        // Header or footer content is over once its closing brace is reached.
                        if (tf.headerFooterWrite >= tf.posRtf)
                        {
                            tf.headerFooterWrite = -1;
                        }

                        if ((tf.pnText > 0) && (tf.pnText >= tf.posRtf))
                        {
                            tf.pnText = 0;
                            SetStartUl(tf, pp);
                        }

                        // Open paragraph bands whose group has closed get their height from their
                        // top to the pen.
                        if (tf.arColorBkWidth.Count > 0)
                        {
                            int i = tf.arColorBkWidth.Count - 1;
                            for (; i >= 0; i--)
                            {
                                if ((((ColorBkStruct)tf.arColorBkWidth[i]).dposy) == 0)
                                {
                                    if (((ColorBkStruct)tf.arColorBkWidth[i]).posClose > tf.posRtf) { break; }
                                    ((ColorBkStruct)tf.arColorBkWidth[i]).dposy = pp.cury - (((ColorBkStruct)tf.arColorBkWidth[tf.arColorBkWidth.Count - 1]).bposy);
                                }
                            }
                        }

                        // Stacks hold inner groups on top, so popping stops at the first entry
                        // whose group is still open.
                        int index = tf.arFont.Count - 1;
                        for (; index >= 0; index--)
                        {
                            if (((PosStruct)tf.arFont[index]).epos > tf.posRtf) { break; }
                            tf.arFont.RemoveAt(index);
                        }

                        index = tf.arBold.Count - 1;
                        for (; index >= 0; index--)
                        {
                            if (((PosStruct)tf.arBold[index]).epos > tf.posRtf) { break; }
                            tf.arBold.RemoveAt(index);
                        }

                        index = tf.arItalic.Count - 1;
                        for (; index >= 0; index--)
                        {
                            if (((PosStruct)tf.arItalic[index]).epos > tf.posRtf) { break; }
                            tf.arItalic.RemoveAt(index);
                        }

                        // Active underlines whose group ended become finished (3) so PaintUl still
                        // draws them; other ended entries go.
                        index = tf.arUline.Count - 1;
                        for (; index >= 0; index--)
                        {
                            if (((PosStruct)tf.arUline[index]).epos > tf.posRtf) { break; }
                            if (((PosStruct)tf.arUline[index]).item == 1)
                            {
                                ((PosStruct)tf.arUline[index]).item = 3;
                            }
                            else
                            {
                                tf.arUline.RemoveAt(index);
                            }
                        }

                        // When a highlight group closes, the top run's width is fixed at the pen
                        // if not yet set.
                        index = tf.arColorBk.Count - 1;
                        for (; index >= 0; index--)
                        {
                            if (((ColorBkStruct)tf.arColorBk[index]).posClose > tf.posRtf) { break; }
                            if (((ColorBkStruct)tf.arColorBk[tf.arColorBk.Count - 1]).dposx <= 1)
                            {
                                ((ColorBkStruct)tf.arColorBk[tf.arColorBk.Count - 1]).dposx = (pp.curx) - (((ColorBkStruct)tf.arColorBk[tf.arColorBk.Count - 1]).bposx);
                            }
                        }

                        index = tf.arColorBk2.Count - 1;
                        for (; index >= 0; index--)
                        {
                            if (((ColorBkStruct)tf.arColorBk2[index]).posClose > tf.posRtf) { break; }
                            if (((ColorBkStruct)tf.arColorBk2[tf.arColorBk2.Count - 1]).dposx <= 1)
                            {
                                ((ColorBkStruct)tf.arColorBk2[tf.arColorBk2.Count - 1]).dposx = (pp.curx) - (((ColorBkStruct)tf.arColorBk2[tf.arColorBk2.Count - 1]).bposx);
                            }
                        }

                        index = tf.arColor.Count - 1;
                        for (; index >= 0; index--)
                        {
                            if (((PosStruct)tf.arColor[index]).epos > tf.posRtf) { break; }
                            tf.arColor.RemoveAt(index);
                        }

                        index = tf.arFi.Count - 1;
                        for (; index >= 0; index--)
                        {
                            if (((PosStruct)tf.arFi[index]).epos > tf.posRtf) { break; }
                            tf.arFi.RemoveAt(index);
                        }

                        // Font sizes are removed wherever they lie, not only from the top.
                        index = tf.arFs.Count - 1;
                        for (; index >= 0; index--)
                        {
                            if (((PosStruct)tf.arFs[index]).epos <= tf.posRtf) { tf.arFs.RemoveAt(index); }
                        }

                        index = tf.arUpDn.Count - 1;
                        for (; index >= 0; index--)
                        {
                            if (((PosStruct)tf.arUpDn[index]).epos > tf.posRtf) { break; }
                            tf.arUpDn.RemoveAt(index);
                        }

                        index = tf.arSuperSub.Count - 1;
                        for (; index >= 0; index--)
                        {
                            if (((PosStruct)tf.arSuperSub[index]).epos > tf.posRtf) { break; }
                            tf.arSuperSub.RemoveAt(index);
                        }


                        // Link segments are closed only when the brace is exactly their group's
                        // end.
                        index = tf.arUrlAddres.Count - 1;
                        for (; index >= 0; index--)
                        {
                            if (((UrlStruct)tf.arUrlAddres[index]).posClose != tf.posRtf) { break; }
                            ((UrlStruct)tf.arUrlAddres[tf.arUrlAddres.Count - 1]).eposx = pp.curx;
                            ((UrlStruct)tf.arUrlAddres[tf.arUrlAddres.Count - 1]).eposy = tf.maxHeigthLine;
                        }

                        // Formatting changed, so the open string is closed.
                        if (!operatorBTflag)
                        {
                            if (newLine != null)
                            {
                                newLine.Add(CloseProp(c, pp, tf));
                            }
                            operatorBTflag = true;
                        }
                    }
                    else
                    {
                        // \r и \n не парсим
                        if (rtfByte[tf.posRtf] != '\n' && rtfByte[tf.posRtf] != '\r' && rtfByte[tf.posRtf] != '\r' && rtfByte[tf.posRtf] != 0)
                        {
                            // Brackets { } are written only as escaped symbols or at the end of a line
                            if (flagSymb || tf.endLine || (rtfByte[tf.posRtf] != '{' && rtfByte[tf.posRtf] != '}'))
                            {
                                // Inside a \pict group, the image data bytes up to the group end
                                // are copied into the record (CR, LF and zero skipped), then the
                                // pen moves by the image's drawn width.
                                if (tf.imageWrite && (tf.arImage.Count > 0))
                                {
                                    while (((ImgStruct)tf.arImage[tf.arImage.Count - 1]).ePosRtf > tf.posRtf)
                                    {
                                        if (rtfByte[tf.posRtf] != '\n' && rtfByte[tf.posRtf] != '\r' && rtfByte[tf.posRtf] != '\r' && rtfByte[tf.posRtf] != 0)
                                        {
                                            ((ImgStruct)tf.arImage[tf.arImage.Count - 1]).image.Add(rtfByte[tf.posRtf]);
                                        }
                                        tf.posRtf += 1;
                                    }
                                    tf.imageWrite = false;
                                    pp.curx += ((ImgStruct)tf.arImage[tf.arImage.Count - 1]).dposx;
                                    // The first image on a line is always placed; a later one that
                                    // would cross the right margin sends parsing back to 6 bytes
                                    // before its \pict position and ends the line, so the image
                                    // starts the next line.
                                    if (tf.imageWriteWidth)
                                    {
                                        // The tallest image on the line is kept; Parse lowers cury
                                        // by it.
                                        if (tf.maxImageHeigth < ((ImgStruct)tf.arImage[tf.arImage.Count - 1]).dposy)
                                        {
                                            tf.maxImageHeigth = ((ImgStruct)tf.arImage[tf.arImage.Count - 1]).dposy;
                                        }
                                        if (newLine != null)
                                        {
                                            newLine.Add(PaintImage(xref, img, tf));
                                        }

                                        tf.imageWriteWidth = false;
                                        continue;
                                    }
                                    else
                                    {
                                        if (pp.curx + tf.pageRi > pp.pageWidth - pp.pageMarginRight)
                                        {
                                            coordEnterRtf = tf.startPosRtfImage - 6;
                                            tf.posRtf = tf.startPosRtfImage - 6;

                                            tf.endLine = true;
                                            tf.endLinePar = true;
                                            tf.imageWriteWidth = false;
                                        }
                                        else
                                        {
                                            if (tf.maxImageHeigth < ((ImgStruct)tf.arImage[tf.arImage.Count - 1]).dposy)
                                            {
                                                tf.maxImageHeigth = ((ImgStruct)tf.arImage[tf.arImage.Count - 1]).dposy;
                                            }
                                            if (newLine != null)
                                            {
                                                newLine.Add(PaintImage(xref, img, tf));
                                            }

                                            tf.imageWriteWidth = false;
                                            continue;
                                        }
                                    }
                                }

                                // Nothing is printed while inside a header or footer group.
                                if (tf.headerFooterWrite == -1)
                                {
                                    // Spaces print only after a visible character on this line, or
                                    // when a paragraph end asked to keep one.
                                    if ((rtfByte[tf.posRtf] != ' ' || tf.deleteSpaceBeginLine != 0))
                                    {
                                        if ((rtfByte[tf.posRtf] != ' ' && !tf.endLine && !tf.endLinePar))
                                        {
                                            tf.deleteSpaceBeginLine = 1;
                                        }

                                        // A link broken over lines: once its current segment has
                                        // an end but the group continues, a new segment starts at
                                        // the pen.
                                        if (((UrlStruct)tf.arUrlAddres[tf.arUrlAddres.Count - 1]).eposx != 0 && ((UrlStruct)tf.arUrlAddres[tf.arUrlAddres.Count - 1]).posClose > tf.posRtf)
                                        {
                                            UrlStruct UrlTmp = new UrlStruct(((UrlStruct)tf.arUrlAddres[tf.arUrlAddres.Count - 1]).UrlAddres, pp.curx, 0, pp.cury, 0, ((UrlStruct)tf.arUrlAddres[tf.arUrlAddres.Count - 1]).posClose);
                                            tf.arUrlAddres.Add(UrlTmp);
                                        }

                                        // Shading and highlight runs reset at the end of the
                                        // previous line restart at the first printed character.
                                        if (((ColorBkStruct)tf.arColorBk[GetCBk(tf)]).bposx == 0)
                                        {
                                            ((ColorBkStruct)tf.arColorBk[GetCBk(tf)]).bposx = pp.curx;
                                            ((ColorBkStruct)tf.arColorBk[GetCBk(tf)]).bposy = pp.cury;
                                            ((ColorBkStruct)tf.arColorBk[GetCBk(tf)]).dposy = -tf.maxHeigthLine;
                                        }

                                        if (((ColorBkStruct)tf.arColorBk2[GetCBk2(tf)]).bposx == 0)
                                        {
                                            ((ColorBkStruct)tf.arColorBk2[GetCBk2(tf)]).bposx = pp.curx;
                                            ((ColorBkStruct)tf.arColorBk2[GetCBk2(tf)]).bposy = pp.cury;
                                            ((ColorBkStruct)tf.arColorBk2[GetCBk2(tf)]).dposy = -tf.maxHeigthLine;
                                        }

                                        // The font name is taken when a string is about to open;
                                        // AddPosX_Width needs it for widths.
                                        if (operatorBTflag && !tf.endLine)
                                        {
                                            tf.fontNamePdf = ((FontOne)f.GetFontByNum(xref, tf)).fnamePdf;
                                        }

                                        // A space, or a hex escape for a space: the measuring pass
                                        // counts it; the writing pass of a justified line adds
                                        // tf.spaceWidth to the pen and restarts the string at the
                                        // new position.
                                        if ((rtfByte[tf.posRtf] == ' ') || ReadHex(keyWord, 2, 2) == ' ')
                                        {
                                            if (!tf.endLine)
                                            {
                                                if (newLine == null)
                                                {
                                                    if (!spaceBefore)
                                                    {
                                                        spaceBefore = true;
                                                        spaceFlag = spaceCount;
                                                    }
                                                    spaceCount++;
                                                }
                                                else
                                                {
                                                    if (tf.alignmentText == 4) // Paragraph width the entire page - если выводится в ту строчку
                                                    {
                                                        if (tf.spaceWidth >= 0)
                                                        {
                                                            pp.curx += tf.spaceWidth;
                                                        }
                                                        if (!operatorBTflag)
                                                        {
                                                            newLine.Add(OutPutTextToNewCurX(xref, f, c, tf, pp)); // смещение
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // Opens a string with the current font, size, color and
                                        // position before the first printed character.
                                        if ((operatorBTflag == true) && (!tf.endLine))
                                        {
                                            if (newLine != null)
                                            {
                                                newLine.Add(OpenProp(xref, f, c, tf, pp));
                                            }

                                            operatorBTflag = false;
                                        }


                                        // charAdd is the character's width; super- and subscript
                                        // widths are divided by 1.6 as in OpenProp. widthIdle
                                        // holds the width added since the last space, which Parse
                                        // uses to leave out the unfinished word when computing the
                                        // alignment offset.
                                        if (!tf.endLine)
                                        {
                                            if (flagHexSymb)
                                            {
                                                charAdd = AddPosX_Width(((byte)(ReadHex(keyWord, 2, 2))), tf);
                                            }
                                            else
                                            {
                                                charAdd = AddPosX_Width(rtfByte[tf.posRtf], tf);
                                            }


                                            if (((PosStruct)tf.arSuperSub[tf.arSuperSub.Count - 1]).item != 1) { charAdd = (float)charAdd / 1.6f; }

                                            pp.curx += charAdd;
                                            tf.widthIdle += charAdd;
                                        }

                                        // The end of the last printed word moves with each
                                        // character.
                                        if ((rtfByte[tf.posRtf] != ' ' || ReadHex(keyWord, 2, 2) != ' '))
                                        {
                                            spaceBefore = false;
                                            tf.posEndWordPdf = pp.curx; // Set the width of a correct line
                                            spaceCountMax = spaceFlag;
                                        }

                                        // coordEnterRtf records the last break opportunity (a
                                        // space or line end); a wrapped line restarts after it.
                                        if ((rtfByte[tf.posRtf] == ' ') || (ReadHex(keyWord, 2, 2) == ' ') || tf.endLine)
                                        {
                                            if (spaceCountMax == 0)
                                            {
                                                coordEnterRtf--;
                                            }
                                            coordEnterRtf = tf.posRtf; // We remember the line breaks                                                
                                            if (!spaceBefore)
                                            {
                                                tf.widthIdle = 0;
                                            }
                                        }

                                        // The last byte of the range ends the line.
                                        if ((tf.posRtf == posEnd - 1))
                                        {
                                            tf.endLine = true;
                                        }

                                        // Outline for the image width
                                        if ((tf.imageWriteWidth && !tf.endLine && tf.posRtf != posEnd - 1))
                                        {
                                            tf.imageWriteWidth = false;
                                        }
                                        else if (((pp.curx + tf.pageRi > pp.pageWidth - pp.pageMarginRight) && (newLine == null)) || tf.endLine || (tf.posRtf == posEnd - 1))
                                        {
                                            // Backward 
                                            if (pp.curx + tf.pageRi > pp.pageWidth - pp.pageMarginRight)
                                            {
                                                if (!tf.endLine)
                                                {
                                                    if (flagHexSymb)
                                                    {
                                                        charAdd = AddPosX_Width(((byte)(ReadHex(keyWord, 2, 2))), tf);
                                                    }
                                                    else
                                                    {
                                                        charAdd = AddPosX_Width(rtfByte[tf.posRtf], tf);
                                                    }
                                                }

                                                if (((PosStruct)tf.arSuperSub[tf.arSuperSub.Count - 1]).item != 1) { charAdd = (float)charAdd / 1.6f; }
                                                pp.curx -= charAdd;
                                                tf.widthIdle -= charAdd;
                                            }

                                            // A link still open at the line end gets its segment
                                            // end at the pen.
                                            if (((UrlStruct)tf.arUrlAddres[tf.arUrlAddres.Count - 1]).posClose > tf.posRtf)
                                            {
                                                ((UrlStruct)tf.arUrlAddres[tf.arUrlAddres.Count - 1]).eposx = pp.curx;
                                                ((UrlStruct)tf.arUrlAddres[tf.arUrlAddres.Count - 1]).eposy = tf.maxHeigthLine;
                                            }

                                            // A highlight still open is closed at the pen, and a
                                            // fresh run with the same color and group end (shading
                                            // 10000, zero geometry) is pushed to continue on the
                                            // next line.
                                            if (((ColorBkStruct)tf.arColorBk[GetCBk(tf)]).dposx == 0)
                                            {
                                                ((ColorBkStruct)tf.arColorBk[GetCBk(tf)]).dposx = (pp.curx) - (((ColorBkStruct)tf.arColorBk[GetCBk(tf)]).bposx);
                                                ColorBkStruct Ctmp = new ColorBkStruct(((ColorBkStruct)tf.arColorBk[GetCBk(tf)]).color, 10000, 0, 0, 0, 0, ((ColorBkStruct)tf.arColorBk[GetCBk(tf)]).posClose);
                                                tf.arColorBk.Add(Ctmp);
                                            }

                                            // Character shading stops at the end of the last word
                                            // instead of at the pen.
                                            if (((ColorBkStruct)tf.arColorBk2[GetCBk2(tf)]).dposx == 0)
                                            {
                                                ((ColorBkStruct)tf.arColorBk2[GetCBk2(tf)]).dposx = (tf.posEndWordPdf) - (((ColorBkStruct)tf.arColorBk2[GetCBk2(tf)]).bposx);
                                                ColorBkStruct Ctmp = new ColorBkStruct(((ColorBkStruct)tf.arColorBk2[GetCBk2(tf)]).color, 10000, 0, 0, 0, 0, ((ColorBkStruct)tf.arColorBk2[GetCBk2(tf)]).posClose);
                                                tf.arColorBk2.Add(Ctmp);
                                            }

                                            // Each active underline is split: this line's part is
                                            // finished, and a new active entry from the left
                                            // margin carries on with the same group end.
                                            for (int i = tf.arUline.Count - 1; i >= 0; i--)
                                            {
                                                if (((PosStruct)tf.arUline[i]).item == 1)
                                                {
                                                    ((PosStruct)tf.arUline[i]).item = 3;
                                                    tf.arUline.Add(new PosStruct(pp.pageMarginLeft, ((PosStruct)tf.arUline[i]).epos, 1));
                                                }
                                            }

                                            if (!operatorBTflag)
                                            {
                                                if (newLine != null) { newLine.Add(CloseProp(c, pp, tf)); }
                                                operatorBTflag = true;
                                            }
                                            // Parsing resumes after the last break, so a word cut
                                            // at the margin is read again on the next line; with
                                            // no break and no spaces, the writing pass steps back
                                            // one byte.
                                            if (coordEnterRtf != 0)
                                            {
                                                tf.posRtf = coordEnterRtf;
                                            }
                                            else
                                            {
                                                if ((spaceCountMax == 0 && (newLine != null)))
                                                {
                                                    tf.posRtf -= 1;
                                                }
                                            }
                                            if (newLine != null) { newLine.Add(PaintUl(tf, pp)); }
                                            // Hands the space count to Parse through the
                                            // TextFormat, since the measuring copy is what Parse
                                            // reads.
                                            tf.spaceWidth = spaceCountMax;

                                            // 1 tells Parse the line ended before posEnd.
                                            return 1;
                                        }

                                        // Line metrics: the largest font size, the largest raise
                                        // and the deepest lowering (maxDnAdd is 0 or negative).
                                        if (tf.maxHeigthLine < ((PosStruct)tf.arFs[tf.arFs.Count - 1]).item)
                                        {
                                            tf.maxHeigthLine = ((PosStruct)tf.arFs[tf.arFs.Count - 1]).item;
                                        }

                                        if (tf.maxUpAdd < ((PosStruct)tf.arUpDn[tf.arUpDn.Count - 1]).item)
                                        {
                                            tf.maxUpAdd = ((PosStruct)tf.arUpDn[tf.arUpDn.Count - 1]).item;
                                        }

                                        if (tf.maxDnAdd > ((PosStruct)tf.arUpDn[tf.arUpDn.Count - 1]).item)
                                        {
                                            tf.maxDnAdd = ((PosStruct)tf.arUpDn[tf.arUpDn.Count - 1]).item;
                                        }

                                        // These bytes are preceded by a backslash in the PDF
                                        // string; parentheses and backslash would otherwise end or
                                        // corrupt the literal string.
                                        if (rtfByte[tf.posRtf] == '(' || rtfByte[tf.posRtf] == ')' || rtfByte[tf.posRtf] == '{' || rtfByte[tf.posRtf] == '}' || rtfByte[tf.posRtf] == '\\' || rtfByte[tf.posRtf] == '[' || rtfByte[tf.posRtf] == ']' || rtfByte[tf.posRtf] == '<' || rtfByte[tf.posRtf] == '>' || rtfByte[tf.posRtf] == '%' || rtfByte[tf.posRtf] == ')')
                                        {
                                            if (newLine != null) { newLine.Add("\\"); }
                                        }

                                        // Hex characters are written as a three-digit octal
                                        // escape: 'e9 is 233, written as \351.
                                        if (flagHexSymb)
                                        {
                                            if (newLine != null)
                                            {
                                                newLine.Add("\\");
                                                newLine.Add(Convert.ToString((int)(ReadHex(keyWord, 2, 2)), 8));
                                            }
                                        }
                                        else
                                        {
                                            if (newLine != null) { newLine.Add(rtfByte[tf.posRtf]); }
                                        }

                                        // The pending-symbol marks apply to a single character
                                        // only.
                                        flagHexSymb = false;
                                        flagSymb = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The range ended without a width break: the same closing steps as a wrapped line
            // follow.
            tf.spaceWidth = spaceCountMax;

            if (((UrlStruct)tf.arUrlAddres[tf.arUrlAddres.Count - 1]).posClose > tf.posRtf)
            {
                ((UrlStruct)tf.arUrlAddres[tf.arUrlAddres.Count - 1]).eposx = pp.curx;
                ((UrlStruct)tf.arUrlAddres[tf.arUrlAddres.Count - 1]).eposy = tf.maxHeigthLine;
            }

            if (((ColorBkStruct)tf.arColorBk[GetCBk(tf)]).dposx == 0)
            {
                ((ColorBkStruct)tf.arColorBk[GetCBk(tf)]).dposx = (pp.curx) - (((ColorBkStruct)tf.arColorBk[GetCBk(tf)]).bposx);
                ColorBkStruct Ctmp = new ColorBkStruct(((ColorBkStruct)tf.arColorBk[GetCBk(tf)]).color, 10000, 0, 0, 0, 0, ((ColorBkStruct)tf.arColorBk[GetCBk(tf)]).posClose);
                tf.arColorBk.Add(Ctmp);
            }

            if (((ColorBkStruct)tf.arColorBk2[GetCBk2(tf)]).dposx == 0)
            {
                ((ColorBkStruct)tf.arColorBk2[GetCBk2(tf)]).dposx = (tf.posEndWordPdf) - (((ColorBkStruct)tf.arColorBk2[GetCBk2(tf)]).bposx);
                ColorBkStruct Ctmp = new ColorBkStruct(((ColorBkStruct)tf.arColorBk2[GetCBk2(tf)]).color, 10000, 0, 0, 0, 0, ((ColorBkStruct)tf.arColorBk2[GetCBk2(tf)]).posClose);
                tf.arColorBk2.Add(Ctmp);
            }

            for (int i = tf.arUline.Count - 1; i >= 0; i--)
            {
                if (((PosStruct)tf.arUline[i]).item == 1)
                {
                    ((PosStruct)tf.arUline[i]).item = 3;
                    tf.arUline.Add(new PosStruct(pp.pageMarginLeft, ((PosStruct)tf.arUline[i]).epos, 1));
                }
            }

            if (!operatorBTflag)
            {
                if (newLine != null) { newLine.Add(CloseProp(c, pp, tf)); }
                operatorBTflag = true;
            }

            // Rewinds to the last break, as for a wrapped line.
            if (coordEnterRtf != 0)
            {
                tf.posRtf = coordEnterRtf;
            }
            else
            {
                if (spaceCountMax == 0 && (newLine != null))
                {
                    tf.posRtf -= 1;
                }
            }

            if (newLine != null) { newLine.Add(PaintUl(tf, pp)); }
            tf.spaceWidth = spaceCountMax;

            // 2 tells Parse the text up to posEnd has been handled.
            return 2;
        }



        // Returns 1 when the page is full and the rest goes to a new page,
        // 2 when the text up to posEnd has been written.
        public int Parse(XRef xref, byte[] rtfByte, Fonts f, Colors c, Pictures img, PageProperties pp, TextFormat tf, int posEnd, eTextStyle ts, ePageStyle ps)
        {
            // Each call starts a fresh content stream, fresh tables and a new text object; tbl
            // must exist before ParseLineCorrect runs.
            toStream.Clear();
            tbl = new Table();
            tbls = new Table();
            tf.endPage = false;
            // ppTmp and tfTmp are the copies that the measuring pass may change without touching
            // the real state.
            PageProperties ppTmp = new PageProperties(pp);
            TextFormat tfTmp = new TextFormat();
            toStream.Add("BT \r");
            int endResult = 0;
            // True until a line has been written on this page in the page-continuing branch; a
            // line that does not fit is still written while it is true.
            tf.imageWriteHeigth = true;

            // Main Cicl
            while (tf.posRtf < posEnd - 2)
            {
                // Per-line metrics reset; the line height starts at the current font size.
                tf.maxHeigthLine = ((PosStruct)tf.arFs[tf.arFs.Count - 1]).item;
                tf.maxUpAdd = 0;
                tf.maxDnAdd = 0;
                tf.posStartLine = 0;
                tf.maxImageHeigth = 0;
                tf.widthIdle = 0;

                // The measuring pass works on copies refreshed from the real state for every line.
                tfTmp.TextFormatCopy(tf);
                ppTmp.PagePropertiesCopy(pp);

                // The first line of a paragraph gets the first-line indent; every line gets the
                // left indent.
                if (tf.endLinePar)
                {
                    tfTmp.posStartLine += ((PosStruct)tf.arFi[tf.arFi.Count - 1]).item;
                }
                tfTmp.posStartLine += tf.pageLi;

                // view12 1 lets table words build rows while measuring; view12 2 replays them for
                // drawing from the restored table.
                tbls.TableCopy(tbl);
                tbl.view12 = 1;
                endResult = ParseLineCorrect(xref, rtfByte, posEnd, f, c, img, ppTmp, tfTmp, null, ts, ps);
                tbl.view12 = 2;
                int s = tbls.r;
                tbl.TableCopy(tbls);
                tbl.r = s;

                // Space after the paragraph comes from the real state, not the measured copy.
                tfTmp.lineSpacingAfterPar = tf.lineSpacingAfterPar;

                tf.posStartLine = 0;
                tf.spaceWidth = tfTmp.spaceWidth;

                // Right (3) and centre (2) offset: page width minus right margin, right indent and
                // measured pen, plus widthIdle, minus 3. Example: page 612, margin 72, pen 400,
                // widthIdle 0 gives 137 for right and 68.5 for centre.
                if (tf.alignmentText == 2 || tf.alignmentText == 3)
                {
                    tf.posStartLine = ppTmp.pageWidth - ppTmp.pageMarginRight - tf.pageRi - ppTmp.curx + tfTmp.widthIdle - 3;
                }

                if (tf.alignmentText == 2)
                {
                    tf.posStartLine = tf.posStartLine / 2;
                }

                // Justify: extra width per space is the leftover width divided by the space count,
                // e.g. 30 points over 6 spaces gives 5; the last line of a paragraph or of the
                // range is not stretched.
                if (tf.alignmentText == 4) // Paragraph width the entire page - если выводится не в ту строчку
                {
                    tf.posStartLine = 0;
                    if (tfTmp.spaceWidth <= 0)
                    {
                        tfTmp.spaceWidth = 1;
                    }

                    if ((!tfTmp.endLinePar) && (endResult != 2))
                    {
                        tf.spaceWidth = (float)((ppTmp.pageWidth - ppTmp.pageMarginRight - tfTmp.pageRi - ppTmp.curx + tfTmp.widthIdle) / tfTmp.spaceWidth);
                    }

                    if (tfTmp.endLinePar)
                    {
                        tf.spaceWidth = 0;
                    }
                }


                // Indents are added after the alignment offset, so they shift aligned lines too.
                if (tf.endLinePar)
                {
                    tf.posStartLine += ((PosStruct)tf.arFi[tf.arFi.Count - 1]).item;
                }

                tf.posStartLine += tf.pageLi;
                // The written line uses the metrics found while measuring.
                tf.maxHeigthLine = tfTmp.maxHeigthLine;
                tf.maxUpAdd = tfTmp.maxUpAdd;
                tf.maxDnAdd = tfTmp.maxDnAdd;
                tf.maxImageHeigth = tfTmp.maxImageHeigth;

                // A line with an image moves the pen up by three quarters of a line, then down by
                // the image height.
                if (tf.maxImageHeigth > 0)
                {
                    pp.cury += 0.75f * (1.29f * (tf.lineSpacing > 0 ? tf.maxHeigthLine * (0 + tf.lineSpacing) : tf.maxHeigthLine - tf.lineSpacing));
                }
                pp.cury -= tf.maxImageHeigth;

                // Выводим линию - эмулируем порядок записи символов - слева направо
                if (endResult == 2)
                {
                    // The whole rest fits on this line: right and centre offsets are recomputed
                    // from the measured pen with 0.6 × font size as an allowance.
                    if (tf.alignmentText == 2 || tf.alignmentText == 3)
                    {
                        tf.posStartLine = (float)ppTmp.pageWidth - ppTmp.curx - ppTmp.pageMarginRight - (float)(((PosStruct)tfTmp.arFs[tfTmp.arFs.Count - 1]).item * 0.6) - 3; // выравнивание по правой границе   0.6 - экспериментально
                    }

                    if (tf.alignmentText == 2)
                    {
                        tf.posStartLine = tf.posStartLine / 2;// выравнивание по центру
                    }

                    // Writes the line for real into toStream, then places backgrounds under it and
                    // closes the text object.
                    ParseLineCorrect(xref, rtfByte, posEnd, f, c, img, pp, tf, toStream, ts, ps);

                    tf.spaceWidth = 0;
                    tfTmp.spaceWidth = 0;
                    toStream.Add(PaintBackgraund(tf, pp, c, toStream));
                    toStream.Add("ET \r");

                    // Space after the paragraph only when this line ends it.
                    if ((tfTmp.lineSpacingAfterPar > 0) && (tf.endLinePar))
                    {
                        pp.cury -= tfTmp.lineSpacingAfterPar;
                    }
                    pp.cury -= 1.29f * (tf.lineSpacing > 0 ? tf.maxHeigthLine * (0 + tf.lineSpacing) : (0 - tf.lineSpacing / 1.29f));
                    pp.cury -= -tf.maxDnAdd;
                    pp.cury -= tf.maxUpAdd;

                    return 2;
                }


                // Выводим линию - эмулируем порядок записи символов - справо налево
                if (endResult == 1)// Закончили страницу - и для обтекания - записываем в поток пишемый позже
                {
                    // Space before the paragraph applies to its first line, on both the real and
                    // the measured pen.
                    if (tf.lineSpacingBeforePar > 0 && tf.endLinePar)
                    {
                        pp.cury -= tf.lineSpacingBeforePar;
                        ppTmp.cury -= tfTmp.lineSpacingBeforePar;
                    }

                    // The line fits when the measured pen, less the lowering, image height and
                    // 1.29 × size × (lineSpacing + 0.2), stays at or above the bottom margin and
                    // no page break was asked for. Example: cury 100, size 12, single spacing: 100
                    // - 18.58 = 81.42, which fits a margin of 72.
                    if (tfTmp.endPage == false && (ppTmp.cury - -tf.maxDnAdd - tfTmp.maxImageHeigth - 1.29 * (tfTmp.lineSpacing > 0 ? tfTmp.maxHeigthLine * (0.2 + tfTmp.lineSpacing) : tfTmp.maxHeigthLine - tfTmp.lineSpacing)) >= ppTmp.pageMarginBottom)
                    {

                        // Writes the line up to where the measuring pass stopped.
                        ParseLineCorrect(xref, rtfByte, tfTmp.posRtf, f, c, img, pp, tf, toStream, ts, ps);


                        tf.imageWriteHeigth = false;
                        tf.spaceWidth = 0;
                        tfTmp.spaceWidth = 0;
                        // Cell bottoms found while writing are copied into tbls, so the next
                        // measuring pass starts from them.
                        for (int i = 0; i < tbl.arTrow.Count; i++)
                        {
                            for (int ii = 0; ii < ((ArrayList)tbl.arTrow[i]).Count; ii++)
                            {
                                ((Cell)((ArrayList)(tbls.arTrow[i]))[ii]).y2 = ((Cell)((ArrayList)(tbl.arTrow[i]))[ii]).y2;
                            }
                        }

                        if ((tfTmp.lineSpacingAfterPar > 0) && (tf.endLinePar))
                        {
                            pp.cury -= tfTmp.lineSpacingAfterPar;
                        }
                        pp.cury -= 1.29f * (tf.lineSpacing > 0 ? tf.maxHeigthLine * (0 + tf.lineSpacing) : (0 - tf.lineSpacing / 1.29f));
                        pp.cury -= -tf.maxDnAdd;
                        pp.cury -= tf.maxUpAdd;
                    }
                    else
                    {
                        // The page is full: the line is still written when nothing has been
                        // written on the page yet or a page break was asked for, otherwise it is
                        // left for the next page.
                        if (tf.imageWriteHeigth || tfTmp.endPage)
                        {
                            ParseLineCorrect(xref, rtfByte, tfTmp.posRtf, f, c, img, pp, tf, toStream, ts, ps);
                        }

                        toStream.Add(PaintBackgraund(tf, pp, c, toStream));
                        tf.spaceWidth = 0;
                        tfTmp.spaceWidth = 0;
                        // The pen returns to the top of the page for the next call; 1 tells the
                        // caller to start a new page.
                        pp.cury = pp.pageHeight - pp.pageMarginTop; // для новой страницы
                        toStream.Add("ET \r");

                        return 1;
                    }
                }
            }
            // The loop ran out of range without a return: backgrounds are placed, the text object
            // is closed and 2 is returned.
            toStream.Add(PaintBackgraund(tf, pp, c, toStream));
            toStream.Add("ET \r");

            return 2;
        }
    }
}
