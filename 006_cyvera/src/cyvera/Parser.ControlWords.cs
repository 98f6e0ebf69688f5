/*
 * Interprets a single RTF control word for the layout parser by testing the token's bytes in one
 * long chain of checks, where the first match wins and the fallback returns NotHandled. Most
 * branches push an entry onto a TextFormat stack (bold, italic, font, colour, size, underline,
 * background and others), paired with the enclosing group's close from GetPosClose. Others set
 * single fields for shapes, pictures, footnotes, links and page numbers. Table words drive the
 * parser's tbl object, which builds cell geometry when tbl.view12 is 1 and only steps its row and
 * column counters when it is 2, while tbl.flag tracks whether a row is open. Several branches move
 * format.posRtf, and some re-enter parsing: footnotes run a child Parser, the field-instruction
 * scan calls ParseToken per byte, and table rows found ahead are parsed with ParseLineCorrect
 * before posRtf is restored.
 */
using System;
using System.IO;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;

using PrivovanSoft.RenlaZa;

namespace cyvera
{
    public partial class Parser
    {
        /// <summary>
        /// buffer holds the whole document and BufferRtfParse the current token, with the word from
        /// index 1 and a zero byte after its last byte, which the hex and 126 branches rely on;
        /// format.posRtf points into buffer at this token. The ControlResult returned says whether
        /// symbolPdf, the token or valueUnicod is ready, or whether the group is skipped, handled
        /// or left. The tests are ordered so a longer or more specific sequence comes before a
        /// shorter one that shares its start, such as the form with 45 at index 2 ahead of the
        /// general 117 form.
        /// </summary>
        Parser.ControlResult ParseControlWord(byte[] buffer, byte[] BufferRtfParse,
            XRef xref, Fonts fonts, Colors colors, Pictures pictures, PageProperties pageProp, TextFormat format, CTextStyle textStyle, CPageStyle cPageStyle)
        {
            if (BufferRtfParse[1] == 114 && BufferRtfParse[2] == 113 && BufferRtfParse[3] == 117 &&
                BufferRtfParse[4] == 111 && BufferRtfParse[5] == 116 && BufferRtfParse[6] == 101 && IsNotLetter(BufferRtfParse[7]))
            {
                // symbolPdf is cleared so that only this one decoded symbol is emitted, and posRtf
                // steps back one byte, as the named-symbol branches further down also do.
                format.symbolPdf.Clear();
                format.symbolPdf.Add(StringDecoder.Decode("JwA="));
                format.posRtf--;
                return Parser.ControlResult.Symbol;
            }
            if (BufferRtfParse[1] == 98 && BufferRtfParse[2] == 117 && BufferRtfParse[3] == 108 &&
                BufferRtfParse[4] == 108 && BufferRtfParse[5] == 101 && BufferRtfParse[6] == 116 && IsNotLetter(BufferRtfParse[7]))
            {
                // The token is rewritten in place as a four-byte hex form and HexChar is returned,
                // so the hex-character path treats it as that escape; posRtf is not moved.
                BufferRtfParse[1] = 39;
                BufferRtfParse[2] = 57;
                BufferRtfParse[3] = 53;
                BufferRtfParse[4] = 32;
                return Parser.ControlResult.HexChar;
            }
            // Five bytes are compared with no IsNotLetter test after them, so any longer word that
            // starts with the same bytes is also rewritten to this hex form.
            if (BufferRtfParse[1] == 117 && BufferRtfParse[2] == 56 && BufferRtfParse[3] == 50 &&
                BufferRtfParse[4] == 51 && BufferRtfParse[5] == 48)
            {
                BufferRtfParse[1] = 39;
                BufferRtfParse[2] = 56;
                BufferRtfParse[3] = 53;
                BufferRtfParse[4] = 32;
                return Parser.ControlResult.HexChar;
            }

            // The form with 45 at index 2 must be tested before the general 117 branch below,
            // which would otherwise accept it. posRtf is walked back through buffer to the 92,117
            // pair where the word starts.
            if (BufferRtfParse[1] == 117 && BufferRtfParse[2] == 45 && IsNotLetter(BufferRtfParse[3]))
            {
                while (!(buffer[format.posRtf] == 92 && buffer[format.posRtf + 1] == 117))
                {
                    format.posRtf--;
                }
                // Three bytes past that pair skips the 92, the 117 and the 45, leaving posRtf on
                // the number that ReadInt reads.
                format.posRtf += 3;

                // The stored value is 65536 minus the number read, so a read of 3913 gives 61623.
                format.valueUnicod = 65536 - ReadInt(buffer, format.posRtf);
                // Steps over the bytes in the range 48 to 57 after the number's start, then back
                // one, so posRtf ends on the number's last byte.
                while (buffer[format.posRtf] >= 48 && buffer[format.posRtf] <= 57)
                {
                    format.posRtf++;
                }
                format.posRtf--;
                return Parser.ControlResult.Unicode;
            }

            if (BufferRtfParse[1] == 117  && IsNotLetter(BufferRtfParse[2]))
            {

                // Same backward walk to the 92,117 pair as above; two bytes further on the number
                // begins.
                while (!(buffer[format.posRtf] == 92 && buffer[format.posRtf + 1] == 117))
                {
                    format.posRtf--;
                }
                format.posRtf += 2;

                format.valueUnicod = ReadInt(buffer, format.posRtf);
                while (buffer[format.posRtf] >= 48 && buffer[format.posRtf] <= 57)
                {
                    format.posRtf++;

                }
                // When the byte after the number is not 32, posRtf steps back onto the number's
                // last byte; a 32 there is left under posRtf, so that single byte counts as part
                // of this token.
                if (buffer[format.posRtf] != 32)
                {
                    format.posRtf--;
                }
                return Parser.ControlResult.Unicode;
            }
            if (BufferRtfParse[1] == 39)
            {
                // Finds the token's terminating zero at index i. When i is 4 or less posRtf is
                // left alone; a longer token moves it back i - 4 bytes, so a zero at index 7 gives
                // posRtf -= 3 and only the first four bytes count as read.
                for (int i = 0; i < BufferRtfParse.Length; i++)
                {
                    if (BufferRtfParse[i] == 0)
                    {
                        if (i <= 4)
                        {
                            break;
                        }
                        format.posRtf -= (i - 4);
                        break;
                    }
                }

                return Parser.ControlResult.HexChar;
            }
            // This branch and the three after it each replace symbolPdf with one decoded symbol
            // for a token whose second byte is 123, 125, 92 or 32, and none of them moves posRtf.
            if (BufferRtfParse[1] == 123)
            {
                format.symbolPdf.Clear();
                format.symbolPdf.Add(StringDecoder.Decode("XAB7AA=="));
                return Parser.ControlResult.Symbol;
            }
            if (BufferRtfParse[1] == 125)
            {
                format.symbolPdf.Clear();
                format.symbolPdf.Add(StringDecoder.Decode("XAB9AA=="));
                return Parser.ControlResult.Symbol;
            }
            if (BufferRtfParse[1] == 92)
            {

                format.symbolPdf.Clear();
                format.symbolPdf.Add(StringDecoder.Decode("XABcAA=="));
                return Parser.ControlResult.Symbol;
            }
            if (BufferRtfParse[1] == 32)
            {
                format.symbolPdf.Clear();
                format.symbolPdf.Add(StringDecoder.Decode("IAA="));
                return Parser.ControlResult.Symbol;
            }
            // Six bytes are compared with no IsNotLetter check after them; like the first symbol
            // branch, posRtf steps back one.
            if (BufferRtfParse[1] == 101 && BufferRtfParse[2] == 110 && BufferRtfParse[3] == 100 
                && BufferRtfParse[4] == 97 && BufferRtfParse[5] == 115 && BufferRtfParse[6] == 104 ) // \endash
            {              
                 format.symbolPdf.Clear();
                 format.symbolPdf.Add(StringDecoder.Decode("LQA="));
                 format.posRtf--;
                return Parser.ControlResult.Symbol;
            }
            if (BufferRtfParse[1] == 126)
            {
                // Walks the token from index 2 up to its zero byte, moving posRtf back one per
                // byte, then once more; with two bytes after the 126, posRtf goes back three in
                // all.
                for (int i = 2; i < BufferRtfParse.Length; i++)
                {
                    if (BufferRtfParse[i] == 0)
                        break;
                    format.posRtf--;
                }
                format.symbolPdf.Clear();
                format.symbolPdf.Add(StringDecoder.Decode("IAA="));
                format.posRtf--;
                return Parser.ControlResult.Symbol;
            }
            // Pushes an arV entry that holds until the enclosing group's close.
            if (BufferRtfParse[1] == 118 && IsNotLetter(BufferRtfParse[2]))
            {
                // With 48 at index 2 the entry gets item 1 and the close found from posRtf; any
                // other byte there gives item 0 and the close found from posRtf + 1.
                if (BufferRtfParse[2] == 48)
                {
                    format.arV.Add(new PosStruct(format.posRtf, GetPosClose(format, format.posRtf), 1, 0));
                }
                else
                {
                    format.arV.Add(new PosStruct(format.posRtf, GetPosClose(format, format.posRtf + 1), 0, 0));
                }
                return Parser.ControlResult.Handled;
            }

            // headerTitlepg is set, but NotHandled is still returned to the caller.
            if (BufferRtfParse[1] == 116 && BufferRtfParse[2] == 105 && BufferRtfParse[3] == 116 && BufferRtfParse[4] == 108 &&
                BufferRtfParse[5] == 101 && BufferRtfParse[6] == 112 && BufferRtfParse[7] == 103 && IsNotLetter(BufferRtfParse[8]))
            {
                format.headerTitlepg = true;
                return Parser.ControlResult.NotHandled;
            }
            // This branch and the five after it match two six-byte base words and their variants
            // with one more byte at index 7; every one returns SkipGroup and changes no state.
            if (BufferRtfParse[1] == 104 && BufferRtfParse[2] == 101 && BufferRtfParse[3] == 97 && BufferRtfParse[4] == 100 && BufferRtfParse[5] == 101 &&
                 BufferRtfParse[6] == 114 && IsNotLetter(BufferRtfParse[7]))
            {

                return Parser.ControlResult.SkipGroup;
            }
            if (BufferRtfParse[1] == 102 && BufferRtfParse[2] == 111 && BufferRtfParse[3] == 111 && BufferRtfParse[4] == 116 && BufferRtfParse[5] == 101 &&
                BufferRtfParse[6] == 114 && IsNotLetter(BufferRtfParse[7]))
            {

                return Parser.ControlResult.SkipGroup;
            }
            if (BufferRtfParse[1] == 104 && BufferRtfParse[2] == 101 && BufferRtfParse[3] == 97 && BufferRtfParse[4] == 100 && BufferRtfParse[5] == 101 &&
                BufferRtfParse[6] == 114 && BufferRtfParse[7] == 114 && IsNotLetter(BufferRtfParse[8]))
            {

                return Parser.ControlResult.SkipGroup;
            }
            if (BufferRtfParse[1] == 102 && BufferRtfParse[2] == 111 && BufferRtfParse[3] == 111 && BufferRtfParse[4] == 116 && BufferRtfParse[5] == 101 &&
                BufferRtfParse[6] == 114 && BufferRtfParse[7] == 114 && IsNotLetter(BufferRtfParse[8]))
            {

                return Parser.ControlResult.SkipGroup;
            }
            if (BufferRtfParse[1] == 104 && BufferRtfParse[2] == 101 && BufferRtfParse[3] == 97 && BufferRtfParse[4] == 100 && BufferRtfParse[5] == 101 &&
                BufferRtfParse[6] == 114 && BufferRtfParse[7] == 108 && IsNotLetter(BufferRtfParse[8]))
            {

                return Parser.ControlResult.SkipGroup;
            }
            if (BufferRtfParse[1] == 102 && BufferRtfParse[2] == 111 && BufferRtfParse[3] == 111 && BufferRtfParse[4] == 116 && BufferRtfParse[5] == 101 &&
                BufferRtfParse[6] == 114 && BufferRtfParse[7] == 108 && IsNotLetter(BufferRtfParse[8]))
            {

                return Parser.ControlResult.SkipGroup;
            }
            if (BufferRtfParse[1] == 104 && BufferRtfParse[2] == 101 && BufferRtfParse[3] == 97 && BufferRtfParse[4] == 100 && BufferRtfParse[5] == 101 &&
                BufferRtfParse[6] == 114 && BufferRtfParse[7] == 102 && IsNotLetter(BufferRtfParse[8]))
            {

                return Parser.ControlResult.SkipGroup;
            }
            if (BufferRtfParse[1] == 102 && BufferRtfParse[2] == 111 && BufferRtfParse[3] == 111 && BufferRtfParse[4] == 116 && BufferRtfParse[5] == 101 &&
                BufferRtfParse[6] == 114 && BufferRtfParse[7] == 102 && IsNotLetter(BufferRtfParse[8]))
            {

                return Parser.ControlResult.SkipGroup;
            }
            // Lays out the footnote group at once: a FootNote is appended, a child Parser runs
            // over the group's bytes with copies of the format and page state, and the height the
            // child used is charged to the main format.
            if (BufferRtfParse[1] == 102 && BufferRtfParse[2] == 111 && BufferRtfParse[3] == 111 &&
                BufferRtfParse[4] == 116 && BufferRtfParse[5] == 110 && BufferRtfParse[6] == 111 && BufferRtfParse[7] == 116 && BufferRtfParse[8] == 101 && IsNotLetter(BufferRtfParse[9]))
            {
                format.arFootnote.Add(new FootNote());

                // The child works on a TextFormat copy and a new PageProperties built from
                // pageProp, so the main line's position and style stacks are not moved by the
                // footnote text.
                TextFormat localFormat = new TextFormat();
                localFormat.TextFormatCopy(format);
                PageProperties localPageProp = new PageProperties(pageProp);
                Parser pars = new Parser();
                int posCloseFootnote = GetPosClose(format, format.posRtf);
                // The copy's y start, posEndY, is set to the real bottom margin, and its own
                // bottom margin to -100000, far outside the page.
                localFormat.FootnoteWrite = true;
                localFormat.posEndY = pageProp.pageMarginBottom;
                localPageProp.pageMarginBottom = -100000;

                // Each of arBold, arItalic, arColorBk, arUpDn, arExpnd and arSuperSub is cut back
                // to its first entry, so the footnote starts from the base styles instead of those
                // active at the reference.
                while (localFormat.arBold.Count > 1)
                {
                    localFormat.arBold.RemoveAt(1);
                }
                while (localFormat.arItalic.Count > 1)
                {
                    localFormat.arItalic.RemoveAt(1);
                }



                while (localFormat.arColorBk.Count > 1)
                {
                    localFormat.arColorBk.RemoveAt(1);
                }
                while (localFormat.arUpDn.Count > 1)
                {
                    localFormat.arUpDn.RemoveAt(1);
                }
                while (localFormat.arExpnd.Count > 1)
                {
                    localFormat.arExpnd.RemoveAt(1);
                }
                while (localFormat.arSuperSub.Count > 1)
                {
                    localFormat.arSuperSub.RemoveAt(1);
                }

                // The child starts at the left margin with pageLi 0 and at y = posEndY.
                localPageProp.curx = pageProp.pageMarginLeft;
                localFormat.pageLi = 0;
                localPageProp.cury = localFormat.posEndY;
                // cury before the parse minus cury after it is the height used; a start of 72 and
                // an end of 48 give 24.
                float addYFootnote = localPageProp.cury;
                // Parses up to the footnote group's close, passing a new Table.
                pars.Parse(xref, buffer, fonts, colors, pictures, localPageProp, localFormat, posCloseFootnote, textStyle, cPageStyle, new Table());
                addYFootnote -= localPageProp.cury;

                ((FootNote)(format.arFootnote[format.arFootnote.Count - 1])).addUpY = addYFootnote;
                // The used height is stored as addUpY on the FootNote and added to the main
                // format's posEndY, so later footnotes start from the new value.
                format.posEndY += addYFootnote;
                ((FootNote)(format.arFootnote[format.arFootnote.Count - 1])).Stream.Add(pars.toStream);
                format.numFootnote++;
                // Copies the arPos entries of the last FootNote in the child's format; that list
                // must hold at least one FootNote.
                for (int i = 0; i < ((FootNote)(localFormat.arFootnote[localFormat.arFootnote.Count - 1])).arPos.Count; i++)
                {
                    ((FootNote)(format.arFootnote[format.arFootnote.Count - 1])).arPos.Add(((FootNote)(localFormat.arFootnote[localFormat.arFootnote.Count - 1])).arPos[i]);
                }
                // SkipGroup is returned because the child parser has already consumed the group's
                // content.
                return Parser.ControlResult.SkipGroup;
            }

            // Emits the current numFootnote as text followed by a decoded symbol; unlike the other
            // symbol branches it appends without clearing symbolPdf, then steps posRtf back one.
            if (BufferRtfParse[1] == 99 && BufferRtfParse[2] == 104 && BufferRtfParse[3] == 102 && BufferRtfParse[4] == 116
                && BufferRtfParse[5] == 110 && IsNotLetter(BufferRtfParse[6]))
            {
                format.symbolPdf.Add(format.numFootnote.ToString());
                format.symbolPdf.Add(StringDecoder.Decode("IAA="));
                format.posRtf -= 1;
                return Parser.ControlResult.Symbol;
            }

            // Returns Handled and changes nothing.
            if (BufferRtfParse[1] == 115 && BufferRtfParse[2] == 104 && BufferRtfParse[3] == 112 && BufferRtfParse[4] == 114 &&
                BufferRtfParse[5] == 115 && BufferRtfParse[6] == 108 && BufferRtfParse[7] == 116 && IsNotLetter(BufferRtfParse[8]))
            {
                return Parser.ControlResult.Handled;
            }
            
            // shpGrpPosClose keeps the farthest group close seen, so an inner group never shrinks
            // it; the paragraph branches compare posRtf with it to tell whether they lie inside.
            if (BufferRtfParse[1] == 115 && BufferRtfParse[2] == 104 && BufferRtfParse[3] == 112 && BufferRtfParse[4] == 103 &&
                BufferRtfParse[5] == 114 && BufferRtfParse[6] == 112 && IsNotLetter(BufferRtfParse[7]))
            {
                if (format.shpGrpPosClose < GetPosClose(format, format.posRtf))
                {
                    format.shpGrpPosClose = GetPosClose(format, format.posRtf);

                }
                return Parser.ControlResult.Handled;
            }
            
            // Reads the property name that follows at posRtf + 1 in buffer and records it as a
            // shpGrpName code for the value branch below: 1 to 4 for the four group bounds, 10,
            // 18, 19, 20 and 22. The compared byte runs differ for every code, so at most one test
            // matches, and the name group is skipped either way.
            if (BufferRtfParse[1] == 115 && BufferRtfParse[2] == 110 && IsNotLetter(BufferRtfParse[3]))
            {                
                if (buffer[format.posRtf + 1] == 114 && buffer[format.posRtf + 2] == 101 && buffer[format.posRtf + 3] == 108 &&
                    buffer[format.posRtf + 4] == 76 && buffer[format.posRtf + 5] == 101 && buffer[format.posRtf + 6] == 102 &&
                    buffer[format.posRtf + 7] == 116 && IsNotLetter(buffer[format.posRtf + 8]))
                {
                    format.shpGrpName = 1;
                }
                if (buffer[format.posRtf + 1] == 114 && buffer[format.posRtf + 2] == 101 && buffer[format.posRtf + 3] == 108 &&
                    buffer[format.posRtf + 4] == 84 && buffer[format.posRtf + 5] == 111 && buffer[format.posRtf + 6] == 112 &&
                    IsNotLetter(buffer[format.posRtf + 7]))
                {
                    format.shpGrpName = 2;
                }
                if (buffer[format.posRtf + 1] == 114 && buffer[format.posRtf + 2] == 101 && buffer[format.posRtf + 3] == 108 &&
                    buffer[format.posRtf + 4] == 82 && buffer[format.posRtf + 5] == 105 && buffer[format.posRtf + 6] == 103 &&
                    buffer[format.posRtf + 7] == 104 && buffer[format.posRtf + 8] == 116 && IsNotLetter(buffer[format.posRtf + 9]))
                {
                    format.shpGrpName = 3;
                }
                if (buffer[format.posRtf + 1] == 114 && buffer[format.posRtf + 2] == 101 && buffer[format.posRtf + 3] == 108 &&
                    buffer[format.posRtf + 4] == 66 && buffer[format.posRtf + 5] == 111 && buffer[format.posRtf + 6] == 116 &&
                    buffer[format.posRtf + 7] == 116 && buffer[format.posRtf + 8] == 111 && buffer[format.posRtf + 9] == 109 && IsNotLetter(buffer[format.posRtf + 10]))
                {
                    format.shpGrpName = 4;
                }
               if (buffer[format.posRtf + 1] == 102 && buffer[format.posRtf + 2] == 76 && buffer[format.posRtf + 3] == 105 &&
                    buffer[format.posRtf + 4] == 110 && buffer[format.posRtf + 5] == 101 && IsNotLetter(buffer[format.posRtf + 6]))
                {
                    // Line is only a default here; a shpType set earlier is kept.
                    if (format.shpType == eShp.None)
                    {
                        format.shpType = eShp.Line;
                    }
                    format.shpGrpName = 10;
                }
                if (buffer[format.posRtf + 1] == 76 && buffer[format.posRtf + 2] == 105 && buffer[format.posRtf + 3] == 110 &&
                    buffer[format.posRtf + 4] == 101 && buffer[format.posRtf + 5] == 67 && buffer[format.posRtf + 6] == 111 &&
                    buffer[format.posRtf + 7] == 108 && buffer[format.posRtf + 8] == 111 && buffer[format.posRtf + 9] == 114 && IsNotLetter(buffer[format.posRtf + 10]))
                {
                    format.shpGrpName = 19;
                }
                if (buffer[format.posRtf + 1] == 76 && buffer[format.posRtf + 2] == 105 && buffer[format.posRtf + 3] == 110 &&
                    buffer[format.posRtf + 4] == 101 && buffer[format.posRtf + 5] == 87 && buffer[format.posRtf + 6] == 105 &&
                    buffer[format.posRtf + 7] == 100 && buffer[format.posRtf + 8] == 116 && buffer[format.posRtf + 9] == 104 && IsNotLetter(buffer[format.posRtf + 10]))
                {
                    format.shpGrpName = 18;
                }
                if (buffer[format.posRtf + 1] == 102 && buffer[format.posRtf + 2] == 105 && buffer[format.posRtf + 3] == 108 &&
                    buffer[format.posRtf + 4] == 108 && buffer[format.posRtf + 5] == 67 && buffer[format.posRtf + 6] == 111 &&
                    buffer[format.posRtf + 7] == 108 && buffer[format.posRtf + 8] == 111 && buffer[format.posRtf + 9] == 114 && IsNotLetter(buffer[format.posRtf + 10]))
                {
                    format.shpType = eShp.BkGround;
                    format.shpGrpName = 20;
                }
                // Code 22 also sets shpType to Image, as code 20 set BkGround above.
                if (buffer[format.posRtf + 1] == 112 && buffer[format.posRtf + 2] == 105 && buffer[format.posRtf + 3] == 98 && IsNotLetter(buffer[format.posRtf + 4]))
                {
                    format.shpType = eShp.Image;
                    format.shpGrpName = 22;
                }
                return Parser.ControlResult.SkipGroup;
            }
            // Applies the value that follows to the property named by shpGrpName. The four bounds
            // are the number divided by 20, so 2880 gives 144; line width and both colours are
            // stored as read.
            if (BufferRtfParse[1] == 115 && BufferRtfParse[2] == 118 && IsNotLetter(BufferRtfParse[3]))
            {
                if (format.shpGrpName == 1)
                {
                    format.shpGrpLeft = ReadInt(buffer, format.posRtf + 1) / 20;
                }
                else if (format.shpGrpName == 2)
                {
                    format.shpGrpTop = ReadInt(buffer, format.posRtf + 1) / 20;
                }
                else if (format.shpGrpName == 3)
                {
                    format.shpGrpRight = ReadInt(buffer, format.posRtf + 1) / 20;
                }
                else if (format.shpGrpName == 4)
                {
                    format.shpGrpBottom = ReadInt(buffer, format.posRtf + 1) / 20;
                }
                else if (format.shpGrpName == 18)
                {
                    format.shpLineWidth = ReadInt(buffer, format.posRtf + 1);
                }
                else if (format.shpGrpName == 19)
                {
                    format.shpLineColor = ReadInt(buffer, format.posRtf + 1);
                }
                else if (format.shpGrpName == 22)
                {
                    // Code 22 is reset to -1 and returns NotHandled, so its value group is not
                    // skipped here.
                    format.shpGrpName = -1;
                    return Parser.ControlResult.NotHandled;
                }
                else if (format.shpGrpName == 10)
                {
                    // For code 10 a value of 1 or more moves to code 11 and keeps the line; a
                    // smaller value removes a Line type, keeps any other type and resets the code
                    // to -1.
                    int numb = ReadInt(buffer, format.posRtf + 1);
                    if (numb >= 1)
                    {
                        format.shpGrpName = 11; return Parser.ControlResult.SkipGroup;
                    }
                    if (format.shpType == eShp.Line)
                    {
                        format.shpType = eShp.None;
                    }
                    format.shpGrpName = -1; return Parser.ControlResult.SkipGroup;
                }
                else if (format.shpGrpName == 20)
                {
                    format.shpFillColor = ReadInt(buffer, format.posRtf + 1);
                }
                else
                {
                    // An unknown code skips the value group and leaves shpGrpName as it was; the
                    // known codes, other than 22 and 10, are reset to -1 after their value is
                    // stored.
                    return Parser.ControlResult.SkipGroup;
                }
                format.shpGrpName = -1;
                return Parser.ControlResult.SkipGroup;
            }

            // Like the group branch above, shpPosClose keeps the farthest shape close seen; the
            // picture, position and paragraph branches test posRtf against it.
            if (BufferRtfParse[1] == 115 && BufferRtfParse[2] == 104 &&
                BufferRtfParse[3] == 112 && IsNotLetter(BufferRtfParse[4]))
            {
                if (format.shpPosClose < GetPosClose(format, format.posRtf))
                {
                    format.shpPosClose = GetPosClose(format, format.posRtf);
                }
                return Parser.ControlResult.Handled;
            }
             if (BufferRtfParse[1] == 115 && BufferRtfParse[2] == 104 &&
                BufferRtfParse[3] == 112 && BufferRtfParse[4] == 119 && BufferRtfParse[5] == 114 && IsNotLetter(BufferRtfParse[6]))
            {
                // shpwr is read directly from the token, after the six-byte word.
                format.shpwr = ReadInt(BufferRtfParse, 6);
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 115 && BufferRtfParse[2] == 104 &&
                BufferRtfParse[3] == 112 && BufferRtfParse[4] == 108 && BufferRtfParse[5] == 101 && BufferRtfParse[6] == 102 &&
                BufferRtfParse[7] == 116 && IsNotLetter(BufferRtfParse[8]))
            {
                // The four shape bounds divide the number by 20 with integer division, so 1440
                // becomes 72 and 1450 also becomes 72.
                format.shpLeft = ReadInt(BufferRtfParse, 8) / 20;

                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 115 && BufferRtfParse[2] == 104 &&
                BufferRtfParse[3] == 112 && BufferRtfParse[4] == 116 && BufferRtfParse[5] == 111 && BufferRtfParse[6] == 112 && IsNotLetter(BufferRtfParse[7]))
            {

                format.shpTop = ReadInt(BufferRtfParse, 7) / 20;

                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 115 && BufferRtfParse[2] == 104 &&
                BufferRtfParse[3] == 112 && BufferRtfParse[4] == 114 && BufferRtfParse[5] == 105 && BufferRtfParse[6] == 103 &&
                BufferRtfParse[7] == 104 && BufferRtfParse[8] == 116 && IsNotLetter(BufferRtfParse[9]))
            {
                format.shpRight = ReadInt(BufferRtfParse, 9) / 20;

                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 115 && BufferRtfParse[2] == 104 &&
                BufferRtfParse[3] == 112 && BufferRtfParse[4] == 98 && BufferRtfParse[5] == 111 && BufferRtfParse[6] == 116 &&
                BufferRtfParse[7] == 116 && BufferRtfParse[8] == 111 && BufferRtfParse[9] == 109 && IsNotLetter(BufferRtfParse[10]))
            {
                format.shpBottom = ReadInt(BufferRtfParse, 10) / 20;
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 112 && BufferRtfParse[2] == 111 && BufferRtfParse[3] == 115 && BufferRtfParse[4] == 120 &&
               BufferRtfParse[5] == 114 && IsNotLetter(BufferRtfParse[6]))
            {
                // Only while curPage is -1 does this set pgnAlignment to 3, and the next branch
                // sets 2; both still return NotHandled.
                if (pageProp.curPage == -1)
                {
                    format.pgnAlignment = 3;
                }
                return Parser.ControlResult.NotHandled;
            }
            if (BufferRtfParse[1] == 112 && BufferRtfParse[2] == 111 && BufferRtfParse[3] == 115 && BufferRtfParse[4] == 120 &&
                BufferRtfParse[5] == 99 && IsNotLetter(BufferRtfParse[6]))
            {
                if (pageProp.curPage == -1)
                {
                    format.pgnAlignment = 2;
                }
                return Parser.ControlResult.NotHandled;
            }
            if (BufferRtfParse[1] == 112 && BufferRtfParse[2] == 111 && BufferRtfParse[3] == 115 && BufferRtfParse[4] == 120 &&
                IsNotLetter(BufferRtfParse[5]))
            {
                // While curPage is -1 and posRtf lies past every shape close seen, the number
                // divided by 20 becomes curx, so 2160 puts curx at 108.
                if (pageProp.curPage == -1 && format.shpPosClose < format.posRtf)
                {
                    pageProp.curx = ReadInt(BufferRtfParse, 5) / 20;
                }
                return Parser.ControlResult.Handled;
            }

            // Returns SkipGroup for this eight-byte word without reading its group.
            if (BufferRtfParse[1] == 102 && BufferRtfParse[2] == 108 && BufferRtfParse[3] == 100 &&
                BufferRtfParse[4] == 114 && BufferRtfParse[5] == 115 && BufferRtfParse[6] == 108 && BufferRtfParse[7] == 116 && IsNotLetter(BufferRtfParse[8]))
            {
                return Parser.ControlResult.SkipGroup;
            }
            // A group whose token begins with byte 42 is skipped unless the word that follows at
            // posRtf + 1 is one of the four tested below, each starting with byte 92.
            if (BufferRtfParse[1] == 42)
            {
                if (buffer[format.posRtf + 1] == 92 && buffer[format.posRtf + 2] == 102 && buffer[format.posRtf + 3] == 108 && buffer[format.posRtf + 4] == 100 &&
                    buffer[format.posRtf + 5] == 105 && buffer[format.posRtf + 6] == 110 && buffer[format.posRtf + 7] == 115 && buffer[format.posRtf + 8] == 116 &&
                    IsNotLetter(buffer[format.posRtf + 9]))
                {
                    // oldPos keeps the group start so posRtf can be put back once the byte-by-byte
                    // scan is done.
                    int oldPos = format.posRtf;
                    int posClose = GetPosClose(format, format.posRtf);
                    // The scan runs up to and including the group's close byte, looking at every
                    // position for two pairs of byte patterns that produce page-number output.
                    while (format.posRtf <= posClose)
                    {
                        // The first pair of patterns only acts when cPageStyle.PageNumFormat is
                        // empty, so a set format leaves these positions to ParseToken.
                        if (buffer[format.posRtf] == 32 && buffer[format.posRtf + 1] == 80 && buffer[format.posRtf + 2] == 65 && buffer[format.posRtf + 3] == 71 &&
                            buffer[format.posRtf + 4] == 69 && IsNotLetter(buffer[format.posRtf + 5]) ||
                            buffer[format.posRtf] == 112 && buffer[format.posRtf + 1] == 97 && buffer[format.posRtf + 2] == 103 && buffer[format.posRtf + 3] == 101 &&
                            IsNotLetter(buffer[format.posRtf + 4]))

                        {
                            if (cPageStyle.PageNumFormat == "")
                            {
                                if (pageProp.curPage == -1)
                                {
                                    // With curPage at -1 a decoded placeholder is emitted as a
                                    // Symbol in place of a number, and posRtf is set two bytes
                                    // before the group close.
                                    format.symbolPdf.Add(StringDecoder.Decode("JQAoAFAAQQBHAEUAKQAlAA=="));
                                    format.posRtf = posClose - 2;
                                    return Parser.ControlResult.Symbol;
                                }
                                else
                                {
                                    // Otherwise the text is curPage + 1, so curPage 0 prints 1;
                                    // this path returns SkipGroup instead of Symbol, with the
                                    // number left in symbolPdf.
                                    format.symbolPdf.Add((pageProp.curPage + 1).ToString());
                                    format.posRtf = posClose - 2;
                                    return Parser.ControlResult.SkipGroup;
                                }
                            }
                        }
                        if (buffer[format.posRtf] == 32 && buffer[format.posRtf + 1] == 78 && buffer[format.posRtf + 2] == 85 && buffer[format.posRtf + 3] == 77 &&
                            buffer[format.posRtf + 4] == 80 && buffer[format.posRtf + 5] == 65 && buffer[format.posRtf + 6] == 71 && buffer[format.posRtf + 7] == 69 &&
                            buffer[format.posRtf + 8] == 83 && IsNotLetter(buffer[format.posRtf + 9]) ||
                            buffer[format.posRtf] == 32 && buffer[format.posRtf + 1] == 110 && buffer[format.posRtf + 2] == 117 && buffer[format.posRtf + 3] == 109 &&
                            buffer[format.posRtf + 4] == 112 && buffer[format.posRtf + 5] == 97 && buffer[format.posRtf + 6] == 103 && buffer[format.posRtf + 7] == 101 &&
                            buffer[format.posRtf + 8] == 115 && IsNotLetter(buffer[format.posRtf + 9]))
                        {

                            // The second pair of patterns acts only while curPage is -1, emitting
                            // a different decoded placeholder; with any other curPage the position
                            // goes on to ParseToken.
                            if (pageProp.curPage == -1)
                            {
                                format.symbolPdf.Add(StringDecoder.Decode("JQAoAE4AVQBNAFAAQQBHAEUAUwApACUA"));
                                format.posRtf = posClose - 2;
                                return Parser.ControlResult.Symbol;
                            }
                        }
                        // ParseToken gets a copy of posClose by ref, so whatever it writes there
                        // leaves this loop's bound unchanged; it also takes BufferRtfParse by ref
                        // and may replace that array.
                        int posClose2 = posClose;
                        Parser.ControlResult enmPars = Parser.ControlResult.NotHandled;
                        ParseToken(buffer, null, ref BufferRtfParse, ref posClose2, xref, fonts, colors, pictures,
                          pageProp, format, textStyle,cPageStyle, new Table(), ref enmPars);
                        // After each ParseToken call the scan advances one byte from wherever
                        // ParseToken left posRtf.
                        format.posRtf++;
                    }
                    // posRtf returns to the group start and SkipGroup is returned once the scan
                    // finds no page pattern to act on.
                    format.posRtf = oldPos;

                    return Parser.ControlResult.SkipGroup;
                }
                else if (buffer[format.posRtf + 1] == 92 && buffer[format.posRtf + 2] == 115 && buffer[format.posRtf + 3] == 104 && buffer[format.posRtf + 4] == 112 &&
                    buffer[format.posRtf + 5] == 112 && buffer[format.posRtf + 6] == 105 && buffer[format.posRtf + 7] == 99 && buffer[format.posRtf + 8] == 116 && IsNotLetter(buffer[format.posRtf + 9]))
                {
                    // These two words return NotHandled instead of having their group skipped.
                    return Parser.ControlResult.NotHandled;
                }
                else if (buffer[format.posRtf + 1] == 92 && buffer[format.posRtf + 2] == 115 && buffer[format.posRtf + 3] == 104 && buffer[format.posRtf + 4] == 112 &&
                    buffer[format.posRtf + 5] == 105 && buffer[format.posRtf + 6] == 110 && buffer[format.posRtf + 7] == 115 && buffer[format.posRtf + 8] == 116 && IsNotLetter(buffer[format.posRtf + 9]))
                {
                    return Parser.ControlResult.NotHandled;
                }
                else if (buffer[format.posRtf + 1] == 92 && buffer[format.posRtf + 2] == 110 && buffer[format.posRtf + 3] == 101 && buffer[format.posRtf + 4] == 115 && buffer[format.posRtf + 5] == 116 &&
                    buffer[format.posRtf + 6] == 116 && buffer[format.posRtf + 7] == 97 && buffer[format.posRtf + 8] == 98 && buffer[format.posRtf + 9] == 108 && buffer[format.posRtf + 10] == 101 &&
                    buffer[format.posRtf + 11] == 112 && buffer[format.posRtf + 12] == 114 && buffer[format.posRtf + 13] == 111 && buffer[format.posRtf + 14] == 112 && buffer[format.posRtf + 15] == 115 &&
                    IsNotLetter(buffer[format.posRtf + 16]) && format.itap == format.nesting + 1)
                {
                    // Nested-table properties count only when itap is one level deeper than
                    // nesting. At nesting 0 the group is skipped; otherwise in view12 1 the
                    // pending row is dispatched first, then posEndRow is set to the close of this
                    // group.
                    if (format.nesting == 0)
                        return Parser.ControlResult.SkipGroup;
                    if (tbl.view12 == 1)
                    {                      
                        DispatchRow(xref, buffer, fonts, colors, pictures, pageProp, format,textStyle, cPageStyle);
                    }
                    tbl.posEndRow = GetPosClose(format, format.posRtf + 1);
                    return Parser.ControlResult.SkipGroup;
                }
                // Any other group that begins with byte 42 is skipped whole.
                return Parser.ControlResult.SkipGroup;
            }
            // This branch and the six after it return SkipGroup for their words without reading
            // the groups.
            if (BufferRtfParse[1] == 102 && BufferRtfParse[2] == 111 && BufferRtfParse[3] == 110 &&
                BufferRtfParse[4] == 116 && BufferRtfParse[5] == 116 && BufferRtfParse[6] == 98 && BufferRtfParse[7] == 108 && IsNotLetter(BufferRtfParse[8]))
            {
                return Parser.ControlResult.SkipGroup;
            }
            if (BufferRtfParse[1] == 110 && BufferRtfParse[2] == 111 && BufferRtfParse[3] == 110 &&
                BufferRtfParse[4] == 115 && BufferRtfParse[5] == 104 && BufferRtfParse[6] == 112 && BufferRtfParse[7] == 112 && BufferRtfParse[8] == 105
                && BufferRtfParse[9] == 99 && BufferRtfParse[10] == 116 && IsNotLetter(BufferRtfParse[11]))
            {
                return Parser.ControlResult.SkipGroup;
            }
            if (BufferRtfParse[1] == 99 && BufferRtfParse[2] == 111 && BufferRtfParse[3] == 108 && BufferRtfParse[4] == 111 &&
                BufferRtfParse[5] == 114 && BufferRtfParse[6] == 116 && BufferRtfParse[7] == 98 && BufferRtfParse[8] == 108 && IsNotLetter(BufferRtfParse[9]))
            {
                return Parser.ControlResult.SkipGroup;
            }
            if (BufferRtfParse[1] == 115 && BufferRtfParse[2] == 116 && BufferRtfParse[3] == 121 && BufferRtfParse[4] == 108 &&
                BufferRtfParse[5] == 101 && IsNotLetter(BufferRtfParse[6]))
            {
                return Parser.ControlResult.SkipGroup;
            }
            if (BufferRtfParse[1] == 115 && BufferRtfParse[2] == 116 && BufferRtfParse[3] == 121 && BufferRtfParse[4] == 108 &&
                BufferRtfParse[5] == 101 && BufferRtfParse[6] == 115 && BufferRtfParse[7] == 104 && BufferRtfParse[8] == 101 &&
                BufferRtfParse[9] == 101 && BufferRtfParse[10] == 116 && IsNotLetter(BufferRtfParse[11]))
            {
                return Parser.ControlResult.SkipGroup;
            }
            if (BufferRtfParse[1] == 105 && BufferRtfParse[2] == 110 && BufferRtfParse[3] == 102 && BufferRtfParse[4] == 111 && IsNotLetter(BufferRtfParse[5]))
            {
                return Parser.ControlResult.SkipGroup;
            }
            if (BufferRtfParse[1] == 112 && BufferRtfParse[2] == 110 && BufferRtfParse[3] == 116 && BufferRtfParse[4] == 120 && BufferRtfParse[5] == 116 &&
                BufferRtfParse[6] == 97 && IsNotLetter(BufferRtfParse[7]))
            {
                return Parser.ControlResult.SkipGroup;
            }
            if (BufferRtfParse[1] == 112 && BufferRtfParse[2] == 105 && BufferRtfParse[3] == 99 && BufferRtfParse[4] == 116 && IsNotLetter(BufferRtfParse[5]))
            {
                // A new ImgStruct starts, whose ePosRtf is the picture group's close; imageWrite
                // lets the size, scale and type words below write into this last entry.
                format.imageWrite = true;
                format.arImage.Add(new ImgStruct());
                ((ImgStruct)format.arImage[format.arImage.Count - 1]).ePosRtf = GetPosClose(format, format.posRtf);
                // Inside a shape, where shpPosClose lies beyond posRtf, no begin position is
                // stored here; outside one the picture starts at the current curx and cury.
                if (format.shpPosClose > format.posRtf)
                {
                    int savedHeight = format.maxHeigthLine;
                    if (format.maxHeigthLine < 1)
                    {
                        format.maxHeigthLine = ((PosStruct)(format.arFs[format.arFs.Count - 1])).item;
                    }
                    format.maxHeigthLine = savedHeight;
                }
                else
                {
                    ((ImgStruct)format.arImage[format.arImage.Count - 1]).bposx = pageProp.curx;
                    ((ImgStruct)format.arImage[format.arImage.Count - 1]).bposy = pageProp.cury;

                }
                // startPosRtfImage records where the picture group began in buffer.
                format.startPosRtfImage = format.posRtf;
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 112 && BufferRtfParse[2] == 105 && BufferRtfParse[3] == 99 &&
                BufferRtfParse[4] == 119 && IsNotLetter(BufferRtfParse[5]))
            {
                // Width and height are stored as read; like the other picture words, they are
                // ignored while imageWrite is false.
                if (format.imageWrite)
                {
                    ((ImgStruct)format.arImage[format.arImage.Count - 1]).width = ReadInt(BufferRtfParse, 5);
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 112 && BufferRtfParse[2] == 105 && BufferRtfParse[3] == 99 &&
                BufferRtfParse[4] == 104 && IsNotLetter(BufferRtfParse[5]))
            {
                if (format.imageWrite)
                {
                    ((ImgStruct)format.arImage[format.arImage.Count - 1]).heigth = ReadInt(BufferRtfParse, 5);
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 112 && BufferRtfParse[2] == 105 && BufferRtfParse[3] == 99 && BufferRtfParse[4] == 119 &&
                BufferRtfParse[5] == 71 && BufferRtfParse[6] == 111 && BufferRtfParse[7] == 97 &&
                BufferRtfParse[8] == 108 && IsNotLetter(BufferRtfParse[9]))
            {
                // Goal sizes are divided by 20 as floats, so 2880 becomes 144.0. The two spellings
                // of each word, which differ only at index 5, write the same field.
                if (format.imageWrite)
                {
                    ((ImgStruct)format.arImage[format.arImage.Count - 1]).dposx = ReadInt(BufferRtfParse, 9) / 20f;
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 112 && BufferRtfParse[2] == 105 && BufferRtfParse[3] == 99 && BufferRtfParse[4] == 104 &&
                BufferRtfParse[5] == 71 && BufferRtfParse[6] == 111 && BufferRtfParse[7] == 97 && BufferRtfParse[8] == 108 && IsNotLetter(BufferRtfParse[9]))
            {
                if (format.imageWrite)
                {
                    ((ImgStruct)format.arImage[format.arImage.Count - 1]).dposy = ReadInt(BufferRtfParse, 9) / 20f;
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 112 && BufferRtfParse[2] == 105 && BufferRtfParse[3] == 99 && BufferRtfParse[4] == 119 &&
                BufferRtfParse[5] == 103 && BufferRtfParse[6] == 111 && BufferRtfParse[7] == 97 &&
                BufferRtfParse[8] == 108 && IsNotLetter(BufferRtfParse[9]))
            {
                if (format.imageWrite)
                {
                    ((ImgStruct)format.arImage[format.arImage.Count - 1]).dposx = ReadInt(BufferRtfParse, 9) / 20f;
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 112 && BufferRtfParse[2] == 105 && BufferRtfParse[3] == 99 && BufferRtfParse[4] == 104 &&
                BufferRtfParse[5] == 103 && BufferRtfParse[6] == 111 && BufferRtfParse[7] == 97 && BufferRtfParse[8] == 108 && IsNotLetter(BufferRtfParse[9]))
            {
                if (format.imageWrite)
                {
                    ((ImgStruct)format.arImage[format.arImage.Count - 1]).dposy = ReadInt(BufferRtfParse, 9) / 20f;
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 112 && BufferRtfParse[2] == 105 && BufferRtfParse[3] == 99 &&
                BufferRtfParse[4] == 115 && BufferRtfParse[5] == 99 && BufferRtfParse[6] == 97 && BufferRtfParse[7] == 108 &&
                BufferRtfParse[8] == 101 && BufferRtfParse[9] == 120 && IsNotLetter(BufferRtfParse[10]))
            {
                // Scale is a percentage turned into a factor, so 50 becomes 0.5 and 150 becomes
                // 1.5.
                if (format.imageWrite)
                {
                    ((ImgStruct)format.arImage[format.arImage.Count - 1]).scalx = ReadInt(BufferRtfParse, 10) / 100f;
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 112 && BufferRtfParse[2] == 105 && BufferRtfParse[3] == 99 &&
                BufferRtfParse[4] == 115 && BufferRtfParse[5] == 99 && BufferRtfParse[6] == 97 && BufferRtfParse[7] == 108 &&
                BufferRtfParse[8] == 101 && BufferRtfParse[9] == 121 && IsNotLetter(BufferRtfParse[10]))
            {
                if (format.imageWrite)
                {
                    ((ImgStruct)format.arImage[format.arImage.Count - 1]).scaly = ReadInt(BufferRtfParse, 10) / 100f;
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 106 && BufferRtfParse[2] == 112 && BufferRtfParse[3] == 101 && BufferRtfParse[4] == 103 &&
                BufferRtfParse[5] == 98 && BufferRtfParse[6] == 108 && BufferRtfParse[7] == 105 && BufferRtfParse[8] == 112 && IsNotLetter(BufferRtfParse[9]))
            {
                // typeImage codes: 1, 2 and 3 for this word and the next two, and 10 for the two
                // words after them.
                if (format.imageWrite)
                {
                    ((ImgStruct)format.arImage[format.arImage.Count - 1]).typeImage = 1;
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 112 && BufferRtfParse[2] == 110 && BufferRtfParse[3] == 103 && BufferRtfParse[4] == 98 &&
                BufferRtfParse[5] == 108 && BufferRtfParse[6] == 105 && BufferRtfParse[7] == 112 && IsNotLetter(BufferRtfParse[8]))
            {
                if (format.imageWrite)
                {
                    ((ImgStruct)format.arImage[format.arImage.Count - 1]).typeImage = 2;
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 119 && BufferRtfParse[2] == 109 && BufferRtfParse[3] == 101 && BufferRtfParse[4] == 116 &&
                BufferRtfParse[5] == 97 && BufferRtfParse[6] == 102 && BufferRtfParse[7] == 105 && BufferRtfParse[8] == 108 && BufferRtfParse[9] == 101 && IsNotLetter(BufferRtfParse[10]))
            {
                if (format.imageWrite)
                {
                    ((ImgStruct)format.arImage[format.arImage.Count - 1]).typeImage = 3;
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 119 && BufferRtfParse[2] == 98 && BufferRtfParse[3] == 105 && BufferRtfParse[4] == 116 &&
                BufferRtfParse[5] == 109 && BufferRtfParse[6] == 97 && BufferRtfParse[7] == 112 && IsNotLetter(BufferRtfParse[8]))
            {
                // typeImage is set only when imageWrite is true, but a decoded constant is
                // appended to the last ImgStruct's image list either way, so arImage must already
                // hold an entry.
                if (format.imageWrite)
                {
                    ((ImgStruct)format.arImage[format.arImage.Count - 1]).typeImage = 10;
                }
                ((ImgStruct)format.arImage[format.arImage.Count - 1]).image.Add(StringDecoder.Decode("NAAyADQARAA3AEEAMAAwADAAMAAwADAAMAAwADAAMAAwADAAMAAwADcANgAwADAAMAAwADAAMAA="));
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 100 && BufferRtfParse[2] == 105 && BufferRtfParse[3] == 98 && BufferRtfParse[4] == 105 &&
                BufferRtfParse[5] == 116 && BufferRtfParse[6] == 109 && BufferRtfParse[7] == 97 && BufferRtfParse[8] == 112 && IsNotLetter(BufferRtfParse[9]))
            {
                if (format.imageWrite)
                {
                    ((ImgStruct)format.arImage[format.arImage.Count - 1]).typeImage = 10;
                }
                ((ImgStruct)format.arImage[format.arImage.Count - 1]).image.Add(StringDecoder.Decode("NAAyADQARAA2ADIAQgAwADAANQAwADAAMAAwADAAMAAwADAAMAAwADMANgAwADAAMAAwADAAMAA="));
                return Parser.ControlResult.Handled;
            }
            // The first tab stop in arTabTx, taken in list order, whose margin-relative position
            // is greater than curx - 15 wins. With a margin of 72, a stop at 36 and curx 100, 85 <
            // 108, so curx becomes 15 + 72 + 36 = 123.
            if (BufferRtfParse[1] == 116 && BufferRtfParse[2] == 97 && BufferRtfParse[3] == 98 &&
                IsNotLetter(BufferRtfParse[4]))
            {
                for (int i = 0; i < format.arTabTx.Count; i++)
                {
                    if (pageProp.curx - 15 < pageProp.pageMarginLeft + (float)format.arTabTx[i])
                    {
                        pageProp.curx = 15 + pageProp.pageMarginLeft + (float)format.arTabTx[i];
                        return Parser.ControlResult.Handled;
                    }
                }

                // With no stop left: inside the paragraph's numbering text (pnText ahead of
                // posRtf) and already past the indent, curx stays; at or before the indent it
                // moves one point past it.
                if (format.pnText > format.posRtf && pageProp.curx > pageProp.pageMarginLeft + format.pageLi)
                {
                    return Parser.ControlResult.Handled;
                }
                else if (pageProp.curx <= (format.pageLi + pageProp.pageMarginLeft))
                {
                    pageProp.curx = format.pageLi + pageProp.pageMarginLeft + 1;
                    return Parser.ControlResult.Handled;
                }
                // Otherwise curx moves to the next margin offset of the form 34k + 1 that is above
                // the current one: an offset of 50 gives 33 + 50 = 83, 83 % 34 = 15, so curx gains
                // 19 and the offset becomes 69.
                pageProp.curx += 0 + (34 - ((33 + pageProp.curx - pageProp.pageMarginLeft) % 34));
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 102 && BufferRtfParse[2] == 115 && IsNotLetter(BufferRtfParse[3]))
            {
                // A size is recorded only when textStyle.FontSize is 0, so a fixed style size
                // overrides the document. The number is halved with integer division, so 24 gives
                // 12 and 25 also gives 12.
                if (textStyle.FontSize == 0)
                {
                    format.arFs.Add(new PosStruct(format.posRtf, GetPosClose(format, format.posRtf), ReadInt(BufferRtfParse, 3) / 2, 0));
                }

                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 112 && BufferRtfParse[2] == 108 && BufferRtfParse[3] == 97 && BufferRtfParse[4] == 105 &&
                BufferRtfParse[5] == 110 && IsNotLetter(BufferRtfParse[6]))
            {
                // Resets character formatting up to this group's close: size 12 (again only
                // without a style size), bold, italic, spacing, underline and strike off, arV item
                // 1, colour 0 and font 0, all sharing the same closing position.
                int posClose = GetPosClose(format, format.posRtf);
                if (textStyle.FontSize == 0)
                {
                    format.arFs.Add(new PosStruct(format.posRtf, posClose, 12, 0));
                }

                format.arBold.Add(new PosStruct(pageProp.curx, posClose, 0, 0));
                format.arItalic.Add(new PosStruct(pageProp.curx, posClose, 0, 0));
                format.arExpnd.Add(new PosStruct(0, posClose, 0, 0));
                AddItem2CountArray(0, posClose, pageProp.curx, format);
                AddItem2CountArrayStrike(0, posClose, pageProp.curx, format);
                format.arV.Add(new PosStruct(format.posRtf, GetPosClose(format, format.posRtf), 1, 0));
                PosStruct tmppos = new PosStruct();
                tmppos.item = 0;
                tmppos.epos = posClose;
                format.arColor.Add(tmppos);
                PosStruct tmppos2 = new PosStruct();
                tmppos2.item = 0;
                tmppos2.epos = posClose;
                format.arFont.Add(tmppos2);
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 112 && BufferRtfParse[2] == 97 && BufferRtfParse[3] == 114 && BufferRtfParse[4] == 100
                && IsNotLetter(BufferRtfParse[5]))
            {
                // Returns Handled with no change to any state.
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 112 && BufferRtfParse[2] == 97 && BufferRtfParse[3] == 114 &&
                 IsNotLetter(BufferRtfParse[4]))
            {

                // While a view12 1 row is open, only the paragraph alignment is read, and no line
                // break is raised.
                if (tbl.flag == 1 && tbl.view12 == 1)
                {
                    GetAlignmentPar(buffer, format.posRtf, format, pageProp, textStyle);
                    return Parser.ControlResult.Handled;
                }
                // Otherwise the line and paragraph end, deleteSpaceBeginLine is set to 2, and
                // outside any shape or shape group maxHeigthLine is raised to the size on top of
                // arFs; alignment is read last.
                format.endLine = true;
                format.endLinePar = true;
                format.deleteSpaceBeginLine = 2;
                if (format.shpGrpPosClose < format.posRtf && format.shpPosClose < format.posRtf &&
                    format.maxHeigthLine < ((PosStruct)(format.arFs[format.arFs.Count - 1])).item)
                    format.maxHeigthLine = ((PosStruct)(format.arFs[format.arFs.Count - 1])).item;

                GetAlignmentPar(buffer, format.posRtf, format, pageProp, textStyle);

                return Parser.ControlResult.Handled;
            }
            // A token whose second byte is 10 gets exactly the same handling as the branch above.
            if (BufferRtfParse[1] == 10 && IsNotLetter(BufferRtfParse[4]))
            {

                if (tbl.flag == 1 && tbl.view12 == 1)
                {
                    GetAlignmentPar(buffer, format.posRtf, format, pageProp, textStyle);
                    return Parser.ControlResult.Handled;
                }
                format.endLine = true;
                format.endLinePar = true;
                format.deleteSpaceBeginLine = 2;
                if (format.shpGrpPosClose < format.posRtf && format.shpPosClose < format.posRtf &&
                    format.maxHeigthLine < ((PosStruct)(format.arFs[format.arFs.Count - 1])).item)
                    format.maxHeigthLine = ((PosStruct)(format.arFs[format.arFs.Count - 1])).item;

                GetAlignmentPar(buffer, format.posRtf, format, pageProp, textStyle);
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 112 && BufferRtfParse[2] == 97 && BufferRtfParse[3] == 103 && BufferRtfParse[4] == 101
                && IsNotLetter(BufferRtfParse[5]))
            {
                // Inside a nested table this returns NotHandled; at nesting 0 it ends the line,
                // the paragraph and the page.
                if (format.nesting > 0)
                {
                    return Parser.ControlResult.NotHandled;
                }
                format.endLinePar = true;
                format.endLine = true;
                format.endPage = true;
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 115 && BufferRtfParse[2] == 101 && BufferRtfParse[3] == 99
                && BufferRtfParse[4] == 116 && IsNotLetter(BufferRtfParse[5]))
            {
                // sectNumber moves on and numPageInSect resets; when sectSbk at the new index is 3
                // a new page is also started. sectSbk must hold an entry for every section counted
                // here.
                format.sectNumber++;
                format.numPageInSect = 0;
                format.endLine = true;
                format.endLinePar = true;
                if ((int)format.sectSbk[format.sectNumber] == 3)
                {
                    format.endPage = true;
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 108 && BufferRtfParse[2] == 105 && BufferRtfParse[3] == 110
                && BufferRtfParse[4] == 101 && IsNotLetter(BufferRtfParse[5]))
            {

                // In an open view12 1 row this is ignored; otherwise it ends the line with
                // endLineLine set, leaving endLinePar alone.
                if (tbl.flag == 1 && tbl.view12 == 1)
                {
                    return Parser.ControlResult.Handled;
                }

                format.endLineLine = true;
                format.endLine = true;
                format.deleteSpaceBeginLine = 2;
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 112 && BufferRtfParse[2] == 110 && BufferRtfParse[3] == 116 &&
                BufferRtfParse[4] == 120 && BufferRtfParse[5] == 116 &&
                BufferRtfParse[6] == 98 && IsNotLetter(BufferRtfParse[7]))
            {
                // posRtf jumps to the group's close and Handled is returned, so the group is
                // passed over by moving the position instead of by SkipGroup.
                format.posRtf = GetPosClose(format, format.posRtf);
                return Parser.ControlResult.Handled;
            }

            if (BufferRtfParse[1] == 112 && BufferRtfParse[2] == 110 && BufferRtfParse[3] == 116 &&
                BufferRtfParse[4] == 101 && BufferRtfParse[5] == 120 && BufferRtfParse[6] == 116 && IsNotLetter(BufferRtfParse[7]))
            {
                // This word and the next are skipped with SkipGroup.
                return Parser.ControlResult.SkipGroup;
            }
            if (BufferRtfParse[1] == 108 && BufferRtfParse[2] == 105 && BufferRtfParse[3] == 115 &&
                BufferRtfParse[4] == 116 && BufferRtfParse[5] == 116 && BufferRtfParse[6] == 101 && BufferRtfParse[7] == 120 &&
                BufferRtfParse[8] == 116 && IsNotLetter(BufferRtfParse[9]))
            {
                return Parser.ControlResult.SkipGroup;
            }
            if (BufferRtfParse[1] == 102 && IsNotLetter(BufferRtfParse[2]))
            {
                // The font number goes onto arFont, holding until the group's close.
                PosStruct pos = new PosStruct();
                pos.item = ReadInt(BufferRtfParse, 2);
                pos.epos = GetPosClose(format, format.posRtf);
                format.arFont.Add(pos);
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 99 && BufferRtfParse[2] == 102 && IsNotLetter(BufferRtfParse[3]))
            {
                // A colour word counts only while the style colour is unset, that is when any of
                // its channels is -1.
                if (textStyle.FontColor.Red == -1 || textStyle.FontColor.Green == -1 || textStyle.FontColor.Blue == -1)
                {
                    PosStruct pos = new PosStruct();
                    pos.item = ReadInt(BufferRtfParse, 3);
                    pos.epos = GetPosClose(format, format.posRtf);

                    // Each open underline run (item 1) is closed as item 3 carrying the colour
                    // then on top of arColor, and a new item 1 run starting at curx with the new
                    // colour is appended. The loop runs backward from the old count, so appended
                    // runs sit past i and are never revisited.
                    for (int i = format.arUline.Count - 1; i >= 0; i--)
                    {
                        if (((PosStruct)(format.arUline[i])).item == 1)
                        {
                            ((PosStruct)(format.arUline[i])).item = 3;
                            ((PosStruct)(format.arUline[i])).item2 = ((PosStruct)(format.arColor[format.arColor.Count - 1])).item;
                            format.arUline.Add(new PosStruct(pageProp.curx, ((PosStruct)(format.arUline[i])).epos, 1, pos.item));
                        }
                    }
                    // The new colour is pushed only after the underline runs above have read the
                    // previous top of arColor.
                    format.arColor.Add(pos);
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 104 && BufferRtfParse[2] == 105 && BufferRtfParse[3] == 103 && BufferRtfParse[4] == 104 && BufferRtfParse[5] == 108 &&
                BufferRtfParse[6] == 105 && BufferRtfParse[7] == 103 && BufferRtfParse[8] == 104 && BufferRtfParse[9] == 116 && IsNotLetter(BufferRtfParse[10]))
            {
                // The background run chosen by GetColorBkIndex gets its width fixed at curx -
                // bposx if it has none yet (curx 200 and bposx 120 give 80); a new run then starts
                // here with dposy equal to -maxHeigthLine.
                if (((ColorBkStruct)format.arColorBk[GetColorBkIndex(format)]).dposx == 0)
                    ((ColorBkStruct)format.arColorBk[GetColorBkIndex(format)]).dposx = pageProp.curx - ((ColorBkStruct)format.arColorBk[GetColorBkIndex(format)]).bposx;

                ColorBkStruct ColorBkTmp = new ColorBkStruct();
                ColorBkTmp.color = ReadInt(BufferRtfParse, 10);
                ColorBkTmp.bposx = pageProp.curx;
                ColorBkTmp.bposy = pageProp.cury;
                ColorBkTmp.dposy = -format.maxHeigthLine;
                ColorBkTmp.posClose = GetPosClose(format, format.posRtf);
                format.arColorBk.Add(ColorBkTmp);
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 99 && BufferRtfParse[2] == 104 && BufferRtfParse[3] == 99 && BufferRtfParse[4] == 98 && BufferRtfParse[5] == 112 &&
                BufferRtfParse[6] == 97 && BufferRtfParse[7] == 116 && IsNotLetter(BufferRtfParse[8]))
            {

                // The same scheme runs on arColorBk2, with the run chosen by GetColorBk2Index.
                if (((ColorBkStruct)format.arColorBk2[GetColorBk2Index(format)]).dposx == 0)
                    ((ColorBkStruct)format.arColorBk2[GetColorBk2Index(format)]).dposx = pageProp.curx - ((ColorBkStruct)format.arColorBk2[GetColorBk2Index(format)]).bposx;

                ColorBkStruct ColorBkTmp = new ColorBkStruct();
                ColorBkTmp.color = ReadInt(BufferRtfParse, 8);
                ColorBkTmp.bposx = pageProp.curx;
                ColorBkTmp.bposy = pageProp.cury;
                ColorBkTmp.dposy = -format.maxHeigthLine;
                ColorBkTmp.posClose = GetPosClose(format, format.posRtf);
                format.arColorBk2.Add(ColorBkTmp);
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 115 && BufferRtfParse[2] == 104 && BufferRtfParse[3] == 97 && BufferRtfParse[4] == 100
                && BufferRtfParse[5] == 105 && BufferRtfParse[6] == 110 && BufferRtfParse[7] == 103 && IsNotLetter(BufferRtfParse[8]))
            {
                // Shading goes onto arColorBkWidth as a band from the left margin across the text
                // width, for example 612 - 72 - 72 = 468. If the last band still has dposy 0 only
                // its shading changes; otherwise a new band starts at cury.
                if (format.arColorBkWidth.Count > 0)
                {
                    if (((ColorBkStruct)format.arColorBkWidth[format.arColorBkWidth.Count - 1]).dposy == 0)
                    {
                        ((ColorBkStruct)format.arColorBkWidth[format.arColorBkWidth.Count - 1]).shading = ReadInt(BufferRtfParse, 8);
                    }
                    else
                    {
                        ColorBkStruct ColorBkTmp = new ColorBkStruct();
                        ColorBkTmp.bposy = pageProp.cury;
                        ColorBkTmp.bposx = pageProp.pageMarginLeft;
                        ColorBkTmp.dposx = pageProp.pageWidth - pageProp.pageMarginLeft - pageProp.pageMarginRight;
                        // Both paths that add a band take the closing position from posRtf + 8.
                        ColorBkTmp.posClose = GetPosClose(format, format.posRtf + 8);
                        ColorBkTmp.shading = ReadInt(BufferRtfParse, 8);
                        format.arColorBkWidth.Add(ColorBkTmp);
                    }
                }
                else
                {
                    ColorBkStruct ColorBkTmp = new ColorBkStruct();
                    ColorBkTmp.bposy = pageProp.cury;
                    ColorBkTmp.bposx = pageProp.pageMarginLeft;
                    ColorBkTmp.dposx = pageProp.pageWidth - pageProp.pageMarginLeft - pageProp.pageMarginRight;
                    ColorBkTmp.shading = ReadInt(BufferRtfParse, 8);
                    ColorBkTmp.posClose = GetPosClose(format, format.posRtf + 8);
                    format.arColorBkWidth.Add(ColorBkTmp);
                }

            }
            // The shading branch above has no return, so matching carries on through the tests
            // below. Underline off is recorded only when tbl.flag is -1, as item 0 ending one byte
            // past the group close.
            if (BufferRtfParse[1] == 117 && BufferRtfParse[2] == 108 && BufferRtfParse[3] == 110 && BufferRtfParse[4] == 111 &&
                BufferRtfParse[5] == 110 && BufferRtfParse[6] == 101 && IsNotLetter(BufferRtfParse[7]) ||
                BufferRtfParse[1] == 117 && BufferRtfParse[2] == 108 && BufferRtfParse[3] == 48 && IsNotLetter(BufferRtfParse[4]))
            {
                if (tbl.flag == -1)
                {
                    AddItem2CountArray(0, GetPosClose(format, format.posRtf) + 1, pageProp.curx, format);
                }
                return Parser.ControlResult.Handled;
            }
            // All four underline forms tested here record item 1 up to the group close, again only
            // when tbl.flag is -1.
            if (BufferRtfParse[1] == 117 && BufferRtfParse[2] == 108 && IsNotLetter(BufferRtfParse[3]) ||
                BufferRtfParse[1] == 117 && (BufferRtfParse[2] == 108 && BufferRtfParse[3] == 119 && IsNotLetter(BufferRtfParse[4])) ||
                BufferRtfParse[1] == 117 && (BufferRtfParse[2] == 108 && BufferRtfParse[3] == 100 && IsNotLetter(BufferRtfParse[4])) ||
                BufferRtfParse[1] == 117 && (BufferRtfParse[2] == 108 && BufferRtfParse[3] == 100 && BufferRtfParse[4] == 98 && IsNotLetter(BufferRtfParse[5])))
            {
                if (tbl.flag == -1)
                {
                    AddItem2CountArray(1, GetPosClose(format, format.posRtf), pageProp.curx, format);
                }
                return Parser.ControlResult.Handled;
            }

            if (BufferRtfParse[1] == 115 && BufferRtfParse[2] == 116 && BufferRtfParse[3] == 114 &&
                BufferRtfParse[4] == 105 && BufferRtfParse[5] == 107 && BufferRtfParse[6] == 101 && BufferRtfParse[7] == 48 && IsNotLetter(BufferRtfParse[8]))
            {
                // Strike off ends one byte past the group close; strike on, in the next branch,
                // ends at the close itself.
                AddItem2CountArrayStrike(0, GetPosClose(format, format.posRtf) + 1, pageProp.curx, format);
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 115 && BufferRtfParse[2] == 116 && BufferRtfParse[3] == 114 &&
                BufferRtfParse[4] == 105 && BufferRtfParse[5] == 107 && BufferRtfParse[6] == 101 && IsNotLetter(BufferRtfParse[7]))
            {
                AddItem2CountArrayStrike(1, GetPosClose(format, format.posRtf), pageProp.curx, format);
                return Parser.ControlResult.Handled;
            }

            // The form with 48 at index 2 is tested before the general one below, which does not
            // look at the value at index 2. Bold entries carry curx as their start.
            if (BufferRtfParse[1] == 98 && BufferRtfParse[2] == 48 && IsNotLetter(BufferRtfParse[3]))
            {
                format.arBold.Add(new PosStruct(pageProp.curx, GetPosClose(format, format.posRtf), 0, 0));
                return Parser.ControlResult.Handled;
            }

            if (BufferRtfParse[1] == 98 && IsNotLetter(BufferRtfParse[2]))
            {
                format.arBold.Add(new PosStruct(pageProp.curx, GetPosClose(format, format.posRtf), 1, 0));
                return Parser.ControlResult.Handled;
            }

            // Italic uses the same order and entry shape as bold above.
            if (BufferRtfParse[1] == 105 && BufferRtfParse[2] == 48 && IsNotLetter(BufferRtfParse[3]))
            {
                format.arItalic.Add(new PosStruct(pageProp.curx, GetPosClose(format, format.posRtf), 0, 0));
                return Parser.ControlResult.Handled;
            }

            if (BufferRtfParse[1] == 105 && IsNotLetter(BufferRtfParse[2]))
            {
                format.arItalic.Add(new PosStruct(pageProp.curx, GetPosClose(format, format.posRtf), 1, 0));
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 99 && BufferRtfParse[2] == 97 && BufferRtfParse[3] == 112 && BufferRtfParse[4] == 115 && BufferRtfParse[5] == 48 && IsNotLetter(BufferRtfParse[6]))
            {

                // Caps uses the same order and entry shape as bold and italic.
                format.arCaps.Add(new PosStruct(pageProp.curx, GetPosClose(format, format.posRtf), 0, 0));
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 99 && BufferRtfParse[2] == 97 && BufferRtfParse[3] == 112 && BufferRtfParse[4] == 115 && IsNotLetter(BufferRtfParse[5]))
            {

                format.arCaps.Add(new PosStruct(pageProp.curx, GetPosClose(format, format.posRtf), 1, 0));
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 117 && BufferRtfParse[2] == 112 && IsNotLetter(BufferRtfParse[3]))
            {
                // The raise is half the number, truncated to int, so 6 gives 3; the lowering
                // branch below stores the negative, 6 giving -3.
                format.arUpDn.Add(new PosStruct(0, GetPosClose(format, format.posRtf), (int)(ReadInt(BufferRtfParse, 3) / 2.0), 0));
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 101 && BufferRtfParse[2] == 120 && BufferRtfParse[3] == 112 
                && BufferRtfParse[4] == 110 && BufferRtfParse[5] == 100 && BufferRtfParse[6] == 116 
                && BufferRtfParse[7] == 119 && IsNotLetter(BufferRtfParse[8]))
            {
                // The longer spacing word is tested first and divided by 20 (40 gives 2); the
                // shorter one that follows is divided by 4 (8 gives 2).
                format.arExpnd.Add( new PosStruct(0, GetPosClose(format, format.posRtf), ReadInt(BufferRtfParse, 8) / 20, 0));
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 101 && BufferRtfParse[2] == 120 && BufferRtfParse[3] == 112
                && BufferRtfParse[4] == 110 && BufferRtfParse[5] == 100  && IsNotLetter(BufferRtfParse[6]))
            {
                format.arExpnd.Add(new PosStruct(0, GetPosClose(format, format.posRtf), ReadInt(BufferRtfParse, 6) / 4, 0));
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 100 && BufferRtfParse[2] == 110 && IsNotLetter(BufferRtfParse[3]))
            {
                format.arUpDn.Add(new PosStruct(0, GetPosClose(format, format.posRtf), (int)(0 - ReadInt(BufferRtfParse, 3) / 2.0), 0));
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 115 && BufferRtfParse[2] == 117 && BufferRtfParse[3] == 112 && BufferRtfParse[4] == 101 && BufferRtfParse[5] == 114
                && IsNotLetter(BufferRtfParse[6]))
            {

                // Superscript and subscript entries carry 0.5 with 3 or -4; the word two branches
                // down resets them with 1 and 1.
                format.arSuperSub.Add(new PosStruct(0.5f, GetPosClose(format, format.posRtf), 3, 0));
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 115 && BufferRtfParse[2] == 117 && BufferRtfParse[3] == 98 && IsNotLetter(BufferRtfParse[4]))
            {

                format.arSuperSub.Add(new PosStruct(0.5f, GetPosClose(format, format.posRtf), -4, 0));
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 110 && BufferRtfParse[2] == 111 && BufferRtfParse[3] == 115 && BufferRtfParse[4] == 117 && BufferRtfParse[5] == 112 &&
                BufferRtfParse[6] == 101 && BufferRtfParse[7] == 114 && BufferRtfParse[8] == 115 && BufferRtfParse[9] == 117 && BufferRtfParse[10] == 98 && IsNotLetter(BufferRtfParse[11]))
            {
                format.arSuperSub.Add(new PosStruct(1, GetPosClose(format, format.posRtf), 1, 0));
                return Parser.ControlResult.Handled;
            }


            // The link target is the bytes between the first two 34 bytes inside the field group,
            // gathered into UrlAddres; when HandleUrlEscape returns true it has handled the byte
            // itself and the byte is not added. posRtf is put back after the scan, and the link
            // starts at curx and cury.
            if (BufferRtfParse[1] == 102 && BufferRtfParse[2] == 105 && BufferRtfParse[3] == 101 && BufferRtfParse[4] == 108 && BufferRtfParse[5] == 100 && IsNotLetter(BufferRtfParse[6]))
            {
                UrlStruct urlStruct = new UrlStruct();
                urlStruct.posClose = GetPosClose(format, format.posRtf);
                int savedPos = format.posRtf;
                bool isCapture = false;
                while (format.posRtf < urlStruct.posClose)
                {
                    if (buffer[format.posRtf] == 34)
                    {
                        if(isCapture){
                            isCapture = false;
                            break;
                        }
                        isCapture = true;
                    }
                    else if (isCapture && !HandleUrlEscape(buffer, urlStruct.UrlAddres, format))
                    {
                        urlStruct.UrlAddres.Add(buffer[format.posRtf]);
                    }
                    format.posRtf++;
                }
                format.posRtf = savedPos;
                urlStruct.bposx = pageProp.curx;
                urlStruct.bposy = pageProp.cury;
                format.arUrlAddres.Add(urlStruct);
                return Parser.ControlResult.Handled;
            }

            // koef divides the table words' numbers by 15 with integer division, so 310 gives 20.
            int koef = 15;
            if (BufferRtfParse[1] == 116 && BufferRtfParse[2] == 114 && BufferRtfParse[3] == 111 && BufferRtfParse[4] == 119 && BufferRtfParse[5] == 100 &&
                IsNotLetter(BufferRtfParse[6]))
            {
                // While ignorTrowd is set, a row opened inside a nested table is ignored; the itap
                // branch clears the flag while it parses a nested row ahead, so those rows get
                // through.
                if (format.ignorTrowd)
                {
                    if (format.nesting != 0)
                        return Parser.ControlResult.Handled;
                }
                if (tbl.view12 == 1)
                {
                    // In view12 1 a row opens only when none is open (flag 0 or -1): a row is
                    // appended, r moves on, c resets, the working cell and row parameters are
                    // cleared, and the first cell starts at the left margin and cury.
                    if (tbl.flag == 0 || tbl.flag == -1)
                    {
                        tbl.flag = 1;
                        tbl.AddRow();
                        tbl.r = tbl.r + 1; tbl.c = 0;
                        tbl.tmpCell.Clear();
                        tbl.rowParameters.Clear();
                        tbl.tmpCell.x1 = pageProp.pageMarginLeft;
                        tbl.tmpCell.y1 = pageProp.cury;
                        tbl.bx = 0;
                        if (tbl.intbl != 0)
                        {
                            tbl.intbl = 0;
                        }
                        // cn is the count that ScanForward returns when started six bytes before
                        // posRtf; later branches compare c with it to find the row's last cell.
                        tbl.cn = ScanForward(buffer, format.posRtf - 6).Count;
                    }
                    else
                    {
                        // A second row opening while one is already open sets flag to 2.
                        tbl.flag = 2;
                    }
                }
                if (tbl.view12 == 2)
                {
                    // In view12 2 only r and c move, and only when arTrow still has a row after r.
                    if (tbl.r + 1 < tbl.arTrow.Count)
                    {
                        if (tbl.flag == 0 || tbl.flag == -1)
                        {
                            tbl.flag = 1;
                            tbl.r += 1;
                            tbl.c = 0;
                        }
                    }
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 116 && BufferRtfParse[2] == 114 && BufferRtfParse[3] == 114 && BufferRtfParse[4] == 104 && BufferRtfParse[5] == 45 &&
                IsNotLetter(BufferRtfParse[6]))
            {
                if (tbl.view12 == 1)
                {
                    // Row height is the number over 15, negated for the form with 45 at index 5,
                    // so 300 gives -20 there and 20 in the next branch.
                    tbl.rh = (-1) * (ReadInt(BufferRtfParse, 6) / koef);
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 116 && BufferRtfParse[2] == 114 && BufferRtfParse[3] == 114 && BufferRtfParse[4] == 104 &&
                IsNotLetter(BufferRtfParse[5]))
            {
                if (tbl.view12 == 1)
                {
                    tbl.rh = (ReadInt(BufferRtfParse, 5) / koef);
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 116 && BufferRtfParse[2] == 114 && BufferRtfParse[3] == 108 && BufferRtfParse[4] == 101 && BufferRtfParse[5] == 102 &&
                BufferRtfParse[6] == 116 && IsNotLetter(BufferRtfParse[7]) ||
                BufferRtfParse[1] == 116 && BufferRtfParse[2] == 114 && BufferRtfParse[3] == 108 && BufferRtfParse[4] == 101 && BufferRtfParse[5] == 102 &&
                BufferRtfParse[6] == 116 && BufferRtfParse[7] == 45 && IsNotLetter(BufferRtfParse[8]))
            {
                // The left offset is in twentieths, negated when index 7 holds 45, so 108 gives
                // 5.4. It shifts the working cell's x1 and stays in bx for the cell-edge branch.
                if (tbl.view12 == 1 && tbl.flag == 1)
                {
                    if (BufferRtfParse[7] == 45)
                        tbl.bx = (-1) * (float)(ReadInt(BufferRtfParse, 8)) / 20.0f;
                    else
                        tbl.bx = ReadInt(BufferRtfParse, 7) / 20.0f;
                    tbl.tmpCell.x1 += tbl.bx;
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 116 && BufferRtfParse[2] == 114 && BufferRtfParse[3] == 103 && BufferRtfParse[4] == 97 && BufferRtfParse[5] == 112 &&
                BufferRtfParse[6] == 104 && IsNotLetter(BufferRtfParse[7]))
            {
                if (tbl.view12 == 1 && tbl.flag == 1)
                {
                    // The integer division happens before the value becomes double, so 110 gives
                    // 7, not 7.33; the same value goes to pad[0] and pad[2].
                    double summ = (ReadInt(BufferRtfParse, 7)) / koef;
                    tbl.pad[0] = summ;
                    tbl.pad[2] = summ;
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 116 && BufferRtfParse[2] == 114 && BufferRtfParse[3] == 112 && BufferRtfParse[4] == 97 && BufferRtfParse[5] == 100 &&
                BufferRtfParse[6] == 100 && BufferRtfParse[7] == 108 && IsNotLetter(BufferRtfParse[8]))
            {
                // The row and cell padding words each set one pad slot, 0 to 3, to the number over
                // 15, and only while a view12 1 row is open.
                if (tbl.view12 == 1 && tbl.flag == 1)
                {
                    tbl.pad[0] = (ReadInt(BufferRtfParse, 8)) / koef;
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 116 && BufferRtfParse[2] == 114 && BufferRtfParse[3] == 112 && BufferRtfParse[4] == 97 && BufferRtfParse[5] == 100 &&
                 BufferRtfParse[6] == 100 && BufferRtfParse[7] == 116 && IsNotLetter(BufferRtfParse[8]))
            {
                if (tbl.view12 == 1 && tbl.flag == 1)
                {
                    tbl.pad[1] = (ReadInt(BufferRtfParse, 8)) / koef;
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 116 && BufferRtfParse[2] == 114 && BufferRtfParse[3] == 112 && BufferRtfParse[4] == 97 && BufferRtfParse[5] == 100 &&
                 BufferRtfParse[6] == 100 && BufferRtfParse[7] == 114 && IsNotLetter(BufferRtfParse[8]))
            {
                if (tbl.view12 == 1 && tbl.flag == 1)
                {
                    tbl.pad[2] = (ReadInt(BufferRtfParse, 8)) / koef;
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 116 && BufferRtfParse[2] == 114 && BufferRtfParse[3] == 112 && BufferRtfParse[4] == 97 && BufferRtfParse[5] == 100 &&
                 BufferRtfParse[6] == 100 && BufferRtfParse[7] == 98 && IsNotLetter(BufferRtfParse[8]))
            {
                if (tbl.view12 == 1 && tbl.flag == 1)
                {
                    tbl.pad[3] = (ReadInt(BufferRtfParse, 8)) / koef;
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 99 && BufferRtfParse[2] == 108 && BufferRtfParse[3] == 112 && BufferRtfParse[4] == 97 && BufferRtfParse[5] == 100 &&
                BufferRtfParse[6] == 108 && IsNotLetter(BufferRtfParse[7]))
            {
                if (tbl.view12 == 1 && tbl.flag == 1)
                {
                    tbl.pad[0] = (ReadInt(BufferRtfParse, 7)) / koef;
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 99 && BufferRtfParse[2] == 108 && BufferRtfParse[3] == 112 && BufferRtfParse[4] == 97 && BufferRtfParse[5] == 100 &&
                                BufferRtfParse[6] == 116 && IsNotLetter(BufferRtfParse[7]))
            {
                if (tbl.view12 == 1 && tbl.flag == 1)
                {
                    tbl.pad[1] = (ReadInt(BufferRtfParse, 7)) / koef;
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 99 && BufferRtfParse[2] == 108 && BufferRtfParse[3] == 112 && BufferRtfParse[4] == 97 && BufferRtfParse[5] == 100 &&
                 BufferRtfParse[6] == 114 && IsNotLetter(BufferRtfParse[7]))
            {
                if (tbl.view12 == 1 && tbl.flag == 1)
                {
                    tbl.pad[2] = (ReadInt(BufferRtfParse, 7)) / koef;
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 99 && BufferRtfParse[2] == 108 && BufferRtfParse[3] == 112 && BufferRtfParse[4] == 97 && BufferRtfParse[5] == 100 &&
                BufferRtfParse[6] == 98 && IsNotLetter(BufferRtfParse[7]))
            {
                if (tbl.view12 == 1 && tbl.flag == 1)
                {
                    tbl.pad[3] = (ReadInt(BufferRtfParse, 7) / koef);
                }
                return Parser.ControlResult.Handled;
            }
            // Merge flags for the working cell: 0 and 1 become mrgv on the new cell, 2 starts a
            // horizontal merge and 3 joins the cell to the previous one. When view12 is not 1 or
            // no row is open these tests fail and matching goes on.
            if (BufferRtfParse[1] == 99 && BufferRtfParse[2] == 108 && BufferRtfParse[3] == 118 && BufferRtfParse[4] == 109 && BufferRtfParse[5] == 103 &&
                BufferRtfParse[6] == 102 && IsNotLetter(BufferRtfParse[7]) && tbl.view12 == 1 && tbl.flag == 1)
            {
                tbl.tmpCell.mrg = 0;
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 99 && BufferRtfParse[2] == 108 && BufferRtfParse[3] == 118 && BufferRtfParse[4] == 109 && BufferRtfParse[5] == 114 &&
                BufferRtfParse[6] == 103 && IsNotLetter(BufferRtfParse[7]) && tbl.view12 == 1 && tbl.flag == 1)
            {
                tbl.tmpCell.mrg = 1;
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 99 && BufferRtfParse[2] == 108 && BufferRtfParse[3] == 109 && BufferRtfParse[4] == 103 &&
                BufferRtfParse[5] == 102 && IsNotLetter(BufferRtfParse[6]) && tbl.view12 == 1 && tbl.flag == 1)
            {
                tbl.tmpCell.mrg = 2;
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 99 && BufferRtfParse[2] == 108 && BufferRtfParse[3] == 109 && BufferRtfParse[4] == 114 && 
                BufferRtfParse[5] == 103 && IsNotLetter(BufferRtfParse[6]) && tbl.view12 == 1 && tbl.flag == 1)
            {
                tbl.tmpCell.mrg = 3;
                return Parser.ControlResult.Handled;
            }

            // Each cell border word selects a side k: color[k] is reset to 0, tmpCell.brdr is set
            // to k and rowParameters.brdr to -1, so the border words that follow write to the
            // cell, not the row.
            if (BufferRtfParse[1] == 99 && BufferRtfParse[2] == 108 && BufferRtfParse[3] == 98 && BufferRtfParse[4] == 114 &&
                 BufferRtfParse[5] == 100 && BufferRtfParse[6] == 114 && BufferRtfParse[7] == 108 && IsNotLetter(BufferRtfParse[8]) && tbl.view12 == 1 && tbl.flag == 1)
            {
                tbl.tmpCell.color[0] = 0;
                tbl.tmpCell.brdr = 0;
                tbl.rowParameters.brdr = -1;
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 99 && BufferRtfParse[2] == 108 && BufferRtfParse[3] == 98 && BufferRtfParse[4] == 114 &&
                BufferRtfParse[5] == 100 && BufferRtfParse[6] == 114 && BufferRtfParse[7] == 116 && IsNotLetter(BufferRtfParse[8]) && tbl.view12 == 1 && tbl.flag == 1)
            {
                tbl.tmpCell.color[1] = 0;
                tbl.tmpCell.brdr = 1;
                tbl.rowParameters.brdr = -1;
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 99 && BufferRtfParse[2] == 108 && BufferRtfParse[3] == 98 && BufferRtfParse[4] == 114 &&
                BufferRtfParse[5] == 100 && BufferRtfParse[6] == 114 && BufferRtfParse[7] == 114 && IsNotLetter(BufferRtfParse[8]) && tbl.view12 == 1 && tbl.flag == 1)
            {
                tbl.tmpCell.color[2] = 0;
                tbl.tmpCell.brdr = 2;
                tbl.rowParameters.brdr = -1;
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 99 && BufferRtfParse[2] == 108 && BufferRtfParse[3] == 98 && BufferRtfParse[4] == 114 &&
                BufferRtfParse[5] == 100 && BufferRtfParse[6] == 114 && BufferRtfParse[7] == 98 && IsNotLetter(BufferRtfParse[8]) && tbl.view12 == 1 && tbl.flag == 1)
            {
                tbl.tmpCell.color[3] = 0;
                tbl.tmpCell.brdr = 3;
                tbl.rowParameters.brdr = -1;
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 98 && BufferRtfParse[2] == 114 && BufferRtfParse[3] == 100 &&
                BufferRtfParse[4] == 114 && BufferRtfParse[5] == 99 && BufferRtfParse[6] == 102 && IsNotLetter(BufferRtfParse[7]) && tbl.view12 == 1 && tbl.flag == 1)
            {
                // Border colour: when neither the cell nor the row has a side selected, all four
                // cell sides take it; when only the cell has none, the row's selected side gets
                // it; otherwise the cell's selected side does.
                int tmpColor = ReadInt(BufferRtfParse, 7);
                if (tbl.tmpCell.brdr == -1 && tbl.rowParameters.brdr == -1)
                {
                    tbl.tmpCell.color[0] = tmpColor;
                    tbl.tmpCell.color[1] = tmpColor;
                    tbl.tmpCell.color[2] = tmpColor;
                    tbl.tmpCell.color[3] = tmpColor;
                }
                else
                {
                    if (tbl.tmpCell.brdr == -1)
                        tbl.rowParameters.color[tbl.rowParameters.brdr] = tmpColor;
                    else
                        tbl.tmpCell.color[tbl.tmpCell.brdr] = tmpColor;
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 98 && BufferRtfParse[2] == 114 && BufferRtfParse[3] == 100 &&
                BufferRtfParse[4] == 114 && BufferRtfParse[5] == 110 && BufferRtfParse[6] == 111 && BufferRtfParse[7] == 110 && BufferRtfParse[8] == 101 && IsNotLetter(BufferRtfParse[9]) && tbl.view12 == 1 && tbl.flag == 1)
            {
                // This word and the next both mark the selected cell side and row side with colour
                // -1.
                if (tbl.tmpCell.brdr != -1)
                    tbl.tmpCell.color[tbl.tmpCell.brdr] = -1;
                if (tbl.rowParameters.brdr != -1)
                    tbl.rowParameters.color[tbl.rowParameters.brdr] = -1;
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 98 && BufferRtfParse[2] == 114 && BufferRtfParse[3] == 100 &&
                BufferRtfParse[4] == 114 && BufferRtfParse[5] == 116 && BufferRtfParse[6] == 98 && BufferRtfParse[7] == 108 && IsNotLetter(BufferRtfParse[8]) && tbl.view12 == 1 && tbl.flag == 1)
            {
                if (tbl.tmpCell.brdr != -1)
                    tbl.tmpCell.color[tbl.tmpCell.brdr] = -1;
                if (tbl.rowParameters.brdr != -1)
                    tbl.rowParameters.color[tbl.rowParameters.brdr] = -1;
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 98 && BufferRtfParse[2] == 114 && BufferRtfParse[3] == 100 &&
                BufferRtfParse[4] == 114 && BufferRtfParse[5] == 119 && IsNotLetter(BufferRtfParse[6]) && tbl.view12 == 1 && tbl.flag == 1)
            {
                // Width is in twentieths as a double, so 10 gives 0.5, written to whichever of the
                // cell and the row has a side selected.
                double borderWidth = (ReadInt(BufferRtfParse, 6)) / 20.0;
                if (tbl.tmpCell.brdr != -1)
                    tbl.tmpCell.width[tbl.tmpCell.brdr] = borderWidth;
                if (tbl.rowParameters.brdr != -1)
                    tbl.rowParameters.width[tbl.rowParameters.brdr] = borderWidth;
                return Parser.ControlResult.Handled;
            }

            if (BufferRtfParse[1] == 98 && BufferRtfParse[2] == 114 && BufferRtfParse[3] == 100 &&
                BufferRtfParse[4] == 114 && BufferRtfParse[5] == 100 && BufferRtfParse[6] == 97 && BufferRtfParse[7] == 115 && BufferRtfParse[8] == 104 && IsNotLetter(BufferRtfParse[9]) && tbl.view12 == 1 && tbl.flag == 1)
            {
                // Each border style word sets the matching Cell.eBorder on the selected cell side
                // and on the selected row side.
                if (tbl.tmpCell.brdr != -1)
                    tbl.tmpCell.borderType[tbl.tmpCell.brdr] = Cell.eBorder.Dashed_brdrdash;
                if (tbl.rowParameters.brdr != -1)
                    tbl.rowParameters.borderType[tbl.rowParameters.brdr] = Cell.eBorder.Dashed_brdrdash;
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 98 && BufferRtfParse[2] == 114 && BufferRtfParse[3] == 100 &&
                BufferRtfParse[4] == 114 && BufferRtfParse[5] == 100 && BufferRtfParse[6] == 111 && BufferRtfParse[7] == 116 && IsNotLetter(BufferRtfParse[8]) && tbl.view12 == 1 && tbl.flag == 1)
            {
                if (tbl.tmpCell.brdr != -1)
                    tbl.tmpCell.borderType[tbl.tmpCell.brdr] = Cell.eBorder.Dotted_brdrdot;
                if (tbl.rowParameters.brdr != -1)
                    tbl.rowParameters.borderType[tbl.rowParameters.brdr] = Cell.eBorder.Dotted_brdrdot;
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 98 && BufferRtfParse[2] == 114 && BufferRtfParse[3] == 100 &&
                BufferRtfParse[4] == 114 && BufferRtfParse[5] == 100 && BufferRtfParse[6] == 97 && BufferRtfParse[7] == 115 && BufferRtfParse[8] == 104 &&
                    BufferRtfParse[9] == 115 && BufferRtfParse[10] == 109 && IsNotLetter(BufferRtfParse[11]) && tbl.view12 == 1 && tbl.flag == 1)
            {
                if (tbl.tmpCell.brdr != -1)
                    tbl.tmpCell.borderType[tbl.tmpCell.brdr] = Cell.eBorder.Dashed_brdrdashsm;
                if (tbl.rowParameters.brdr != -1)
                    tbl.rowParameters.borderType[tbl.rowParameters.brdr] = Cell.eBorder.Dashed_brdrdashsm;
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 98 && BufferRtfParse[2] == 114 && BufferRtfParse[3] == 100 &&
                BufferRtfParse[4] == 114 && BufferRtfParse[5] == 100 && BufferRtfParse[6] == 98 && IsNotLetter(BufferRtfParse[7]) && tbl.view12 == 1 && tbl.flag == 1)
            {
                if (tbl.tmpCell.brdr != -1)
                    tbl.tmpCell.borderType[tbl.tmpCell.brdr] = Cell.eBorder.Double_brdrdb;
                if (tbl.rowParameters.brdr != -1)
                    tbl.rowParameters.borderType[tbl.rowParameters.brdr] = Cell.eBorder.Double_brdrdb;
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 98 && BufferRtfParse[2] == 114 && BufferRtfParse[3] == 100 &&
                BufferRtfParse[4] == 114 && BufferRtfParse[5] == 115 && IsNotLetter(BufferRtfParse[6]) && tbl.view12 == 1 && tbl.flag == 1)
            {
                if (tbl.tmpCell.brdr != -1)
                    tbl.tmpCell.borderType[tbl.tmpCell.brdr] = Cell.eBorder.Solid_brdrs;
                if (tbl.rowParameters.brdr != -1)
                    tbl.rowParameters.borderType[tbl.rowParameters.brdr] = Cell.eBorder.Solid_brdrs;
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 116 && BufferRtfParse[2] == 114 && BufferRtfParse[3] == 98 && BufferRtfParse[4] == 114 &&
                BufferRtfParse[5] == 100 && BufferRtfParse[6] == 114 && BufferRtfParse[7] == 108 && IsNotLetter(BufferRtfParse[8]))
            {

                // Row border words select side k on rowParameters and on the working cell, but the
                // cell keeps the left side only in column 0 and, two branches down, the right side
                // only in the last column (c == cn - 1); elsewhere tmpCell.brdr becomes -1 and
                // only the row holds it.
                tbl.rowParameters.color[0] = 0;
                tbl.rowParameters.brdr = 0;
                tbl.tmpCell.brdr = 0;
                if (tbl.c != 0)
                    tbl.tmpCell.brdr = -1;
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 116 && BufferRtfParse[2] == 114 && BufferRtfParse[3] == 98 && BufferRtfParse[4] == 114 &&
                BufferRtfParse[5] == 100 && BufferRtfParse[6] == 114 && BufferRtfParse[7] == 116 && IsNotLetter(BufferRtfParse[8]))
            {
                tbl.rowParameters.color[1] = 0;
                tbl.rowParameters.brdr = 1;
                tbl.tmpCell.brdr = 1;
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 116 && BufferRtfParse[2] == 114 && BufferRtfParse[3] == 98 && BufferRtfParse[4] == 114 &&
                BufferRtfParse[5] == 100 && BufferRtfParse[6] == 114 && BufferRtfParse[7] == 114 && IsNotLetter(BufferRtfParse[8]))
            {
                tbl.rowParameters.color[2] = 0;
                tbl.rowParameters.brdr = 2;
                tbl.tmpCell.brdr = 2;
                if (tbl.c != tbl.cn - 1)
                    tbl.tmpCell.brdr = -1;
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 116 && BufferRtfParse[2] == 114 && BufferRtfParse[3] == 98 && BufferRtfParse[4] == 114 &&
                BufferRtfParse[5] == 100 && BufferRtfParse[6] == 114 && BufferRtfParse[7] == 98 && IsNotLetter(BufferRtfParse[8]))
            {
                tbl.rowParameters.color[3] = 0;
                tbl.rowParameters.brdr = 3;
                tbl.tmpCell.brdr = 3;

                return Parser.ControlResult.Handled;
            }


            if (BufferRtfParse[1] == 99 && BufferRtfParse[2] == 108 && BufferRtfParse[3] == 99 && BufferRtfParse[4] == 98 && BufferRtfParse[5] == 112 &&
               BufferRtfParse[6] == 97 && BufferRtfParse[7] == 116 && IsNotLetter(BufferRtfParse[8]))
            {
                // The cell background index is stored as read; the word in the next branch is
                // accepted and ignored.
                tbl.tmpCell.bkcolor = ReadInt(BufferRtfParse, 8);
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 99 && BufferRtfParse[2] == 108 && BufferRtfParse[3] == 99 && BufferRtfParse[4] == 102 && BufferRtfParse[5] == 112 &&
                 BufferRtfParse[6] == 97 && BufferRtfParse[7] == 116 && IsNotLetter(BufferRtfParse[8]))
            {
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 99 && BufferRtfParse[2] == 108 && BufferRtfParse[3] == 115 && BufferRtfParse[4] == 104 && BufferRtfParse[5] == 100 &&
                 BufferRtfParse[6] == 110 && BufferRtfParse[7] == 103 && IsNotLetter(BufferRtfParse[8]))
            {
                // Shading is stored in ten-thousandths, so 2500 gives 0.25.
                tbl.tmpCell.shdng = (ReadInt(BufferRtfParse, 8)) / 10000.0;
                return Parser.ControlResult.Handled;
            }
            // The cell's right edge closes the working cell; the number is in twentieths, negated
            // when index 6 holds 45.
            if (BufferRtfParse[1] == 99 && BufferRtfParse[2] == 101 && BufferRtfParse[3] == 108 && BufferRtfParse[4] == 108 && BufferRtfParse[5] == 120 &&
                IsNotLetter(BufferRtfParse[6]) || BufferRtfParse[1] == 99 && BufferRtfParse[2] == 101 && BufferRtfParse[3] == 108 && BufferRtfParse[4] == 108 && BufferRtfParse[5] == 120 &&
                BufferRtfParse[6] == 45 && IsNotLetter(BufferRtfParse[7]))
            {
                if (tbl.view12 == 1 && tbl.flag == 1)
                {
                    float bx;
                    if (BufferRtfParse[6] == 45) bx = (-1) * (float)(ReadInt(BufferRtfParse, 7)) / 20f;
                    else bx = (float)(ReadInt(BufferRtfParse, 6)) / 20f;
                    // x2 is measured from the row's left edge without the left offset: with x1
                    // 77.4, bx 5.4 and 2880 read, x2 = 77.4 - 5.4 + 144 = 216. Later cells start
                    // from the first cell's x1.
                    if (tbl.c == 0)
                    {
                        tbl.tmpCell.x2 = tbl.tmpCell.x1 - tbl.bx + bx;
                    }
                    else
                    {
                        tbl.tmpCell.x2 = tbl.GetCell(tbl.r, 0).x1 - tbl.bx + bx;
                    }
                    // A cell flagged mrg 3 is folded into the previous one: c and cn go back one,
                    // that cell's x2 grows to this edge and its mrg rises by one, and c returns so
                    // the next cell starts at the new edge.
                    if (tbl.tmpCell.mrg == 3)
                    {
                        tbl.c--;
                        tbl.cn--;
                        Cell cell = tbl.GetCell(tbl.r, tbl.c);
                        cell.x2 = tbl.tmpCell.x2;
                        cell.mrg++;

                        tbl.tmpCell.Clear();

                        tbl.tmpCell.x1 = cell.x2;
                        // For a vertically merged cell the next cell's top comes from the cell at
                        // c + 1 in the row above when that row has one; otherwise it is the merged
                        // cell's own top.
                        if (cell.mrgv == 1 && ((ArrayList)tbl.arTrow[tbl.r - 1]).Count > (tbl.c + 1))
                            tbl.tmpCell.y1 = tbl.GetCell(tbl.r - 1, tbl.c + 1).y2;
                        else
                            tbl.tmpCell.y1 = cell.y1;

                        tbl.c++;
                    }
                    else
                    {
                        // Otherwise a new Cell is added with mrg -1, mrgv set from merge flags 0
                        // and 1, or mrg 0 for flag 2, along with the working cell's four borders,
                        // background and shading.
                        Cell newCell = tbl.AddCell();
                        newCell.x1 = tbl.tmpCell.x1;
                        newCell.y1 = tbl.tmpCell.y1;
                        newCell.x2 = tbl.tmpCell.x2;
                        newCell.mrg = -1;
                        switch (tbl.tmpCell.mrg)
                        {
                            case 0: newCell.mrgv = 0; break;
                            case 1: newCell.mrgv = 1; break;
                            case 2: newCell.mrg = 0; break;
                        }
                        for (int i = 0; i < 4; i++)
                        {
                            newCell.color[i] = tbl.tmpCell.color[i];
                            newCell.width[i] = tbl.tmpCell.width[i];
                            newCell.borderType[i] = tbl.tmpCell.borderType[i];
                        }
                        newCell.bkcolor = tbl.tmpCell.bkcolor;
                        newCell.shdng = tbl.tmpCell.shdng;
                        // The cleared working cell is re-seeded from the row's border settings for
                        // sides 1 and 3, and for side 2 only when the next cell is the last (c ==
                        // cn - 2 before c moves on); side 0 never.
                        tbl.tmpCell.Clear();
                        for (int i = 0; i < 4; i++)
                        {
                            if (i == 0)
                                continue;
                            if (i == 2 && tbl.c != tbl.cn - 2)
                                continue;
                            tbl.tmpCell.color[i] = tbl.rowParameters.color[i];
                            tbl.tmpCell.width[i] = tbl.rowParameters.width[i];
                            tbl.tmpCell.borderType[i] = tbl.rowParameters.borderType[i];
                        }
                        tbl.tmpCell.x1 = newCell.x2;
                        if (newCell.mrgv == 1 && ((ArrayList)tbl.arTrow[tbl.r - 1]).Count > (tbl.c + 1))
                            tbl.tmpCell.y1 = tbl.GetCell(tbl.r - 1, tbl.c + 1).y2;
                        else
                            tbl.tmpCell.y1 = newCell.y1;
                        tbl.c++;
                    }
                    // After the last cell (c == cn) the row's text is taken to start just past
                    // this word, and c goes back to 0.
                    if (tbl.c == tbl.cn)
                    {
                        tbl.GetCell(tbl.r, 0).btext = format.posRtf + 1;
                        tbl.c = 0;
                    }
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 69 && BufferRtfParse[2] == 120 && BufferRtfParse[3] == 99 && BufferRtfParse[4] == 101 && BufferRtfParse[5] == 108 &&
                BufferRtfParse[6] == 78 && BufferRtfParse[7] == 111 && BufferRtfParse[8] == 87 && BufferRtfParse[9] == 114 && BufferRtfParse[10] == 97 &&
                BufferRtfParse[11] == 112 && IsNotLetter(BufferRtfParse[12]))
            {
                if (tbl.view12 == 1 && tbl.flag == 1)
                {
                    // This word and the next set NoWrap and TextNotExsist on the current cell
                    // while a view12 1 row is open.
                    tbl.GetCell(tbl.r, tbl.c).NoWrap = true;
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 84 && BufferRtfParse[2] == 101 && BufferRtfParse[3] == 120 && BufferRtfParse[4] == 116 && BufferRtfParse[5] == 78 &&
                BufferRtfParse[6] == 111 && BufferRtfParse[7] == 116 && BufferRtfParse[8] == 69 && BufferRtfParse[9] == 120 && BufferRtfParse[10] == 105 &&
                BufferRtfParse[11] == 115 && BufferRtfParse[12] == 116 && IsNotLetter(BufferRtfParse[13]))
            {
                if (tbl.view12 == 1 && tbl.flag == 1)
                {
                    tbl.GetCell(tbl.r, tbl.c).TextNotExsist = true;
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 105 && BufferRtfParse[2] == 110 && BufferRtfParse[3] == 116 &&
                BufferRtfParse[4] == 98 && BufferRtfParse[5] == 108 && IsNotLetter(BufferRtfParse[6]))
            {
                // Marks that text is in a table and, when the first cell's btext is still -1,
                // starts the row text five bytes before posRtf.
                tbl.intbl = 1;
                if (tbl.r >= 0 && tbl.GetCell(tbl.r, 0).btext == -1)
                    tbl.GetCell(tbl.r, 0).btext = format.posRtf - 5;
                if (tbl.view12 == 2)
                {
                    // In view12 2, after a closed row (flag -1) at nesting 0, the row opens again:
                    // r moves on when arTrow has another row, and c resets.
                    if (tbl.flag == 0 || tbl.flag == -1)
                    {
                        int idNestedTable = 0;
                        ScanIntblEmbeded(buffer, format.posRtf, format, ref idNestedTable);
                        if (format.nesting == 0 && tbl.flag == -1)
                        {
                            tbl.flag = 1;
                            if (tbl.r + 1 < tbl.arTrow.Count)
                                tbl.r = tbl.r + 1;
                            tbl.c = 0;
                        }
                    }
                }
                if (tbl.view12 == 1)
                {
                    if (tbl.flag == 0 || tbl.flag == -1)
                    {
                        // In view12 1, at nesting 0 with no row open, the definition of this row
                        // may still lie ahead in the text.
                        if (format.nesting == 0)
                        {
                            if (tbl.c >= 0 && tbl.r >= 0)
                            {
                                int endinbl = 0;
                                int idNestedTable = 0;
                                if (tbl.flag == -1)
                                {
                                    // After a closed row, ScanIntblEmbeded's result is kept as
                                    // endinbl and compared with the current nesting.
                                    endinbl = ScanIntblEmbeded(buffer, format.posRtf, format, ref idNestedTable);
                                    // When endinbl is deeper than the nesting, the row definition
                                    // found ahead by ScanTblPropForward, from ttrow to endTrown,
                                    // is parsed now with ParseLineCorrect, then posRtf is put back
                                    // and c reset.
                                    if (endinbl > format.nesting)
                                    {
                                        int ttrow = 0;
                                        int endTrown = 0;
                                        if (ScanTblPropForward(buffer, format, format.posRtf, ref ttrow, ref endTrown))
                                        {
                                            int savedPos = format.posRtf;
                                            format.posRtf = ttrow;
                                            ParseLineCorrect(xref, buffer, endTrown, fonts, colors, pictures, pageProp, format, null, textStyle, cPageStyle, new Table());
                                            format.posRtf = savedPos;
                                            tbl.c = 0;
                                        }
                                    }
                                    else
                                    {
                                        // At the same depth, a definition found ahead is parsed
                                        // the same way, and the first cell's text starts one byte
                                        // past posRtf.
                                        int ttrow = 0;
                                        int endTrown = 0;
                                        if (ScanTblPropForward(buffer, format, format.posRtf, ref ttrow, ref endTrown))
                                        {
                                            int savedPos = format.posRtf;
                                            format.posRtf = ttrow;
                                            ParseLineCorrect(xref, buffer, endTrown, fonts, colors, pictures, pageProp, format, null, textStyle, cPageStyle, new Table());
                                            format.posRtf = savedPos;
                                            ((Cell)((ArrayList)tbl.arTrow[tbl.r])[0]).btext = format.posRtf + 1;
                                            tbl.c = 0;
                                        }
                                        else
                                        {
                                            // With no definition ahead, the new row copies the
                                            // previous row's cells: left and right edges,
                                            // background and all four borders, with every top set
                                            // to cury.
                                            tbl.flag = 1;
                                            tbl.AddRow();
                                            tbl.r = tbl.r + 1;
                                            tbl.c = -1;
                                            for (int i = 0; i < ((ArrayList)tbl.arTrow[tbl.r - 1]).Count; i++)
                                            {
                                                tbl.c += 1;
                                                Cell newCell1 = tbl.AddCell();
                                                newCell1.x1 = tbl.GetCell(tbl.r - 1, tbl.c).x1;
                                                newCell1.y1 = pageProp.cury;
                                                newCell1.x2 = tbl.GetCell(tbl.r - 1, tbl.c).x2;
                                                newCell1.bkcolor = tbl.GetCell(tbl.r - 1, tbl.c).bkcolor;
                                                for (int i1 = 0; i1 < 4; i1++)
                                                {
                                                    newCell1.color[i1] = tbl.GetCell(tbl.r - 1, tbl.c).color[i1];

                                                    newCell1.width[i1] = tbl.GetCell(tbl.r - 1, tbl.c).width[i1];

                                                    newCell1.borderType[i1] = tbl.GetCell(tbl.r - 1, tbl.c).borderType[i1];
                                                }
                                            }
                                            tbl.c = 0;
                                            tbl.GetCell(tbl.r, 0).btext = format.posRtf + 1;
                                        }
                                    }
                                }
                                // mrg2 keeps the cell's merge count so the cell-marker branches
                                // can count down the markers of a merged cell.
                                if (tbl.GetCell(tbl.r, tbl.c).mrg >= 0) tbl.GetCell(tbl.r, tbl.c).mrg2 = tbl.GetCell(tbl.r, tbl.c).mrg;
                                // When endinbl is deeper, the row definition ahead is parsed
                                // again, and the row text is taken to start at the nearest earlier
                                // 92,105,110,116 byte run found walking back from posRtf - 3.
                                if (endinbl > format.nesting)
                                {
                                    int ttrow = 0;
                                    int endTrown = 0;
                                    if (ScanTblPropForward(buffer, format, format.posRtf, ref ttrow, ref endTrown))
                                    {
                                        int savedPos = format.posRtf;
                                        format.posRtf = ttrow;
                                        ParseLineCorrect(xref, buffer, endTrown, fonts, colors, pictures, pageProp, format, null, textStyle, cPageStyle, new Table());
                                        format.posRtf = savedPos;
                                    }
                                    int nowPos = format.posRtf - 3;
                                    while (!(buffer[nowPos] == 92 && buffer[nowPos + 1] == 105 && buffer[nowPos + 2] == 110 && buffer[nowPos + 3] == 116))
                                    {
                                        nowPos--;
                                    }
                                    tbl.GetCell(tbl.r, 0).btext = nowPos;
                                }
                                tbl.intbl = 1;
                            }
                            else
                            {
                                // With r or c below 0, only a definition found ahead is parsed;
                                // the first cell's text then starts five bytes before posRtf.
                                int posToParseInTbl = 0;
                                int endNestedRowinbl = 0;
                                if (ScanTblPropForward(buffer, format, format.posRtf, ref posToParseInTbl, ref endNestedRowinbl))
                                {
                                    int savedPos = format.posRtf;
                                    format.posRtf = posToParseInTbl;

                                    ParseLineCorrect(xref, buffer, endNestedRowinbl, fonts, colors, pictures, pageProp,
                                        format, null, textStyle, cPageStyle, new Table());

                                    format.posRtf = savedPos;
                                    tbl.c = 0;
                                    tbl.GetCell(tbl.r, 0).btext = format.posRtf + 1 - 6; 
                                }
                            }
                        }
                    }
                }
                return Parser.ControlResult.Handled;
            }
            if(BufferRtfParse[1] == 99 && BufferRtfParse[2] == 101 && BufferRtfParse[3] == 108 && BufferRtfParse[4] == 108 && IsNotLetter(BufferRtfParse[5]))
            {
                // Inside a nested table the alignment is read first; r and c are then checked
                // against arTrow, and an out-of-range position returns Handled with nothing else
                // done.
                if(format.nesting>0) GetAlignmentPar(buffer, format.posRtf, format, pageProp, textStyle);
                if (tbl.arTrow.Count <= tbl.r || tbl.r < 0)
                {
                	return Parser.ControlResult.Handled;
                }
                if (((ArrayList)tbl.arTrow[tbl.r]).Count <= tbl.c || tbl.c < 0)
                {
                    return Parser.ControlResult.Handled;
                }
                if (tbl.view12 == 1)
                {
                    // A merged cell counts down its markers: while mrg is below mrg2 a marker only
                    // lowers mrg. With mrg and mrg2 both 1, the first marker sets the text range
                    // and leaves mrg 0, the second takes it to -1 and c moves on.
                    if (tbl.GetCell(tbl.r, tbl.c).mrg >= 0 && tbl.GetCell(tbl.r, tbl.c).mrg < tbl.GetCell(tbl.r, tbl.c).mrg2)

                        tbl.GetCell(tbl.r, tbl.c).mrg -= 1;
                    else
                    {
                        Cell curCell = tbl.GetCell(tbl.r, tbl.c);
                        // The text end walks back from posRtf - 3; because each != test is joined
                        // with &&, the walk stops at the first byte that is 92, or whose next byte
                        // is 99, or whose byte after that is 101.
                        curCell.etext = format.posRtf - 3;
                        while (buffer[curCell.etext] != 92 && buffer[curCell.etext + 1] != 99 && buffer[curCell.etext + 2] != 101)
                            curCell.etext--;
                        // The cell's text starts 5 past the previous cell's end when that end sits
                        // on byte 92, otherwise 6 past; 32 bytes at the start are then skipped,
                        // and a start past the end pulls the end up to it.
                        if (tbl.c > 0)
                        {
                            if (buffer[tbl.GetCell(tbl.r, tbl.c - 1).etext] == 92)
                                curCell.btext = tbl.GetCell(tbl.r, tbl.c - 1).etext + 5;
                            else
                                curCell.btext = tbl.GetCell(tbl.r, tbl.c - 1).etext + 6;
                        }
                        while (buffer[curCell.btext] == 32 && curCell.btext != curCell.etext)
                            curCell.btext += 1;
                        if (curCell.btext > curCell.etext)
                            curCell.etext = curCell.btext;
                        curCell.mrg -= 1;
                    }
                    if (tbl.GetCell(tbl.r, tbl.c).mrg < 0)
                        tbl.c += 1;
                }
                // In view12 2 a cell moves c on once its mrg2 count is spent, so an mrg2 of 2
                // takes three markers.
                if (tbl.view12 == 2 && tbl.r >= 0 && tbl.c < ((ArrayList)tbl.arTrow[tbl.r]).Count)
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
                return Parser.ControlResult.Handled;
            }

            if(BufferRtfParse[1] == 110 && BufferRtfParse[2] == 101 && BufferRtfParse[3] == 115 && BufferRtfParse[4] == 116 && BufferRtfParse[5] == 99 &&
                BufferRtfParse[6] == 101 && BufferRtfParse[7] == 108 && BufferRtfParse[8] == 108 && IsNotLetter(BufferRtfParse[9]))
            {
                // Same scheme for a nested cell, applied only when the table is one level deeper
                // than nesting (itap == nesting + 1); the end walk starts at posRtf - 7, and the
                // next cell's text starts 9 or 10 past the previous end.
                GetAlignmentPar(buffer, format.posRtf, format, pageProp, textStyle);
                if (tbl.view12 == 1 && format.nesting > 0 && format.nesting + 1 == format.itap && tbl.flag == 1)
                {
                    if (tbl.GetCell(tbl.r, tbl.c).mrg >= 0 && tbl.GetCell(tbl.r, tbl.c).mrg < tbl.GetCell(tbl.r, tbl.c).mrg2)
                        tbl.GetCell(tbl.r, tbl.c).mrg -= 1;
                    else
                    {
                        Cell curCell = tbl.GetCell(tbl.r, tbl.c);
                        curCell.etext = format.posRtf - 7;
                        while (buffer[curCell.etext] != 92 && (buffer[curCell.etext + 1] != 110 && buffer[curCell.etext + 2] != 101
                            && buffer[curCell.etext + 3] != 115 && buffer[curCell.etext + 4] != 116 && buffer[curCell.etext + 5] != 99 &&
                            buffer[curCell.etext + 6] != 101))
                        {
                            curCell.etext--;
                        }
                        if (tbl.c > 0)
                        {
                            if (buffer[tbl.GetCell(tbl.r, tbl.c - 1).etext] == 92)
                                curCell.btext = tbl.GetCell(tbl.r, tbl.c - 1).etext + 9;
                            else
                                curCell.btext = tbl.GetCell(tbl.r, tbl.c - 1).etext + 10;
                        }
                        while (buffer[curCell.btext] == 32 && curCell.btext != curCell.etext)
                            curCell.btext += 1;
                        if (curCell.btext > curCell.etext)
                            curCell.etext = curCell.btext;
                        curCell.mrg -= 1;
                    }
                    if (tbl.GetCell(tbl.r, tbl.c).mrg < 0)
                        tbl.c += 1;
                }
                // In view12 2, with a row open (flag 1 or 2) at the matching depth, c steps on the
                // same way as in the cell branch above.
                if (tbl.view12 == 2 && format.nesting + 1 == format.itap)
                {
                    if (tbl.r > -1)
                    {
                        if (tbl.flag == 1 || tbl.flag == 2)
                        {
                            if (tbl.c < ((ArrayList)tbl.arTrow[tbl.r]).Count)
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
                        }
                    }
                }
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 114 && BufferRtfParse[2] == 111 && BufferRtfParse[3] == 119 && IsNotLetter(BufferRtfParse[4]))
            {
                // DispatchRow is called for the row, posEndRow records where it ended, and in
                // view12 2 a row whose last cell has been reached is marked closed with flag -1.
                DispatchRow(xref, buffer, fonts, colors, pictures, pageProp, format, textStyle, cPageStyle);
                tbl.posEndRow = format.posRtf;
                if (tbl.c + 1 == tbl.cn && tbl.view12 == 2)
                    tbl.flag = -1;
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 110 && BufferRtfParse[2] == 101 && BufferRtfParse[3] == 115 && BufferRtfParse[4] == 116 && BufferRtfParse[5] == 114 &&
                BufferRtfParse[6] == 111 && BufferRtfParse[7] == 119 && IsNotLetter(BufferRtfParse[8]))
            {
                // A nested row end only calls DispatchRow.
                DispatchRow(xref, buffer, fonts, colors, pictures, pageProp, format, textStyle, cPageStyle);
                return Parser.ControlResult.Handled;
            }
            if (BufferRtfParse[1] == 110 && BufferRtfParse[2] == 111 && BufferRtfParse[3] == 110 && BufferRtfParse[4] == 101 &&
                BufferRtfParse[5] == 115 && BufferRtfParse[6] == 116 && BufferRtfParse[7] == 116 && BufferRtfParse[8] == 97 &&
                BufferRtfParse[9] == 98 && BufferRtfParse[10] == 108 && BufferRtfParse[11] == 101 && BufferRtfParse[12] == 115 && IsNotLetter(BufferRtfParse[13]))
            {
                // Returns SkipGroup for this word's group.
                return Parser.ControlResult.SkipGroup;
            }
            if (BufferRtfParse[1] == 105 && BufferRtfParse[2] == 116 && BufferRtfParse[3] == 97 && BufferRtfParse[4] == 112 && IsNotLetter(BufferRtfParse[5]))
            {
                // An itap of 1 at nesting 0 is ignored; any other value is stored in format.itap.
                if (format.nesting == 0 && ReadInt(BufferRtfParse, 5) == 1) return Parser.ControlResult.Handled;
                format.itap = ReadInt(BufferRtfParse, 5);

                // In view12 2, after a closed row whose itap is deeper than the nesting, the row
                // opens again with r moved on and c reset.
                if (tbl.view12 == 2)
                {
                    if (tbl.flag == 0 || tbl.flag == -1)
                    {
                        int idNestedTable = 0;
                        ScanIntblEmbeded(buffer, format.posRtf, format, ref idNestedTable);
                        if (tbl.flag == -1 && format.itap > format.nesting)
                        {
                            tbl.flag = 1;
                            tbl.r = tbl.r + 1; tbl.c = 0;
                        }
                    }
                }
                if (tbl.view12 == 1)
                {
                    if (tbl.flag == 0 || tbl.flag == -1)
                    {
                        if (tbl.c >= 0 && tbl.r >= 0)
                        {
                            int endinbl = 0;
                            int idNestedTable = 0;
                            if (tbl.flag == -1)
                            {
                                // In view12 1 the nested row definition ahead is found by
                                // ScanTblPropForwardNested and parsed with ignorTrowd cleared, so
                                // the row-opening branch does not drop it, then ignorTrowd is set
                                // again and posRtf restored.
                                endinbl = ScanIntblEmbeded(buffer, format.posRtf, format, ref idNestedTable);
                                if (format.itap > format.nesting)
                                {
                                    int posToParseInTbl = 0;
                                    int endNestedRowinbl = 0;
                                    if (ScanTblPropForwardNested(buffer, format, format.posRtf, ref posToParseInTbl, ref endNestedRowinbl))
                                    {
                                        int savedPos = format.posRtf;
                                        format.posRtf = posToParseInTbl;
                                        format.ignorTrowd = false;
                                        ParseLineCorrect(xref, buffer, endNestedRowinbl, fonts, colors, pictures, pageProp, format, null, textStyle, cPageStyle, new Table());
                                        format.ignorTrowd = true;
                                        format.posRtf = savedPos;

                                        tbl.c = 0;
                                        tbl.GetCell(tbl.r, 0).btext = format.posRtf + 1;
                                    }
                                }
                            }
                            // As in the branch above, mrg2 keeps the merge count, and a deeper
                            // endinbl reparses the row ahead and walks back to the nearest
                            // 92,105,110,116 run for the row's text start.
                            if (tbl.GetCell(tbl.r, tbl.c).mrg >= 0) tbl.GetCell(tbl.r, tbl.c).mrg2 = tbl.GetCell(tbl.r, tbl.c).mrg;
                            if (endinbl > format.nesting)
                            {
                                int ttrow = 0;
                                int endTrown = 0;
                                if (ScanTblPropForward(buffer, format, format.posRtf, ref ttrow, ref endTrown))
                                {
                                    int savedPos = format.posRtf;
                                    format.posRtf = ttrow;
                                    format.ignorTrowd = false;
                                    ParseLineCorrect(xref, buffer, endTrown, fonts, colors, pictures, pageProp, format, null, textStyle, cPageStyle, new Table());
                                    format.ignorTrowd = true;
                                    format.posRtf = savedPos;
                                }
                                int nowPos = format.posRtf - 3;
                                while (!(buffer[nowPos] == 92 && buffer[nowPos + 1] == 105 && buffer[nowPos + 2] == 110 && buffer[nowPos + 3] == 116))
                                {
                                    nowPos--;
                                }
                                tbl.GetCell(tbl.r, 0).btext = nowPos;
                            }
                            tbl.intbl = 1;
                        }
                        else if (format.itap > format.nesting)
                        {
                            // With r or c below 0 and a deeper itap, the nested row is parsed
                            // ahead; the first cell's text starts five bytes before posRtf, and
                            // the last cell's text ends where that nested row ends.
                            int posToParseInTbl = 0;
                            int endNestedRowinbl = 0;
                            if (ScanTblPropForwardNested(buffer, format, format.posRtf, ref posToParseInTbl, ref endNestedRowinbl))
                            {
                                int savedPos = format.posRtf;
                                format.posRtf = posToParseInTbl;
                                format.ignorTrowd = false;
                                ParseLineCorrect(xref, buffer, endNestedRowinbl, fonts, colors, pictures, pageProp, format, null, textStyle, cPageStyle, new Table());
                                format.ignorTrowd = true;
                                format.posRtf = savedPos;

                                tbl.c = 0;
                                tbl.GetCell(tbl.r, 0).btext = format.posRtf + 1 - 6; 
                                tbl.GetCell(tbl.r, ((ArrayList)tbl.arTrow[tbl.r]).Count - 1).etext = endNestedRowinbl;

                            }
                        }
                    }
                }
                return Parser.ControlResult.Handled;
            }
			// No branch matched, so the word is reported as NotHandled.
			return Parser.ControlResult.NotHandled;
        }
    }
}
