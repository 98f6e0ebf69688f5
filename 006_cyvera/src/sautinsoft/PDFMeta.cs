namespace sautinsoft
{
	public class PDFMeta
	{
        // Output PDF stream
        private ByteClass PDF;

		XRef xref;
		Info info;
		Catalog catalog;
		Trailer trailer;

		/// <summary>
		/// Builds the cross-reference table first, because Info, Catalog and Trailer are given to
		/// it and register themselves there.
		/// </summary>
		public PDFMeta( ePageStyle ps)
		{
            // init
			xref = new XRef();			// create link table
			info = new Info (xref);		// create object & add to table
			catalog = new Catalog (xref, ps);		// create object & add to table
			trailer = new Trailer (xref);	// create object & add to table
		}

		//////////////////// EXPORT FUNCTION ////////////////////

		public byte [] RTFtoPDF (byte [] rtfByte, eTextStyle ts, ePageStyle ps)
		{
			// A negative font size is clamped to zero before layout.
			if(ts.FontSize < 0)
			{
				ts.FontSize = 0;
			}
				
			// Input must begin with the bytes "{\rtf"; anything shorter, null or different yields
			// null and writes nothing.
			if(rtfByte == null || rtfByte.Length < 5 || rtfByte[0] != '{' || rtfByte[1] != '\\' || rtfByte[2] != 'r' || rtfByte[3] != 't' || rtfByte[4] != 'f' )
{
	return null;
}

			PDF = new ByteClass();

			// The header goes first so object offsets count from after it.
			PDF.Add(CreateHeader());

			// body RTF to PDF
			catalog.CreatePageTree (xref, rtfByte, ts, ps);

			// all objects to stream
			PDF.Add (xref.WriteAllObj());			
						
			// Xref table
			PDF.Add(xref.WriteXref (0));

			// trailer
			trailer.WriteSize (xref);
			trailer.WriteRoot (xref);
			// Root must be written before Info; both entries go into the trailer dictionary in
			// this order.
			trailer.WriteInfo (xref);
			PDF.Add(trailer.ToBytes());
						
			// startxref
			PDF.Add ("startxref\r");
			// By now WriteXref has advanced ofs past every object, so this gives the position
			// printed after startxref.
			PDF.Add(xref.ofs.ToString());
			PDF.Add("\r");

			// end file
			PDF.Add(CreateEnd());
			
			return PDF.byteEndClear (PDF);
		}

		//////////////////// EXPORT FUNCTION ////////////////////

		public string RTFtoPDF (string sRtf, eTextStyle ts, ePageStyle ps)
		{
			// Each char is cut to its low byte, so characters above 255 lose their high bits.
			int len = sRtf . Length;

			// start file
			byte [] rtfByte = new byte[len];  int n;

			for (n = 0 ; n < len; n++)
			{
				rtfByte [n] = ( byte)sRtf [n];
			}
						
			byte [] PDFbyte = RTFtoPDF (rtfByte, ts, ps);
			
			if ( PDFbyte == null ) 
			{
				return "";
			}

			// Sized from the returned byte array, not the buffer length kept in PDF.
			char [] responseArray = new char [PDFbyte.Length];

			for ( int i = 0 ; i < PDFbyte.Length ; i++)
			{
				responseArray [i] = (char) PDFbyte [i];
			}

			return new string (responseArray); 
		}

		//////////////////// PRIVATE FUNCTION ////////////////////

		private ByteClass CreateHeader()
		{
			ByteClass outBuf = new ByteClass (20) ;
			
			outBuf.Add ("%PDF");
			outBuf.Add ("-");
			outBuf.Add ("1.4\r");
			outBuf.Add ("%");
			// Four bytes above 127 in a comment line after the version line.
			outBuf.Add ("â");
			outBuf.Add ("ã");
			outBuf.Add ("Ï");
			outBuf.Add ("Ó");			
			outBuf.Add ("\r");

			return outBuf;
		}

		private ByteClass CreateEnd()
		{
			ByteClass outBuf = new ByteClass (10) ;

			outBuf.Add ("%%EOF");
			return outBuf;
		}		
	}
}
