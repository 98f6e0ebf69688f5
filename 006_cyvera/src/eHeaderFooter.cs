using System;
using System.IO;

/// <summary>
/// This class contains properties to set header or footer content.
/// </summary>
public class eHeaderFooter
{
	private string rtf;
	private cyvera.Converter oHandle;

    /// <summary>
    /// Create instance of eHeaderFooter class.
    /// </summary>
    /// <param name="h">cyvera.Converter instance object.</param>
	public eHeaderFooter(cyvera.Converter h)
	{
		oHandle = h;
		oHandle.Serial = q.am("49685916006");
		rtf = "";
	}

    #region Public Methods

    /// <summary>
    /// Get header footer condition.
    /// </summary>
    public string Get()
    {
        return rtf;
    }

    /// <summary>
    /// It defines the header or footer contains HTML file that is retrieved from the Web. 
    /// </summary>
    /// <param name="url">URL address of HTML file located on the web.</param>
    public void FromHtmlURL(string url)
    {
        FromHtmlFile(url);
    }

    /// <summary>
    /// It defines the header or footer with RTF content that is read from a file. 
    /// Throws when the file can't be read; the content then stays as it was.
    /// </summary>
    /// <param name="path">Path of RTF file.</param>
    public void FromRtfFile(string path)
    {
        try
        {
            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
            ByteClass oFileContentClass = new ByteClass((int)fs.Length);
            oFileContentClass.Clear();
            oFileContentClass.len = fs.Read(oFileContentClass.b, 0, (int)fs.Length);
            fs.Close();
            rtf = oFileContentClass.ByteToString();
        }
        catch
        {
            throw;
        }
    }


    /// <summary>
    /// It defines the header or footer with HTML content that is read from a file. 
    /// </summary>
    /// <param name="path">Path of HTML file.</param>
	public void FromHtmlFile(string path)
	{
        rtf = oHandle.ConvertFileToString(path);
	}

    /// <summary>
    /// Set header footer[s] the input is a HTML text. Will be converted to the RTF format.
    /// </summary>
    /// <param name="html">HTML string to parse.</param>
    public void Html(string html)
    {
        rtf = oHandle.ConvertString(html);
    }

    /// <summary>
    /// Set header footer[s] the input is a plain text. Will be converted to the RTF format.
    /// </summary>
    /// <param name="text">Text string to parse.</param>
    public void Text(string text)
    {
        rtf = oHandle.ConvertString(text);
    }

    /// <summary>
    /// Set header footer[s] the input is a rtf text. Will be the inserted without any changing.
    /// </summary>
    /// <param name="rtf">Rtf string to parse.</param>
    public void Rtf(string rtf)
    {
        this.rtf = rtf;
    }
    #endregion
}
