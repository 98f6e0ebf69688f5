using System.Collections;
using System.Globalization;

namespace sautinsoft
{
	/// <summary>
	/// One page object: /Parent, /MediaBox, the shared /Resources, its content stream and its link
	/// annotations. Pages calls WriteMediaBox, WriteResources, WriteContents, LaunchParser and then
	/// WriteLinks, in that order.
	/// </summary>
	public class Page : CustomObject
	{
		byte[] rtfByte;
		PageProperties pp;
		TextFormat tf;
		Fonts f;
		Colors c;
		Pictures img;
		ContentStream contents;
		// tf.arUrlAddres is shared by all pages; this page owns the entries added after this index.
		int firstUrl;

		public Page(XRef xref, byte[] rtfByte, PageProperties pp, TextFormat tf, Fonts f, Colors c, Pictures img)
			: base(xref)
		{
			type = ObjectType.Page;
			this.rtfByte = rtfByte;
			this.pp = pp;
			this.tf = tf;
			this.f = f;
			this.c = c;
			this.img = img;
			firstUrl = tf.arUrlAddres.Count;

			s.Add("/Type /Page\r");
			s.Add("/Parent ");
			s.Add(xref.FindObject(ObjectType.Pages).GetRef());
			s.Add("\r");
		}

		public void WriteMediaBox(float width, float height)
		{
			s.Add("/MediaBox [0 0 ");
			s.Add(width.ToString("0.##", CultureInfo.InvariantCulture));
			s.Add(" ");
			s.Add(height.ToString("0.##", CultureInfo.InvariantCulture));
			s.Add("]\r");
		}

		public void WriteResources(XRef xref)
		{
			s.Add("/Resources ");
			s.Add(xref.FindObject(ObjectType.Resources).GetRef());
			s.Add("\r");
		}

		public void WriteContents(XRef xref)
		{
			contents = new ContentStream(xref);
			s.Add("/Contents ");
			s.Add(contents.GetRef());
			s.Add("\r");
		}

		/// <summary>
		/// Lays out the next page; returns 1 when text is left for another page, 2 at the end.
		/// The content stream is the parser's own buffer, so text added to it afterwards is kept.
		/// </summary>
		public int LaunchParser(XRef xref, Parser parser, int posEnd, eTextStyle ts, ePageStyle ps)
		{
			pp.curPage++;
			contents.contents = parser.toStream;
			return parser.Parse(xref, rtfByte, f, c, img, pp, tf, posEnd, ts, ps);
		}

		public void WriteLinks(XRef xref)
		{
			ArrayList annots = new ArrayList();
			for (int i = firstUrl; i < tf.arUrlAddres.Count; i++)
			{
				UrlStruct url = (UrlStruct)tf.arUrlAddres[i];
				if (url.UrlAddres.len == 0)
					continue;
				Annots a = new Annots(xref, tf);
				a.WriteRect(url.bposx, url.bposy, url.eposx, url.bposy - url.eposy);
				a.WriteURI(url.UrlAddres);
				annots.Add(a);
			}
			if (annots.Count == 0)
				return;
			s.Add("/Annots [");
			foreach (Annots a in annots)
			{
				s.Add(" ");
				s.Add(a.GetRef());
			}
			s.Add("]\r");
		}

		/// <summary>
		/// A content stream that writes its /Length when the file is written, after every addition.
		/// </summary>
		class ContentStream : Stream
		{
			public ContentStream(XRef xref) : base(xref)
			{
			}

			public override ByteClass ToBytes()
			{
				WriteLength();
				return base.ToBytes();
			}
		}
	}
}
