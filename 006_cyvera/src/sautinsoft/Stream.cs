/*
 * A CustomObject of type Stream whose dictionary entries go in s and whose raw body goes in
 * contents. ToBytes writes the dictionary, the stream keyword, the body and endstream/endobj in
 * that order, and adds each piece's length to len so XRef can compute offsets.
 */
namespace sautinsoft
{
	public class Stream: CustomObject
	{		
		public ByteClass contents;
		public Stream (XRef xref)	:base (xref)
		{
			type = ObjectType.Stream;
		}

		/// <summary>
		/// contents must be assigned before this call, since its len becomes the /Length value.
		/// </summary>
		public void WriteLength()
		{			
			s.Add ("/Length ");
			s.Add(contents.len.ToString());
			s.Add("\r");
		}

		public override ByteClass ToBytes()
		{
			ByteClass outBuf = new ByteClass ();

			// begin <<
			outBuf.Add(StrBegin());

			// end >>			
			outBuf.Add(s);
			// Every call adds to len again, so ToBytes runs once per object, from WriteAllObj,
			// before WriteXref reads len.
			len += s.len;

			outBuf.Add(">>\r");
			len += ">>\r".Length;

			// stream			
			outBuf.Add("stream\r\n");
			len += "stream\r\n".Length;
			
			// body stream
			outBuf.Add (contents);
			len += contents.len;
			
			// endstream endobj
			outBuf.Add ("endstream\rendobj\r");
			len += "endstream\rendobj\r".Length;
			
			return outBuf;
		}
				
	}
}
