using cyvera;
using cyvera.HtmlToRtf;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace cyvera.HtmlToRtf
{
    public class Paragraph
    {
        public HtmlToRtf.eAlign align = HtmlToRtf.eAlign.Left;
        public eTagName tagName = eTagName.undefined;
        public ArrayList paragraphs = new ArrayList();
    }

    public class position
    {
        public bool open;
        public int x;
        public int y;
        public int w;
        public int h;
        public string pos_open_str;
        public string pos_close_str;
    }

    public class RtfColor
    {
        public int num;
        public int newNum;
        public System.Drawing.Color color;

        public RtfColor()
        {
            num = 0;
            newNum = 0;
            color = new System.Drawing.Color();
            color = System.Drawing.Color.FromArgb(0, 0, 0);
        }
    }

    public class RtfFont
    {
        public int num;
        public int newNum;
        public ByteClass fontElement;

        public RtfFont()
        {
            num = 0;
            newNum = 0;
            fontElement = new ByteClass();
        }

        public RtfFont(int n, ByteClass fElement)
        {
            num = n;
            newNum = 0;
            fontElement = new ByteClass();
            fontElement.Add(fElement);
        }

        public RtfFont(int n)
        {
            num = n;
            newNum = 0;
            fontElement = new ByteClass();
        }
    }

    public class table_params
    {
        public int rows;
        public int cols;
        public int table_width;
        public int percent_width;
        public int table_tag;
        public int tableAlign;
    }

    public class Tag
    {
        public ByteClass NameBC;
        public ByteClass id;
        public ArrayList Atts;
        public ArrayList Styles;
        public ArrayList ArTags;

        public eTagType type;
        public eTagName Name;

        public Tag Parent;
        public eVisibility Visibility;

        public Tag()
        {
            NameBC = new ByteClass();
            id = new ByteClass(30);
            Atts = new ArrayList();
            Styles = new ArrayList();
            ArTags = new ArrayList();
            type = eTagType.Undefined;
            Name = eTagName.undefined;
            Visibility = eVisibility.Undefined;
            Parent = null;
        }

        public void Clear()
        {
            NameBC.Clear();
            id.Clear();
            Atts.Clear();
            Styles.Clear();
            ArTags.Clear();
            type = eTagType.Undefined;
            Name = eTagName.undefined;
            Visibility = eVisibility.Undefined;
        }
    }

    public class TextFormat
    {
        public int fontColor;
        public int bgColor;
        public int bgColorParagraph;
        public float fontSize;
        public int fontFamily;
        public HtmlToRtf.eAlign alignTextH;
        public HtmlToRtf.eAlign alignTextV;
        public eDirection dir;
        public HtmlToRtf.eAlign align;
        public int sb; //Space Befor
        public int sa; //Space After
        public int li;  //Left Indent
        public int fi;  //First line Indent
        public int ri;  //Rignt Indent
        public bool bold;
        public bool italic;
        public bool underline;
        public bool strike;
        public bool super;
        public bool sub;
        public bool nobr=false;

        public eTagName tagName;
        public eCondition tagCondition;
        public bool pageBreakAfter;

        public TextFormat()
        {
            fontColor = 0;
            bgColor = 0;
            bgColorParagraph = 0;
            fontSize = 12;
            fontFamily = 0;
            alignTextH = HtmlToRtf.eAlign.Left;
            dir = eDirection.ltr;
            sb = 0;
            sa = 0;
            li = 0;
            fi = 0;
            ri = 0;
            bold = false;
            nobr = false;
            italic = false;
            underline = false;
            strike = false;
            super = false;
            sub = false;
            tagName = eTagName.undefined;
            tagCondition = eCondition.Undefined;
            pageBreakAfter = false;
        }

        public void Copy(TextFormat old)
        {
            fontColor = old.fontColor;
            bgColor = old.bgColor;
            bgColorParagraph = old.bgColorParagraph;
            fontSize = old.fontSize;
            fontFamily = old.fontFamily;
            alignTextH = old.alignTextH;
            dir = old.dir;
            sb = old.sb;
            sa = old.sa;
            li = old.li;
            fi = old.fi;
            ri = old.ri;
            bold = old.bold;
            nobr = old.nobr;
            italic = old.italic;
            underline = old.underline;
            strike = old.strike;
            super = old.super;
            sub = old.sub;
        }

        public void CopyParagraph(TextFormat old)
        {
            alignTextH = old.alignTextH;
            dir = old.dir;
            bold = old.bold;
            italic = old.italic;
            underline = old.underline;
            strike = old.strike;
            super = old.super;
            sub = old.sub;
            nobr = old.nobr;
        }

        public void FillDefault(TextFormatDefault def)
        {
            fontColor = def.fontColor;
            bgColor = def.bgColor;
            bgColorParagraph = def.bgColorParagraph;

            fontSize = def.fontSize;
            fontFamily = def.fontFamily;
            alignTextH = def.alignTextH;
            align = def.align;
            dir = eDirection.ltr;

            sb = def.sb;
            sa = def.sa;
            li = def.li;
            fi = def.fi;
            ri = def.ri;

            bold = def.bold;
            nobr = def.nobr;
            italic = def.italic;
            underline = def.underline;
            strike = def.strike;
            super = def.super;
            sub = def.sub;
        }
    }

    public class TextFormatDefault
    {
        public int fontColor;
        public int bgColor;
        public int bgColorParagraph;
        public float fontSize;
        public int fontFamily;
        public HtmlToRtf.eAlign alignTextH;
        public HtmlToRtf.eAlign alignTextV;
        public HtmlToRtf.eAlign align;
        public int sb; //Space Befor
        public int sa; //Space After
        public int li;  //Left Indent
        public int fi;  //First line Indent
        public int ri;  //Rignt Indent
        public bool bold;
        public bool italic;
        public bool underline;
        public bool strike;
        public bool super;
        public bool sub;
        public bool nobr;

        public TextFormatDefault(int _fontSize, HtmlToRtf.eAlign _align, HtmlToRtf.CLineSpacing ls)
        {
            fontColor = 0;
            bgColor = 0;
            bgColorParagraph = 0;
            fontSize = _fontSize;
            fontFamily = 0;
            alignTextH = _align;
            align = _align;
            sb = 100;
            sa = 100;
            li = 0;
            fi = 0;
            ri = 0;

            bold = false;
            italic = false;
            underline = false;
            strike = false;
            super = false;
            sub = false;
            nobr = false;
        }
    }
}
