namespace cyvera
{
public enum eFontFace
{
	f_Arial,
	f_Times_New_Roman,
	f_Verdana,
	f_Helvetica,
	f_Courier,
	f_Courier_New,
	f_Times,
	f_Georgia,
	f_MS_Sans_Serif,
	f_Futura,
	f_Arial_Narrow,
	f_Garamond,
	f_Impact,
	f_Lucida_Console,
	f_Tahoma,
	f_Inform,
	f_Symbol,
	f_WingDings,
	f_Traditional_Arabic,
	f_Null
    }
}
