namespace cyvera
{
	/// <summary>
	/// Temporary: only the members ePageStyle needs, until the HTML converter (Converter*.cs) is in
	/// the build. That change deletes this file.
	/// </summary>
	public partial class Converter
	{
		private ePageSize iPageSize = ePageSize.Letter;

		public ePageSize PageSize
		{
			get { return iPageSize; }
			set { iPageSize = value; }
		}
	}
}
