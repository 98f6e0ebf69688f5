/*
 * Builds a Resources dictionary in the inherited buffer s. The constructor writes the ProcSet line
 * first. WriteFont then appends a /Font subdictionary and WritePics an /XObject subdictionary,
 * each pairing a name with that object's GetRef text.
 */
namespace sautinsoft
{	
	public class Resources: CustomObject
	{		
		public Resources (XRef xref) :base (xref)
		{
			type = ObjectType.Resources;
			WriteProcSet();
		}

		private void WriteProcSet()
		{
			string res = "/ProcSet [/PDF/Text/ImageC]\r";
			
			s.Add(res);
		}

		public void WriteFont(Fonts fDrv)
		{
			string res = "/Font <<";
			
			s.Add(res);
			int i;
			for( i=0;i<fDrv.FontTable.Count;i++)
			{
				s.Add(" /F");
				s.Add(((FontOne)fDrv.FontTable[i]).npdf.ToString());
				s.Add(" ");
				s.Add (((CustomObject)fDrv.FontTable[i]).GetRef());
			}
			s.Add(">>\r");
		}

		public void WritePics(Pictures pDrv)
		{
			string res = "/XObject <<";
			
			s.Add(res);
			int i;
			for( i=0;i<pDrv.ImgTable.Count;i++)
			{
				// Images are named by list position, so two images give " /I0 " ref " /I1 " ref,
				// and content streams must use the same index names.
				s.Add(" /I");
				s.Add(i.ToString());
				s.Add(" ");
				s.Add (((CustomObject)pDrv.ImgTable[i]).GetRef());
			}
			s.Add(">>\r");
		}
	}
}
