using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.IO;
using IVZ1gsPZaUUFkLuPBg;
using JcNxiAUZsJexH0qOO8;

namespace PageRanges
{
    internal class PageRangeReader
    {
        internal string PageRange;
        public string FilePath;

        internal event z PageParsed;

        public int PageCount = 0;
        public PageRangeReader()
        {
            PageParsed += IgnorePageParsed;
        }

        private void IgnorePageParsed(int a, int b)
        {
        }

        //Parse a simple pages ranges interval
        public int[] GetPageIndexes()
        {
            ArrayList list = new ArrayList();
            int n;

            if (PageRange == null || PageRange.Length == 0)
            {
                for (n = 0; n < PageCount; n++)
                    list.Add(n);
            }
            else
            {
                string[] ranges = PageRange.Split(new char[] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string range in ranges)
                {
                    if (Regex.IsMatch(range, q.am("3074B40724587B3886785D5E778E7D58")))
                    {
                        int start = int.Parse(range.Split('-')[0]);
                        int end = int.Parse(range.Split('-')[1]);
                        if (start > end)
                            return new int[] { 0 };
                        for (int x = start; x <= end; x++)
                            list.Add(x - 1);
                    }
                    else
                        list.Add(int.Parse(range) - 1);
                }
            }

            return list.ToArray(typeof(int)) as int[];
        }

        public void Load(string path)
        {
            FilePath = path;
            Stream file = File.OpenRead(path);

            bSi1arHGVRoPCPVL7d d0 = new bSi1arHGVRoPCPVL7d(file);
            d0.UPZbK4IMA += new z(HandlePageParsed);
            d0.i0ohmaMci();
            PageCount = d0.O9cCN9Spy();

            file.Close();
        }
        private void HandlePageParsed(int a, int b)
        {
            PageParsed(a, b);
        }
    }
}
