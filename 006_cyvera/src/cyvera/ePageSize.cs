namespace cyvera
{
public enum ePageSize
{
	A4,
	A3,
	A5,
	B5,
	Letter,
	Legal,
	Executive,
	Monarh    }
}
