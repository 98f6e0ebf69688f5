using System.Collections;
using System.IO;
using cyvera;

namespace cyvera
{
	public class CustomObject
	{
		public int num;
		public int gen;
		public ObjectType type;
		public int len;
		public ByteClass s;
		protected Errors err;

		public CustomObject(XRef xref)
		{
			this.err = new Errors();
			this.type = ObjectType.Custom;
			this.s = new ByteClass();
			this.len = 0;
			xref.AddEntry(this);
		}

		protected ByteClass StrBegin()
		{
			ByteClass byteClass = new ByteClass(100);
			byteClass.Add(this.num.ToString());
			byteClass.Add(am.bs("IAA="));
			byteClass.Add(this.gen.ToString());
			byteClass.Add(am.bs("IAA="));
			byteClass.Add(am.bs(""));
			this.len += byteClass.len;
			return byteClass;
		}

		protected ByteClass StrEnd()
		{
			ByteClass byteClass = new ByteClass(30);
			byteClass.Add(am.bs("PgA+AA0AZQBuAGQAbwBiAGoADQA="));
			this.len += byteClass.len;
			return byteClass;
		}

		public virtual ByteClass ToBytes()
		{
			ByteClass byteClass = new ByteClass();
			byteClass.Add(this.StrBegin());
			byteClass.Add(this.s);
			this.len += this.s.len;
			byteClass.Add(this.StrEnd());
			return byteClass;
		}

		public ByteClass GetRef()
		{
			ByteClass byteClass = new ByteClass();
			byteClass.Add(this.num.ToString());
			byteClass.Add(am.bs("IAA="));
			byteClass.Add(this.gen.ToString());
			byteClass.Add(am.bs("IAA="));
			byteClass.Add(am.bs("UgA="));
			return byteClass;
		}
	}

	public class Errors
	{
		public int Code;

		public Errors()
		{
			this.Code = 0;
		}

		public ByteClass ErrorString()
		{
			ByteClass byteClass = new ByteClass();
			byteClass.Add(this.Code.ToString());
			byteClass.Add(am.bs("OgAgAA=="));
			int code = this.Code;
			if (code == 0)
			{
				byteClass.Add(am.bs(""));
			}
			return byteClass;
		}
	}

	public class FontDescriptor : CustomObject
	{
		public ArrayList nrtf;
		public int npdf;
		public ByteClass fnameRtf;
		public ByteClass fnamePdf;
		public int fsBold;
		public int fsItalic;

		public FontDescriptor(XRef xref) : base(xref)
		{
			this.nrtf = new ArrayList();
			this.type = ObjectType.FontDescriptor;
			this.fnamePdf = new ByteClass(200);
			this.s.Add(am.bs(""));
			this.s.Add(am.bs(""));
		}

		public FontDescriptor(XRef xref, int n, ByteClass name, int b, int i, string File) : base(xref)
		{
			this.nrtf = new ArrayList();
			this.type = ObjectType.FontDescriptor;
			this.fsBold = b;
			this.fsItalic = i;
			this.nrtf.Add(n);
			this.fnameRtf = name;
			this.fnamePdf = new ByteClass(200);
			this.fnamePdf.Add(name);
			this.s.Add(am.bs(""));
			this.s.Add(am.bs(""));
		}

		public void SetPdfFontNum(int n)
		{
			this.npdf = n;
		}

		public void WriteFontName()
		{
			this.s.Add(am.bs(""));
			this.s.Add(this.npdf.ToString());
			this.s.Add(am.bs("DQA="));
		}

		public void WriteBaseFont()
		{
			this.s.Add(am.bs("LwBCAGEAcwBlAEYAbwBuAHQAIAAvAA=="));
			this.s.Add(this.fnamePdf);
			this.s.Add(am.bs("DQA="));
		}

		public void WriteEncoding()
		{
			this.s.Add(am.bs(""));
		}
	}
}
