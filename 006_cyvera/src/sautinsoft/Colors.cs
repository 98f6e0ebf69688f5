/*
 * Keeps the colour table as an ordered list of RGB triples, addressed by position. It formats
 * entries as "r g b" strings with each 0–255 component scaled to 0–1, printed to three decimals in
 * the invariant culture. The overloads differ only in how the index is found: from a TextFormat's
 * colour stack, given directly, or given together with a shading amount.
 */
using System.Collections;
using System.Globalization;

namespace sautinsoft
{
    public class ColorOne
    {
        public int r;
        public int g;
        public int b;

        public ColorOne()
        {
            r = 0; g = 0; b = 0;
        }

        public ColorOne(int cr, int cg, int cb)
        {
            r = cr; g = cg; b = cb;
        }
    }

    public class Colors
    {
        public ArrayList ColorTable;

        public Colors()
        {
            ColorTable = new ArrayList();
        }

        public void AddColor(int r, int g, int b)
        {
            ColorTable.Add(new ColorOne(r, g, b));
        }

        public ByteClass GetColorByNum(TextFormat tf)
        {
            // The last entry of tf.arColor is the current colour; its item is an index into
            // ColorTable.
            int num = tf.arColor.Count - 1;
            int k = ((PosStruct)tf.arColor[num]).item;
            ByteClass color = new ByteClass();

            // For example, (255, 128, 0) gives "1.000 .502 .000", because "#.000" prints no
            // leading zero.
            color.Add(string.Format("{0} {1} {2}", ((float)(((ColorOne)ColorTable[k]).r / 255.0)).ToString("#.000", new CultureInfo("")), ((float)(((ColorOne)ColorTable[k]).g / 255.0)).ToString("#.000", new CultureInfo("")), ((float)(((ColorOne)ColorTable[k]).b / 255.0)).ToString("#.000", new CultureInfo(""))));

            return color;
        }

        /// <summary>
        /// An index outside ColorTable makes the ArrayList indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public ByteClass GetColorByNum(int numColor)
        {
            int k = numColor; ;
            ByteClass color = new ByteClass();
            
            color.Add(string.Format("{0} {1} {2}", ((float)(((ColorOne)ColorTable[k]).r / 255.0)).ToString("#.000", new CultureInfo("")), ((float)(((ColorOne)ColorTable[k]).g / 255.0)).ToString("#.000", new CultureInfo("")), ((float)(((ColorOne)ColorTable[k]).b / 255.0)).ToString("#.000", new CultureInfo(""))));
            
            return color;
        }

        public ByteClass GetColorByNum(int numColor, int shading)
        {
            int k = numColor; ;
            // Shading is in ten-thousandths. A value of 2500 gives 0.25, which is inverted to a
            // factor of 0.75. A value of exactly 10000 keeps the factor at 1.
            float fShading = (shading / (float)10000.0);
            if (shading != 10000) fShading = 1 - fShading;

            ByteClass color = new ByteClass();

            // A pure black entry is treated as white scaled by the factor, so black with shading
            // 2500 gives ".750 .750 .750". Other colours have each component scaled by the factor.
            if (((ColorOne)ColorTable[k]).r == 0 && ((ColorOne)ColorTable[k]).g == 0 && ((ColorOne)ColorTable[k]).b == 0)
                color.Add(string.Format("{0} {1} {2}", (1f * fShading).ToString("#.000", new CultureInfo("")), (1f * fShading).ToString("#.000", new CultureInfo("")), (1f * fShading).ToString("#.000", new CultureInfo(""))));
            else 
                color.Add(string.Format("{0} {1} {2}", ((float)(((ColorOne)ColorTable[k]).r / 255.0) * fShading).ToString("#.000", new CultureInfo("")), ((float)(((ColorOne)ColorTable[k]).g / 255.0) * fShading).ToString("#.000", new CultureInfo("")), ((float)(((ColorOne)ColorTable[k]).b / 255.0) * fShading).ToString("#.000", new CultureInfo(""))));
            
            return color;
        }
    }
}
