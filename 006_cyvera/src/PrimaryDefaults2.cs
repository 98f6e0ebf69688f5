/// <summary>
/// Static defaults: a label, one tag, a content provider, a codec source and Level.Inline; all are
/// public, static and reassignable.
/// </summary>
internal static class PrimaryDefaults2
{
	public static string PrimaryLabel = ResourceNames.q9;

	public static string[] PrimaryTags = new string[]
	{
		ResourceNames.c9
	};

	public static IContentProvider PrimaryGroup = Catalog.ebb;

	public static INamed PrimarySource = CodecRegistry.lA;

	public static Level PrimaryPriority = Level.Inline;
}
