namespace cyvera
{
public enum eOutputTextFormat
{ 
	Rtf,
	TextUnicode,
    Doc,
    Html,
    TextAnsi
    }
}
