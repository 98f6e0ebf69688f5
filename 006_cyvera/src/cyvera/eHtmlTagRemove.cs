namespace cyvera
{
public enum eHtmlTagRemove
{ 
	No,
	Yes,
	YesWithData
    }
}
