using System;
using System.Collections;
namespace cyvera
{
	public partial class Converter
	{
		private int iAuxValue1;
		private int iAuxValue2;
		private int iAuxValue3;
		private int iAuxValue4;
		private int iAuxValue5;
		private int init_PictureDpi = 300;
		private int init_TableBorderWidthRatio = 125;
		private int init_DefaultHeader = 720;
		private int init_DefaultPageWidth = 11907;
		private int init_DefaultPageHeight = 16839;
		private int init_A3width = 16839;
		private int init_A3height = 23814;
		private int init_DefaultColumn = 8392;
		private int init_A4width = 11907;
		private int init_Lettercx = 9979;
		private int init_B5height = 14175;
		private int init_Letterwidth = 12240;
		private int init_Letterheight = 15840;
		private int init_Letterx = 12240;
		private int init_Lettery = 20160;
		private int init_A5width = 10438;
		private int init_A5height = 15122;
		private int init_B5JISwidth = 5579;
		private int init_Legalwidth = 10801;
		private int init_DefaultFontSize = 16;
		private int init_LevelIndent = 25;
		private int init_NumberIndent = 22;
		private int init_BlurPixels = 1;
		private int init_BlurPixelsInc = 2;
		private int init_QuadBlurPixels = 1;
		private int init_QuadBlurPixelsInc = 2;
		private int init_NumbersInSixteenth = 50;
		private int init_LevelIndentInQuarterLines = 25;
		private int init_MaxWidthInPixel = 256;
		private int init_DefaultLineToPara_Big = 720;
		private int init_DefaultLineToPara_Small = 200;
		private int init_BkgndDifferenceLimit = 9500;
		private int init_TableWidthInInch = 16;
		private int init_wordbgcolor = 111;
		private int IDHTML_Head = 777;
		private int IDHTML_Body = 778;
		private float init_MarginXyRate = 0.5f;
		private string init_RTF_TABLEBEGIN = q.am("DQAKAA==");
		private string init_RTF_TEXTBEGIN = "";
		private string init_RTF_TEXTEND = "";
		private string init_RTF_TABLEEND = "";
		private int init_DefaultRtfFontSize = 15;
		private int iTmpHtmlBody = 7777;
		private bool bPreserveTables = true;
		private bool bPreserveImages = true;
		private bool bPreserveHyperlinks = true;
		private bool bPreserveFontFace = true;
		private bool bPreserveFontSize = true;
		private bool bPreserveFontColor = true;
		private bool bPreserveBackgroundColor = true;
		private bool bPreserveAlignment = true;
		private bool bPreserveTableWidth = true;
		private bool bPreserveNestedTables = true;
		private float fPageMarginLeft = 25;
		private float fPageMarginRight = 20;
		private float fPageMarginTop = 20;
		private float fPageMarginBottom = 20;
		private eBorderVisibility iBorderVisibility = eBorderVisibility.Hidden;
		private ePageOrientation iPageOrientation;
		private ePageSize iPageSize = ePageSize.Letter;
		private eFontFace iFontFace;
		private int iFontSize = 12;
		private ePageAlignment iPageAlignment;
		private eRtfLanguage iLanguage = eRtfLanguage.l_English;
		private eEncoding iEncoding = eEncoding.AutoSelect;
		private eOutputTextFormat iOutputTextFormat;
		private bool bPreservePageBreaks = true;
		private eImageCompatible iImgCompatible = eImageCompatible.image_Word;
		private ePageNumbers iPageNumbs = ePageNumbers.PageNumDisable;
		private string sPageNumberHtmlContents = "";
		private string sCorrectImagePath = "";
		private string sHTMLPath = "";
		private ePageAlignment iPageNumbAlignV = ePageAlignment.AlignBottom;
		private ePageAlignment iPageNumbAlignH = ePageAlignment.AlignRight;
		private bool bPreserveHR = true;
		private eRtfParts iRtfParts = eRtfParts.RtfCompletely;
		private bool bCreateTraceFile;
		private bool bDeleteImages;
		private bool bDeleteTables;
		private string sTraceFilePath = q.am("YwA6AFwAaAB0AG0AbAB0AG8AcgB0AGYALQB0AHIAYQBjAGUALgB0AHgAdAA=");
		private int iTableCellPadding = 2;
		private eTraceType iTraceType = eTraceType.Standard;
		private CHeaderFooter CH_Header = new CHeaderFooter();
		private CHeaderFooter CH_Footer = new CHeaderFooter();
		private float fPageSizeWidth;
		private float fPageSizeHeight;
		private bool bPreserveHttpImages;
		private bool bAuxFlag;
		private int iAuxValue6;
		private int iAuxValue7;
		private int iAuxValue8;
		private int iAuxValue9;
		private int iAuxValue10;
		private int iAuxValue11;
		private eImageType iImageType;
		private string sImageInfo;
		private BeforeImageDownloadEventHanfler beforeImageDownloadHandler;
		private ByteClass bcAux1 = new ByteClass();
		private ByteClass bcAux2 = new ByteClass();
		private ByteClass bcAux3 = new ByteClass();
		private ByteClass bcAux4 = new ByteClass();

		private int ApplicationID = -1;
		private int iAuxValue12 = -1;
		private int iProductHash = 41;

		public Converter()
		{
			this.bPreserveTables = true;
			this.bPreserveImages = true;
			this.bPreserveHyperlinks = true;
			this.bPreserveFontFace = true;
			this.bPreserveFontSize = true;
			this.bPreserveFontColor = true;
			this.bPreserveBackgroundColor = true;
			this.bPreserveAlignment = true;
			this.bPreserveTableWidth = true;
			this.bPreserveNestedTables = true;
			this.fPageMarginLeft = 10;
			this.fPageMarginRight = 10;
			this.fPageMarginTop = 10;
			this.fPageMarginBottom = 10;
			this.iBorderVisibility = eBorderVisibility.SameAsOriginalHtml;

			this.iPageOrientation = ePageOrientation.Portrait;
			this.iPageSize = ePageSize.Letter;
			this.iFontFace = eFontFace.f_Times_New_Roman;
			this.iFontSize = 12;
			this.iPageAlignment = ePageAlignment.AlignLeft;
			this.iLanguage = eRtfLanguage.l_English;
			this.iEncoding = eEncoding.AutoSelect;
			this.iOutputTextFormat = eOutputTextFormat.Rtf;
			this.PreservePageBreaks = true;
			this.iImgCompatible = eImageCompatible.image_Word;
			this.iPageNumbs = ePageNumbers.PageNumDisable;
			this.sPageNumberHtmlContents = "";
			this.sCorrectImagePath = "";
			this.sHTMLPath = "";
			this.iPageNumbAlignV = ePageAlignment.AlignBottom;
			this.iPageNumbAlignH = ePageAlignment.AlignRight;
			this.bPreserveHR = true;
			this.iRtfParts = eRtfParts.RtfCompletely;
			this.bCreateTraceFile = false;
			this.sTraceFilePath = q.am("YwA6AFwAaAB0AG0AbAB0AG8AcgB0AGYALQB0AHIAYQBjAGUALgB0AHgAdAA=");
			this.iTableCellPadding = 0;
			this.bDeleteImages = false;
			this.bDeleteTables = false;
			this.fPageSizeWidth = 0;
			this.fPageSizeHeight = 0;
			this.bPreserveHttpImages = true;
			this.m_sSerial = q.am("MQAxADEAMQAxADEAMQAxADEAMQAxAA==");

			m_PreferredTableWidth = -1;

			m_eTablePreferredWidth = eMeasurement.Percent;
			this.iTraceType = eTraceType.Standard;
			this.bAuxFlag = false;
		}

		private eMeasurement m_eTablePreferredWidth = Converter.eMeasurement.Percent;

		#region public accessors

		/// <summary>
		/// Properties for Header/Footer (page headers and footers).
		/// </summary>
		public CHeaderFooter Header
		{
			set
			{
				CH_Header = value;
			}
			get
			{
				return CH_Header;
			}
		}

		public CHeaderFooter Footer
		{
			set
			{
				CH_Footer = value;
			}
			get
			{
				return CH_Footer;
			}
		}

		/// <summary>
		/// Force the desirable page width in mm.
		/// </summary>
        public float PageSizeWidthMm
        {
            set
            {
                fPageSizeWidth = value;
            }
        }

		/// <summary>
		/// Force the desirable page height in mm.
		/// </summary>
        public float PageSizeHeightMm
        {
            set
            {
                fPageSizeHeight = value;
            }
        }

        /// <summary>
		/// Parameters for preserving HTML elements</summary>
		public bool PreserveTables
		{
			get { return bPreserveTables; }
			set { bPreserveTables = value; }
		}
		public bool PreserveImages
		{
			get { return bPreserveImages; }
			set { bPreserveImages = value; }
		}
		public bool PreserveHyperlinks
		{
			get { return bPreserveHyperlinks; }
			set { bPreserveHyperlinks = value; }
		}
		public bool PreserveFontFace
		{
			get { return bPreserveFontFace; }
			set { bPreserveFontFace = value; }
		}
		public bool PreserveFontSize
		{
			get { return bPreserveFontSize; }
			set { bPreserveFontSize = value; }
		}
		public bool PreserveFontColor
		{
			get { return bPreserveFontColor; }
			set { bPreserveFontColor = value; }
		}
		public bool PreserveBackgroundColor
		{
			get { return bPreserveBackgroundColor; }
			set { bPreserveBackgroundColor = value; }
		}
		public bool PreserveAlignment
		{
			get { return bPreserveAlignment; }
			set { bPreserveAlignment = value; }
		}
		public bool PreserveTableWidth
		{
			get { return bPreserveTableWidth; }
			set { bPreserveTableWidth = value; }
		}
		public bool PreserveNestedTables
		{
			get { return bPreserveNestedTables; }
			set { bPreserveNestedTables = value; }
		}
		/// <summary>
		/// Parameters of Page Layout</summary>
		public float PageMarginLeft
		{
			get { return fPageMarginLeft; }
			set { fPageMarginLeft = value; }
		}
		public float PageMarginRight
		{
			get { return fPageMarginRight; }
			set { fPageMarginRight = value; }
		}
		public float PageMarginTop
		{
			get { return fPageMarginTop; }
			set { fPageMarginTop = value; }
		}
		public float PageMarginBottom
		{
			get { return fPageMarginBottom; }
			set { fPageMarginBottom = value; }
		}
		public eBorderVisibility BorderVisibility
		{
			get { return iBorderVisibility; }
			set { iBorderVisibility = value; }
		}
		/// <summary>
		/// Parameters of Page</summary>
		public ePageOrientation PageOrientation
		{
			get { return iPageOrientation; }
			set { iPageOrientation = value; }
		}
		public ePageSize PageSize
		{
			get { return iPageSize; }
			set { iPageSize = value; }
		}
		/// <summary>
		/// Parameters for Font</summary>
		public eFontFace FontFace
		{
			get { return iFontFace; }
			set { iFontFace = value; }
		}
		public int FontSize
		{
			get { return iFontSize; }
			set { iFontSize = value; }
		}
		/// <summary>
		/// Text Alignment</summary>
		public ePageAlignment PageAlignment
		{
			get { return iPageAlignment; }
			set { iPageAlignment = value; }
		}
		/// <summary>
		/// RTF language (by default - English)</summary>
		public eRtfLanguage RtfLanguage
		{
			get { return iLanguage; }
			set { iLanguage = value; }
		}
		/// <summary>
		/// Language for Non-Unicode (ANSI) Documents. </summary>
		public eEncoding Encoding
		{
			get { return iEncoding; }
			set { iEncoding = value; }
		}
		/// <summary>
		/// Output text format
		/// </summary>
		public eOutputTextFormat OutputTextFormat
		{
			get { return iOutputTextFormat; }
			set { iOutputTextFormat = value; }
		}
		public bool PreservePageBreaks
		{
			get { return bPreservePageBreaks; }
			set { bPreservePageBreaks = value; }
		}
		/// <summary>
		/// Image compatible</summary>
		public eImageCompatible ImageCompatible
		{
			get { return iImgCompatible; }
			set { iImgCompatible = value; }
		}
		/// <summary>
		///Page Numbering</summary>
		public ePageNumbers PageNumbers
		{
			get { return iPageNumbs; }
			set { iPageNumbs = value; }
		}
		/// <summary>
		/// Path to HTML-document if it has been used
		/// </summary>
		public string HtmlPath
		{
			get { return sHTMLPath; }
			set { sHTMLPath = value; }
		}
		/// <summary>
		/// Page Numbering Aligning
		/// </summary>
		public ePageAlignment PageNumbersAlignV
		{
			get { return iPageNumbAlignV; }
			set { iPageNumbAlignV = value; }
		}
		public ePageAlignment PageNumbersAlignH
		{
			get { return iPageNumbAlignH; }
			set { iPageNumbAlignH = value; }
		}
		public bool PreserveHR
		{
			get { return bPreserveHR; }
			set { bPreserveHR = value; }
		}
		public eRtfParts RtfParts
		{
			get { return iRtfParts; }
			set { iRtfParts = value; }
		}
		/// <summary>
		/// trace file properties
		/// </summary>
		public bool CreateTraceFile
		{
			get { return bCreateTraceFile; }
			set { bCreateTraceFile = value; }
		}
		public string TraceFilePath
		{
			get { return sTraceFilePath; }
			set { sTraceFilePath = value; }
		}
		public eTraceType TraceType
		{
			get { return iTraceType; }
			set { iTraceType = value; }
		}
		public int TableCellPadding
		{
			get { return iTableCellPadding; }
			set { iTableCellPadding = value; }
		}
		public bool DeleteImages
		{
			get { return bDeleteImages; }
			set { bDeleteImages = value; }
		}
		public bool DeleteTables
		{
			get { return bDeleteTables; }
			set { bDeleteTables = value; }
		}
		public eMeasurement PreferredTableWidthMeasure
		{
			get { return m_eTablePreferredWidth; }
			set { m_eTablePreferredWidth = value; }
		}

		int m_PreferredTableWidth = -1;
		public int PreferredTableWidth
		{
			get { return m_PreferredTableWidth; }
			set { m_PreferredTableWidth = value; }
		}
		public bool PreserveHttpImages
		{
			set { bPreserveHttpImages = value; }
			get { return bPreserveHttpImages; }
		}
		string m_sSerial = "";
		public string Serial
		{
			get { return m_sSerial; }
			set { m_sSerial = value; }
		}
		#endregion


		#region name lookups
		/// <summary>
		/// CSS Definition</summary>
		private eAlign GetAlignFromByteClass(ByteClass ba)
		{
			if (ba.byteCmpi(q.am("bABlAGYAdAA=")) == 0)	return eAlign.Left;
			if (ba.byteCmpi(q.am("")) == 0)			return eAlign.Right;
			if (ba.byteCmpi(q.am("agB1AHMAdABpAGYAeQA=")) == 0)		return eAlign.Justify;
			if (ba.byteCmpi(q.am("dABvAHAA")) == 0)			return eAlign.Top;
			if (ba.byteCmpi(q.am("")) == 0)		return eAlign.Center;
			if (ba.byteCmpi(q.am("")) == 0)		return eAlign.Bottom;
			return eAlign.Undefined;
		}
		private bool GetCssStyleFromByteClass(ByteClass ba, ref eCssStyleName cssStyleName, ref eValueType ed)
		{
			if (ba.byteCmpi(q.am("YgBhAGMAawBnAHIAbwB1AG4AZAAtAGMAbwBsAG8AcgA=")) == 0)
			{
				cssStyleName = eCssStyleName.background_color;
				ed = eValueType.BgColor;
			}
			else if (ba.byteCmpi(q.am("YgBvAHIAZABlAHIALQBzAHQAeQBsAGUA")) == 0)
			{
				cssStyleName = eCssStyleName.border_style;
				ed = eValueType.BorderType;
			}
			else if (ba.byteCmpi(q.am("")) == 0)
			{
				cssStyleName = eCssStyleName.color;
				ed = eValueType.Color;
			}
			else if (ba.byteCmpi(q.am("ZgBvAG4AdAAtAHMAaQB6AGUA")) == 0)
			{
				cssStyleName = eCssStyleName.font_size;
				ed = eValueType.Numeric;
			}
			else if (ba.byteCmpi(q.am("")) == 0)
			{
				cssStyleName = eCssStyleName.padding;
				ed = eValueType.Numeric;
			}
			else if (ba.byteCmpi(q.am("")) == 0)
			{
				cssStyleName = eCssStyleName.text_align;
				ed = eValueType.Align;
			}
			else
				return false;
			return true;
		}
		/// <summary>
		/// HTML Definition</summary>

		private bool GetTagFrombyteClass(ByteClass ba, ref eTagName tn, ref eTagType tt)
		{
			tn = eTagName.undefined;
            if (ByteClassTextCmpi(ba, q.am("YQA=")))
			{
				tn = eTagName.a;
				return true;
			}
            if (ByteClassTextCmpi(ba, q.am("YgBvAGQAeQA=")))
			{ tn = eTagName.body; return true; }
            if (ByteClassTextCmpi(ba, q.am("YgBsAG8AYwBrAHEAdQBvAHQAZQA=")))
			{ tn = eTagName.blockquote; return true; }
            if (ByteClassTextCmpi(ba, q.am("YgA=")))
			{ tn = eTagName.b;return true; }
            if (ByteClassTextCmpi(ba, q.am("YgByAA==")))
			{ tt = eTagType.Single; tn = eTagName.br;return true; }
            if (ByteClassTextCmpi(ba, q.am("")))
			{ tn = eTagName.caption;return true; }
            if (ByteClassTextCmpi(ba, q.am("")))
			{ tn = eTagName.center;return true; }
            if (ByteClassTextCmpi(ba, q.am("YwBpAHQAZQA=")))
			{ tn = eTagName.cite;return true; }
            if (ByteClassTextCmpi(ba, q.am("ZABpAHYA")))
			{ tn = eTagName.div;return true; }
            if (ByteClassTextCmpi(ba, q.am("ZQBtAA==")))
			{ tn = eTagName.em;return true; }
            if (ByteClassTextCmpi(ba, q.am("ZgBvAG4AdAA=")))
			{ tn = eTagName.font;return true; }
            if (ByteClassTextCmpi(ba, q.am("aAAxAA==")))
			{ tn = eTagName.h1;return true; }
            if (ByteClassTextCmpi(ba, q.am("aAAyAA==")))
			{ tn = eTagName.h2;return true; }
            if (ByteClassTextCmpi(ba, q.am("aAAzAA==")))
			{ tn = eTagName.h3;return true; }
            if (ByteClassTextCmpi(ba, q.am("aAA0AA==")))
			{ tn = eTagName.h4;return true; }
            if (ByteClassTextCmpi(ba, q.am("aAA1AA==")))
			{ tn = eTagName.h5;return true; }
            if (ByteClassTextCmpi(ba, q.am("aAA2AA==")))
			{ tn = eTagName.h6;return true; }
            if (ByteClassTextCmpi(ba, q.am("aAByAA==")))
			{ tn = eTagName.hr;return true; }
            if (ByteClassTextCmpi(ba, q.am("aQA=")))
			{ tn = eTagName.i;return true; }
            if (ByteClassTextCmpi(ba, q.am("")))
			{ tt = eTagType.Single; tn = eTagName.img;return true; }
            if (ByteClassTextCmpi(ba, q.am("")))
			{ tn = eTagName.li;return true; }
            if (ByteClassTextCmpi(ba, q.am("")))
			{ tn = eTagName.ol;return true; }
            if (ByteClassTextCmpi(ba, q.am("cAA=")))
			{ tn = eTagName.p;return true; }
            if (ByteClassTextCmpi(ba, q.am("cAByAGUA")))
			{ tn = eTagName.pre;return true; }
            if (ByteClassTextCmpi(ba, q.am("cwA=")))
			{ tn = eTagName.s;return true; }
            if (ByteClassTextCmpi(ba, q.am("cwBwAGEAbgA=")))
			{ tn = eTagName.span;return true; }
            if (ByteClassTextCmpi(ba, q.am("")))
			{ tn = eTagName.strike;return true; }
            if (ByteClassTextCmpi(ba, q.am("")))
			{ tn = eTagName.strong;return true; }
            if (ByteClassTextCmpi(ba, q.am("cwB1AGIA")))
			{ tn = eTagName.sub;return true; }
            if (ByteClassTextCmpi(ba, q.am("cwB1AHAA")))
			{ tn = eTagName.sup;return true; }
            if (ByteClassTextCmpi(ba, q.am("")))
			{ tn = eTagName.table;return true; }
            if (ByteClassTextCmpi(ba, q.am("dAByAA==")))
			{ tn = eTagName.tr;return true; }
            if (ByteClassTextCmpi(ba, q.am("")))
			{ tn = eTagName.td;return true; }
            if (ByteClassTextCmpi(ba, q.am("dABoAA==")))
			{ tn = eTagName.th;return true; }
            if (ByteClassTextCmpi(ba, q.am("dABoAGUAYQBkAA==")))
			{ tn = eTagName.thead;return true; }
            if (ByteClassTextCmpi(ba, q.am("")))
			{ tn = eTagName.textarea;return true; }
            if (ByteClassTextCmpi(ba, q.am("dQA=")))
			{ tn = eTagName.u;return true; }
            if (ByteClassTextCmpi(ba, q.am("")))
			{ tn = eTagName.ul;return true; }
			return false;
		}
		#endregion




		#region Methods of parsing HTMLs

		private int GetTag(ref HtmlFormatter document, ByteClass bc, int i, ref Tag tg)
		{
			int j = 0;

			//collect 'name'
			int nCounterLeft = 1;
			int nCounterRight = 0;

			ByteClass bc_name = new ByteClass();
			ByteClass bc_value = new ByteClass();
			tg.Clear();

			if (bc.b[i] == '/')
			{
				i++;
				tg.tagType = eTagType.Closing;
			}
			else
				tg.tagType = eTagType.Opening;

			nCounterLeft = 1;
			nCounterRight = 0;

			if (bc.b[i] == '<') i++;

			while (i < bc.len)
			{
				if (bc.b[i] == '>') nCounterRight++;
				if (bc.b[i] == '<') nCounterLeft++;
				if (nCounterLeft == nCounterRight || bc.b[i] == ' ' || bc.b[i] == 10 || bc.b[i] == 13 || bc.b[i] == '\t') break;
				tg.Name.Add(bc.b[i]);
				i++;
			}

			if (tg.Name.len > 2 && tg.Name.b[0] == '!' && tg.Name.b[1] == '-' && tg.Name.b[2] == '-')
				tg.tagType = eTagType.Comments;

            GetTagFrombyteClass(tg.Name, ref tg.tagName, ref tg.tagType);
			tg.NameS = tg.Name.ByteToString();


			//Default CSS styles
			for (j = 0; j < document.css.Count; j++)
			{
                if (((Tag)document.css[j]).Name.len == 0 && ((Tag)document.css[j]).tagName == tg.tagName)
                {
                    for (int k = 0; k < ((Tag)document.css[j]).Styles.Count; k++)
                        tg.Styles.Add(((Tag)document.css[j]).Styles[k]);
                }
            }

			nCounterLeft = 1;
			nCounterRight = 0;

			tg.Atts.Clear();
			for (; i < bc.len; i++)
			{
				if (ReadAttributeValue(bc, ref i, bc_name) == -1 || ReadAttributeValue(bc, ref i, bc_value) == -1) break;
				if (bc.b[i] == '>') nCounterRight++;
				if (bc.b[i] == '<') nCounterLeft++;
				if (nCounterLeft == nCounterRight) break;

				if (bc_name.len > 0 && bc_value.len > 0)
					ParseStyleAttribute(bc_name, bc_value, bc, ref i, ref tg , eParseType.Html40, ref document);

				bc_name.Clear();
				bc_value.Clear();
			}

			if (bc_name.len > 0 && bc_value.len > 0)
				ParseStyleAttribute(bc_name, bc_value, bc, ref i, ref tg , eParseType.Html40, ref document);

			nCounterLeft = 1;
			nCounterRight = 0;
			for (; i < bc.len; i++)
			{
				if (bc.b[i] == '>') nCounterRight++;
				if (bc.b[i] == '<') nCounterLeft++;
				if (nCounterLeft == nCounterRight) break;
			}

			for (j = 0; j < tg.Atts.Count; j++)
			{
				if (ByteClassTextCmpi(((Att)tg.Atts[j]).nameBC, q.am("")) 
				&& (((Att)tg.Atts[j]).valueBC.IndexOfBegin(q.am(""))) == 0)
				{
					tg.tagVisibility = eVisibility.Hidden;
				}
			}


			return i;
		}



		private bool GatherSequence(ByteClass html, ref int iIndex, string target)
		{
			int tcnt = 0;
			bool retval = true;

			while (html.b[iIndex] != '>' && iIndex < html.len)
			{
				if (tcnt >= target.Length)
				{
					//a longer name is another tag
					if (html.b[iIndex] != '/' && !IsSpaceByte(html.b[iIndex]))
						return false;
					break;
				}
				byte a = (byte)Char.ToLower((char)html.b[iIndex]);

				if (a != (byte)Char.ToLower(target[tcnt]))
				{
					if (target[tcnt] == '*')
					{
						retval = true;
						break;
					}
					else
					{
						retval = false; ;
						return retval;
					}
				}
				iIndex++;
				tcnt++;
			}
			//a shorter name is another tag
			if (tcnt < target.Length && target[tcnt] != '*')
				return false;
			if (retval)
			{
				SkipEmptyBlock(html, ref iIndex);
			}
			return retval;
		}


		private bool ByteClassTextCmpi(ByteClass html, string target)
		{
			int tcnt = 0;
			bool retval = true;

			if (target.Length == 0)
				return html.len == 0;
			if (target[target.Length - 1] != '*')
				if (html.len != target.Length)
					return false;

			for (tcnt = 0; tcnt < html.len; tcnt++)
			{
				byte a = (byte)Char.ToLower((char)html.b[tcnt]);
				if (a != (byte)Char.ToLower(target[tcnt]))
				{
					if (target[tcnt] == '*') { retval = true;  }
					else { retval = false; }
					return retval;
				}
			}
			return retval;
		}

		//seq2 - pesototype, it can contain '*'
		private int MatchByteClass(ByteClass seq1, int i, ByteClass seq2)
		{
			int j = 0;
			int iStart = i;
			bool flagI = false;
			if (seq2.len < 1) return -1;
			while (i < seq1.len)
			{
				if (j >= seq2.len && !flagI) break;

				byte a = (byte)Char.ToLower((char)seq1.b[i]);

				if (a == (byte)Char.ToLower((char)seq2.b[j]))
				{
					if (flagI && a != '*') flagI = false;
				}
				else
				{
					if (seq2.b[j] == '*')
					{
						flagI = true;
						if (seq2.len - 1 == j)
						{
							j = seq2.len;
							break;
						}
					}
					else 
					if (flagI)
					{
						//we should determine where the sequence will begin
						for (; i < seq1.len; i++)
						{
							a = (byte)Char.ToLower((char)seq1.b[i]);
							if (a == (byte)Char.ToLower((char)seq2.b[j]))
							{
								flagI = false;
								break;
							}
						}
					}
					else break;
				}
				i++;
				j++;
			}
			if (j == 0 || j != seq2.len) return -1;

			return i - iStart;
		}


		private int FindSequenceFromBack(ByteClass bc, int from, string sSearched)
		{
			int i = -1;
			int j = bc.len - 1;
			ByteClass bc_tmp = new ByteClass();
			bc_tmp.Add(sSearched);
			for (; j > 0 && from > 0; j--, from--)
			{
				if (bc.b[j] == bc_tmp.b[0] && bc.b[j + 1] == bc_tmp.b[1])
				{
					if (MatchByteClass(bc, j, j + bc_tmp.len, bc_tmp) > 0)
					{
						int k = 0;
						for (; j + k < bc.len - bc_tmp.len; k++)
						{
							bc.b[j + k] = bc.b[j + k + bc_tmp.len];
						}
						bc.len -= bc_tmp.len;
						i = 0;
						break;
					}
				}
			}
			return i;
		}

		private int MatchByteClass(ByteClass seq1, int i, int iMax, ByteClass seq2)
		{
			int j = 0;
			bool flagAllConforms = false;
			if (seq2.len < 1) return -1;
			while (i < seq1.len && i < iMax)
			{
				byte a = (byte)Char.ToLower((char)seq1.b[i]);
				if (a == (byte)Char.ToLower((char)seq2.b[0]) && (byte)Char.ToLower((char)seq2.b[seq2.len - 1]) == (byte)Char.ToLower((char)seq1.b[i + seq2.len - 1]))
				{
					flagAllConforms = true;
					j = 0;
					while (j < seq2.len)
					{
						if ((byte)Char.ToLower((char)seq2.b[j]) != (byte)Char.ToLower((char)seq1.b[i]))
						{
							flagAllConforms = false;
							break;
						}
						j++;
						i++;
					}
				}
				i++;
			}
			if (flagAllConforms)
				return i;
			return -1;
		}


		/// <summary>
		/// ... </head>
		/// </summary>
		/// <param name="bc"></param>
		/// <param name="idx"></param>
		/// <returns></returns>
		private int GatherHTMLHead(ByteClass bc, ref int idx, string tag)
		{
			int i = 0;
			int iEndIndex = 0;
			SkipEmptyBlock(bc, ref idx);


			int nTagRundown = 1;
			bool bFounded = false;
			for (i = idx; i < bc.len; i++)
			{
				if (bc.b[i] == '<' && bc.b[i + 1] == '/')
				{
					iEndIndex = i;
					i += 2;
					if (GatherSequence(bc, ref i, tag))
					{
						nTagRundown--;
						if (nTagRundown == 0)
						{ bFounded = true; break; }
						continue;
					}
				}
				else
				{
					if (bc.b[i] == '<')
					{
						i++;
						if (GatherSequence(bc, ref i, tag))
						{
							nTagRundown++; continue;
						}
					}
				}
			}
			if (bFounded == false)
				return -1;

			return iEndIndex;
		}
		/// <summary>
		/// ... </html>
		/// </summary>
		/// <param name="bc"></param>
		/// <param name="sTargetTag"></param>
		/// <returns></returns>
		private bool GatherHTMLHeadWithResult(ByteClass bc, ref int idx, string sTargetTag, ArrayList FirstArray, ArrayList VectArray, ArrayList ResultArray)
		{
			int i = 0;
			int idxOfLines = 0;
			bool bResult = true;
			SkipEmptyBlock(bc, ref idx);
			ResultArray.Clear();

			int nTagRundown = 1;
			bool bFounded = false;

			for (i = idx; i < bc.len; i++)
			{
				if (bc.b[i] == '<' && bc.b[i + 1] == '/')
				{
					idxOfLines = i;
					i += 2;
					if (GatherSequence(bc, ref i, sTargetTag))
					{
						nTagRundown--;
						if (nTagRundown == 0)
						{
							bFounded = true; break;
						}
						continue;
					}

					for (int j = 0; j < FirstArray.Count; j++)
					{
						int idx2 = i;
						if (GatherSequence(bc, ref idx2, FirstArray[j].ToString()))
						{
							int notnused = MatchByteClassBackword(bc, idxOfLines - 1, FirstArray[j].ToString());
							int new_idx = notnused;
							if (new_idx >= idx || new_idx <= 0)
								break;
							ResultArray.Add(q.am("PAAvAA==") + FirstArray[j].ToString() + q.am("PgA="));
							VectArray.Add(new_idx);
							break;
						}
					}
				}
				else
				{
					if (bc.b[i] == '<')
					{
						i++;
						if (GatherSequence(bc, ref i, sTargetTag))
						{
							nTagRundown++; continue;
						}
						else
						{
							for (int j = 0; j < FirstArray.Count; j++)
							{
								idxOfLines = i;
								int idx2 = idxOfLines;
								if (GatherSequence(bc, ref idx2, FirstArray[j].ToString()))
								{
									int new_idx = MatchByteClass(bc, i, FirstArray[j].ToString());
									if (new_idx <= 0)
										break;
									VectArray.Add(new_idx);
									break;
								}
							}
						}
					}
				}
			}
			if (bFounded == true)
			{
				idx = i;
				SkipEmptyBlock(bc, ref idx);
			}
			return bResult;
		}
		/// <summary>
		/// points </script> ... </head>
		/// </summary>
		/// <param name="bc"></param>
		/// <param name="idx"></param>
		/// <returns></returns>
		private bool GatherException(ByteClass bc, ref int idx, string sTargetTag)
		{
			int i = 0;
			SkipEmptyBlock(bc, ref idx);

			int nTagRundown = 1;
			bool bFounded = false;

			for (i = idx; i < bc.len; i++)
			{
				if (bc.b[i] == '<' && bc.b[i + 1] == '/')
				{
					i += 2;
					if (GatherSequence(bc, ref i, sTargetTag))
					{
						nTagRundown--;
						if (nTagRundown == 0)
						{
							bFounded = true; break;
						}
						continue;
					}
				}
				else
				{
					if (bc.b[i] == '<')
					{
						i++;
						if (GatherSequence(bc, ref i, sTargetTag))
						{
							nTagRundown++;
							continue;
						}
					}
				}
			}
			if (bFounded == true)
			{
				idx = i;
				SkipEmptyBlock(bc, ref idx);
			}
			return true;
		}

		#endregion

	}
}
