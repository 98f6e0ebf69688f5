/// <summary>
/// This class contains properties to specify text style options such as text alignment, font size, font color, font face, input format and image quality.
/// </summary>
public class eTextStyle
{
    /// <summary>
    /// This class contains properties to specify font color.
    /// </summary>
	public class eFontColor
    {
        internal int rColor;
        internal int gColor;
        internal int bColor;
        /// <summary>
        /// Create instance of eFontColor class.
        /// </summary>
        public eFontColor()
		{
            rColor = -1;    
            gColor = -1;
            bColor = -1;
		}

        /// <summary>
        /// Set RGB color. 
        /// </summary>
        /// <param name="R">Value of red color.</param>
        /// <param name="G">Value of green color.</param>
        /// <param name="B">Value of blue color.</param>
        public void SetRGB(int R, int G, int B)
		{
            rColor = R;    
            gColor = G;
            bColor = B;
        }

        /// <summary>
        /// Get RGB color. 
        /// </summary>
        /// <param name="R">Value of red color.</param>
        /// <param name="G">Value of green color.</param>
        /// <param name="B">Value of blue color.</param>
        internal int r { get { return rColor; } }
        internal int g { get { return gColor; } }
        internal int b { get { return bColor; } }

        public void GetRGB(ref int R, ref int G, ref int B)
        {
            R = rColor;
            G = gColor;
            B = bColor;
        }

        /// <summary>
        /// Set Auto color value. 
        /// </summary>
        public void Auto()
        {
			rColor = -1;    
			gColor = -1;
			bColor = -1;
        }
	}

    /// <summary>
    /// This class contains properties to specify font face.
    /// </summary>
    public class eFontFace
    {
        internal int _fFace;
        internal string strFace;
        /// <summary>
        /// Create instance of eFontFace class.
        /// </summary>
        public eFontFace()
        {
            _fFace = -1;
        }

        /// <summary>
        /// Get font value (font number). 
        /// </summary>
        public int GetFontNum()
        {
            return _fFace;
        }

        internal int FontFace
        {
            get { return _fFace; }
        }

        /// <summary>
        /// Set a Auto default font. 
        /// </summary>
        public void Auto()
        {
            _fFace = -1;
        }

        /// <summary>
        /// Set a Courier font. 
        /// </summary>
        public void Courier()
        {
            _fFace = 1;
        }
        /// <summary>
        /// Set a Helvetica font. 
        /// </summary>
        public void Helvetica()
        {
            _fFace = 2;
        }
        /// <summary>
        /// Set a TimesNewRoman font. 
        /// </summary>
        public void TimesNewRoman()
        {
            _fFace = 3;
        }

        /// <summary>
        /// Set a Symbol font. 
        /// </summary>
        public void Symbol()
        {
            _fFace = 9;
        }

        /// <summary>
        /// Set a ZapfDingbats font. 
        /// </summary>
        public void ZapfDingbats()
        {
            _fFace = 99;
        }

        /// <summary>
        /// Set a custom font. 
        /// </summary>
        /// <param name="nameFont">Custom name of font.</param>
        public void Custom(string nameFont)
        {
            _fFace = 1000000;
            strFace = nameFont;
        }
    }

    /// <summary>
    /// This class contains properties to specify input format.
    /// </summary>
    public class eInputFormat
    {
        internal int inputFormat;

        /// <summary>
        /// Create instance of eInputFormat class.
        /// </summary>
        public eInputFormat()
        {
            inputFormat = 0;
        }

        /// <summary>
        /// Get input format value. 
        /// </summary>
        public int GetFormatNum()
        {
            return inputFormat;
        }

        /// <summary>
        /// Set a Auto default input format. 
        /// </summary>
        public void Auto()
        {
            inputFormat = 0;
        }

        /// <summary>
        /// Set a input format Rtf. 
        /// </summary>
        public void Rtf()
        {
            inputFormat = 1;
        }

        /// <summary>
        /// Set a input format Text.
        /// </summary>
        public void Text()
        {
            inputFormat = 2;
        }
    }

    /// <summary>
    /// This class contains properties to specify alignment of the text.
    /// </summary>
	public class eTextAlignment
	{
		internal int alignment; 
        /// <summary>
        /// Create instance of eTextAlignment class.
        /// </summary>
        public eTextAlignment()
        {
            alignment = -1;
        }

        /// <summary>
        /// Get alignment value. 
        /// </summary>
        public int GetAlignmentNum()
        {
            return alignment;
        }

        internal int TextAlignment
        {
            get { return alignment; }
        }

        /// <summary>
        /// Set a Auto default alignment. 
        /// </summary>
        public void Auto()
        {
            alignment = -1;   
        }

        /// <summary>
        /// Set a text in the left position. 
        /// </summary>
        public void Left()
        {
            alignment = 1;
        }

        /// <summary>
        /// Set a text in the center position. 
        /// </summary>
        public void Center()
        {
            alignment = 2;
        }

        /// <summary>
        /// Set a text in the right position. 
        /// </summary>
        public void Right()
        {
            alignment = 3;
        }

        /// <summary>
        /// Set a text in the justify position. 
        /// </summary>
        public void Justify()
        {
            alignment = 4;
        }
	}

	#region Public Members

   private eTextAlignment oTextAlignment;
    private int fontSize;
    private eInputFormat oInputFormat;
    private eFontColor oFontColor;
    private eFontFace oFontFace;
    private int imageQuality;
    
    private string imageDpiX = "";
    private string imageDpiY = "";

    /// <summary>
    /// Create instance of eTextStyle class.
    /// </summary>
    public eTextStyle()
    {
		imageQuality = 100;	
        oInputFormat = new eInputFormat();
        oTextAlignment = new eTextAlignment(); 
		fontSize = 0;
		oFontColor = new eFontColor();	
		oFontFace = new eFontFace();
    }
	#endregion

    /// <summary>
    /// Get text alignment. 
    /// </summary>
    public eTextAlignment TextAligment
    {
        get { return oTextAlignment; }
        set { oTextAlignment = value; }
    }

    internal string GetImageDpiX()
    {
        return imageDpiX;
    }

    internal void SetImageDpiX(string value)
    {
        this.imageDpiX = value;
    }

    internal string GetImageDpiY()
    {
        return imageDpiY;
    }

    internal void SetImageDpiY(string value)
    {
        this.imageDpiY = value;
    }

    /// <summary>
    /// Set a values of the font size.
    /// </summary>
    public int FontSize
    {
        get { return fontSize;}
        set { fontSize = value; }
    }

    /// <summary>
    /// Get a text input format value. 
    /// </summary>
    public eInputFormat InputFormat
    {
        get { return oInputFormat; }
		set{ oInputFormat = value;}
	}

    /// <summary>
    /// Get a text font color value. 
    /// </summary>
    public eFontColor FontColor
    {
        get { return oFontColor; }
		set{ oFontColor = value;}
	}

    /// <summary>
    /// Get a text font face value. 
    /// </summary>
    public eFontFace FontFace
    {
        get { return oFontFace; }
		set{ oFontFace = value;}
	}

    /// <summary>
    /// Get a image quality value. 
    /// </summary>
    public int ImageQuality
    {
        get { return imageQuality; }
		set{ imageQuality = value;}
	}
}
