using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Drawing.Imaging;

namespace cyvera.HtmlToRtf
{
    public class HtmlFormatter
    {
        public ArrayList textFormats;
        public ArrayList textFormatsPure;
        public TextFormat curTf;
        public TextFormatDefault defTf;
        public bool curTfchanged;
        public bool newParagraph, paragraphIsReady, brParagraphIsReady, parIsReady, bulletsOn;
        public string postBuffer;
        public eCondition hyperlink, tdInsertAlign;
        public bool li, pre, putSpace;
        public ArrayList bullets;
        public bool insertImage;
        public bool removeFirstSpace;
        public ArrayList css, tags, color_list, font_list;
        public int sl;
        private string lineBreak = am.bs("DQAKAA==");

        public HtmlFormatter(int _fontSize, eAlign _align, CLineSpacing _sl)
        {
            textFormats = null;
            textFormatsPure = null;
            curTf = new TextFormat();
            defTf = new TextFormatDefault(_fontSize, _align, _sl);
            curTfchanged = true;
            newParagraph = paragraphIsReady = brParagraphIsReady = parIsReady = bulletsOn = false;
            hyperlink = tdInsertAlign = eCondition.Undefined;
            postBuffer = "";
            li = pre = putSpace = false;
            bullets = null;
            insertImage = false;
            removeFirstSpace = false;
            css = new ArrayList();
            color_list = new ArrayList();
            font_list = new ArrayList();
            sl = _sl.Gkp2iWAkn();
        }

        public void Reset()
        {
            newParagraph = false;
            paragraphIsReady = false;
            bulletsOn = false;
            parIsReady = false;
            removeFirstSpace = false;
            brParagraphIsReady = false;
        }

        public void InsertSl(ByteClass buf)
        {
            if (sl > -1)
            {
                buf.Add("\\sl" + sl);
            }
        }

        public void InsertOpenParagraph(ByteClass buf, int nest, nest_tables[] nested_table, HtmlFormatter ht, eTagName tagName)
        {
            if (nested_table[nest].tableStatus == eCondition.Opened && !nested_table[nest].td_open)
                return;

            if (tagName == eTagName.hr)
            {
                //Remove trash "\par} ".
                RemoveTagBefore(buf, 30, "", @"\par");
            }

            if (ht.pre && ht.pre && !ht.li && ht.bullets.Count > 0)
            {
                RemoveParagraphBR(buf);
            }

            while ((paragraphIsReady || newParagraph) && buf.len > 0 && buf.b[buf.len - 1] == ' ')
                buf.len--;

            if (ht.curTf.nobr)
                return;

            if (!paragraphIsReady)
            {
                paragraphIsReady = true;
                parIsReady = true;
                if (nested_table[nest].table)
                {
                    InsertSl(buf);
                    buf.Add("\\par" + lineBreak);
                    InsertSl(buf);
                    buf.Add("");
                    if (nest > 0)
                    {
                        //We are in nested table. Each row needs to be ended with Nested Table Level.
                        buf.Add(am.bs("XABpAHQAYQBwAA==") + nested_table[nest].table_level + " ");
                    }
                }
                else
                {
                    InsertSl(buf);
                    buf.Add("\\par" + lineBreak);
                    InsertSl(buf);
                    buf.Add(lineBreak);
                }
            }
        }

        public void InsertOpenParagraphBR(HtmlFormatter ht, ByteClass buf, int nest, nest_tables[] nested_table)
        {
            if (ht.curTf.nobr)
                return;
            //The Paragraph is starting now.
            brParagraphIsReady = true;
            InsertSl(buf);
            buf.Add("" + lineBreak);

            paragraphIsReady = false;
            newParagraph = false;
        }

        public void RemoveParagraphBR(ByteClass buf)
        {
            //We need to define if current paragraph is new.
            if (brParagraphIsReady && paragraphIsReady)
            {
                //We these <p><br> - so - we need to remove "\par\n" .
                RemoveTagBefore(buf, 30, "", @"\par");
            }
        }

        public void InsertCloseParagraph(ByteClass buf, int nest, nest_tables[] nested_table, HtmlFormatter ht)
        {
            if (!ht.pre && brParagraphIsReady)
            {
                //Remove trash "\n </p>".
                RemoveTagBefore(buf, 30, "", @"\par");
            }
            if (ht.curTf.nobr)
                return;
            if (!newParagraph)
            {
                if (nested_table[nest].table)
                {
                    if (!paragraphIsReady)
                    {
                        InsertSl(buf);
                        buf.Add("\\par" + lineBreak);
                        InsertSl(buf);
                        parIsReady = true;
                    }
                    buf.Add("");
                    if (nest > 0)
                    {
                        //We are in nested table. Each row needs to be ended with Nested Table Level.
                        buf.Add(am.bs("XABpAHQAYQBwAA==") + nested_table[nest].table_level + " ");
                    }
                }
                else
                {
                    if (!paragraphIsReady)
                    {
                        InsertSl(buf);
                        buf.Add("\\par" + lineBreak);
                        InsertSl(buf);
                        parIsReady = true;
                    }
                }
            }
            paragraphIsReady = true;
        }

        public void CopyParagraph(TextFormat tf)
        {
            if (textFormats.Count > 0)
            {
                //copy paragraph properties 
                tf.CopyParagraph((TextFormat)textFormats[textFormats.Count - 1]);

                for (int i = textFormats.Count - 1; i > 0; i--)
                    switch ((eTagName)(((TextFormat)textFormats[i]).tagName))
                    {
                        case eTagName.font:
                        case eTagName.td:
                        case eTagName.body:
                        case eTagName.span:
                        case eTagName.div:
                        case eTagName.blockquote:
                            tf.fontFamily = ((TextFormat)textFormats[i]).fontFamily;
                            tf.fontSize = ((TextFormat)textFormats[i]).fontSize;
                            tf.fontColor = ((TextFormat)textFormats[i]).fontColor;
                            tf.li = (bool)((TextFormat)textFormats[i]).li;
                            return;

                        case eTagName.li:
                        case eTagName.ul:
                        case eTagName.ol:
                            tf.li = (bool)((TextFormat)textFormats[i]).li;
                            break;
                    }
            }
        }

        private int MatchPattern(ByteClass text, int text_i, ByteClass etalon)
        {
            //Matches a pattern with '*' wildcards against the text starting at text_i.
            //Returns -1 if not found, otherwise the length of the matched text.

            int i = 0;
            int text_i_start = text_i;

            bool bAsterisk = false;

            if (etalon.len < 1)
                return -1;

            while (text_i < text.len && (i < etalon.len || bAsterisk))
            {
                byte t = (byte)char.ToLower((char)text.b[text_i]), e = (byte)char.ToLower((char)etalon.b[i]);
                if (t == e)
                {
                    if (bAsterisk && (t != (byte)'*'))
                        bAsterisk = false;
                }
                else
                {
                    if (etalon.b[i] == '*')
                    {
                        bAsterisk = true;
                        if (etalon.len - 1 == i)
                        {
                            i = etalon.len;
                            break;
                        }
                    }
                    else
                    {
                        if (bAsterisk)
                        {
                            while (text_i < text.len)
                            {
                                t = (byte)char.ToLower((char)text.b[text_i]);
                                if (t == e)
                                {
                                    bAsterisk = false;
                                    break;
                                }
                                ++text_i;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                text_i++;
                i++;
            }

            return (i == 0 || i != etalon.len) ? -1 : text_i - text_i_start;
        }

        int RemoveTag(ByteClass buf, int nest, string tagName)
        {
            int res = -1;
            int kk = buf.len - 1;
            ByteClass keyWord = new ByteClass();
            keyWord.Add(tagName);

            for (; kk > 0 && nest > 0; kk--, nest--)
            {
                if ((buf.b[kk] == keyWord.b[0]) && (buf.b[kk + 1] == keyWord.b[1]))
                {
                    int p;
                    if ((p = CompareAt(buf, kk, kk + keyWord.len, keyWord)) > 0)
                    {
                        for (int p1 = 0; kk + p1 < buf.len - keyWord.len; p1++)
                            buf.b[kk + p1] = buf.b[kk + p1 + keyWord.len];
                        buf.len -= (keyWord.len);
                        res = 0;
                        break;
                    }
                }
            }
            return res;
        }

        int RemoveTagBefore(ByteClass buf, int nest, string tagName, string WordToCut)
        {
            int res = -1;
            int kk = buf.len - 1;
            ByteClass keyWord = new ByteClass();
            keyWord.Add(tagName);
            ByteClass keyWordToCut = new ByteClass();
            keyWordToCut.Add(WordToCut);

            for (; kk > 0 && nest > 0; kk--, nest--)
            {
                if ((buf.b[kk] == (byte)'\\') && (buf.b[kk + 1] == (byte)'p'))
                {
                    if (CompareAt(buf, kk, kk + keyWordToCut.len, keyWordToCut) > 0)
                        break;
                }

                if ((buf.b[kk] == keyWord.b[0]) && (buf.b[kk + 1] == keyWord.b[1]))
                {
                    int p;
                    if ((p = CompareAt(buf, kk, kk + keyWord.len, keyWord)) > 0)
                    {
                        for (int p1 = 0; kk + p1 < buf.len - keyWord.len; p1++)
                            buf.b[kk + p1] = buf.b[kk + p1 + keyWord.len];
                        buf.len -= (keyWord.len);
                        res = 0;
                        break;
                    }
                }
            }
            return res;
        }

        private int CompareAt(ByteClass buf, int start, int end, ByteClass cmp)
        {
            /*
            Compares a string in an HTML text 
           'buf' is a buffer with the HTML text
           'start' starting number
           'end' is the end
           'cmp' the buffer that we want to compare
           */

            int cmp_i = 0;
            bool res = false;

            if (cmp.len < 1)
                return -1;

            while (start < buf.len && start < end)
            {
                var t = (byte)char.ToLower((char)(buf.b[start])); var e = (byte)char.ToLower((char)(cmp.b[0])); var e1 = (byte)char.ToLower((char)(cmp.b[cmp.len - 1])); var s1 = (byte)char.ToLower((char)(buf.b[start + cmp.len - 1]));
                if (t == e && e1 == s1)
                {
                    res = true;
                    cmp_i = 0;
                    while (cmp_i < cmp.len)
                    {
                        if ((byte)char.ToLower((char)(cmp.b[cmp_i])) != (byte)char.ToLower((char)(buf.b[start])))
                        {
                            res = false;
                            break;
                        }
                        cmp_i++;
                        start++;
                    }
                }
                start++;
            }
            return res ? start : -1;
        }
    }
}
