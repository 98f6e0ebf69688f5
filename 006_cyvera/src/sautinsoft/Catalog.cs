using System;

namespace sautinsoft
{
    public class Catalog : CustomObject
    {
        private Pages pages;

        /// <summary>
        /// The catalog creates the root Pages object and writes its indirect reference under
        /// /Pages. CreatePageTree must run later, so Pages can lay out content before writing its
        /// kids and count.
        /// </summary>
        public Catalog(XRef xref, ePageStyle ps)
            : base(xref)
        {
            type = ObjectType.Catalog;
            s.Add("/Type /Catalog\r");
            pages = new Pages(xref, ps);
            WritePages();
        }

        public void WritePages()
        {
            s.Add("/Pages ");
            s.Add(pages.GetRef());
            s.Add("\r");
        }

        public void CreatePageTree(XRef xref, byte[] rtfByte, eTextStyle ts, ePageStyle ps) 
        {
            pages.PageManager(xref, rtfByte, ts, ps);
            pages.WriteKids();
            pages.WriteCount();
        }
    }
}
