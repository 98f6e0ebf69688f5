using System;

/// <summary>
/// This class contains properties that specify page style options such as size, margin, orientation and page number format.
/// </summary>
public class ePageStyle
{
	#region Public Members

    /// <summary>
    /// This class contains properties to specify page margins.
    /// </summary>
	public class ePageMargin
	{
		private float pointsPerMm;
		private float mmPerInch;
		
		internal float marginValue;
		
        /// <summary>
        /// Create instance of ePageMargin class.
        /// </summary>
        public ePageMargin()
		{
            marginValue = -1F;
			pointsPerMm = 2.835F;
			mmPerInch = 25.4F;
		}

        /// <summary>
        /// Get page margin. 
        /// </summary>
        /// <returns>Value of the margin.</returns>
        public float GetMarginNum()
        {
            return marginValue;
        }

        /// <summary>
        /// Set page margin in inches. 
        /// </summary>
        /// <param name="valueInchMargin">Value of the margin.</param>
        public void Inch(float valueInchMargin)
		{
			marginValue = valueInchMargin * pointsPerMm * mmPerInch;  
		}

        /// <summary>
        /// Set page margin in millimeters. 
        /// </summary>
        /// <param name="valueMmMarning">Value of the margin.</param>
        public void mm(float valueMmMarning)
        {
            marginValue = valueMmMarning * pointsPerMm;  
        }

        /// <summary>
        /// Set page margin automatically. 
        /// </summary>        
        public void Auto()
        {
            marginValue = -1F;
        }

        internal bool GetAuto()
        {
            return IsAuto();
        }

        /// <summary>
        /// The margin in points, as the RTF engine reads it.
        /// </summary>
        internal float PageMargin
        {
            get { return marginValue; }
        }

        internal bool IsAuto()
		{
			if (marginValue == -1F)
			{
				return true;
			}
			
			return false;
		}
	}
	
    /// <summary>
    /// This class contains properties to specify landscape or portrait orientation.
    /// </summary>
	public class ePageOrientation
    {
        internal int pageOrientation;

        /// <summary>
        /// Create instance of ePageOrientation class.
        /// </summary>
        public ePageOrientation()
		{
            pageOrientation = 0;
		}

        /// <summary>
        /// Get orientation number. 
        /// </summary>
        /// <returns>Orientation number.</returns>
        public int GetOrientationNum()
        {
            return pageOrientation;
        }

        /// <summary>
        /// The orientation as the RTF engine reads it: 0 default, -1 landscape, 1 portrait.
        /// </summary>
        internal global::PageOrientation.ePageOrientation PageOrientation
        {
            get { return (global::PageOrientation.ePageOrientation)pageOrientation; }
        }

        /// <summary>
        /// Set portrait page orientation. 
        /// </summary>
        public void Portrait()
		{
            pageOrientation = 1;
		}

        /// <summary>
        /// Set landscape page orientation. 
        /// </summary>
        public void Landscape()
		{
            pageOrientation = -1;
		}

        /// <summary>
        /// Set orientathion in automatic mode. 
        /// </summary>
        public void Auto()
		{
            pageOrientation = 0;
		}
	}
	
    /// <summary>
    /// This class contains properties to specify page size.
    /// </summary>
	public class ePageSize
    {
        private cyvera.Converter oHandle;
        internal float _valueWidth;
        internal float _valueHeigth;
        private float mm;  
        private float inch;

        /// <summary>
        /// Create instance of ePageSize class.
        /// </summary>
        /// <param name="h">cyvera.Converter instance object.</param>
        public ePageSize(cyvera.Converter h)
		{
            oHandle = h;
            _valueWidth = -1;
            _valueHeigth = -1;
			mm = 2.835F;
            inch = 25.4F;
		}

        /// <summary>
        /// Get page size. 
        /// </summary>
        /// <param name="W">Returned value of page width.</param>
        /// <param name="H">Returned value of page height.</param>
        internal float PageWidth
        {
            get { return _valueWidth; }
        }

        internal float PageHeight
        {
            get { return _valueHeigth; }
        }

        public void GetSize(ref float W, ref float H)
        {
            W = _valueWidth;
            H = _valueHeigth;
        }

        /// <summary>
        /// Set page width. 
        /// </summary>
        /// <param name="valuePageWidth">Page width in mm.</param>
        public void Widthmm(float valuePageWidth)
		{
            _valueWidth = valuePageWidth * mm;
        }

        /// <summary>
        /// Set page width. 
        /// </summary>
        /// <param name="valuePageWidth">Page width in inches.</param>
        public void WidthInch(float valuePageWidth)
        {
            _valueWidth = valuePageWidth * mm * inch;  
		}


        /// <summary>
        /// Set page height. 
        /// </summary>
        /// <param name="valuePageHeigth">Page height in mm. </param>
        public void Heightmm(float valuePageHeigth)
        {
            _valueHeigth = valuePageHeigth * mm;
        }

        /// <summary>
        /// Set page height. 
        /// </summary>
        /// <param name="valuePageHeigth">Page height in inches. </param>
        public void HeightInch(float valuePageHeigth)
        {
            _valueHeigth = valuePageHeigth * mm * inch;
        }

        /// <summary>
        /// Set auto page height or width. 
        /// </summary>        
        public void Auto()
		{
            _valueWidth = -1;
            _valueHeigth = -1;
            oHandle.PageSize = cyvera.ePageSize.Letter;
        }

        /// <summary>
        /// Set A3 page size. 
        /// </summary>        
        public void A3()
		{
            _valueWidth = 297 * mm;
			_valueHeigth = 420 * mm;
            oHandle.PageSize = cyvera.ePageSize.A3;
        }

        /// <summary>
        /// Set A4 page size. 
        /// </summary>        
        public void A4()
        {
            _valueWidth = 210 * mm;
            _valueHeigth = 297 * mm;
            oHandle.PageSize = cyvera.ePageSize.A4;
        }

        /// <summary>
        /// Set A5 page size. 
        /// </summary>        
        public void A5()
        {
            _valueWidth = 148 * mm;
            _valueHeigth = 210 * mm;
            oHandle.PageSize = cyvera.ePageSize.A5;
        }

        /// <summary>
        /// Set A6 page size. 
        /// </summary>        
        public void A6()
        {
            _valueWidth = 105 * mm;
            _valueHeigth = 148 * mm;
            oHandle.PageSize = cyvera.ePageSize.Letter;
        }

        /// <summary>
        /// Set B5JIS page size. 
        /// </summary>        
        public void B5Jis()
        {
            _valueWidth = 182 * mm;
            _valueHeigth = 257 * mm;
            oHandle.PageSize = cyvera.ePageSize.Letter;
        }

        /// <summary>
        /// Set B5ISO page size. 
        /// </summary>        
        public void B5Iso()
        {
            _valueWidth = 176 * mm;
            _valueHeigth = 250 * mm;
            oHandle.PageSize = cyvera.ePageSize.Letter;
        }

        /// <summary>
        /// Set B6 page size. 
        /// </summary>        
        public void B6()
        {
            _valueWidth = 128 * mm;
            _valueHeigth = 182 * mm;
            oHandle.PageSize = cyvera.ePageSize.Letter;
        }

        /// <summary>
        /// Set Folio page size. 
        /// </summary>        
        public void Folio()
        {
            _valueWidth = 210 * mm;
            _valueHeigth = 330 * mm;
            oHandle.PageSize = cyvera.ePageSize.Letter;
        }

        /// <summary>
        /// Set Letter page size. 
        /// </summary>        
        public void Letter()
        {
            _valueWidth = 8.5F * mm * inch;
            _valueHeigth = 11 * mm * inch;
            oHandle.PageSize = cyvera.ePageSize.Letter;
        }

        /// <summary>
        /// Set Legal page size. 
        /// </summary>        
        public void Legal()
        {
            _valueWidth = 8.5F * mm * inch;
            _valueHeigth = 14 * mm * inch;
            oHandle.PageSize = cyvera.ePageSize.Legal;
        }

        /// <summary>
        /// Set Statement page size. 
        /// </summary>        
        public void Statement()
        {
            _valueWidth = 5.5F * mm * inch;
            _valueHeigth = 8.5F * mm * inch;
            oHandle.PageSize = cyvera.ePageSize.Letter;
        }

        /// <summary>
        /// Set Executive page size. 
        /// </summary>        
        public void Executive()
        {
            _valueWidth = 7.25F * mm * inch;
            _valueHeigth = 10.5F * mm * inch;
            oHandle.PageSize = cyvera.ePageSize.Executive;
        }

        /// <summary>
        /// Set Oficio2 page size. 
        /// </summary>        
        public void Oficio2()
        {
            _valueWidth = 8.5F * mm * inch;
            _valueHeigth = 13 * mm * inch;
            oHandle.PageSize = cyvera.ePageSize.Letter;
        }
    }
	#endregion

	#region Private/Protected Members

    private ePageSize oPageSize;
    private ePageOrientation oPageOrientation;

	private ePageMargin ogLoft;
	private ePageMargin ogRoft;
	private ePageMargin ogToft;
    private ePageMargin ogBoft;

    private string pageNum = "";
	#endregion
	
	#region Constructor

    /// <summary>
    /// Create instance of ePageStyle class.
    /// </summary>
    /// <param name="h">cyvera.Converter instance object.</param>
    public ePageStyle(cyvera.Converter h)
	{
		oPageSize = new ePageSize(h);
        oPageOrientation = new ePageOrientation();

        ogLoft = new ePageMargin();
        ogRoft = new ePageMargin();
        ogToft = new ePageMargin();
        ogBoft = new ePageMargin();
}
	#endregion

	#region Public Methods

    /// <summary>
    /// Get ePageSize instance object. 
    /// </summary>
    public ePageSize PageSize
	{
        get { return oPageSize; }
        set { oPageSize = value; }
    }

    /// <summary>
    /// Get ePageOrientation instance object. 
    /// </summary>
    public ePageOrientation PageOrientation
	{
        get { return oPageOrientation; }
        set { oPageOrientation = value; }
	}

    /// <summary>
    /// Get left page margin. 
    /// </summary>
    public ePageMargin PageMarginLeft
	{
		get{ return ogLoft;}
		set{ ogLoft = value;}
	}

    /// <summary>
    /// Get right page margin. 
    /// </summary>
    public ePageMargin PageMarginRight
    {
        get { return ogRoft; }
        set { ogRoft = value; }
    }

    internal ePageMargin PageMarginRigth
    {
        get { return ogRoft; }
    }

    /// <summary>
    /// Get top page margin. 
    /// </summary>
    public ePageMargin PageMarginTop
    {
        get { return ogToft; }
        set { ogToft = value; }
    }

    /// <summary>
    /// Get bottom page margin. 
    /// </summary>
    public ePageMargin PageMarginBottom
	{
        get { return ogBoft; }
		set{ ogBoft = value;}
	}

    /// <summary>
    /// Set an input page number format. 
    /// </summary>
    public string PageNumFormat
    {
        get { return pageNum; }
        set { pageNum = value; }
    }

	#endregion
}

/// <summary>
/// Page orientation codes as the RTF engine reads them from ePageStyle.
/// </summary>
public class PageOrientation
{
    public enum ePageOrientation { DEFAULT = 0, LANDSCAPE = -1, PORTRAET = 1 }
}
