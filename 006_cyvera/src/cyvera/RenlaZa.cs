using System.Globalization;
using PrivovanSoft.RenlaZa;

namespace cyvera
{
    public class Annots : CustomObject
    {
        public Annots(XRef xref, TextFormat tf) : base(xref)
        {
            WriteAnnotHeader();
        }

        static Annots()
        {
        }

        private void WriteAnnotHeader()
        {
            base.s.Add(am.bs(@""));
            base.s.Add(am.bs(@""));
        }

        public void WriteRect(float x1, float y1, float x2, float y2)
        {
            base.s.Add(am.bs(@"LwBSAGUAYwB0ACAAWwAgAA=="));
            base.s.Add(x1.ToString(am.bs(@"IwAuADAAMAA="), new CultureInfo(@"")));
            base.s.Add(am.bs(@"IAA="));
            base.s.Add(y1.ToString(am.bs(@"IwAuADAAMAA="), new CultureInfo(@"")));
            base.s.Add(am.bs(@"IAA="));
            base.s.Add(x2.ToString(am.bs(@"IwAuADAAMAA="), new CultureInfo(@"")));
            base.s.Add(am.bs(@"IAA="));
            base.s.Add(y2.ToString(am.bs(@"IwAuADAAMAA="), new CultureInfo(@"")));
            base.s.Add(am.bs(@"IABdACAADQA="));
            base.s.Add(am.bs(@"LwBDACAAWwAgADAAIAAwACAAMAAgAF0ADQA="));
            base.s.Add(am.bs(@"LwBCAG8AcgBkAGUAcgAgAFsAIAAwACAAMAAgADAAIABdAA0A"));
        }

        public void WriteURI(ByteClass urlname)
        {
            base.s.Add(am.bs(@"LwBBACAAPAA8ACAALwBVAFIASQAgACgA"));
            base.s.Add(urlname);
            base.s.Add(am.bs(@"KQAgAC8AUwAgAC8AVQBSAEkAIAA+AD4ADQA="));
            base.s.Add(am.bs(@""));
        }
    }
    public class Catalog : CustomObject
    {
        Pages pages;
        public Catalog(XRef xref, CPageStyle ps) : base(xref)
        {
            base.type = ObjectType.Catalog;
            base.s.Add(am.bs(@""));
            //catalog is parent for pages
            pages = new Pages(xref, ps);
            WritePages();
        }
        static Catalog()
        {
        }
        public void WritePages()
        {
            base.s.Add(am.bs(@""));
            base.s.Add(pages.GetRef());
            base.s.Add(am.bs(@"DQA="));
        }

        public void CreatePageTree(XRef xref, ref byte[] rtfByte, CTextStyle ts, CPageStyle ps, string note)
        {
            pages.PageManager(xref, ref rtfByte, ts, ps, note);
            pages.WriteKids(ps, ts, xref);
            pages.WriteCount();
        }
    }
}

namespace cyvera
{
    public class Cell
    {
        public float x1, y1, x2, y2;
        public int[] color = new int[4];
        public double[] width = new double[4];
        public eBorder[] borderType = new eBorder[4];
        public int brdr, mrg, mrg2, mrgv;
        public int btext, etext;
        public int bkcolor;
        public double shdng;
        public TextFormat tf_cell;
        public Table nested_table_in_next_page;
        public bool NoWrap;
        public bool TextNotExsist;


        public Cell()
        {
            Clear();
        }


        static Cell()
        {
        }


        public void Clear()
        {
            x1 = y1 = x2 = y2 = 0.0f;
            brdr = -1;
            mrg2 = mrg = mrgv = -1;
            btext = -1;
            etext = -1;
            for (int i = 0; i < 4; color[i++] = -1) ;
            for (int i = 0; i < 4; width[i++] = 0.0) ;
            for (int i = 0; i < 4; borderType[i++] = eBorder.Solid_brdrs) ;
            bkcolor = -1;
            shdng = -1.0;
            NoWrap = false;
            TextNotExsist = false;
        }


        public void CellCopy(Cell cl)
        {
            cl.x1 = this.x1;
            cl.x2 = this.x2;
            cl.y1 = this.y1;
            cl.y2 = this.y2;
            cl.brdr = this.brdr;
            cl.mrg = this.mrg;
            cl.mrg2 = this.mrg2;
            cl.mrgv = this.mrgv;
            cl.btext = this.btext;
            cl.etext = this.etext;
            for (int i = 0; i < 4; i++)
            {
                cl.color[i] = this.color[i];
                cl.width[i] = this.width[i];
                cl.borderType[i] = this.borderType[i];
            }
            cl.bkcolor = this.bkcolor;
            cl.shdng = this.shdng;
            cl.NoWrap = this.NoWrap;
            cl.TextNotExsist = this.TextNotExsist;
        }


        public enum eBorder
        {
            Dotted_brdrdot,
            Dashed_brdrdash,
            Dashed_brdrdashsm,
            Solid_brdrs,
            Double_brdrdb,
            Groove__,
            Ridge__,
            Inset__,
            Outset__,
            Inherit__
        }
    }
}
