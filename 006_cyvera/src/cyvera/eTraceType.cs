namespace cyvera
{
public enum eTraceType
{ 
	Standard,
	Full,
	Short    }
}
