/*
 * Static settings for the alternate variant: a name, a content rule that merges the base catalog
 * limited to 1 through 65535 with the extras, a codec node and the Full level.
 */
using System;

internal static class AlternateOptions
{
	public static string AlternateName = ResourceNames.Alternate;

	public static IContentProvider AlternateRule = Catalog.Combine(new IContentProvider[]
	{
		CollectionHelper.Range(Catalog.Base, 1, 65535, null),
		Catalog.Extra
	});

	public static INamed AlternateNode = CodecRegistry.Alternate;

	public static Level AlternateMode = Level.Full;
}
