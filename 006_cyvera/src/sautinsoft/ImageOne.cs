namespace sautinsoft
{
	/// <summary>
	/// One image XObject; Pictures.AddPicture fills picture with JPEG data and writes the
	/// dictionary entries in order.
	/// </summary>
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
			s.Add("/Type /XObject\r");
		}

		public void WriteSubType()
		{
			s.Add("/Subtype /Image\r");
		}

		public void WriteWH(int w, int h)
		{
			s.Add("/Width ");
			s.Add(w.ToString());
			s.Add("\r/Height ");
			s.Add(h.ToString());
			s.Add("\r");
		}

		public void WriteColorSpace()
		{
			s.Add("/ColorSpace /DeviceRGB\r");
		}

		public void WriteBitsPerComponent()
		{
			s.Add("/BitsPerComponent 8\r");
		}

		public void WriteLength()
		{
			s.Add("/Length ");
			s.Add(picture.len.ToString());
			s.Add("\r");
		}

		public void WriteFilter()
		{
			s.Add("/Filter [/DCTDecode]\r");
		}

		/// <summary>
		/// Adds every written part to len, which XRef uses for the offsets of later objects.
		/// </summary>
		public override ByteClass ToBytes()
		{
			ByteClass bc = new ByteClass();
			bc.Add(StrBegin());
			bc.Add(s);
			len += s.len;
			bc.Add(">>\rstream\r\n");
			len += ">>\rstream\r\n".Length;
			bc.Add(picture);
			len += picture.len;
			bc.Add("\rendstream\rendobj\r");
			len += "\rendstream\rendobj\r".Length;
			return bc;
		}
	}
}
