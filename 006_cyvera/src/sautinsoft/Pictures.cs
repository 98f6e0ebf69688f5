/*
 * Collects image objects in the order they are added. AddPicture builds an ImageOne, adds the data
 * in pbuf to it, writes its dictionary entries and appends it to ImgTable.
 */
using System.Collections;

namespace sautinsoft
{
	public class Pictures
	{			
			public ArrayList ImgTable;

			public Pictures(XRef xref)
			{
				ImgTable = new ArrayList();				
			}

			public void AddPicture(XRef xref, ByteClass pbuf, int w, int h)
			{
				ImageOne img = new ImageOne (xref);
				img.picture.Add(pbuf);
				img.WriteType();
				img.WriteSubType();
				img.WriteWH(w,h);
				img.WriteColorSpace();
				img.WriteBitsPerComponent();
				img.WriteLength();
				img.WriteFilter();

				// The index an image gets here becomes its /I name in Resources.WritePics.
				ImgTable.Add(img);
			}
	}
}
