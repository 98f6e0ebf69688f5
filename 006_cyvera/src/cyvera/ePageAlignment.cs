namespace cyvera
{
public enum ePageAlignment
{ 
	AlignLeft,
	AlignCenter,
	AlignRight,
	AlignJustify,
	AlignTop,
	AlignBottom
    }
}
