using System;
using System.Text;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace cyvera
{
    public partial class Converter
    {
        #region Pdf, RTF and Excel Methods

        private int go_to_next_charr_htm_tag(ByteClass body, int body_index, string tag_name)
        {
            int tagpos = 0;
            int stepback = 0;
            int num_sharp = 1;
            bool tagisclosed = false;

            tagpos = body_index;

            for (; num_sharp > 0 && tagpos < body.len; tagpos++)
            {
                if (body.b[tagpos] == '<' && body.b[tagpos + 1] == '/')
                {
                    // tag is closed
                    stepback = tagpos;

                    tagpos += 2;

                    // is this same as wanted tag?
                    if (!GatherSequence(body, ref tagpos, tag_name))
                        continue;

                    --num_sharp;
                    if (num_sharp == 0)
                    {
                        // we've just closed the tag
                        tagisclosed = true;
                        break;
                    }
                }
                else if (body.b[tagpos] == '<')
                {
                    // nested tag found
                    stepback = tagpos;
                    ++tagpos;
                    if (GatherSequence(body, ref tagpos, tag_name))
                        ++num_sharp;
                }
            }

            if (tagisclosed)
            {
                body_index = stepback;
                return body_index;
            }
            else
            {
                return -1;
            }

        }


        private int go_to_prev_charr_htm_tag(ByteClass body, int body_index, string tag_name)
        {
            int tagpos = 0;
            int stepback = 0;
            int num_sharp = 1;
            bool tagisclosed = false;

            tagpos = body_index;
            for (; num_sharp > 0 && tagpos > 0; tagpos--)
            {
                #region Limit of sharp
                if (num_sharp > 10)
                    break;
                #endregion

                #region step_back...
                if (body.b[tagpos] == '<' && body.b[tagpos + 1] == '/')
                {
                    // tag is closed
                    stepback = tagpos;
                    tagpos += 2;

                    if (GatherSequence(body, ref tagpos, tag_name))
                    {
                        ++num_sharp;
                    }
                    tagpos = stepback;
                }
                else if (body.b[tagpos] == '<')
                {
                    // nested tag found
                    stepback = tagpos;
                    ++tagpos;
                    if (GatherSequence(body, ref tagpos, tag_name))
                    {
                        --num_sharp;
                        if (num_sharp == 0)
                        {
                            tagisclosed = true;
                            stepback = tagpos;
                            break;
                        }
                    }
                    tagpos = stepback;
                }
                #endregion
            }
            if (tagisclosed)
            {
                body_index = stepback;
                return body_index;
            }
            else
            {
                return -1;
            }
        }



        private void go_to_end_htm_tag(ByteClass body, ref int body_index)
        {
            int num_sharp = 1;
            int num_close = 0;
            if (body.b[body_index] == '<')
                ++body_index;

            while (body_index < body.len)
            {
                if (body.b[body_index] == '>')
                    ++num_close;
                if (body.b[body_index] == '<')
                    ++num_sharp;
                if (num_sharp == num_close)
                    return;
                ++body_index;
            }
        }

        private void fill_htm_tag(ByteClass body, ref int body_index, byte fill)
        {
            int num_sharp = 1;
            int num_close = 0;
            body.b[body_index] = fill;
            while (body_index < body.len)
            {
                if (body.b[body_index] == '>')
                    ++num_close;
                if (body.b[body_index] == '<')
                    ++num_sharp;
                body.b[body_index] = fill;
                if (num_sharp == num_close)
                    return;
                ++body_index;
            }
        }

        private void copy_htm_tag(ByteClass body, ref int body_index, ByteClass tag)
        {
            while (body.b[body_index] != '>' && body_index < body.len)
            {
                tag.Add(body.b[body_index]);
                ++body_index;
            }
            tag.Add(q.am("PgA="));
        }

        private bool real_tag(ByteClass body, ref int body_index, string tag_to_check)
        {
            bool isTag = true;
            go_to_end_htm_tag(body, ref body_index);
            return isTag;
        }

        void change_sl(ByteClass mess, string mess_mask)
        {
            int mess_index = 0;
            int mess_mask_len = mess_mask.Length;
            while ((mess_index = mess.IndexOf(mess_index, mess_mask)) > 1)
            {
                if (mess_mask_len + mess_index + 1 >= mess.len)
                    break;
                if (mess.b[mess_index - 1] == 32 || mess.b[mess_index - 1] == 10 || 
                    mess.b[mess_index - 1] == 13 || mess.b[mess_index - 1] == 9
                    || mess.b[mess_index - 1] == 34 || mess.b[mess_index - 1] == 39)
                    if (mess.b[mess_index + mess_mask_len] == 32 || mess.b[mess_index + mess_mask_len] == 61 || mess.b[mess_index + mess_mask_len] == 58)
                    {
                        if (mess.b[mess_index -1] == 34 || mess.b[mess_index -1] == 39)
                           ++ mess_index;
                        RemoveAttribute(mess, ref mess_index, mess_mask_len);                        
                        continue;
                    }
                ++mess_index;
            }
        }

        private void write2file_from_byteclass(ByteClass bc, string image_path)
        {
            try
            {
                FileStream fsm = new FileStream(image_path, FileMode.Append);
                fsm.Write(bc.b, 0, bc.len);
                fsm.Close();
            }
            catch (Exception)
            {
            }
        }


        private void write2file_from_string(string txt, string img_path)
        {
            try
            {
                FileStream fsm = new FileStream(img_path, FileMode.Append);
                Byte[] bc = System.Text.Encoding.UTF8.GetBytes(txt);
                fsm.Write(bc, 0, bc.Length);
                fsm.Close();
            }
            catch (Exception)
            {
            }
        }



        private void rtf_lang_id(eRtfLanguage ik, ref int id, ref bool bCharset, ref int iCharset, ref int iAnsicpg)
        {
            if (ik == eRtfLanguage.l_Albanian)
            {
                id = 1052;
            }
            else if (ik == eRtfLanguage.l_English)
            {
                id = 1033;
            }
            else if (ik == eRtfLanguage.l_EnglishUK)
            {
                id = 2057;
            }
            else if (ik == eRtfLanguage.l_Belgian)
            {
                id = 2067;
            }
            else if (ik == eRtfLanguage.l_Bulgarian)
            {
                id = 1026;
            }
            else if (ik == eRtfLanguage.l_Hungarian)
            {
                id = 1038;
            }
            else if (ik == eRtfLanguage.l_Danish)
            {
                id = 1030;
            }
            else if (ik == eRtfLanguage.l_Italian)
            {
                id = 1040;
            }
            else if (ik == eRtfLanguage.l_Spanish)
            {
                id = 3082;
            }
            else if (ik == eRtfLanguage.l_Latvian)
            {
                id = 1062;
            }
            else if (ik == eRtfLanguage.l_Lithuanian)
            {
                id = 1063;
            }
            else if (ik == eRtfLanguage.l_German)
            {
                id = 1031;
            }
            else if (ik == eRtfLanguage.l_Netherlands)
            {
                id = 1043;
            }
            else if (ik == eRtfLanguage.l_Norwegian)
            {
                id = 2068;
            }
            else if (ik == eRtfLanguage.l_Portuguese)
            {
                id = 2070;
            }
            else if (ik == eRtfLanguage.l_Romanian)
            {
                id = 1048;
            }
            else if (ik == eRtfLanguage.l_Russian)
            {
                id = 1049;
            }
            else if (ik == eRtfLanguage.l_Ukrainian)
            {
                id = 1058;
            }
            else if (ik == eRtfLanguage.l_Finnish)
            {
                id = 1035;
            }
            else if (ik == eRtfLanguage.l_French)
            {
                id = 1036;
            }
            else if (ik == eRtfLanguage.l_Czech)
            {
                id = 1029;
            }
            else if (ik == eRtfLanguage.l_Swedish)
            {
                id = 1053;
            }
            else if (ik == eRtfLanguage.l_Turkish)
            {
                id = 1055;
            }
            else if (ik == eRtfLanguage.l_Japanese)
            {
                id = 1033;
                bCharset = true;
                iCharset = 932;
                iAnsicpg = 128;
            }
            else if (ik == eRtfLanguage.l_SimplifiedChinese)
            {
                id = 1033;
                bCharset = true;
                iCharset = 936;
                iAnsicpg = 134;
            }
            else if (ik == eRtfLanguage.l_TraditionalChinese)
            {
                id = 1033;
                bCharset = true;
                iCharset = 950;
                iAnsicpg = 136;
            }
            else if (ik == eRtfLanguage.l_Korean)
            {
                id = 1033;
                bCharset = true;
                iCharset = 949;
                iAnsicpg = 129;
            }
            else if (ik == eRtfLanguage.l_Thai)
            {
                id = 1033;
                bCharset = true;
                iCharset = 874;
                iAnsicpg = 222;
            }
            else
            {
                id = 1033;
            }
        }


        private bool is_digit(byte c)
        {
            if (c >= '0' && c <= '9')
            {
                return true;
            }
            return false;
        }
        #endregion

        #region String functions
        // frame check url addr
        private static string check_url_addr(string link)
        {
            string old_url_addr = "";
            int ix = 0;

            // append '/' at end ??
            old_url_addr = append_trailing_sl(link);

            try
            {
                Uri url = new Uri(link);

                if (url.AbsolutePath == q.am("LwA="))
                {
                    return old_url_addr;
                }

                if (url.AbsolutePath.Length > 1)
                {
                    ix = url.AbsolutePath.Length - 1;
                    for (; ix > 0; ix--)
                    {
                        if (url.AbsolutePath[ix] == '/') break;
                    }
                    old_url_addr += url.AbsolutePath.Substring(1, ix);
                }
            }
            catch { }

            return old_url_addr;
        }


        private static string append_trailing_sl(string link)
        {
            string important_link = "";
            ByteClass tmp_buf = new ByteClass();
            int x = 0;

            tmp_buf.Clear();
            tmp_buf.Add(link);
            //preserv protocols with multiple slashes in the row starting from http://
            //up to the end
            for (x = 0; x < tmp_buf.len; x++)
            {
                if (tmp_buf.b[x] == '/')
                {
                    if (x < tmp_buf.len - 1 && tmp_buf.b[x + 1] == '/')
                    {
                        ++x;
                        continue;
                    }
                    break;
                }
            }

            if (x == tmp_buf.len && tmp_buf.b[x - 1] != '/')
            {
                tmp_buf.Add((byte)'/');
            }

            ByteClass dumm = new ByteClass();
            dumm.Clear();
            dumm.Add(tmp_buf, 0, x + 1);
            important_link = dumm.ByteToString();
            
            return important_link;
        }


        private string get_font_face_str(eFontFace face)
        {
            string strrr = q.am("");
            if (face == eFontFace.f_Null)
            {
                strrr = q.am("");
            }
            else if (face == eFontFace.f_Times_New_Roman)
            {
                strrr = q.am("");
            }
            else if (face == eFontFace.f_Verdana)
            {
                strrr = q.am("");
            }
            else if (face == eFontFace.f_Helvetica)
            {
                strrr = q.am("");
            }
            else if (face == eFontFace.f_Courier)
            {
                strrr = q.am("");
            }
            else if (face == eFontFace.f_Courier_New)
            {
                strrr = q.am("QwBvAHUAcgBpAGUAcgAgAE4AZQB3AA==");
            }
            else if (face == eFontFace.f_Times)
            {
                strrr = q.am("VABpAG0AZQBzAA==");
            }
            else if (face == eFontFace.f_Georgia)
            {
                strrr = q.am("");
            }
            else if (face == eFontFace.f_MS_Sans_Serif)
            {
                strrr = q.am("TQBTACAAUwBhAG4AcwAgAFMAZQByAGkAZgA=");
            }
            else if (face == eFontFace.f_Futura)
            {
                strrr = q.am("RgB1AHQAdQByAGEA");
            }
            else if (face == eFontFace.f_Arial_Narrow)
            {
                strrr = q.am("");
            }
            else if (face == eFontFace.f_Garamond)
            {
                strrr = q.am("");
            }
            else if (face == eFontFace.f_Impact)
            {
                strrr = q.am("SQBtAHAAYQBjAHQA");
            }
            else if (face == eFontFace.f_Lucida_Console)
            {
                strrr = q.am("TAB1AGMAaQBkAGEAIABDAG8AbgBzAG8AbABlAA==");
            }
            else if (face == eFontFace.f_Tahoma)
            {
                strrr = q.am("");
            }
            else if (face == eFontFace.f_Inform)
            {
                strrr = q.am("SQBuAGYAbwByAG0A");
            }
            else if (face == eFontFace.f_Symbol)
            {
                strrr = q.am("");
            }
            else if (face == eFontFace.f_WingDings)
            {
                strrr = q.am("");
            }
            else if (face == eFontFace.f_Traditional_Arabic)
            {
                strrr = q.am("VAByAGEAZABpAHQAaQBvAG4AYQBsACAAQQByAGEAYgBpAGMA");
            }

            return strrr;
        }


        private void hex2bc(ByteClass res, byte c0, byte c1)
        {
            int v = 0;
            res.Clear();
            hexchar(c0, res, 0);
            hexchar(c1, res, 2);

            v = bc2int(res);
            res.Add(q.am("JgAjAA==")+ v.ToString());
        }

        #endregion
    }
}
