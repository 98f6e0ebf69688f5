using System;

/// <summary>
/// Fixed defaults that are readonly, unlike the writable fields of NordeTectings.
/// </summary>
internal static class DefaultSettings3
{
	public static readonly string Title=ResourceNames.sh;
	public static readonly string[] Tags=new string[]{ResourceNames.Vh,ResourceNames.Rh};
	public static readonly IContentProvider Format=Catalog.fh;
	public static readonly INamed Converter=null;
	public static readonly Level Kind=default(Level);
}
