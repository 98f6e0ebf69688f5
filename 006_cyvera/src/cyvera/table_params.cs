using Microsoft.Win32;

namespace cyvera
{
public class table_params
{
	public int rows;
	public int cols;
	public int table_width;
	public int percent_width;
	public int table_tag;
	public int tableAlign;
    public table_params()
    {
    }
}
}
