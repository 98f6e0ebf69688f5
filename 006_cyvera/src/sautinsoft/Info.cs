using System;

namespace sautinsoft
{
	/// <summary>
	/// The document information dictionary the trailer points to with /Info.
	/// </summary>
	public class Info : CustomObject
	{
		public Info(XRef xref) : base(xref)
		{
			type = ObjectType.Info;
			s.Add("/Producer (RenlaZa)\r");
			s.Add("/Creator (RenlaZa)\r");
			s.Add("/CreationDate (D:");
			s.Add(DateTime.Now.ToString("yyyyMMddHHmmss"));
			s.Add(")\r");
		}
	}
}
