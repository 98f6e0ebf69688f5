/*
 * Holds 27 string constants, each read from resources through the static initializer before the
 * class is first used. The fields are numbered rather than named, so callers select them by
 * number. Being static readonly, each field keeps the same string for the life of the process.
 */
using System.Text;

internal static class MetadataNames
{
	/// <summary>
	/// Static readonly fields are initialized in declaration order. An exception from any lookup
	/// surfaces as a TypeInitializationException on first use of any constant, and the class stays
	/// unusable after that.
	/// </summary>
	public static readonly string Constant01 = ResourceStringDecoder.GetString(508193643);

	public static readonly string Constant02 = ResourceStringDecoder.GetString(508193653);

	public static readonly string Constant03 = ResourceStringDecoder.GetString(508193662);

	public static readonly string Constant04 = ResourceStringDecoder.GetString(508193607);

	public static readonly string Constant05 = ResourceStringDecoder.GetString(508193615);

	public static readonly string Constant06 = ResourceStringDecoder.GetString(508193626);

	public static readonly string Constant07 = ResourceStringDecoder.GetString(508193572);

	public static readonly string Constant08 = ResourceStringDecoder.GetString(508193583);

	public static readonly string Constant09 = ResourceStringDecoder.GetString(508193593);

	public static readonly string Constant10 = ResourceStringDecoder.GetString(508193538);

	public static readonly string Constant11 = ResourceStringDecoder.GetString(508193547);

	public static readonly string Constant12 = ResourceStringDecoder.GetString(508193556);

	public static readonly string Constant13 = ResourceStringDecoder.GetString(508193565);

	public static readonly string Constant14 = ResourceStringDecoder.GetString(508193766);

	public static readonly string Constant15 = ResourceStringDecoder.GetString(508193775);

	public static readonly string Constant16 = ResourceStringDecoder.GetString(508193784);

	public static readonly string Constant17 = ResourceStringDecoder.GetString(508193729);

	public static readonly string Constant18 = ResourceStringDecoder.GetString(508193738);

	public static readonly string Constant19 = ResourceStringDecoder.GetString(508193749);

	public static readonly string Constant20 = ResourceStringDecoder.GetString(508193696);

	public static readonly string Constant21 = ResourceStringDecoder.GetString(508193706);

	public static readonly string Constant22 = ResourceStringDecoder.GetString(508193717);

	public static readonly string Constant23 = ResourceStringDecoder.GetString(508193664);

	public static readonly string Constant24 = ResourceStringDecoder.GetString(508193673);

	public static readonly string Constant25 = ResourceStringDecoder.GetString(508193683);

	public static readonly string Constant26 = ResourceStringDecoder.GetString(508193692);

	public static readonly string Constant27 = ResourceStringDecoder.GetString(508195112);
}
