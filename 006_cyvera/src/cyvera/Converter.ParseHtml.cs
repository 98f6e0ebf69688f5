using System;

namespace cyvera
{
    public partial class Converter
    {
        //--------------------------------------------------------------
        private int FindParagr(HtmlFormatter hf, eTagName tagName, ByteClass htmlContent)
        {
            int txt_frm = 0;
            for (txt_frm = hf.textFormats.Count - 1; txt_frm > 0; txt_frm--)
            {
                if (((TextFormat)(hf.textFormats[txt_frm])).pageBreakAfter)
                {
                    htmlContent.Add(q.am(_0GzfA2lsRg));
                }
                if (((TextFormat)(hf.textFormats[txt_frm])).tagName == tagName)
                {
                    hf.textFormats.RemoveAt(txt_frm);
                    hf.textFormatsPure.RemoveAt(txt_frm);
                    break;
                }

                else if (((TextFormat)(hf.textFormats[txt_frm])).tagName == eTagName.br ||
                    ((TextFormat)(hf.textFormats[txt_frm])).tagName == eTagName.img ||
                    ((TextFormat)(hf.textFormats[txt_frm])).tagName == eTagName.hr)
                {
                    hf.textFormats.RemoveAt(txt_frm);
                    hf.textFormatsPure.RemoveAt(txt_frm);
                }

                else if (tagName == eTagName.td || tagName == eTagName.th)
                {
                    //kill formats inside cell
                    hf.textFormats.RemoveAt(txt_frm);
                    hf.textFormatsPure.RemoveAt(txt_frm);
                }

                else if (tagName == eTagName.ul || tagName == eTagName.ol)
                {
                    //kill formats inside list
                    hf.textFormats.RemoveAt(txt_frm);
                    hf.textFormatsPure.RemoveAt(txt_frm);
                }
            }
            return 0;
        }
        //--------------------------------------------------------------
        private void deleteSourceHasNoLink(string link, ByteClass htmlContent)
        {
            ByteClass linkByteClass = new ByteClass();

            string str = htmlContent.ByteToString();
            if (str.Length > 6)
            {
                if (str[0] == 'h' || str[0] == 'H')
                {
                    if (str[1] == 't' || str[1] == 'T')
                    {
                        if (str[2] == 't' || str[2] == 'T')
                        {
                            if (str[3] == 'p' || str[3] == 'P')
                            {
                                if (str[4] == ':' && str[5] == '/' && str[6] == '/')
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
            }

            linkByteClass.Add(link);
            StringReplace(linkByteClass, htmlContent);
            htmlContent.Clear();
            htmlContent.Add(linkByteClass);


        }
        //--------------------------------------------------------------
        private int findHeight(ByteClass htmlContent, int pos, int endPos, ByteClass srcByteClass, ref HtmlFormatter formatter)
        {
            int height = 0;

            int sub_tables_counter = 1;
            Tag imgTag = new Tag();
            for (int zr = pos + 1; zr < htmlContent.len; zr++)
            {
                if (htmlContent.b[zr] == 60 //'<'
                    && (htmlContent.b[zr + 1] == 116 //'t'
                    || htmlContent.b[zr + 1] == 84) // 'T'
                    && (htmlContent.b[zr + 2] == 97 //'a'
                    || htmlContent.b[zr + 2] == 65) // 'A'
                    && (htmlContent.b[zr + 3] == 98 //'b'
                    || htmlContent.b[zr + 3] == 66) // 'B'
                    && (htmlContent.b[zr + 4] == 108 //'l'
                    || htmlContent.b[zr + 4] == 76) // 'L'
                    && (htmlContent.b[zr + 5] == 101 //'e'
                    || htmlContent.b[zr + 5] == 69) // 'E'
                    && ((htmlContent.b[zr + 6] == 62 //'>'
                    || htmlContent.b[zr + 6] == 32))) // ' '
                {
                    zr += 6;
                    sub_tables_counter++;

                    while (sub_tables_counter > 1 && zr < endPos)
                    {
                        if (htmlContent.b[zr] == 60 //'<'
                            && htmlContent.b[zr + 1] == 47 //'/'
                            && (htmlContent.b[zr + 2] == 116 //'t'
                            || htmlContent.b[zr + 2] == 84) // 'T'
                            && (htmlContent.b[zr + 3] == 97 //'a'
                            || htmlContent.b[zr + 3] == 65) // 'A'
                            && (htmlContent.b[zr + 4] == 98 //'b'
                            || htmlContent.b[zr + 4] == 66) // 'B'
                            && (htmlContent.b[zr + 5] == 108 //'l'
                            || htmlContent.b[zr + 5] == 76) // 'L'
                            && (htmlContent.b[zr + 6] == 101 //'e'
                            || htmlContent.b[zr + 6] == 69) // 'E'
                            && htmlContent.b[zr + 7] == 62) //'>'
                        {
                            sub_tables_counter--;
                            zr += 6;
                        }

                        else if (htmlContent.b[zr] == 60 //'<'
                            && (htmlContent.b[zr + 1] == 116 //'t'
                            || htmlContent.b[zr + 1] == 84) // 'T'
                            && (htmlContent.b[zr + 2] == 97 //'a'
                            || htmlContent.b[zr + 2] == 65) // 'A'
                            && (htmlContent.b[zr + 3] == 98 //'b'
                            || htmlContent.b[zr + 3] == 66) // 'B'
                            && (htmlContent.b[zr + 4] == 108 //'l'
                            || htmlContent.b[zr + 4] == 76) // 'L'
                            && (htmlContent.b[zr + 5] == 101 //'e'
                            || htmlContent.b[zr + 5] == 69) // 'E'
                            && (htmlContent.b[zr + 6] == 62 //'>'
                            || htmlContent.b[zr + 6] == 32)) //' '
                        {
                            sub_tables_counter++;
                        }
                        zr++;
                    }
                    continue;
                }
                //-------------- height of image inside table cell --------
                if (htmlContent.b[zr] == 60 //'<'
                    && (htmlContent.b[zr + 1] == 105 //'i'
                    || htmlContent.b[zr + 1] == 73) // 'I'
                    && (htmlContent.b[zr + 2] == 109 //'m'
                    || htmlContent.b[zr + 2] == 77) // 'M'                
                    && (htmlContent.b[zr + 3] == 103 //'g'
                    || htmlContent.b[zr + 3] == 71) // 'G'               
                    && htmlContent.b[zr + 4] == 32) //' '    
                {
                    GetTag(ref formatter, htmlContent, zr, ref imgTag);
                    go_to_end_htm_tag(htmlContent, ref zr);
                    
                    for (int i = 0; i < imgTag.Atts.Count; i++)
                    {
                        if (ByteClassTextCmpi(((Att)imgTag.Atts[i]).nameBC, q.am(_5GuC3zb7Ma)))
                            return height = ((Att)imgTag.Atts[i]).valueBC.ByteToIntNew();
                    }
                    continue;
                }

                if (htmlContent.b[zr] == 60 //'<'
                    && htmlContent.b[zr + 1] == 47 //'/'
                    && (htmlContent.b[zr + 2] == 116 //'t'
                    || htmlContent.b[zr + 2] == 84) // 'T'
                    && (htmlContent.b[zr + 3] == 100 //'d'
                    || htmlContent.b[zr + 3] == 68 //'D'
                    || htmlContent.b[zr + 3] == 104 //'h'
                    || htmlContent.b[zr + 3] == 72)//'H'
                    && htmlContent.b[zr + 4] == 62) //'>'
                {
                    break;
                }
            }

            return height;
        }
        //--------------------------------------------------------------
        private void ResetPosition(ByteClass htmlContent, ref int thisPos)
        {
            thisPos = 0;
        }

        //--------------------------------------------------------------
        private void getBorderSizeAndColor(int[,] table_borders, table_params t_params, int val)
        {
            for (int rc = 0; rc < t_params.rows; rc++)
            {
                for (int cc = 0; cc < t_params.cols + 1; cc++)
                {
                    table_borders[(rc), cc] = val;
                }
            }
        }
        //--------------------------------------------------------------
        bool prepNestedTables(nest_tables nt)
        {

            //Table width
            nt.table_array = new_array(nt.table_p.rows, nt.table_p.cols + 2);

            //Colspans
            nt.table_colspan = new_array(nt.table_p.rows, nt.table_p.cols + 2);

            //Rowspans
            nt.table_rowspan = new_array(nt.table_p.rows, nt.table_p.cols + 2);

            //Cell images
            nt.table_images = new_array(nt.table_p.rows, nt.table_p.cols + 2);

            //Cell symbols
            nt.table_symbols = new_array(nt.table_p.rows, nt.table_p.cols + 2);

            //Cell width
            nt.table_width = new_array(nt.table_p.rows, nt.table_p.cols + 2);

            //Cell background
            nt.tableColumnBg = new_array(nt.table_p.rows, nt.table_p.cols + 2);

            //Cell valign
            nt.table_valign = new_array(nt.table_p.rows, nt.table_p.cols + 2);

            //Cell borders
            nt.table_borders = new_array(nt.table_p.rows, nt.table_p.cols + 2);

            //Table map 
            nt.table_map = new_array(nt.table_p.rows, nt.table_p.cols + 2);

            //Cell inner content
            nt.tableObj.cells = new CHtmlToRtfCell[nt.table_p.rows, nt.table_p.cols + 2];

            for (int rr = 0; rr < nt.table_p.rows; rr++)
                for (int cr = 1; cr < nt.table_p.cols + 1; cr++)
                {
                    CHtmlToRtfCell tmpCell = new CHtmlToRtfCell();
                    nt.tableObj.cells[rr, cr] = tmpCell;
                }

            return true;
        }
        //--------------------------------------------------------------
        void CleanNested(nest_tables nt)
        {
            if (nt.table_array != null)
            {
                nt.table_array = null;
            }
            if (nt.table_colspan != null)
            {
                nt.table_colspan = null;
            }

            if (nt.table_rowspan != null)
            {
                nt.table_rowspan = null;
            }
            if (nt.table_images != null)
            {
                nt.table_images = null;
            }
            if (nt.table_symbols != null)
            {
                nt.table_symbols = null;
            }
            if (nt.table_width != null)
            {
                nt.table_width = null;
            }

            if (nt.table_map != null)
            {
                nt.table_map = null;
            }

            if (nt.tableColumnBg != null)
            {
                nt.tableColumnBg = null;
            }
            if (nt.table_valign != null)
            {
                nt.table_valign = null;
            }
            if (nt.table_borders != null)
            {
                nt.table_borders = null;
            }

            if (nt.tableObj.cells != null)
            {
                nt.tableObj.cells = null;
            }
        }
        //--------------------------------------------------------------
        void CleanNested2(nest_tables nt)
        {
            if (nt.table_array != null)
            {
                nt.table_array = null;
            }
            if (nt.table_colspan != null)
            {
                nt.table_colspan = null;
            }
            if (nt.table_images != null)
            {
                nt.table_images = null;
            }
            if (nt.table_symbols != null)
            {
                nt.table_symbols = null;
            }
            if (nt.table_width != null)
            {
                nt.table_width = null;
            }
        }
        //--------------------------------------------------------------
        void InitializeNested(nest_tables nt)
        {
            nt.table = false;
            nt.table_border_visible = false;
            nt.table_p.cols = 0;
            nt.table_p.percent_width = 0;
            nt.table_p.rows = 0;
            nt.table_p.table_tag = 0;
            nt.table_p.table_width = 0;
            nt.table_p.tableAlign = 0;
            nt.tblen = 0;
            nt.td = 0;
            nt.tdAlign = eAlign.Undefined;
            nt.td_bg = 0;
            nt.td_open = false;
            nt.td_percent_width.Initialize();
            nt.td_up_columns = 0;
            nt.td_up_curcol = 0;
            nt.td_up_width = 0;
            nt.td_width.Initialize();
            nt.tdAlignColgroup.Initialize();
            nt.trAlign = eAlign.Undefined;
            nt.tr_bg = 0;
            nt.tr_cur = 0;
            nt.tr_open = false;
            nt.table_level = 0;
        }
        //--------------------------------------------------------------
        String WriteCellBorderColor(int[,] t_b, int r, int c)
        {
            if (t_b[r, c + 1] > textWidthTwips)
            {
                t_b[r, c + 1] = textWidthTwips;
            }
            string str_v = t_b[r, c + 1].ToString();

            return str_v;
        }
        //--------------------------------------------------------------
        int GetColWidth(int width, table_params t_p, int mode)
        {
            int width_min = 0;

            if (t_p.table_width < 1)
            {
                if (t_p.percent_width == 1)
                {
                    t_p.table_width = 100;
                }
                else
                {
                    t_p.table_width = textWidthPixels;
                }
            }

            if (t_p.percent_width == 0)
            {
                if (mode != 0)
                {
                    width_min = (width * textWidthTwips) / 100;
                }
                else
                {
                    width_min = PxToTw(width);
                    if (width_min > textWidthTwips)
                    {
                        width_min = textWidthTwips - 100;
                    }
                }
            }
            else
            {
                if (mode != 0)
                {
                    width_min = (width * textWidthTwips) / 100;
                }
                else
                {
                    width_min = PxToTw(width);
                }
            }

            return width_min;
        }
        //--------------------------------------------------------------
        int GetColWidthNoPT(int width)
        {
            int width_min = 0;

            width_min = (width * textWidthTwips) / textWidthPixels;
            if (width_min > textWidthTwips)
            {
                width_min = textWidthTwips;
            }

            return width_min;
        }
        //--------------------------------------------------------------
        private void skipBetweenScriptTags(ByteClass htmlContent, ref int zr, ref HtmlFormatter formatter)
        {
            int nested_tags = 1;
            int ktb = zr;
            Tag newTag = new Tag();
            go_to_end_htm_tag(htmlContent, ref zr);

            for (; ktb < htmlContent.len; ktb++)
            {

                if (htmlContent.b[ktb] == 60)
                {
                    GetTag(ref formatter, htmlContent, ktb + 1, ref newTag);

                    //nested opening tag
                    if (ByteClassTextCmpi(newTag.Name, q.am(_9GzGtNnu3J))
                        && newTag.tagType == eTagType.Opening)
                    {
                        nested_tags++;
                    }
                    //closing tag
                    if (ByteClassTextCmpi(newTag.Name, q.am(_bGqzzDB7iy))
                        && newTag.tagType == eTagType.Closing)
                    {
                        nested_tags--;
                        if (nested_tags == 0)
                        {
                            fill_htm_tag(htmlContent, ref ktb, 32);
                        }
                    }
                    if (nested_tags == 0)
                    {
                        return;
                    }

                }
            }
        }

        //--------------------------------------------------------------
        void skip_comments(ByteClass htmlContent, ref int zr, int len)
        {
            int ktb = zr + 1;
            int nested_comm = 1;
            while (htmlContent.b[ktb] != 62 && ktb < htmlContent.len) ktb++; //'>'
            zr = ktb;

            for (; ktb < len; ktb++)
            {

                if (htmlContent.b[ktb] == 60 //'<'
                    && (htmlContent.b[ktb + 1] == 116 //'t'
                    || htmlContent.b[ktb + 1] == 84) // 'T'
                    && (htmlContent.b[ktb + 2] == 97 //'a'
                    || htmlContent.b[ktb + 2] == 65) // 'A'
                    && (htmlContent.b[ktb + 3] == 98 //'b'
                    || htmlContent.b[ktb + 3] == 66) // 'B'
                    && (htmlContent.b[ktb + 4] == 108 //'l'
                    || htmlContent.b[ktb + 4] == 76) // 'L'
                    && (htmlContent.b[ktb + 5] == 101 //'e'
                    || htmlContent.b[ktb + 5] == 69) // 'E'
                    && (htmlContent.b[ktb + 6] == 62 //'>'
                    || IsSpaceByte(htmlContent.b[ktb + 6])))// or something like <Table width
                {
                    ktb += 6;
                    nested_comm++;

                    while (nested_comm > 1 && ktb < len)
                    {
                        if (htmlContent.b[ktb] == 60
                            && htmlContent.b[ktb + 1] == 47
                            && (htmlContent.b[ktb + 2] == 116 //'t'
                            || htmlContent.b[ktb + 2] == 84) // 'T'
                            && (htmlContent.b[ktb + 3] == 97 //'a'
                            || htmlContent.b[ktb + 3] == 65) // 'A'
                            && (htmlContent.b[ktb + 4] == 98 //'b'
                            || htmlContent.b[ktb + 4] == 66) // 'B'
                            && (htmlContent.b[ktb + 5] == 108 //'l'
                            || htmlContent.b[ktb + 5] == 76) // 'L'
                            && (htmlContent.b[ktb + 6] == 101 //'e'
                            || htmlContent.b[ktb + 6] == 69) // 'E'
                            && htmlContent.b[ktb + 7] == 62) //'>'
                        {
                            nested_comm--;
                            ktb += 6;
                        }

                        else if (htmlContent.b[ktb] == 60 //'<'
                            && (htmlContent.b[ktb + 1] == 116 //'t'
                            || htmlContent.b[ktb + 1] == 84) // 'T'
                            && (htmlContent.b[ktb + 2] == 97 //'a'
                            || htmlContent.b[ktb + 2] == 65) // 'A'
                            && (htmlContent.b[ktb + 3] == 98 //'b'
                            || htmlContent.b[ktb + 3] == 66) // 'B'
                            && (htmlContent.b[ktb + 4] == 108 //'l'
                            || htmlContent.b[ktb + 4] == 76) // 'L'
                            && (htmlContent.b[ktb + 5] == 101 //'e'
                            || htmlContent.b[ktb + 5] == 69) // 'E'
                            && (htmlContent.b[ktb + 6] == 62 //'>'
                            || IsSpaceByte(htmlContent.b[ktb + 6])))// or something like <Table width
                        {
                            nested_comm++;
                        }
                        ktb++;
                    }
                }
                if (htmlContent.b[ktb] == 60
                    && htmlContent.b[ktb + 1] == 47
                    && (htmlContent.b[ktb + 2] == 116 //'t'
                    || htmlContent.b[ktb + 2] == 84) // 'T'
                    && (htmlContent.b[ktb + 3] == 97 //'a'
                    || htmlContent.b[ktb + 3] == 65) // 'A'
                    && (htmlContent.b[ktb + 4] == 98 //'b'
                    || htmlContent.b[ktb + 4] == 66) // 'B'
                    && (htmlContent.b[ktb + 5] == 108 //'l'
                    || htmlContent.b[ktb + 5] == 76) // 'L'
                    && (htmlContent.b[ktb + 6] == 101 //'e'
                    || htmlContent.b[ktb + 6] == 69) // 'E'
                    && htmlContent.b[ktb + 7] == 62) //'>'
                {
                    htmlContent.b[ktb] = 32;
                    htmlContent.b[ktb + 1] = 32;
                    htmlContent.b[ktb + 2] = 32;
                    htmlContent.b[ktb + 3] = 32;
                    htmlContent.b[ktb + 4] = 32;
                    htmlContent.b[ktb + 5] = 32;
                    htmlContent.b[ktb + 6] = 32;
                    htmlContent.b[ktb + 7] = 32;
                    break;
                }
            }
        }
        //--------------------------------------------------------------
        void skip_comments_tr_or_td(ByteClass htmlContent, ref int zr, int len)
        {
            int ktb = zr;
            int nested_comm = 1;
            while (htmlContent.b[ktb] != 62 && ktb < len) ktb++; //'>'
            zr = ktb;

            for (; ktb < len; ktb++)
            {
                // "<tr> or <TR"
                if ((htmlContent.b[ktb] == 60 && (htmlContent.b[ktb + 1] == 116 || htmlContent.b[ktb + 1] == 84) && (htmlContent.b[ktb + 2] == 114 || htmlContent.b[ktb + 2] == 82) && (htmlContent.b[ktb + 3] == 62 || htmlContent.b[ktb + 3] == 32 || htmlContent.b[ktb + 3] == 10))
                    || (htmlContent.b[ktb] == 60 && (htmlContent.b[ktb + 1] == 116 || htmlContent.b[ktb + 1] == 84) && (htmlContent.b[ktb + 2] == 104 || htmlContent.b[ktb + 2] == 72) && (htmlContent.b[ktb + 3] == 101 || htmlContent.b[ktb + 3] == 69) && (htmlContent.b[ktb + 4] == 97 || htmlContent.b[ktb + 4] == 65) && (htmlContent.b[ktb + 5] == 100 || htmlContent.b[ktb + 5] == 68) && (htmlContent.b[ktb + 6] == 62 || IsSpaceByte(htmlContent.b[ktb + 6]))))


                {
                    ktb++;
                    while (htmlContent.b[ktb + 1] != 62 && ktb < len)
                        htmlContent.b[ktb++] = 32;
                    continue;

                }
                else if (((htmlContent.b[ktb] == 60 && htmlContent.b[ktb + 1] == 47 && (htmlContent.b[ktb + 2] == 116 || htmlContent.b[ktb + 2] == 84) && (htmlContent.b[ktb + 3] == 114 || htmlContent.b[ktb + 3] == 82) && htmlContent.b[ktb + 4] == 62)                                          // </tr>
                            || (htmlContent.b[ktb] == 60 && htmlContent.b[ktb + 1] == 47 && (htmlContent.b[ktb + 2] == 116 || htmlContent.b[ktb + 2] == 84) && (htmlContent.b[ktb + 3] == 104 || htmlContent.b[ktb + 3] == 72) && (htmlContent.b[ktb + 4] == 101 || htmlContent.b[ktb + 4] == 69) && (htmlContent.b[ktb + 5] == 97 || htmlContent.b[ktb + 5] == 65) && (htmlContent.b[ktb + 6] == 100 || htmlContent.b[ktb + 6] == 68) && htmlContent.b[ktb + 7] == 62)))   // </thead
                {
                    ktb++;
                    while (htmlContent.b[ktb + 1] != 62 && ktb < len)
                        htmlContent.b[ktb++] = 32;
                    continue;

                }
                if (htmlContent.b[ktb] == 60 //'<'
                    && (htmlContent.b[ktb + 1] == 116 //'t'
                    || htmlContent.b[ktb + 1] == 84) // 'T'
                    && (htmlContent.b[ktb + 2] == 100 //'d'
                    || htmlContent.b[ktb + 2] == 68 //'D'
                    || htmlContent.b[ktb + 2] == 104//'h'
                    || htmlContent.b[ktb + 2] == 72)//'H'
                    && (htmlContent.b[ktb + 3] == 62 //'>'
                    || IsSpaceByte(htmlContent.b[ktb + 3])))// or something like <td width
                {
                    ktb++;

                    while (htmlContent.b[ktb + 1] != 62 && ktb < len)
                        htmlContent.b[ktb++] = 32;
                    continue;

                }

                //--------------
                if (htmlContent.b[ktb] == 60 //'<'
                    && htmlContent.b[ktb + 1] == 47 //'/'
                    && (htmlContent.b[ktb + 2] == 116 //'t'
                    || htmlContent.b[ktb + 2] == 84) // 'T'
                    && (htmlContent.b[ktb + 3] == 100 //'d'
                    || htmlContent.b[ktb + 3] == 68 //'D'
                    || htmlContent.b[ktb + 3] == 104 //'h'
                    || htmlContent.b[ktb + 3] == 72)//'H'
                    && htmlContent.b[ktb + 4] == 62) //'>'

                {
                    ktb++;

                    while (htmlContent.b[ktb + 1] != 62 && ktb < len)
                        htmlContent.b[ktb++] = 32;
                    continue;
                }

                if (htmlContent.b[ktb] == 60 //'<'
                    && (htmlContent.b[ktb + 1] == 116 //'t'
                    || htmlContent.b[ktb + 1] == 84) // 'T'
                    && (htmlContent.b[ktb + 2] == 97 //'a'
                    || htmlContent.b[ktb + 2] == 65) // 'A'
                    && (htmlContent.b[ktb + 3] == 98 //'b'
                    || htmlContent.b[ktb + 3] == 66) // 'B'
                    && (htmlContent.b[ktb + 4] == 108 //'l'
                    || htmlContent.b[ktb + 4] == 76) // 'L'
                    && (htmlContent.b[ktb + 5] == 101 //'e'
                    || htmlContent.b[ktb + 5] == 69) // 'E'
                    && (htmlContent.b[ktb + 6] == 62 //'>'
                    || IsSpaceByte(htmlContent.b[ktb + 6])))// or something like <Table width
                {
                    ktb += 6;
                    nested_comm++;

                    while (nested_comm > 1 && ktb < len)
                    {
                        if (htmlContent.b[ktb] == 60
                            && htmlContent.b[ktb + 1] == 47
                            && (htmlContent.b[ktb + 2] == 116 //'t'
                            || htmlContent.b[ktb + 2] == 84) // 'T'
                            && (htmlContent.b[ktb + 3] == 97 //'a'
                            || htmlContent.b[ktb + 3] == 65) // 'A'
                            && (htmlContent.b[ktb + 4] == 98 //'b'
                            || htmlContent.b[ktb + 4] == 66) // 'B'
                            && (htmlContent.b[ktb + 5] == 108 //'l'
                            || htmlContent.b[ktb + 5] == 76) // 'L'
                            && (htmlContent.b[ktb + 6] == 101 //'e'
                            || htmlContent.b[ktb + 6] == 69) // 'E'
                            && htmlContent.b[ktb + 7] == 62) //'>'
                        {
                            nested_comm--;
                            ktb += 6;
                        }

                        else if (htmlContent.b[ktb] == 60 //'<'
                            && (htmlContent.b[ktb + 1] == 116 //'t'
                            || htmlContent.b[ktb + 1] == 84) // 'T'
                            && (htmlContent.b[ktb + 2] == 97 //'a'
                            || htmlContent.b[ktb + 2] == 65) // 'A'
                            && (htmlContent.b[ktb + 3] == 98 //'b'
                            || htmlContent.b[ktb + 3] == 66) // 'B'
                            && (htmlContent.b[ktb + 4] == 108 //'l'
                            || htmlContent.b[ktb + 4] == 76) // 'L'
                            && (htmlContent.b[ktb + 5] == 101 //'e'
                            || htmlContent.b[ktb + 5] == 69) // 'E'
                            && (htmlContent.b[ktb + 6] == 62 //'>'
                            || IsSpaceByte(htmlContent.b[ktb + 6])))// or something like <Table width
                        {
                            nested_comm++;
                        }
                        ktb++;
                    }
                }
                if (htmlContent.b[ktb] == 60
                    && htmlContent.b[ktb + 1] == 47
                    && (htmlContent.b[ktb + 2] == 116 //'t'
                    || htmlContent.b[ktb + 2] == 84) // 'T'
                    && (htmlContent.b[ktb + 3] == 97 //'a'
                    || htmlContent.b[ktb + 3] == 65) // 'A'
                    && (htmlContent.b[ktb + 4] == 98 //'b'
                    || htmlContent.b[ktb + 4] == 66) // 'B'
                    && (htmlContent.b[ktb + 5] == 108 //'l'
                    || htmlContent.b[ktb + 5] == 76) // 'L'
                    && (htmlContent.b[ktb + 6] == 101 //'e'
                    || htmlContent.b[ktb + 6] == 69) // 'E'
                    && htmlContent.b[ktb + 7] == 62) //'>'
                {
                    htmlContent.b[ktb + 1] = 32;
                    htmlContent.b[ktb + 2] = 32;
                    htmlContent.b[ktb + 3] = 32;
                    htmlContent.b[ktb + 4] = 32;
                    htmlContent.b[ktb + 5] = 32;
                    htmlContent.b[ktb + 6] = 32;
                    break;
                }
            }
        }
        //---------------------------------------------------------------------
        void calcColspanedCells(int[,] temp_td_width, int[,] temp_cu_up, table_params t_p)
        {
            int rt, gt, ct, tx, kt;
            int th = 0;
            //Check Colspaned cells
            for (rt = 0; rt < t_p.rows; rt++)
            {
                th = temp_td_width[rt, 0];

                for (gt = 1; gt < t_p.cols + 1; gt++)
                {
                    tx = 0;
                    ct = 0;
                    if (temp_cu_up[rt, gt] == 0)
                    {
                        tx = temp_td_width[rt, gt];
                    }
                    else
                    {
                        ct = temp_td_width[rt, gt];
                    }

                    for (kt = 0; kt < t_p.rows; kt++)
                    {
                        if ((tx < temp_td_width[kt, gt]) && (temp_td_width[kt, 0] == th && temp_cu_up[kt, gt] == 0))
                        {
                            tx = temp_td_width[kt, gt];
                        }
                        if ((ct > temp_td_width[kt, gt]) && (temp_td_width[kt, 0] == th && temp_cu_up[kt, gt] == 1))
                        {
                            ct = temp_td_width[kt, gt];
                        }
                    }

                    for (kt = 0; kt < t_p.rows; kt++)
                    {
                        if (temp_td_width[kt, 0] == th && ct > 0 && temp_cu_up[kt, gt] == 1)
                        {
                            temp_td_width[kt, gt] = ct;
                        }
                    }

                    for (kt = 0; kt < t_p.rows; kt++)
                    {
                        if (temp_td_width[kt, 0] == th && tx > 0)
                        {
                            temp_td_width[kt, gt] = tx;
                        }
                    }
                }

            }
        }
        //---------------------------------------------------------------------------
        void calcMaxMinWidthsForCols(int[,] temp_td_w, table_params t_p)
        {
            {
                int gt, rt, kt;
                int th, tx;
                // knowing the width of each column, we 
                // join the cells into one unit- strings,
                //copy them and calculate the minimum toal column width 
                for (rt = 0; rt < t_p.rows; rt++)
                {
                    th = temp_td_w[rt, 0];

                    for (gt = 1; gt < t_p.cols + 1; gt++)
                    {
                        tx = temp_td_w[rt, gt];

                        for (kt = 0; kt < t_p.rows; kt++)
                        {
                            if (tx < temp_td_w[kt, gt] && temp_td_w[kt, 0] == th)
                            {
                                tx = temp_td_w[kt, gt];
                            }
                        }

                        for (kt = 0; kt < t_p.rows; kt++)
                        {
                            if (temp_td_w[kt, 0] == th)
                            {
                                temp_td_w[kt, gt] = tx;
                            }
                        }
                    }
                }
            }
        }
        //---------------------------------------------------------------------------
        void calcUndefinedPercentWidths(int[,] td_per_w, int[,] cu_up, table_params t_p)
        {
            int rt, gt;
            int sum = 0;
            int undefined_cells = 0;
            for (rt = 0; rt < t_p.rows; rt++)
            {
                sum = 0;
                undefined_cells = 0;
                for (gt = 1; gt < td_per_w[rt, 0] + 1; gt++)
                {
                    if (td_per_w[rt, gt] == -1)
                    {
                        undefined_cells++;
                    }
                    else if (cu_up[rt, gt] == 1)
                    {
                        sum += td_per_w[rt, gt];
                    }
                }
                if (undefined_cells > 0)
                {
                    //share the rest of 100% between cells without width
                    for (gt = 1; gt < t_p.cols + 1; gt++)
                    {
                        if (td_per_w[rt, gt] == -1)
                        {
                            if (sum >= 100)
                            {
                                td_per_w[rt, gt] = 100 / undefined_cells;
                            }
                            else
                            {
                                td_per_w[rt, gt] = (100 - sum) / undefined_cells;
                            }
                            cu_up[rt, gt] = 1;
                        }
                    }
                }
            }
        }
        //---------------------------------------------------------------------------
        void calcMaxFixedColWidths(int[,] temp_td_w, int[,] temp_cu_up, table_params t_p)
        {
            int gt, rt, kt;
            int th, tx;
            for (rt = 0; rt < t_p.rows; rt++)
            {
                th = temp_td_w[rt, 0];

                for (gt = 1; gt < t_p.cols + 1; gt++)
                {
                    tx = 0;
                    if (temp_cu_up[rt, gt] == 0)
                    {
                        tx = temp_td_w[rt, gt];
                    }

                    for (kt = 0; kt < t_p.rows; kt++)
                    {
                        if (tx < temp_td_w[kt, gt] && temp_td_w[kt, 0] == th && temp_cu_up[kt, gt] == 0)
                        {
                            tx = temp_td_w[kt, gt];
                        }
                    }

                    for (kt = 0; kt < t_p.rows; kt++)
                    {
                        if (temp_td_w[kt, 0] == th && temp_cu_up[kt, gt] == 0)
                        {
                            temp_td_w[kt, gt] = tx;
                        }
                    }
                }
            }
        }
        //---------------------------------------------------------------------------
        void spreadRowspanWidths(int[,] td_width, int[,] td_rowspan, int[,] td_per_width, table_params t_p)
        {
            int ft, rt, gt, st, col, max_col, col_width;
            bool has_empty = false;
            max_col = 1;
            for (rt = 0; rt < t_p.rows; rt++)
            {
                for (gt = 1; gt < td_width[rt, 0] + 1; gt++)
                {
                    if (max_col < td_per_width[rt, gt])
                    {
                        max_col = td_per_width[rt, gt];
                    }
                }
            }

            for (col = 1; col <= max_col; col++)
            {
                col_width = 0;
                has_empty = false;
                for (rt = 0; rt < t_p.rows; rt++)
                {
                    for (gt = 1; gt < td_width[rt, 0] + 1; gt++)
                    {
                        if (col != td_per_width[rt, gt])
                        {
                            continue;
                        }

                        if (col_width < td_width[rt, gt])
                        {
                            if (col == gt)
                            {
                                col_width = td_width[rt, gt];
                            }
                            else if (gt > 1 && col > 1)
                            {
                                //spread the cell width over the rows below it
                                for (st = 1; st < td_rowspan[rt, gt] + 1 && rt + st < t_p.rows; st++)
                                {
                                    int first_col;
                                    if (td_per_width[rt, gt] - td_per_width[rt, gt - 1] == 1)
                                    {
                                        first_col = td_per_width[rt, gt];
                                    }
                                    else
                                    {
                                        first_col = td_per_width[rt, gt] - td_per_width[rt, gt - 1];
                                    }
                                    int last_col = col;
                                    bool first_found = false;
                                    bool last_found = false;

                                    for (ft = 1; ft < td_per_width[rt + st, 0] + 1; ft++)
                                    {
                                        if (td_per_width[rt + st, ft] == first_col && !first_found)
                                        {
                                            first_col = ft;
                                            first_found = true;
                                        }
                                        if (td_per_width[rt + st, ft] == last_col && !last_found)
                                        {
                                            last_col = ft;
                                            last_found = true;
                                        }
                                    }

                                    if (first_found && last_found)
                                    {
                                        int empty_cells = 0;
                                        int sum = 0;
                                        for (ft = first_col; ft <= last_col; ft++)
                                        {
                                            if (td_width[rt + st, ft] == 0)
                                            {
                                                empty_cells++;
                                            }
                                            sum += td_width[rt + st, ft];
                                        }

                                        if (empty_cells > 0 && last_col - first_col >= 0)
                                        {
                                            if (td_width[rt, gt] > sum)
                                            {
                                                sum = (td_width[rt, gt] - sum) / empty_cells;
                                                for (ft = first_col; ft <= last_col; ft++)
                                                {
                                                    if (td_width[rt + st, ft] == 0)
                                                    {
                                                        td_width[rt + st, ft] = sum;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (last_col - first_col == 0)
                                                {
                                                    sum = td_width[rt, gt];
                                                }
                                                else
                                                {
                                                    sum = td_width[rt, gt] / (last_col - first_col);
                                                }
                                                for (ft = first_col; ft <= last_col; ft++)
                                                {
                                                    td_width[rt + st, ft] = sum;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (td_width[rt, gt] == 0)
                        {
                            has_empty = true;
                        }
                    }
                }

                if (col_width > 0 && has_empty)
                {
                    for (rt = 0; rt < t_p.rows; rt++)
                    {
                        for (gt = 1; gt < td_width[rt, 0] + 1; gt++)
                        {
                            if (col == td_per_width[rt, gt] && td_width[rt, gt] == 0)
                            {
                                td_width[rt, gt] = col_width;
                            }
                        }
                    }
                }
            }
        }
        //-------------------------------------------------------------
        private void collToPercForAutoColWidths(int[,] td_width, int[,] cu_up, int[,] temp_cu, int[,] temp_td_w, int[,] td_per_width, table_params t_p,
            int[] tempro, int[] empty_cells, bool withSub)
        {
            int rt, gt, wd, filled_cells, free_width, wd_im, wd_an, sum, dop;
            dop = 1;
            wd_an = 1;
            rt = 0;
            for (; rt < t_p.rows; rt++)
            {
                filled_cells = 0;
                sum = 0;
                gt = 1;
                for (; gt < td_width[rt, 0] + 1; gt++)
                {
                    if (td_width[rt, gt] >= textWidthTwips && td_width[rt, 0] != 1)
                    {
                        filled_cells++;
                    }
                    else
                    {
                        sum += td_width[rt, gt];
                    }
                }
                if (filled_cells > 0)
                {
                    dop = (textWidthTwips - sum) / filled_cells;
                    if (dop <= 0) dop = 1;
                    gt = 1;
                    for (; gt < td_width[rt, 0] + 1; gt++)
                    {
                        if (td_width[rt, gt] >= textWidthTwips && td_width[rt, 0] != 1)
                        {
                            td_width[rt, gt] = dop;
                        }
                    }
                }
            }
            //____________________________________________________________________
            rt = 0;
            for (; rt < t_p.rows; rt++)
            {
                filled_cells = 0;
                sum = 0;
                gt = 1;
                for (; gt < td_width[rt, 0] + 1; gt++)
                {
                    if (td_width[rt, gt] == 0)
                    {
                        filled_cells++;
                    }
                    sum += td_width[rt, gt];
                }


                if (withSub)
                {
                    //skip tables inside tables during col. measurements
                    empty_cells[rt] = 0;
                    empty_cells[rt] = filled_cells;
                }

                if (filled_cells == td_width[rt, 0])
                {
                    tempro[td_width[rt, 0]] = 1;
                }

                if (filled_cells > 0)
                {
                    if (sum < textWidthTwips)
                    {
                        free_width = (textWidthTwips - sum) / filled_cells;
                    }
                    else
                    {
                        free_width = (sum - textWidthTwips) / filled_cells;
                    }
                    gt = 1;
                    for (; gt < td_width[rt, 0] + 1; gt++)
                    {
                        if (td_width[rt, gt] == 0)
                        {
                            //proportional width- depend on cell colspan
                            wd_an = td_per_width[rt, gt];
                            if (gt > 1)
                            {
                                wd_an = td_per_width[rt, gt] - td_per_width[rt, gt - 1];
                            }
                            dop = textWidthTwips / t_p.cols;   //(for 100%)
                            dop *= wd_an;
                            //no width but percentage
                            if (temp_cu[rt, gt] == 0 && cu_up[rt, gt] == 0 && td_width[rt, gt] == 0)
                            {
                                td_width[rt, gt] = 1;
                            }
                            else if ((temp_cu[rt, gt] > 0 && (cu_up[rt, gt] == 0)))
                            {
                                td_width[rt, gt] = temp_cu[rt, gt];
                            }
                            else if (temp_cu[rt, gt] > 0)
                            {
                                if (dop < temp_cu[rt, gt])
                                {
                                    td_width[rt, gt] = temp_cu[rt, gt];
                                }
                                else td_width[rt, gt] = dop;
                            }
                        }
                    }

                    filled_cells = 0;
                    wd_an = 1;
                    sum = 0;
                    gt = 1;
                    for (; gt < td_width[rt, 0] + 1; gt++)
                    {
                        if (td_width[rt, gt] == 0)
                        {
                            filled_cells++;
                            if (gt > 1)
                            {
                                wd_an += td_per_width[rt, gt] - td_per_width[rt, gt - 1];
                            }
                        }

                        sum += td_width[rt, gt];
                    }


                    if (filled_cells > 0)
                    {
                        if (sum < textWidthTwips)
                        {
                            free_width = (textWidthTwips - sum) / filled_cells;
                            dop = (textWidthTwips - sum) / wd_an;
                        }
                        else
                        {
                            free_width = (sum - textWidthTwips) / filled_cells;
                            dop = (sum - textWidthTwips) / wd_an;
                        }

                        gt = 1;
                        for (; gt < td_width[rt, 0] + 1; gt++)
                        {
                            if (td_width[rt, gt] == 0)
                            {

                                wd_an = td_per_width[rt, gt];
                                if (gt > 1)
                                {
                                    wd_an = td_per_width[rt, gt] - td_per_width[rt, gt - 1];
                                }
                                free_width = dop * wd_an;
                                td_width[rt, gt] = free_width;
                            }
                        }
                    }
                }
            }
        }

    }
    //---------------------------------------------------------------------

}
