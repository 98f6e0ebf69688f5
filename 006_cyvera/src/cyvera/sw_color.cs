using System;
using System.Collections;
using cyvera;

namespace cyvera
{
	public class ColorBkStruct
	{
		public int color;
		public float bposx;
		public float dposx;
		public float bposy;
		public float dposy;
		public int posClose;
		public int shading;

		public ColorBkStruct()
		{
			this.color = 0;
			this.bposx = 0f;
			this.bposx = 0f;
			this.dposy = 0f;
			this.dposy = 0f;
			this.posClose = 0;
			this.shading = 10000;
		}

		public ColorBkStruct(int c, int shad, float bx, float ex, float by, float ey, int posCl)
		{
			this.color = c;
			this.bposx = bx;
			this.dposx = ex;
			this.bposy = by;
			this.dposy = ey;
			this.posClose = posCl;
			this.shading = shad;
		}
	}

	public class ColorOne
	{
		public int r;
		public int g;
		public int b;

		public ColorOne()
		{
			this.r = 0;
			this.g = 0;
			this.b = 0;
		}

		public ColorOne(int cr, int cg, int cb)
		{
			this.r = cr;
			this.g = cg;
			this.b = cb;
		}
	}

	public class Colors
	{
		public ArrayList ColorTable;

		public Colors()
		{
			this.ColorTable = new ArrayList();
		}

		public void AddColor(int r, int g, int b)
		{
			this.ColorTable.Add(new ColorOne(r, g, b));
		}

		public ByteClass GetColorByNum(TextFormat tf)
		{
			int index = tf.arColor.Count - 1;
			int item = ((PosStruct)tf.arColor[index]).item;
			ByteClass byteClass = new ByteClass();
			byteClass.Add(string.Format(am.bs("ewAwAH0AIAB7ADEAfQAgAHsAMgB9AA=="), ((float)((double)((ColorOne)this.ColorTable[item]).r / 255.0)).ToString(am.bs("IwAuADAAMAAwAA=="), new System.Globalization.CultureInfo("")), ((float)((double)((ColorOne)this.ColorTable[item]).g / 255.0)).ToString(am.bs("IwAuADAAMAAwAA=="), new System.Globalization.CultureInfo("")), ((float)((double)((ColorOne)this.ColorTable[item]).b / 255.0)).ToString(am.bs("IwAuADAAMAAwAA=="), new System.Globalization.CultureInfo(""))));
			return byteClass;
		}

		public ByteClass GetColorByNum(int numColor)
		{
			int index = numColor;
			ByteClass byteClass = new ByteClass();
			if (this.ColorTable.Count <= index)
			{
				index = 0;
			}
			byteClass.Add(string.Format(am.bs("ewAwAH0AIAB7ADEAfQAgAHsAMgB9AA=="), ((float)((double)((ColorOne)this.ColorTable[index]).r / 255.0)).ToString(am.bs("IwAuADAAMAAwAA=="), new System.Globalization.CultureInfo("")), ((float)((double)((ColorOne)this.ColorTable[index]).g / 255.0)).ToString(am.bs("IwAuADAAMAAwAA=="), new System.Globalization.CultureInfo("")), ((float)((double)((ColorOne)this.ColorTable[index]).b / 255.0)).ToString(am.bs("IwAuADAAMAAwAA=="), new System.Globalization.CultureInfo(""))));
			return byteClass;
		}

		public ByteClass GetColorByNum(int numColor, int shading)
		{
			if (numColor >= this.ColorTable.Count)
			{
				numColor--;
			}
			int index = numColor;
			float num = (float)shading / 10000f;
			if (shading != 10000)
			{
				num = 1f - num;
			}
			ByteClass byteClass = new ByteClass();
			if (((ColorOne)this.ColorTable[index]).r == 0 && ((ColorOne)this.ColorTable[index]).g == 0 && ((ColorOne)this.ColorTable[index]).b == 0)
			{
				byteClass.Add(string.Format(am.bs("ewAwAH0AIAB7ADEAfQAgAHsAMgB9AA=="), (1f * num).ToString(am.bs("IwAuADAAMAAwAA=="), new System.Globalization.CultureInfo("")), (1f * num).ToString(am.bs("IwAuADAAMAAwAA=="), new System.Globalization.CultureInfo("")), (1f * num).ToString(am.bs("IwAuADAAMAAwAA=="), new System.Globalization.CultureInfo(""))));
			}
			else
			{
				byteClass.Add(string.Format(am.bs("ewAwAH0AIAB7ADEAfQAgAHsAMgB9AA=="), ((float)((double)((ColorOne)this.ColorTable[index]).r / 255.0) * num).ToString(am.bs("IwAuADAAMAAwAA=="), new System.Globalization.CultureInfo("")), ((float)((double)((ColorOne)this.ColorTable[index]).g / 255.0) * num).ToString(am.bs("IwAuADAAMAAwAA=="), new System.Globalization.CultureInfo("")), ((float)((double)((ColorOne)this.ColorTable[index]).b / 255.0) * num).ToString(am.bs("IwAuADAAMAAwAA=="), new System.Globalization.CultureInfo(""))));
			}
			return byteClass;
		}
	}
}
