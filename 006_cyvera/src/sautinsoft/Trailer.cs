/*
 * Collects trailer entries in s as the Write methods are called, and ToBytes wraps them as
 * "trailer\r<<\r … >>\r". Each Write call appends again, so each runs once, after every object is
 * in the XRef so that /Size and the references are final.
 */
namespace sautinsoft
{
	public class Trailer
	{		
		protected Errors err;
		protected ByteClass s;
		public Trailer (XRef xref)
		{			
			err = new Errors();
			s = new ByteClass ();
		}

		/// <summary>
		/// The number of xref entries, the free entry 0 included.
		/// </summary>
		public void WriteSize ( XRef xref )
		{
			s.Add("/Size ");
			s.Add((xref.Items.Count + 1).ToString());
			s.Add("\r");
		}

		public void WriteRoot ( XRef xref )
		{			
			s.Add("/Root ");
			s.Add (xref.FindObject (ObjectType.Catalog).GetRef());
			s.Add("\r");
		}

		public void WriteInfo ( XRef xref )
		{						
			s.Add("/Info ");
			s.Add (xref.FindObject (ObjectType.Info).GetRef());
			s.Add("\r");
		}

		public ByteClass ToBytes()
		{
			
			ByteClass outBuf = new ByteClass ();
			
			outBuf.Add ("trailer\r<<\r");
			outBuf.Add(s);
			outBuf.Add(">>\r");

			return outBuf;
		}
	}
}
