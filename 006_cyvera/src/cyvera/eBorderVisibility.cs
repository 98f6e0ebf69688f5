namespace cyvera
{
public enum eBorderVisibility 
{ 
Visible,
	Hidden,
	SameAsOriginalHtml
    }
}
