namespace cyvera
{
public enum eImageCompatible
{ 
	image_Word,
	image_WordPad    }
}
