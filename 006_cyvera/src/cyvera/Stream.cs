namespace cyvera
{
	public class Stream : CustomObject
	{

		public ByteClass  contents;

		public Stream(XRef xref): base(xref)
		{
			type = ObjectType.Stream;
		}
		public void WriteLength()

		{
			s.Add(q.am("LwBMAGUAbgBnAHQAaAAgAA=="));
			s.Add(contents.len.ToString());
			s.Add(q.am("DQA="));
		}
		public override ByteClass ToBytes()
		{
			ByteClass b = new ByteClass();
			b.Add(StrBegin());
			b.Add(s);
			len += s.len;
			b.Add(q.am(""));
			len += q.am("").Length;
			b.Add(q.am("cwB0AHIAZQBhAG0ADQA="));
			len += q.am("cwB0AHIAZQBhAG0ADQA=").Length;
			b.Add(contents);
			len += contents.len;
			b.Add(q.am("ZQBuAGQAcwB0AHIAZQBhAG0ADQBlAG4AZABvAGIAagANAA=="));
			len += q.am("ZQBuAGQAcwB0AHIAZQBhAG0ADQBlAG4AZABvAGIAagANAA==").Length;
			return b;
		}

        static Stream()
        {
        }
	}
}
