namespace cyvera
{
public enum eOutputMode
{ 
	Text,
	Rtf,
	Rtf_with_tables
    }
}
