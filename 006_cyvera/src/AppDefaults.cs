/// <summary>
/// Holds static defaults for title, a one-element tag array, category, status and a high level;
/// only DefaultStatus can be reassigned.
/// </summary>
internal static class AppDefaults
{
	public static readonly string DefaultTitle = ResourceNames.TextName;

	public static readonly string[] DefaultTags = new string[1] { ResourceNames.TextTag };

	public static readonly IContentProvider DefaultCategory = Catalog.Text;

	public static INamed DefaultStatus = CodecRegistry.Text;

	public static readonly Level DefaultLevel = Level.High;
}
