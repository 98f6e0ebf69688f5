/*
 * Holds writable static defaults: a title, one tag, a content provider, a CodecRegistry converter
 * and a default Level.
 */
using System;

internal static class NordeTectings
{
	public static string Title=ResourceNames.N;
	public static string[] Tags=new string[]{ResourceNames.G};
	public static IContentProvider Format=Catalog.vh;
	public static INamed Converter=CodecRegistry.C;
	public static Level Kind=default(Level);
}
