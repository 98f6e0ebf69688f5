namespace sautinsoft
{
	/// <summary>
	/// Page geometry and the pen position, in points. Starts as Letter (612x792) with the RTF
	/// default margins (90 left and right, 72 top and bottom); Pages.FirstView then applies the
	/// RTF's own values and the caller's ePageStyle.
	/// </summary>
	public class PageProperties
	{
		public float curx;
		public float cury;
		public float pageWidth;
		public float pageHeight;
		public float pageMarginLeft;
		public float pageMarginRight;
		public float pageMarginTop;
		public float pageMarginBottom;
		public float textWidth;
		public float textHeight;
		public int curPage;

		public PageProperties(ePageStyle ps)
		{
			pageWidth = 612;
			pageHeight = 792;
			pageMarginLeft = 90;
			pageMarginRight = 90;
			pageMarginTop = 72;
			pageMarginBottom = 72;
			textWidth = pageWidth - pageMarginLeft - pageMarginRight;
			textHeight = pageHeight - pageMarginTop - pageMarginBottom;
			curx = pageMarginLeft;
			cury = pageHeight - pageMarginTop;
			curPage = 0;
		}

		public PageProperties(PageProperties pp)
		{
			PagePropertiesCopy(pp);
		}

		public void PagePropertiesCopy(PageProperties pp)
		{
			curx = pp.curx;
			cury = pp.cury;
			pageWidth = pp.pageWidth;
			pageHeight = pp.pageHeight;
			pageMarginLeft = pp.pageMarginLeft;
			pageMarginRight = pp.pageMarginRight;
			pageMarginTop = pp.pageMarginTop;
			pageMarginBottom = pp.pageMarginBottom;
			textWidth = pp.textWidth;
			textHeight = pp.textHeight;
			curPage = pp.curPage;
		}
	}
}
