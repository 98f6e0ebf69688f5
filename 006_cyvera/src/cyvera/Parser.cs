/*
 * Scans a byte buffer forward from a given position and matches fixed byte sequences that follow a
 * 92 byte, to collect facts about table rows and paragraph formatting. The row scanners report
 * results in two ways: as a list of per-cell merge flags, or as begin and end offsets passed back
 * through ref parameters. The depth scanner also passes back, through a ref, a position found
 * inside nested content. The two table walkers recurse through tables attached to cells of the
 * current row. GetAlignmentPar writes paragraph settings into a TextFormat, and it reads the
 * shared tbl and tblpG fields, so callers must set those before calling it.
 */
using PrivovanSoft;
using System;
using System.Collections;

namespace cyvera
{
    public partial class Parser
    {
        public ByteClass toStream = new ByteClass();
        /// <summary>
        /// Read by GetAlignmentPar. Background colour records are created or edited only while
        /// tbl.flag is -1 and tf.nesting is 0.
        /// </summary>
        public Table tbl = new Table();
        private Table savedTable;
        public Table tbls;
        /// <summary>
        /// In GetAlignmentPar's reset step, tf.endPage is cleared only when this is null or has no
        /// rows. Otherwise a pending endPage survives the reset.
        /// </summary>
        public Table tblpG;

        /// <summary>
        /// Returns one byte per cell sequence seen inside a row definition: 1 if a merge sequence
        /// came since the previous cell, otherwise 0. rowState is 0 before any row definition, 1
        /// inside one, and -1 after an in-table sequence seen while still at 0. The scan returns
        /// early on a second row definition or a row end while at 1, or on a paragraph sequence at
        /// 0 with nothing collected.
        /// </summary>
        public ArrayList ScanForward(byte[] rtfByte, int pos)
        {
            ArrayList result = new ArrayList();
            int rowState = 0;
            byte merged = 0;
            // Stops five bytes short of the end, so a sequence that starts there is never matched.
            while (pos < rtfByte.Length - 5)
            {
                if (rtfByte[pos] == 92)
                {
                    // A row end inside a definition returns the cells collected so far. Otherwise
                    // state resets so the next definition starts clean. pos skips the matched
                    // letters, e.g. a match at 100 leaves pos at 103, and the loop's increment
                    // then moves it to 104.
                    if (rtfByte[pos + 1] == 114 && rtfByte[pos + 2] == 111 && rtfByte[pos + 3] == 119 && OoSrPttvb(rtfByte[pos + 4]))
                    {
                        if (rowState == 1)
                        {
                            return result;
                        }
                        rowState = 0;
                        merged = 0;
                        pos += 3;
                    }
                    // A second row definition while already inside one means the first row's cells
                    // are complete, so they are returned before the new row's are mixed in.
                    if (rtfByte[pos + 1] == 116 && rtfByte[pos + 2] == 114 && rtfByte[pos + 3] == 111 && rtfByte[pos + 4] == 119 && rtfByte[pos + 5] == 100 && OoSrPttvb(rtfByte[pos + 6]))
                    {
                        if (rowState == 1)
                        {
                            return result;
                        }
                        rowState = 1;
                        pos += 5;
                    }
                    // Seen before any row definition, this moves rowState to -1. That disables the
                    // empty-list return on the paragraph sequence below.
                    if (rtfByte[pos + 1] == 105 && rtfByte[pos + 2] == 110 && rtfByte[pos + 3] == 116 && rtfByte[pos + 4] == 98 && rtfByte[pos + 5] == 108 && rtfByte[pos + 5] == 108 && OoSrPttvb(rtfByte[pos + 6]))
                    {
                        if (rowState == 0)
                        {
                            rowState = -1;
                        }
                        pos += 5;
                    }
                    // Only marks the next collected cell. The flag stays set until a cell sequence
                    // records and clears it.
                    if (rtfByte[pos + 1] == 99 && rtfByte[pos + 2] == 108 && rtfByte[pos + 3] == 118 && rtfByte[pos + 4] == 109 && rtfByte[pos + 5] == 114 && rtfByte[pos + 6] == 103 && OoSrPttvb(rtfByte[pos + 7]))
                    {
                        if (rowState == 1)
                        {
                            merged = 1;
                        }
                        pos += 6;
                    }
                    // result.Count equals the number of cell sequences seen in the row. For
                    // example cell, merge, cell yields {0, 1}.
                    if (rtfByte[pos + 1] == 99 && rtfByte[pos + 2] == 101 && rtfByte[pos + 3] == 108 && rtfByte[pos + 4] == 108 && rtfByte[pos + 5] == 120 && OoSrPttvb(rtfByte[pos + 6]))
                    {
                        if (rowState == 1)
                        {
                            result.Add(merged);
                            merged = 0;
                        }
                        pos += 5;
                    }
                    if (rtfByte[pos + 1] == 112 && rtfByte[pos + 2] == 97 && rtfByte[pos + 3] == 114 && OoSrPttvb(rtfByte[pos + 4]))
                    {
                        // A paragraph sequence before any row definition, with nothing collected,
                        // means no row follows here, so an empty list is returned.
                        if (rowState == 0 && result.Count == 0)
                        {
                            return result;
                        }
                        pos += 3;
                    }
                }
                pos++;
            }
            return result;
        }

        /// <summary>
        /// The first pass stops at the first row, in-table, merge, cell or row-end sequence, or at
        /// the depth sequence; only the depth sequence gives a result, its number minus one (3
        /// gives 2, 1 gives 0). When that is positive, a second pass starting one byte past the
        /// match looks for a starred word followed by a ten-byte pattern while level is still
        /// tf.nesting + 1. posProp changes only when the result is positive.
        /// </summary>
        public int ScanIntblEmbeded(byte[] rtfByte, int pos, TextFormat tf, 
            ref int posProp)
        {
            int depth = 0;
            bool found = false;
            while (pos < rtfByte.Length - 5 && !found)
            {
                if (rtfByte[pos] == 92)
                {
                    if (rtfByte[pos + 1] == 116 && rtfByte[pos + 2] == 114 && 
                        rtfByte[pos + 3] == 111 && rtfByte[pos + 4] == 119 && 
                        rtfByte[pos + 5] == 100 && OoSrPttvb(rtfByte[pos + 6]) || 
                        rtfByte[pos + 1] == 105 && rtfByte[pos + 2] == 110 && 
                        rtfByte[pos + 3] == 116 && rtfByte[pos + 4] == 98 && 
                        rtfByte[pos + 5] == 108 && OoSrPttvb(rtfByte[pos + 6]) || 
                        rtfByte[pos + 1] == 99 && rtfByte[pos + 2] == 108 && 
                        rtfByte[pos + 3] == 118 && rtfByte[pos + 4] == 109 && 
                        rtfByte[pos + 5] == 114 && rtfByte[pos + 6] == 103 && 
                        OoSrPttvb(rtfByte[pos + 7]) || 
                        rtfByte[pos + 1] == 99 && rtfByte[pos + 2] == 101 && 
                        rtfByte[pos + 3] == 108 && rtfByte[pos + 4] == 108 && 
                        rtfByte[pos + 5] == 120 && OoSrPttvb(rtfByte[pos + 6]) || 
                        rtfByte[pos + 1] == 114 && rtfByte[pos + 2] == 111 && 
                        rtfByte[pos + 3] == 119 && OoSrPttvb(rtfByte[pos + 4]))
                    {
                        found = true;
                    }
                    // No terminator check follows these four letters, so ReadInt reads straight
                    // from the byte after them.
                    if (rtfByte[pos + 1] == 105 && rtfByte[pos + 2] == 116 && rtfByte[pos + 3] == 97 && 
                        rtfByte[pos + 4] == 112)
                    {
                        depth = ReadInt(rtfByte, pos + 5) - 1;
                        found = true;
                    }
                }
                // Runs even after a match, so the second pass starts one byte past the 92 byte
                // that matched.
                pos++;
            }

            if (depth > 0)
            {
                // Reset so that the loop condition can see a match. Callers get 0 if none is found
                // before the scan limit.
                posProp = 0;
                // level tracks nesting met during the second pass, starting one deeper than the
                // caller's own nesting.
                int level = tf.nesting + 1;
                byte[] word = new byte[25];
                while (pos < rtfByte.Length - 5 && posProp == 0)
                {
                    if (rtfByte[pos] == 92)
                    {
                        word = CS6YnRRqj(rtfByte, ref pos, new TextFormat());

                        // A word whose second byte is 42 makes the scan skip one byte and read the
                        // following word. Only that second word is tested against the pattern.
                        if (word[0] == 92 && word[1] == 42)
                        {
                            pos++;
                            word = CS6YnRRqj(rtfByte, ref pos, new TextFormat());
                            if (word[0] == 92 && word[1] == 110 && word[2] == 101 && word[3] == 115 && 
                                word[4] == 116 && word[5] == 116 && word[6] == 97 && word[7] == 98 && 
                                word[8] == 108 && word[9] == 101 && level == tf.nesting + 1)
                            {
                                // posProp is pos after the word has been read through the ref
                                // parameter, plus one. Setting it non-zero ends the loop.
                                posProp = pos;
                                posProp++;
                            }
                        }
                        // level moves by at most one per depth word, whatever the jump. From level
                        // 2, a word carrying 4 gives 3, and one carrying 1 gives 1.
                        if (word[0] == 92 && word[1] == 105 && word[2] == 116 && word[3] == 97 && word[4] == 112)
                        {
                            int itap = ReadInt(word, 5);
                            if (itap > level)
                            {
                                level++;
                            }
                            else if (itap < level)
                            {
                                level--;
                            }
                        }
                    }
                    pos++;
                }
            }
            return depth;
        }


        /// <summary>
        /// Returns true if any cell in row t.r that has a TextFormat has endPage set. It also
        /// returns true if a table in a cell's nested_table_in_next_page does so in its own row,
        /// checked recursively. A row index outside arTrow returns false before any cell is read.
        /// </summary>
        public bool ScanTblForEndPage(Table t)
        {
            if (t.arTrow.Count <= t.r || t.r < 0)
            {
                return false;
            }
            int row = t.r;
            int cellCount = t.cn;
            // Visits the first t.cn cells left to right. The first hit returns, so later cells are
            // not inspected.
            for (int i = 0; i < cellCount; i++)
            {
                if (t.GetCell(row, i).tf_cell != null && t.GetCell(row, i).tf_cell.endPage)
                {
                    return true;
                }
                if (t.GetCell(row, i).nested_table_in_next_page != null && ScanTblForEndPage(t.GetCell(row, i).nested_table_in_next_page))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same walk as ScanTblForEndPage. Here a cell with a TextFormat matches when its y1 equals
        /// y2, for example 120 and 120, or when its y2 is still exactly 0.
        /// </summary>
        public bool ScanTblForY(Table t)
        {
            if (t.arTrow.Count <= t.r || t.r < 0)
            {
                return false;
            }
            int row = t.r;
            int cellCount = t.cn;
            for (int i = 0; i < cellCount; i++)
            {
                if (t.GetCell(row, i).tf_cell != null && (t.GetCell(row, i).y1 == t.GetCell(row, i).y2 || t.GetCell(row, i).y2 == 0f))
                {
                    return true;
                }
                if (t.GetCell(row, i).nested_table_in_next_page != null && ScanTblForY(t.GetCell(row, i).nested_table_in_next_page))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads words from pos and returns whether a row definition was found. tblb gets the
        /// offset of the first row-definition word. tble gets the offset just before the next
        /// row-definition word or the row-end word. If the buffer limit ends the scan first, tble
        /// is left unchanged.
        /// </summary>
        public bool ScanTblPropForward(byte[] rtfByte, TextFormat tf, int pos, ref int tblb, 
            ref int tble)
        {
            bool inRow = false;
            bool scanning = true;
            byte[] word = new byte[25];
            while (pos < rtfByte.Length - 5 && scanning)
            {
                if (rtfByte[pos] == 92)
                {
                    // Kept because pos is passed by ref to CS6YnRRqj, so pos no longer marks the
                    // word's start afterwards.
                    int ofst = pos;
                    word = CS6YnRRqj(rtfByte, ref pos, new TextFormat());

                    // For starred words, scanning resumes one past what bECJTxOJr returns, so
                    // their contents are not tested for row words.
                    if (word[1] == 42 && OoSrPttvb(word[2]))
                    {
                        pos = bECJTxOJr(tf, pos) + 1;
                    }

                    if (word[1] == 116 && word[2] == 114 && word[3] == 111 && word[4] == 119 && 
                        word[5] == 100 && OoSrPttvb(word[6]))
                    {
                        if (!inRow)
                        {
                            inRow = true;
                            tblb = ofst;
                        }
                        else
                        {
                            scanning = false;
                            // One before the second definition, so tblb..tble covers one row's
                            // definition. Definitions at 200 and 480 give tblb 200 and tble 479.
                            tble = ofst - 1;
                        }
                    }

                    // Checked only on its three letters, with no terminator test, so longer words
                    // with that prefix also end the scan. It returns at once whether or not a row
                    // was found.
                    if (word[1] == 114 && word[2] == 111 && word[3] == 119)
                    {
                        if (inRow)
                        {
                            scanning = false;
                            tble = ofst - 1;
                        }
                        return inRow;
                    }
                }
                pos++;
            }
            return inRow;
        }


        /// <summary>
        /// Variant for nested rows. itap starts at tf.itap and follows depth words, and starred
        /// words are skipped only while itap differs from tf.itap. The range also closes at the
        /// row-end word, at a seven-letter word seen after a definition started, or at a cell word.
        /// Unlike ScanTblPropForward, the row-end word does not return at once.
        /// </summary>
        public bool ScanTblPropForwardNested(byte[] rtfByte, TextFormat tf, int pos, 
            ref int tblb, ref int tble)
        {
            bool inRow = false;
            bool scanning = true;
            int itap = tf.itap;
            byte[] word = new byte[25];
            while (pos < rtfByte.Length - 5 && scanning)
            {
                if (rtfByte[pos] == 92)
                {
                    int ofst = pos;
                    word = CS6YnRRqj(rtfByte, ref pos, new TextFormat());
                    if (word[1] == 42 && OoSrPttvb(word[2]) && itap != tf.itap)
                    {
                        pos = bECJTxOJr(tf, pos) + 1;
                    }

                    if (word[1] == 116 && word[2] == 114 && word[3] == 111 && word[4] == 119 && 
                        word[5] == 100 && OoSrPttvb(word[6]))
                    {
                        if (!inRow)
                        {
                            inRow = true;
                            tblb = ofst;
                        }
                        else
                        {
                            scanning = false;
                            tble = ofst - 1;
                        }
                    }

                    if (word[1] == 105 && word[2] == 116 && word[3] == 97 && word[4] == 112 && 
                        OoSrPttvb(word[5]))
                    {
                        // The depth number replaces itap outright: a word carrying 3 sets itap to
                        // 3 even if it was 1.
                        itap = ReadInt(word, 5);
                    }

                    if (word[1] == 114 && word[2] == 111 && word[3] == 119)
                    {
                        if (inRow)
                        {
                            scanning = false;
                            tble = ofst - 1;
                        }
                    }

                    if (word[1] == 110 && word[2] == 101 && word[3] == 115 && word[4] == 116 && 
                        word[5] == 114 && word[6] == 111 && word[7] == 119 && 
                        inRow)
                    {
                        scanning = false;
                        tble = ofst - 1;
                    }

                    if (word[1] == 99 && word[2] == 101 && word[3] == 108 && word[4] == 108 && 
                        OoSrPttvb(word[5]) &&
                        inRow)
                    {
                        scanning = false;
                        tble = ofst - 1;
                    }
                }
                pos++;
            }
            return inRow;
        }

        /// <summary>
        /// Writes paragraph settings into tf while scanning forward. It returns on a paragraph-end
        /// word, a cell word or a nine-letter word, or stops at the buffer limit. Settings read
        /// before a return stay in tf. For each position it may skip a whole group, drop expired
        /// indent records and apply alignment, indents, tabs, spacing, background colour or
        /// shading. Background and shading geometry comes from pp.
        /// </summary>
        public void GetAlignmentPar(byte[] rtfByte, int pos, TextFormat tf, 
            PageProperties pp, PrivovanSoft.RenlaZa.CTextStyle ts)
        {
            // End position of the current list-text group. While pos is inside it, the reset word
            // is ignored.
            int bulletEnd = 0;
            tf.thisBulletParStart = 0;
            tf.thisBulletParEnd = 0;
            tf.pnText = 0;

            while (pos < rtfByte.Length - 5)
            {
                // A negative pos is clamped to 0 before any indexing.
                if (pos < 0)
                {
                    pos = 0;
                }
                // Eleven group patterns are skipped whole, eight of them only when pp.curPage is
                // not -1. Each pattern requires the byte at pos to differ from 92, so the group
                // starts at pos + 1.
                if ((rtfByte[pos] != 92 && rtfByte[pos + 1] == 123 && rtfByte[pos + 2] == 92 && 
                    rtfByte[pos + 3] == 42) ||
                    (rtfByte[pos] != 92 && rtfByte[pos + 1] == 92 && rtfByte[pos + 2] == 112 && 
                    rtfByte[pos + 3] == 105 && rtfByte[pos + 4] == 99 && rtfByte[pos + 5] == 116 &&
                    OoSrPttvb(rtfByte[pos + 6])) || 
                    (rtfByte[pos] != 92 && rtfByte[pos + 1] == 92 && rtfByte[pos + 2] == 104 && 
                    rtfByte[pos + 3] == 101 && rtfByte[pos + 4] == 97 && rtfByte[pos + 5] == 100 &&
                    rtfByte[pos + 6] == 101 && rtfByte[pos + 7] == 114 && OoSrPttvb(rtfByte[pos + 8]) && 
                    pp.curPage != -1) || 
                    (rtfByte[pos] != 92 && rtfByte[pos + 1] == 92 && rtfByte[pos + 2] == 102 && 
                    rtfByte[pos + 3] == 111 && rtfByte[pos + 4] == 111 && rtfByte[pos + 5] == 116 &&
                    rtfByte[pos + 6] == 101 && rtfByte[pos + 7] == 114 && OoSrPttvb(rtfByte[pos + 8]) && 
                    pp.curPage != -1) || 
                    (rtfByte[pos] != 92 && rtfByte[pos + 1] == 92 && rtfByte[pos + 2] == 104 && 
                    rtfByte[pos + 3] == 101 && rtfByte[pos + 4] == 97 && rtfByte[pos + 5] == 100 &&
                    rtfByte[pos + 6] == 101 && rtfByte[pos + 7] == 114 && rtfByte[pos + 8] == 114 &&
                    OoSrPttvb(rtfByte[pos + 9]) &&
                    pp.curPage != -1) || 
                    (rtfByte[pos] != 92 && rtfByte[pos + 1] == 92 && rtfByte[pos + 2] == 102 && 
                    rtfByte[pos + 3] == 111 && rtfByte[pos + 4] == 111 && rtfByte[pos + 5] == 116 &&
                    rtfByte[pos + 6] == 101 && rtfByte[pos + 7] == 114 && rtfByte[pos + 8] == 114 && 
                    OoSrPttvb(rtfByte[pos + 9]) &&
                    pp.curPage != -1) || 
                    (rtfByte[pos] != 92 && rtfByte[pos + 1] == 92 && rtfByte[pos + 2] == 104 && 
                    rtfByte[pos + 3] == 101 && rtfByte[pos + 4] == 97 && rtfByte[pos + 5] == 100 && 
                    rtfByte[pos + 6] == 101 && rtfByte[pos + 7] == 114 && rtfByte[pos + 8] == 102 && 
                    OoSrPttvb(rtfByte[pos + 9]) &&
                    pp.curPage != -1) || 
                    (rtfByte[pos] != 92 && rtfByte[pos + 1] == 92 && rtfByte[pos + 2] == 102 && 
                    rtfByte[pos + 3] == 111 && rtfByte[pos + 4] == 111 && rtfByte[pos + 5] == 116 && 
                    rtfByte[pos + 6] == 101 && rtfByte[pos + 7] == 114 && rtfByte[pos + 8] == 102 && 
                    OoSrPttvb(rtfByte[pos + 9]) &&
                    pp.curPage != -1) || 
                    (rtfByte[pos] != 92 && rtfByte[pos + 1] == 92 && rtfByte[pos + 2] == 104 && 
                    rtfByte[pos + 3] == 101 && rtfByte[pos + 4] == 97 && rtfByte[pos + 5] == 100 && 
                    rtfByte[pos + 6] == 101 && rtfByte[pos + 7] == 114 && rtfByte[pos + 8] == 108 && 
                    OoSrPttvb(rtfByte[pos + 9]) &&
                    pp.curPage != -1) || 
                    (rtfByte[pos] != 92 && rtfByte[pos + 1] == 92 && rtfByte[pos + 2] == 102 && 
                    rtfByte[pos + 3] == 111 && rtfByte[pos + 4] == 111 && rtfByte[pos + 5] == 116 && 
                    rtfByte[pos + 6] == 101 && rtfByte[pos + 7] == 114 && rtfByte[pos + 8] == 108 && 
                    OoSrPttvb(rtfByte[pos + 9]) &&
                    pp.curPage != -1) || 
                    (rtfByte[pos] != 92 && rtfByte[pos + 1] == 92 && rtfByte[pos + 2] == 115 && 
                    rtfByte[pos + 3] == 116 && rtfByte[pos + 4] == 121 && rtfByte[pos + 5] == 108 && 
                    rtfByte[pos + 6] == 101 && rtfByte[pos + 7] == 115 && rtfByte[pos + 8] == 104 && 
                    rtfByte[pos + 9] == 101 && rtfByte[pos + 10] == 101 && rtfByte[pos + 11] == 116 && 
                    OoSrPttvb(rtfByte[pos + 12])))
                {
                    // Subtracting one means the loop's increment lands exactly on bECJTxOJr's
                    // result.
                    pos = bECJTxOJr(tf, pos + 3);
                    pos--;
                }

                // A 125 byte at or past bulletEnd ends the list-text group and lifts the guard.
                if (bulletEnd > 0 && rtfByte[pos] == 125 && bulletEnd <= pos)
                {
                    bulletEnd = 0;
                }

                if (rtfByte[pos] != 92 && rtfByte[pos + 1] == 125)
                {
                    // Indent records whose epos is at or before pos are dropped. Walking from the
                    // end keeps the remaining indices valid while removing.
                    for (int i = tf.arFi.Count - 1; i >= 0; i--)
                    {
                        if (((PosStruct)tf.arFi[i]).epos <= pos)
                        {
                            tf.arFi.RemoveAt(i);
                        }
                    }
                }

                if (rtfByte[pos] == 92)
                {
                    // Alignment words apply only when ts.TextAligment.BQiHclW4Z is -1; otherwise
                    // tf.alignmentText is not touched here.
                    if (ts.TextAligment.BQiHclW4Z == -1 && rtfByte[pos + 1] == 113)
                    {
                        if (rtfByte[pos + 2] == 108 && OoSrPttvb(rtfByte[pos + 3]))
                        {
                            tf.alignmentText = Alignment.Left;
                        }
                        if (rtfByte[pos + 2] == 114 && OoSrPttvb(rtfByte[pos + 3]))
                        {
                            tf.alignmentText = Alignment.Right;
                        }
                        if (rtfByte[pos + 2] == 99 && OoSrPttvb(rtfByte[pos + 3]))
                        {
                            tf.alignmentText = Alignment.Center;
                        }
                        if (rtfByte[pos + 2] == 106 && OoSrPttvb(rtfByte[pos + 3]))
                        {
                            tf.alignmentText = Alignment.Justify;
                        }
                    }

                    // First-line indent records span from tf.posRtf to bECJTxOJr(tf, pos). The
                    // value uses integer division, so 370 gives -18 in this negative form.
                    if (rtfByte[pos + 1] == 102 && rtfByte[pos + 2] == 105 && rtfByte[pos + 3] == 45 && 
                        OoSrPttvb(rtfByte[pos + 4]))
                    {
                        tf.arFi.Add(new PosStruct(tf.posRtf, 
                            bECJTxOJr(tf, pos), -(ReadInt(rtfByte, pos + 4) / 20), 0));
                    }
                    else if (rtfByte[pos + 1] == 102 && rtfByte[pos + 2] == 105 && OoSrPttvb(rtfByte[pos + 3]))
                    {
                        tf.arFi.Add(new PosStruct(tf.posRtf, bECJTxOJr(tf, pos), 
                            ReadInt(rtfByte, pos + 3) / 20, 0));
                    }
                    else if (rtfByte[pos + 1] == 108 && rtfByte[pos + 2] == 105 && rtfByte[pos + 3] == 45 && 
                        OoSrPttvb(rtfByte[pos + 4]))
                    {
                        // Float division keeps fractions here: 370 gives -18.5, unlike the indent
                        // records above.
                        tf.pageLi = 0f - (float)ReadInt(rtfByte, pos + 4) / 20f;
                    }
                    else if (rtfByte[pos + 1] == 108 && rtfByte[pos + 2] == 105 && OoSrPttvb(rtfByte[pos + 3]))
                    {
                        tf.pageLi = (float)ReadInt(rtfByte, pos + 3) / 20f;
                    }
                    else if (rtfByte[pos + 1] == 114 && rtfByte[pos + 2] == 105 && rtfByte[pos + 3] == 45 && 
                        OoSrPttvb(rtfByte[pos + 4]))
                    {
                        tf.pageRi = 0f - (float)ReadInt(rtfByte, pos + 4) / 20f;
                    }
                    else if (rtfByte[pos + 1] == 114 && rtfByte[pos + 2] == 105 && OoSrPttvb(rtfByte[pos + 3]))
                    {
                        tf.pageRi = ReadInt(rtfByte, pos + 3) / 20f;
                    }
                    else
                    {
                        // These checks are not chained, so several may be tested at one position.
                        // A skip further down changes pos for the checks that follow it.
                        if (rtfByte[pos + 1] == 101 && rtfByte[pos + 2] == 120 && rtfByte[pos + 3] == 112 && 
                            rtfByte[pos + 4] == 115 && rtfByte[pos + 5] == 104 && rtfByte[pos + 6] == 114 &&
                            rtfByte[pos + 7] == 116 && rtfByte[pos + 8] == 110 && OoSrPttvb(rtfByte[pos + 9]))
                        {
                            tf.expshrtn = true;
                        }

                        if (rtfByte[pos + 1] == 116 && rtfByte[pos + 2] == 120 && OoSrPttvb(rtfByte[pos + 3]))
                        {
                            // Stored 15 below the integer quotient: 1440 gives 72 - 15 = 57.
                            tf.arTabTx.Add((float)(ReadInt(rtfByte, pos + 3) / 20 - 15));
                        }

                        if (rtfByte[pos + 1] == 112 && rtfByte[pos + 2] == 97 && rtfByte[pos + 3] == 103 && 
                            rtfByte[pos + 4] == 101 && rtfByte[pos + 5] == 98 && rtfByte[pos + 6] == 98 && 
                            OoSrPttvb(rtfByte[pos + 7]))
                        {
                            // Cleared again only by the reset word below, and only when tblpG is
                            // null or has no rows.
                            tf.endPage = true;
                        }

                        // With records present and the table state met, an open last record with
                        // shading 10000 gets its height set from the current line. Then a last
                        // record with other shading just takes the colour, while a 10000 one leads
                        // to a new record. With no records, a first record is made.
                        if (rtfByte[pos + 1] == 99 && rtfByte[pos + 2] == 98 && rtfByte[pos + 3] == 112 && 
                            rtfByte[pos + 4] == 97 && rtfByte[pos + 5] == 116 && 
                            OoSrPttvb(rtfByte[pos + 6]))
                        {
                            if (tf.arColorBkWidth.Count > 0)
                            {
                                if (tbl.flag == -1 && tf.nesting == 0)
                                {
                                    if (((ColorBkStruct)tf.arColorBkWidth[tf.arColorBkWidth.Count - 1]).shading == 10000 && 
                                        ((ColorBkStruct)tf.arColorBkWidth[tf.arColorBkWidth.Count - 1]).dposy == 0f)
                                    {
                                        ((ColorBkStruct)tf.arColorBkWidth[tf.arColorBkWidth.Count - 1]).dposy = pp.cury - AddHeigthLine(tf) - ((ColorBkStruct)tf.arColorBkWidth[tf.arColorBkWidth.Count - 1]).bposy;
                                    }
                                    if (((ColorBkStruct)tf.arColorBkWidth[tf.arColorBkWidth.Count - 1]).shading != 10000)
                                    {
                                        ((ColorBkStruct)tf.arColorBkWidth[tf.arColorBkWidth.Count - 1]).color = ReadInt(rtfByte, pos + 6);
                                    }
                                    else if (tbl.flag == -1 && tf.nesting == 0)
                                    {
                                        // Each new record starts at the current line, pp.cury less
                                        // AddHeigthLine(tf), and at the left margin plus indent.
                                        ColorBkStruct background = new ColorBkStruct();
                                        background.color = ReadInt(rtfByte, pos + 6);
                                        background.bposy = pp.cury - AddHeigthLine(tf);
                                        background.bposx = pp.pageMarginLeft + tf.pageLi;
                                        // Width 612, margins 72 and 72 and indent 18 give 612 - 72
                                        // - 18 - 72 = 450.
                                        background.dposx = pp.pageWidth - pp.pageMarginLeft - tf.pageLi - pp.pageMarginRight;
                                        background.posClose = bECJTxOJr(tf, pos + 6);
                                        tf.arColorBkWidth.Add(background);
                                    }
                                }
                            }
                            else if (tbl.flag == -1 && tf.nesting == 0)
                            {
                                ColorBkStruct firstBackground = new ColorBkStruct();
                                firstBackground.color = ReadInt(rtfByte, pos + 6);
                                firstBackground.bposy = pp.cury - AddHeigthLine(tf);
                                firstBackground.bposx = pp.pageMarginLeft + tf.pageLi;
                                firstBackground.dposx = pp.pageWidth - pp.pageMarginLeft - tf.pageLi - pp.pageMarginRight;
                                firstBackground.posClose = bECJTxOJr(tf, pos + 6);
                                tf.arColorBkWidth.Add(firstBackground);
                            }
                        }

                        // Shading goes onto the last record while its height is still 0. Otherwise
                        // a new full-width record, with no indent, is started. Unlike colour, this
                        // does not check the table state.
                        if (rtfByte[pos + 1] == 115 && rtfByte[pos + 2] == 104 && rtfByte[pos + 3] == 97 && 
                            rtfByte[pos + 4] == 100 && rtfByte[pos + 5] == 105 && rtfByte[pos + 6] == 110 &&
                            rtfByte[pos + 7] == 103 && OoSrPttvb(rtfByte[pos + 8]))
                        {
                            if (tf.arColorBkWidth.Count > 0)
                            {
                                if (((ColorBkStruct)tf.arColorBkWidth[tf.arColorBkWidth.Count - 1]).dposy == 0f)
                                {
                                    ((ColorBkStruct)tf.arColorBkWidth[tf.arColorBkWidth.Count - 1]).shading = ReadInt(rtfByte, pos + 8);
                                }
                                else
                                {
                                    ColorBkStruct shade = new ColorBkStruct();
                                    shade.bposy = pp.cury - AddHeigthLine(tf);
                                    shade.bposx = pp.pageMarginLeft;
                                    shade.dposx = pp.pageWidth - pp.pageMarginLeft - pp.pageMarginRight;
                                    shade.posClose = bECJTxOJr(tf, pos + 6);
                                    shade.shading = ReadInt(rtfByte, pos + 8);
                                    tf.arColorBkWidth.Add(shade);
                                }
                            }
                            else
                            {
                                ColorBkStruct firstShade = new ColorBkStruct();
                                firstShade.bposy = pp.cury - AddHeigthLine(tf);
                                firstShade.bposx = pp.pageMarginLeft;
                                firstShade.dposx = pp.pageWidth - pp.pageMarginLeft - pp.pageMarginRight;
                                firstShade.shading = ReadInt(rtfByte, pos + 8);
                                firstShade.posClose = bECJTxOJr(tf, pos + 8);
                                tf.arColorBkWidth.Add(firstShade);
                            }
                        }

                        if (rtfByte[pos + 1] == 115 && rtfByte[pos + 2] == 108 && OoSrPttvb(rtfByte[pos + 3]))
                        {
                            // Applied only when both shape close positions lie before tf.posRtf. A
                            // value of 480 gives 2.
                            if (tf.shpGrpPosClose < tf.posRtf && tf.shpPosClose < tf.posRtf)
                            {
                                tf.lineSpacing = (float)ReadInt(rtfByte, pos + 3) / 240f;
                            }
                            // A result of 0 or below becomes 1. This includes a negative value
                            // already held from the form below, whenever this word is seen.
                            if (tf.lineSpacing <= 0f)
                            {
                                tf.lineSpacing = 1f;
                            }
                        }

                        if (rtfByte[pos + 1] == 115 && rtfByte[pos + 2] == 108 && rtfByte[pos + 3] == 45 && 
                            OoSrPttvb(rtfByte[pos + 4]) &&
                            tf.shpGrpPosClose < tf.posRtf && tf.shpPosClose < tf.posRtf)
                        {
                            // The negative form stores the value divided by 20, negated, so 360
                            // gives -18. A negative lineSpacing is therefore on a different scale
                            // from the positive factor.
                            tf.lineSpacing = 0f - (float)ReadInt(rtfByte, pos + 4) / 20f;
                        }

                        if (rtfByte[pos + 1] == 115 && rtfByte[pos + 2] == 97 && OoSrPttvb(rtfByte[pos + 3]) && 
                            tf.shpGrpPosClose < tf.posRtf &&
                            tf.shpPosClose < tf.posRtf)
                        {
                            // Integer division: 130 gives 6. The same shape-position condition
                            // guards both spacing words.
                            tf.lineSpacingAfterPar = ReadInt(rtfByte, pos + 3) / 20;
                        }

                        if (rtfByte[pos + 1] == 115 && rtfByte[pos + 2] == 98 && OoSrPttvb(rtfByte[pos + 3]) && 
                            tf.shpGrpPosClose < tf.posRtf && 
                            tf.shpPosClose < tf.posRtf)
                        {
                            tf.lineSpacingBeforePar = ReadInt(rtfByte, pos + 3) / 20;
                        }

                        // A paragraph-end word ends the scan and leaves the gathered settings in
                        // tf.
                        if (rtfByte[pos + 1] == 112 && rtfByte[pos + 2] == 97 && rtfByte[pos + 3] == 114 && 
                            OoSrPttvb(rtfByte[pos + 4]))
                        {
                            return;
                        }

                        if (rtfByte[pos + 1] == 110 && rtfByte[pos + 2] == 111 && rtfByte[pos + 3] == 110 && 
                            rtfByte[pos + 4] == 101 && rtfByte[pos + 5] == 115 && rtfByte[pos + 6] == 116 &&
                            rtfByte[pos + 7] == 116 && rtfByte[pos + 8] == 97 && rtfByte[pos + 9] == 98 && 
                            rtfByte[pos + 10] == 108 && rtfByte[pos + 11] == 101 && rtfByte[pos + 12] == 115 && 
                            OoSrPttvb(rtfByte[pos + 13]))
                        {
                            // The group is skipped by moving pos. Later checks in this pass then
                            // compare bytes at the new position.
                            pos = bECJTxOJr(tf, pos + 2);
                        }

                        if (rtfByte[pos + 1] == 110 && rtfByte[pos + 2] == 101 && rtfByte[pos + 3] == 115 && 
                            rtfByte[pos + 4] == 116 && rtfByte[pos + 5] == 99 && rtfByte[pos + 6] == 101 && 
                            rtfByte[pos + 7] == 108 && rtfByte[pos + 8] == 108 && OoSrPttvb(rtfByte[pos + 9]))
                        {
                            return;
                        }

                        if (rtfByte[pos + 1] == 99 && rtfByte[pos + 2] == 101 && rtfByte[pos + 3] == 108 && 
                            rtfByte[pos + 4] == 108 && OoSrPttvb(rtfByte[pos + 5]))
                        {
                            return;
                        }

                        // The start position is just past the matched letters: pos + 7 for the
                        // six-letter form and pos + 9 for the eight-letter form. The end position,
                        // and bulletEnd, come from bECJTxOJr(tf, pos).
                        if ((rtfByte[pos + 1] == 112 && rtfByte[pos + 2] == 110 && rtfByte[pos + 3] == 116 &&
                            rtfByte[pos + 4] == 101 && rtfByte[pos + 5] == 120 && 
                            rtfByte[pos + 6] == 116 && OoSrPttvb(rtfByte[pos + 7])) || 
                            (rtfByte[pos + 1] == 108 && rtfByte[pos + 2] == 105 && rtfByte[pos + 3] == 115 && 
                            rtfByte[pos + 4] == 116 && rtfByte[pos + 5] == 116 && rtfByte[pos + 6] == 101 &&
                            rtfByte[pos + 7] == 120 && rtfByte[pos + 8] == 116 && 
                            OoSrPttvb(rtfByte[pos + 9])))
                        {
                            bulletEnd = bECJTxOJr(tf, pos);
                            tf.thisBulletParStart = pos + 7;
                            if (rtfByte[pos + 1] != 112)
                            {
                                tf.thisBulletParStart += 2;
                            }
                            tf.thisBulletParEnd = bulletEnd;
                        }

                        // The reset word is honoured only when bulletEnd <= pos, so a reset inside
                        // list text is ignored. It restores left alignment under the same style
                        // check, spacing 1, and zero before and after spacing outside shapes. It
                        // also closes an open background record's height.
                        if (rtfByte[pos + 1] == 112 && rtfByte[pos + 2] == 97 && rtfByte[pos + 3] == 114 && 
                            rtfByte[pos + 4] == 100 && OoSrPttvb(rtfByte[pos + 5]) && bulletEnd <= pos)
                        {
                            if (ts.TextAligment.BQiHclW4Z == -1)
                            {
                                tf.alignmentText = Alignment.Left;
                            }
                            tf.lineSpacing = 1f;
                            if (tf.shpGrpPosClose < tf.posRtf && tf.shpPosClose < tf.posRtf)
                            {
                                tf.lineSpacingAfterPar = 0f;
                                tf.lineSpacingBeforePar = 0f;
                            }
                            if (tblpG == null)
                            {
                                tf.endPage = false;
                            }
                            else if (tblpG.arTrow.Count == 0)
                            {
                                tf.endPage = false;
                            }
                            if (tf.arColorBkWidth.Count > 0 && ((ColorBkStruct)tf.arColorBkWidth[tf.arColorBkWidth.Count - 1]).dposy == 0f)
                            {
                                ((ColorBkStruct)tf.arColorBkWidth[tf.arColorBkWidth.Count - 1]).dposy = pp.cury - AddHeigthLine(tf) - ((ColorBkStruct)tf.arColorBkWidth[tf.arColorBkWidth.Count - 1]).bposy;
                            }
                            // Only with no list-text group pending: adds a zero indent record,
                            // clears the tab stops and zeroes both indents.
                            if (bulletEnd <= 0)
                            {
                                tf.arFi.Add(new PosStruct(tf.posRtf, bECJTxOJr(tf, pos), 0, 0));
                                tf.arTabTx.Clear();
                                tf.pageLi = 0f;
                                tf.pageRi = 0f;
                            }
                        }
                    }
                }

                pos = pos + 1;
            }
        }
    }
}
