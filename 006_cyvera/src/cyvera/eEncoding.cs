namespace cyvera
{
public enum eEncoding 
{
	AutoSelect,
	ISO_8859_1,
	ISO_8859_5,
	KOI8_R,
	Windows_1251,
	UTF_8,
	Windows_1254,
	Windows_1256,
	Windows_1250,
	Windows_1252,
	Windows_1253,
	Windows_1255,
	Windows_1257,
	Windows_1258,
	UTF_16
    
    }
}
