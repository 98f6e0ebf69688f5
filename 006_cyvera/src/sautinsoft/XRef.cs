/*
 * Numbers objects and builds the cross-reference table. AddEntry gives each object the next number
 * with generation 0 and keeps Items in that order. WriteAllObj serializes Items in the same order,
 * and WriteXref then lists their offsets, advancing ofs by each object's len.
 */
using System.Collections;

namespace sautinsoft
{
	public class XRef
	{
		public int ofs;

		public ArrayList Items;
		private int curNum;

		public XRef ()
		{
			// 15 is the character count of the header PDFMeta writes: "%PDF-1.4\r" is 9, plus "%",
			// four marker characters and "\r".
			ofs = 15;
			curNum = 0;
			
			Items = new ArrayList();
		}

		private int NewNumObj()
		{
			// Pre-increment makes the first object 1, leaving number 0 for the free entry written
			// first in the table.
			return ++curNum; 
		}

		public void AddEntry (CustomObject newObj)
		{
			newObj.num = NewNumObj();
			newObj.gen = 0;
			Items.Add (newObj);
		}

		public  CustomObject FindObject (ObjectType type)
		{
			int i=0;
			
			for ( ; i < Items.Count && type != ((CustomObject)Items[i]).type; i++);
			return (CustomObject)Items[i];
		}

		public ByteClass WriteAllObj ()
		{
			ByteClass outBuf = new ByteClass ();

			for ( int i = 0; i < Items.Count; i++)
			{
				outBuf.Add (((CustomObject)Items[i]).ToBytes());
			}
			return outBuf;
		}

		public ByteClass WriteXref (int numStart)
		{
			ByteClass outBuf = new ByteClass ();

			outBuf.Add("xref\r");
			outBuf.Add(numStart.ToString());
			outBuf.Add(" ");
			outBuf.Add((Items.Count + 1).ToString ());
			
			outBuf.Add("\r");

			outBuf.Add("0000000000 65535 f\r\n");

			int i, j;
			
			for ( i = 0; i < Items.Count; i++)
			{
				// Left-pads the offset to ten digits: an ofs of 15 gives "0000000015 00000 n\r\n".
				// After the loop, ofs has passed every object and is written as the startxref
				// value.
				for (j = ofs.ToString().Length ; j < 10;j++)
				{
					outBuf.Add("0");
				}
				outBuf.Add (ofs.ToString());
				outBuf.Add(" 00000 n\r\n");
				// len counts the whole object, its "n 0 obj" header included.
				ofs += ((CustomObject)Items[i]).len;
			}

			return outBuf;
		}
	}
}
