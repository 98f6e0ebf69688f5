using cyvera;

namespace cyvera
{
	public class ImageOne : CustomObject
	{
		public ByteClass picture;

		public ImageOne(XRef xref) : base(xref)
		{
			type = ObjectType.Image;
			picture = new ByteClass();
		}

		public void WriteType()
		{
			s.Add(am.bs("LwBUAHkAcABlAA=="));
			s.Add(am.bs("IAAvAFgATwBiAGoA"));
			s.Add(am.bs("DQA="));
		}

		public void WriteSubType()
		{
			s.Add(am.bs("LwBTAHUAYgB0AHkAcABlAA=="));
			s.Add(am.bs("IAAvAEkAbQBhAGcAZQA="));
			s.Add(am.bs("DQA="));
		}

		public void WriteWH(int w, int h)
		{
			s.Add(am.bs("LwBXAGkAZAB0AGgA"));
			s.Add(w.ToString());
			s.Add(am.bs("DQA="));
			s.Add(am.bs("LwBIAGUAaQBnAGgAdAA="));
			s.Add(h.ToString());
			s.Add(am.bs("DQA="));
		}

		public void WriteColorSpace()
		{
			s.Add(am.bs("LwBDAG8AbABvAHIAUwBwAGEAYwBlACAALwBEAGUAdgBpAGMAZQBSAEcAQgANAA=="));
		}

		public void WriteBitsPerComponent()
		{
			s.Add(am.bs("LwBCAGkAdABzAFAAZQByAEMAbwBtAHAAbwBuAGUAbgB0ACAAOAANAA=="));
		}

		public void WriteLength()
		{
			s.Add(am.bs("LwBMAGUAbgBnAHQAaAAgAA=="));
			s.Add(picture.len.ToString());
			s.Add(am.bs("DQA="));
		}

		public void WriteFilter()
		{
			s.Add(am.bs("LwBGAGkAbAB0AGUAcgAgAFsALwBEAEMAVABEAGUAYwBvAGQAZQBdAA0A"));
		}

		public void WriteFilterFlateDecode()
		{
			s.Add(am.bs("LwBGAGwAYQB0AGUARABlAGMAbwBkAGUADQA="));
		}

		public override ByteClass ToBytes()
		{
			ByteClass bc = new ByteClass();
			bc.Add(StrBegin());
			bc.Add(s);
			len += s.len;
			bc.Add(am.bs(""));
			len += am.bs("").Length;
			bc.Add(am.bs("cwB0AHIAZQBhAG0ADQA="));
			len += am.bs("cwB0AHIAZQBhAG0ADQA=").Length;
			bc.Add(picture);
			len += picture.len;
			bc.Add(am.bs("ZQBuAGQAcwB0AHIAZQBhAG0ADQBlAG4AZABvAGIAagANAA=="));
			len += am.bs("ZQBuAGQAcwB0AHIAZQBhAG0ADQBlAG4AZABvAGIAagANAA==").Length;
			return bc;
		}
	}

}
