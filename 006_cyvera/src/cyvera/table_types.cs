namespace cyvera
{
	public enum table_types
	{
		TABLE_NORMAL,
		TABLE_UNCLOSED
    }
}
