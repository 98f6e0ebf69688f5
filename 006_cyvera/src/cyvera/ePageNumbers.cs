namespace cyvera
{
public enum ePageNumbers
{ 
	PageNumDisable,
	PageNumFirst,
	PageNumSecond    }
}
