using System;
using System.Collections;
using System.IO;
using XJw6LBT9lTAx9ewJ9J;
using nUi2MwpQSBcmy54hNj;
using yAqY0qO7U4S0kjo6LB;

namespace PdfExport
{
	
	// output pdf file
	internal class PdfWriter
	{
		//---------------
		// private fields
		//---------------
		private Stream outputStream;           // output stream
		private ArrayList pageRefs;       // reference to page objects
		private ArrayList objectOffsets;       // positions of objects
		private spojD6hwXPB8K8Nvuv.ProgressHandler progressHandler;
		private long fileOffset = 15;		// file offset
		private int lastObjectIndex = 3;		// the last object index
	
		//---------------
		// constructor
		//--------------- 
		public PdfWriter(Stream OutputStream)
		{
			// initialize fields
			progressHandler = new spojD6hwXPB8K8Nvuv.ProgressHandler(OnProgressDefault);
			objectOffsets = new ArrayList();
			pageRefs = new ArrayList();
			outputStream = OutputStream;

			StreamWriter sw = new StreamWriter(outputStream);
			sw.Write(TextEncoding.bs("JQBQAEQARgAtADEALgA0AA0A"));
			sw.Flush();

			// binary comment
			outputStream.Write(new byte[]{0x25, 0xe2, 0xe3, 0xcf, 0xd3, 0x0d, 0x0a}, 0, 7);
			outputStream.Flush();
		}

		void OnProgressDefault(int a, int b) { }
		public event spojD6hwXPB8K8Nvuv.ProgressHandler Progress
		{ 
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { progressHandler += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { progressHandler -= value; }
		}
		
		// append pdf file
		public void WritePages(Stream a, int[] b)
		{
			PdfReader c = new PdfReader(a);
			c.hc += new spojD6hwXPB8K8Nvuv.ProgressHandler(OnProgress);
			c.IB2HGfUfq();

			ObjectGraph d = new ObjectGraph();
			d.CS6YnRRqj += new spojD6hwXPB8K8Nvuv.ProgressHandler(OnProgress);
			d.IB2HGfUfq(c, b, lastObjectIndex);
			WriteObjects(d);    // write
		}

		void WriteObjects(ObjectGraph d)
		{
			//-----------
			// page array
			//-----------
			foreach(int i in d.bECJTxOJr)
			{	
				pageRefs.Add(d.jGUkq0K6m[i]); 
			}

			//------------
			// body object
			//------------
			ArrayList a = new ArrayList();
			foreach(PdfObject obj in d.uOpqw8YVr.Values)
			{
				a.Add(obj); 
			}
			
			// sort by number
			a.Sort(new QS39Em7WZfXJ6pgLAN.ObjectOffsetComparer());

			// write to file
			foreach (PdfObject obj in a)
			{					
				// add the object position
				objectOffsets.Add(fileOffset);

				// update file offset
				fileOffset += obj.MWEmENffGy(outputStream);

				// update object index
				lastObjectIndex++;
			}

		}

		// Writes the trailer data of the PDF-file to the file.
		public void WriteTrailer()
		{
			StreamWriter sw = new StreamWriter(outputStream);
			string a = "";
			
			// page tree root
			a = TextEncoding.bs("MQAgADAAIABvAGIAagANAA==");
			a += TextEncoding.bs("PAA8ACAADQAvAFQAeQBwAGUAIAAvAEMAYQB0AGEAbABvAGcAIAANAA==");
			a += TextEncoding.bs("LwBQAGEAZwBlAHMAIAAyACAAMAAgAFIAIAANAA==");
			a += TextEncoding.bs("PgA+ACAADQA=");
			a += TextEncoding.bs("ZQBuAGQAbwBiAGoADQA=");

			// insert at position 0
			objectOffsets.Insert(0, fileOffset);

			fileOffset += a.Length;			
			sw.Write(a);

			// object containing reference to first page
			string b = "";
			b += TextEncoding.bs("MgAgADAAIABvAGIAagAgAA0A");
			b += TextEncoding.bs("PAA8ACAADQA=");
			b += "/Type /Pages ";
			b = b + TextEncoding.bs("LwBDAG8AdQBuAHQAIAA=") + pageRefs.Count + TextEncoding.bs("IAANAA==");
			b += "/Kids [";
			foreach(int i in pageRefs)
			{	
				b += i + TextEncoding.bs("IAAwACAAUgAgAA==");
			}
			b += TextEncoding.bs("XQAgAA0A");
			b += TextEncoding.bs("PgA+ACAADQA=");
			b += TextEncoding.bs("ZQBuAGQAbwBiAGoADQA=");
			
			// insert at position 1
			objectOffsets.Insert(1, fileOffset);

			fileOffset += b.Length;			
			sw.Write(b);
			
			// xref
			sw.Write(TextEncoding.bs("eAByAGUAZgANAA=="));
			sw.Write(TextEncoding.bs("MAAgAA==") + lastObjectIndex + TextEncoding.bs("IAANAA=="));
			sw.Write(TextEncoding.bs("MAAwADAAMAAwADAAMAAwADAAMAAgADYANQA1ADMANQAgAGYAIAANAA=="));

			// write each entry
			foreach(long l in objectOffsets)
			{	
				sw.Write((l + 1).ToString(TextEncoding.bs("MAAwADAAMAAwADAAMAAwADAAMAA=")) + TextEncoding.bs("IAAwADAAMAAwADAAIABuACAADQA="));
			}

			// trailer
			sw.Write(TextEncoding.bs("dAByAGEAaQBsAGUAcgANAA=="));
			sw.Write(TextEncoding.bs("PAA8AA0A"));
			sw.Write("/Size " + lastObjectIndex + TextEncoding.bs("DQA="));
			sw.Write(TextEncoding.bs("LwBSAG8AbwB0ACAAMQAgADAAIABSACAADQA="));
			sw.Write("");

			sw.Write("");

			sw.Write(fileOffset + 1 + TextEncoding.bs("DQA="));

			sw.Write(TextEncoding.bs("JQAlAEUATwBGAA0A"));
			sw.Flush();
			sw.Close();
		}

		private void OnProgress(int a, int b)
		{
			progressHandler(a, b);         // notify current progress
		}

	}
}
