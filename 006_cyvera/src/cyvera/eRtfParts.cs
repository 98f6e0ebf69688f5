namespace cyvera
{
public enum eRtfParts 
{ 
	RtfCompletely,
	RtfBody    }
}
