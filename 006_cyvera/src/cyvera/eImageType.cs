namespace cyvera
{
public enum eImageType
{
	Jpeg,
	Png,
	Gif,
	Bmp    }
}
