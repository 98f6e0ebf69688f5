/// <summary>
/// This class contains HTML options for conversion HTML.
/// </summary>
public class eHtmlOptions
{
    public enum eBorderVisibility
    {
        /// <summary>
        /// Visible all Html tables.
        /// </summary>
        Visible,
        /// <summary>
        /// Hide outline and internal borders of tables.
        /// </summary>
        Hidden,
        /// <summary>
        /// Tables will be formatted exactly as in the source HTML.
        /// </summary>
        SameAsOriginalHtml
    }

    private string baseUrl = "";
    private string traceFilePath = q.am("YwA6AFwAaAB0AG0AbAB0AG8AcgB0AGYALQB0AHIAYQBjAGUALgB0AHgAdAA=");
    private eBorderVisibility borderVisibility;
	private bool createTraceFile;
	private bool preserveTables = true;
	private bool preserveNestedTables = true;

    /// <summary>
    /// Create instance of eHtmlOptions class.
    /// </summary>
    public eHtmlOptions()
    {
        borderVisibility = eBorderVisibility.SameAsOriginalHtml;
    }

    /// <summary>
    /// Path to HTML images will be taken from here. 
    /// </summary>
    public string BaseUrl
	{
		get{ return baseUrl;}
		set{ baseUrl = value;}
	}

    /// <summary>
    /// Tables visibility when convert from HTML.
    /// </summary>
    public eBorderVisibility BorderVisibility
	{
        get { return borderVisibility; }
		set{ borderVisibility = value;}
	}

    /// <summary>
    /// Preserve Html tables structure when convert from HTML.
    /// </summary>
    public bool PreserveTables
	{
		get{ return preserveTables;}
		set{ preserveTables = value;}
	}

    /// <summary>
    /// Preserve Html nested tables structure when convert from HTML.
    /// </summary>
    public bool PreserveNestedTables
	{
        get { return preserveNestedTables; }
        set { preserveNestedTables = value; }
    }

    /// <summary>
    /// Enable creation the log file during HTML to PDF conversion. Log information will be written to log file. Can be used for looking for a problem with conversion.
    /// </summary>
    public bool CreateTraceFile
	{
        get { return createTraceFile; }
		set{ createTraceFile = value;}
	}

    /// <summary>
    /// Full path of log file created during HTML to PDF conversion.
    /// </summary>
    public string TraceFilePath
	{
        get { return traceFilePath; }
		set{ traceFilePath = value;}
	}
}
