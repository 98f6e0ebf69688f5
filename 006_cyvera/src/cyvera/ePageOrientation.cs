namespace cyvera
{
public enum ePageOrientation
{ 
	Portrait,
	Landscape    }
}
