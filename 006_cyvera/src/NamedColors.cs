/*
 * Maps color names to RgbColor values through a case-insensitive dictionary that is built once,
 * when the class is first used. It offers the set of names, a lookup from name to color and a
 * reverse search from color to name. Every key comes from ResourceStringDecoder.GetString by
 * integer id, so the names themselves are not visible here. The table is private and only read
 * after initialization, so GetNames, GetColor and GetName all see the same fixed contents.
 */
using System;
using System.Collections.Generic;

internal static class NamedColors
{
	/// <summary>
	/// OrdinalIgnoreCase makes lookups ignore letter case, so two ids that decode to names
	/// differing only in case would collide. The collection initializer calls Add, which throws on
	/// a duplicate key, and a throw here fails the static initialization of the whole class.
	/// Several RGB triples appear under more than one key: 169,169,169, 0,255,255 and 255,0,255
	/// each appear twice, and 0,0,0 and 255,255,255 appear many times. A color therefore does not
	/// identify a single name. One entry passes a fourth component, 0, to the RgbColor constructor;
	/// all the others pass three.
	/// </summary>
	private static readonly Dictionary<string, RgbColor> colors = new Dictionary<string, RgbColor>(StringComparer.OrdinalIgnoreCase)
	{
		{ ResourceStringDecoder.GetString(508193347), new RgbColor(240, 248, 255) },
		{ ResourceStringDecoder.GetString(508193363), new RgbColor(250, 235, 215) },
		{ ResourceStringDecoder.GetString(508193318), new RgbColor(0, 255, 255) },
		{ ResourceStringDecoder.GetString(508193329), new RgbColor(127, 255, 212) },
		{ ResourceStringDecoder.GetString(508193282), new RgbColor(240, 255, 255) },
		{ ResourceStringDecoder.GetString(508193294), new RgbColor(245, 245, 220) },
		{ ResourceStringDecoder.GetString(508193306), new RgbColor(255, 228, 196) },
		{ ResourceStringDecoder.GetString(508193511), new RgbColor(0, 0, 0) },
		{ ResourceStringDecoder.GetString(508193523), new RgbColor(255, 235, 205) },
		{ ResourceStringDecoder.GetString(508193480), new RgbColor(0, 0, 255) },
		{ ResourceStringDecoder.GetString(508193491), new RgbColor(138, 43, 226) },
		{ ResourceStringDecoder.GetString(508193444), new RgbColor(165, 42, 42) },
		{ ResourceStringDecoder.GetString(508193456), new RgbColor(222, 184, 135) },
		{ ResourceStringDecoder.GetString(508193408), new RgbColor(95, 158, 160) },
		{ ResourceStringDecoder.GetString(508193424), new RgbColor(127, 255, 0) },
		{ ResourceStringDecoder.GetString(508171617), new RgbColor(210, 105, 30) },
		{ ResourceStringDecoder.GetString(508171633), new RgbColor(255, 127, 80) },
		{ ResourceStringDecoder.GetString(508171645), new RgbColor(100, 149, 237) },
		{ ResourceStringDecoder.GetString(508171602), new RgbColor(255, 248, 220) },
		{ ResourceStringDecoder.GetString(508171553), new RgbColor(220, 20, 60) },
		{ ResourceStringDecoder.GetString(508171567), new RgbColor(0, 255, 255) },
		{ ResourceStringDecoder.GetString(508171578), new RgbColor(0, 0, 139) },
		{ ResourceStringDecoder.GetString(508171529), new RgbColor(0, 139, 139) },
		{ ResourceStringDecoder.GetString(508171544), new RgbColor(184, 134, 11) },
		{ ResourceStringDecoder.GetString(508171756), new RgbColor(169, 169, 169) },
		{ ResourceStringDecoder.GetString(508171771), new RgbColor(0, 100, 0) },
		{ ResourceStringDecoder.GetString(508171723), new RgbColor(169, 169, 169) },
		{ ResourceStringDecoder.GetString(508171738), new RgbColor(189, 183, 107) },
		{ ResourceStringDecoder.GetString(508171690), new RgbColor(139, 0, 139) },
		{ ResourceStringDecoder.GetString(508171708), new RgbColor(85, 107, 47) },
		{ ResourceStringDecoder.GetString(508171665), new RgbColor(255, 140, 0) },
		{ ResourceStringDecoder.GetString(508171362), new RgbColor(153, 50, 204) },
		{ ResourceStringDecoder.GetString(508171379), new RgbColor(139, 0, 0) },
		{ ResourceStringDecoder.GetString(508171329), new RgbColor(233, 150, 122) },
		{ ResourceStringDecoder.GetString(508171346), new RgbColor(143, 188, 143) },
		{ ResourceStringDecoder.GetString(508171301), new RgbColor(72, 61, 139) },
		{ ResourceStringDecoder.GetString(508171321), new RgbColor(47, 79, 79) },
		{ ResourceStringDecoder.GetString(508171277), new RgbColor(47, 79, 79) },
		{ ResourceStringDecoder.GetString(508171489), new RgbColor(0, 206, 209) },
		{ ResourceStringDecoder.GetString(508171509), new RgbColor(148, 0, 211) },
		{ ResourceStringDecoder.GetString(508171462), new RgbColor(255, 20, 147) },
		{ ResourceStringDecoder.GetString(508171477), new RgbColor(0, 191, 255) },
		{ ResourceStringDecoder.GetString(508171431), new RgbColor(105, 105, 105) },
		{ ResourceStringDecoder.GetString(508171445), new RgbColor(105, 105, 105) },
		{ ResourceStringDecoder.GetString(508171395), new RgbColor(30, 144, 255) },
		{ ResourceStringDecoder.GetString(508171412), new RgbColor(178, 34, 34) },
		{ ResourceStringDecoder.GetString(508172132), new RgbColor(255, 250, 240) },
		{ ResourceStringDecoder.GetString(508172150), new RgbColor(34, 139, 34) },
		{ ResourceStringDecoder.GetString(508172104), new RgbColor(255, 0, 255) },
		{ ResourceStringDecoder.GetString(508172118), new RgbColor(220, 220, 220) },
		{ ResourceStringDecoder.GetString(508172070), new RgbColor(248, 248, 255) },
		{ ResourceStringDecoder.GetString(508172087), new RgbColor(255, 215, 0) },
		{ ResourceStringDecoder.GetString(508172034), new RgbColor(218, 165, 32) },
		{ ResourceStringDecoder.GetString(508196408), new RgbColor(128, 128, 128) },
		{ ResourceStringDecoder.GetString(508172050), new RgbColor(0, 128, 0) },
		{ ResourceStringDecoder.GetString(508172062), new RgbColor(173, 255, 47) },
		{ ResourceStringDecoder.GetString(508172272), new RgbColor(128, 128, 128) },
		{ ResourceStringDecoder.GetString(508172283), new RgbColor(240, 255, 240) },
		{ ResourceStringDecoder.GetString(508172234), new RgbColor(255, 105, 180) },
		{ ResourceStringDecoder.GetString(508172248), new RgbColor(205, 92, 92) },
		{ ResourceStringDecoder.GetString(508172200), new RgbColor(75, 0, 130) },
		{ ResourceStringDecoder.GetString(508172213), new RgbColor(255, 255, 240) },
		{ ResourceStringDecoder.GetString(508172161), new RgbColor(240, 230, 140) },
		{ ResourceStringDecoder.GetString(508172173), new RgbColor(230, 230, 250) },
		{ ResourceStringDecoder.GetString(508172188), new RgbColor(255, 240, 245) },
		{ ResourceStringDecoder.GetString(508171888), new RgbColor(124, 252, 0) },
		{ ResourceStringDecoder.GetString(508171840), new RgbColor(255, 250, 205) },
		{ ResourceStringDecoder.GetString(508171859), new RgbColor(173, 216, 230) },
		{ ResourceStringDecoder.GetString(508171811), new RgbColor(240, 128, 128) },
		{ ResourceStringDecoder.GetString(508171828), new RgbColor(224, 255, 255) },
		{ ResourceStringDecoder.GetString(508171780), new RgbColor(250, 250, 210) },
		{ ResourceStringDecoder.GetString(508171807), new RgbColor(211, 211, 211) },
		{ ResourceStringDecoder.GetString(508172015), new RgbColor(144, 238, 144) },
		{ ResourceStringDecoder.GetString(508171968), new RgbColor(211, 211, 211) },
		{ ResourceStringDecoder.GetString(508171984), new RgbColor(255, 182, 193) },
		{ ResourceStringDecoder.GetString(508171936), new RgbColor(255, 160, 122) },
		{ ResourceStringDecoder.GetString(508171954), new RgbColor(32, 178, 170) },
		{ ResourceStringDecoder.GetString(508171910), new RgbColor(135, 206, 250) },
		{ ResourceStringDecoder.GetString(508171929), new RgbColor(119, 136, 153) },
		{ ResourceStringDecoder.GetString(508170606), new RgbColor(119, 136, 153) },
		{ ResourceStringDecoder.GetString(508170563), new RgbColor(176, 196, 222) },
		{ ResourceStringDecoder.GetString(508170584), new RgbColor(255, 255, 224) },
		{ ResourceStringDecoder.GetString(508170538), new RgbColor(0, 255, 0) },
		{ ResourceStringDecoder.GetString(508170549), new RgbColor(50, 205, 50) },
		{ ResourceStringDecoder.GetString(508170501), new RgbColor(250, 240, 230) },
		{ ResourceStringDecoder.GetString(508170513), new RgbColor(255, 0, 255) },
		{ ResourceStringDecoder.GetString(508170527), new RgbColor(128, 0, 0) },
		{ ResourceStringDecoder.GetString(508170732), new RgbColor(102, 205, 170) },
		{ ResourceStringDecoder.GetString(508170691), new RgbColor(0, 0, 205) },
		{ ResourceStringDecoder.GetString(508170708), new RgbColor(186, 85, 211) },
		{ ResourceStringDecoder.GetString(508170663), new RgbColor(147, 112, 219) },
		{ ResourceStringDecoder.GetString(508170682), new RgbColor(60, 179, 113) },
		{ ResourceStringDecoder.GetString(508170639), new RgbColor(123, 104, 238) },
		{ ResourceStringDecoder.GetString(508170341), new RgbColor(0, 250, 154) },
		{ ResourceStringDecoder.GetString(508170365), new RgbColor(72, 209, 204) },
		{ ResourceStringDecoder.GetString(508170323), new RgbColor(199, 21, 133) },
		{ ResourceStringDecoder.GetString(508170281), new RgbColor(25, 25, 112) },
		{ ResourceStringDecoder.GetString(508170300), new RgbColor(245, 255, 250) },
		{ ResourceStringDecoder.GetString(508170252), new RgbColor(255, 228, 225) },
		{ ResourceStringDecoder.GetString(508170268), new RgbColor(255, 228, 181) },
		{ ResourceStringDecoder.GetString(508170475), new RgbColor(255, 222, 173) },
		{ ResourceStringDecoder.GetString(508170493), new RgbColor(0, 0, 128) },
		{ ResourceStringDecoder.GetString(508170440), new RgbColor(253, 245, 230) },
		{ ResourceStringDecoder.GetString(508170454), new RgbColor(128, 128, 0) },
		{ ResourceStringDecoder.GetString(508170402), new RgbColor(107, 142, 35) },
		{ ResourceStringDecoder.GetString(508170418), new RgbColor(255, 165, 0) },
		{ ResourceStringDecoder.GetString(508170431), new RgbColor(255, 69, 0) },
		{ ResourceStringDecoder.GetString(508170383), new RgbColor(218, 112, 214) },
		{ ResourceStringDecoder.GetString(508170396), new RgbColor(238, 232, 170) },
		{ ResourceStringDecoder.GetString(508171120), new RgbColor(152, 251, 152) },
		{ ResourceStringDecoder.GetString(508171072), new RgbColor(175, 238, 238) },
		{ ResourceStringDecoder.GetString(508171092), new RgbColor(219, 112, 147) },
		{ ResourceStringDecoder.GetString(508171048), new RgbColor(255, 239, 213) },
		{ ResourceStringDecoder.GetString(508171065), new RgbColor(255, 218, 185) },
		{ ResourceStringDecoder.GetString(508171017), new RgbColor(205, 133, 63) },
		{ ResourceStringDecoder.GetString(508171028), new RgbColor(255, 192, 203) },
		{ ResourceStringDecoder.GetString(508171039), new RgbColor(221, 160, 221) },
		{ ResourceStringDecoder.GetString(508171242), new RgbColor(176, 224, 230) },
		{ ResourceStringDecoder.GetString(508171259), new RgbColor(128, 0, 128) },
		{ ResourceStringDecoder.GetString(508171208), new RgbColor(102, 51, 153) },
		{ ResourceStringDecoder.GetString(508171228), new RgbColor(255, 0, 0) },
		{ ResourceStringDecoder.GetString(508171174), new RgbColor(188, 143, 143) },
		{ ResourceStringDecoder.GetString(508171190), new RgbColor(65, 105, 225) },
		{ ResourceStringDecoder.GetString(508171142), new RgbColor(139, 69, 19) },
		{ ResourceStringDecoder.GetString(508171160), new RgbColor(250, 128, 114) },
		{ ResourceStringDecoder.GetString(508170853), new RgbColor(244, 164, 96) },
		{ ResourceStringDecoder.GetString(508170870), new RgbColor(46, 139, 87) },
		{ ResourceStringDecoder.GetString(508170821), new RgbColor(255, 245, 238) },
		{ ResourceStringDecoder.GetString(508170836), new RgbColor(160, 82, 45) },
		{ ResourceStringDecoder.GetString(508170785), new RgbColor(192, 192, 192) },
		{ ResourceStringDecoder.GetString(508170798), new RgbColor(135, 206, 235) },
		{ ResourceStringDecoder.GetString(508170812), new RgbColor(106, 90, 205) },
		{ ResourceStringDecoder.GetString(508170764), new RgbColor(112, 128, 144) },
		{ ResourceStringDecoder.GetString(508170780), new RgbColor(112, 128, 144) },
		{ ResourceStringDecoder.GetString(508170988), new RgbColor(255, 250, 250) },
		{ ResourceStringDecoder.GetString(508170999), new RgbColor(0, 255, 127) },
		{ ResourceStringDecoder.GetString(508170953), new RgbColor(70, 130, 180) },
		{ ResourceStringDecoder.GetString(508170969), new RgbColor(210, 180, 140) },
		{ ResourceStringDecoder.GetString(508170915), new RgbColor(0, 128, 128) },
		{ ResourceStringDecoder.GetString(508170926), new RgbColor(216, 191, 216) },
		{ ResourceStringDecoder.GetString(508170940), new RgbColor(255, 99, 71) },
		{ ResourceStringDecoder.GetString(508170889), new RgbColor(64, 224, 208) },
		{ ResourceStringDecoder.GetString(508170905), new RgbColor(238, 130, 238) },
		{ ResourceStringDecoder.GetString(508173670), new RgbColor(245, 222, 179) },
		{ ResourceStringDecoder.GetString(508173682), new RgbColor(255, 255, 255) },
		{ ResourceStringDecoder.GetString(508173694), new RgbColor(245, 245, 245) },
		{ ResourceStringDecoder.GetString(508173647), new RgbColor(255, 255, 0) },
		{ ResourceStringDecoder.GetString(508173660), new RgbColor(154, 205, 50) },
		{ ResourceStringDecoder.GetString(508173614), new RgbColor(0, 0, 0, 0) },
		{ ResourceStringDecoder.GetString(508173568), new RgbColor(255, 255, 255) },
		{ ResourceStringDecoder.GetString(508173587), new RgbColor(204, 204, 204) },
		{ ResourceStringDecoder.GetString(508173799), new RgbColor(255, 255, 255) },
		{ ResourceStringDecoder.GetString(508195268), new RgbColor(99, 99, 206) },
		{ ResourceStringDecoder.GetString(508173818), new RgbColor(221, 221, 221) },
		{ ResourceStringDecoder.GetString(508173771), new RgbColor(221, 221, 221) },
		{ ResourceStringDecoder.GetString(508173729), new RgbColor(136, 136, 136) },
		{ ResourceStringDecoder.GetString(508196492), new RgbColor(0, 0, 0) },
		{ ResourceStringDecoder.GetString(508173748), new RgbColor(0, 0, 0) },
		{ ResourceStringDecoder.GetString(508173702), new RgbColor(128, 128, 128) },
		{ ResourceStringDecoder.GetString(508173717), new RgbColor(181, 213, 255) },
		{ ResourceStringDecoder.GetString(508173413), new RgbColor(0, 0, 0) },
		{ ResourceStringDecoder.GetString(508173433), new RgbColor(255, 255, 255) },
		{ ResourceStringDecoder.GetString(508173390), new RgbColor(255, 255, 255) },
		{ ResourceStringDecoder.GetString(508173348), new RgbColor(127, 127, 127) },
		{ ResourceStringDecoder.GetString(508173374), new RgbColor(251, 252, 197) },
		{ ResourceStringDecoder.GetString(508173331), new RgbColor(0, 0, 0) },
		{ ResourceStringDecoder.GetString(508183589), new RgbColor(247, 247, 247) },
		{ ResourceStringDecoder.GetString(508173538), new RgbColor(0, 0, 0) },
		{ ResourceStringDecoder.GetString(508196606), new RgbColor(255, 255, 255) },
		{ ResourceStringDecoder.GetString(508196558), new RgbColor(102, 102, 102) },
		{ ResourceStringDecoder.GetString(508196539), new RgbColor(255, 255, 255) },
		{ ResourceStringDecoder.GetString(508196517), new RgbColor(221, 221, 221) },
		{ ResourceStringDecoder.GetString(508173553), new RgbColor(192, 192, 192) },
		{ ResourceStringDecoder.GetString(508173513), new RgbColor(136, 136, 136) },
		{ ResourceStringDecoder.GetString(508173532), new RgbColor(255, 255, 255) },
		{ ResourceStringDecoder.GetString(508173481), new RgbColor(204, 204, 204) },
		{ ResourceStringDecoder.GetString(508173499), new RgbColor(0, 0, 0) }
	};

	/// <summary>
	/// Returns the dictionary's live key collection rather than a copy; because the table never
	/// changes after initialization, enumerating it always gives the same names.
	/// </summary>
	public static IEnumerable<string> GetNames()
	{
		return colors.Keys;
	}

	/// <summary>
	/// Returns the color stored under name, ignoring case, or null when no key matches. The
	/// nullable result lets callers tell a missing name apart from a default-valued RgbColor.
	/// </summary>
	public static RgbColor? GetColor(string name)
	{
		RgbColor color;
		// TryGetValue throws ArgumentNullException for a null name, so callers must pass a real
		// string.
		if (colors.TryGetValue(name, out color))
		{
			return color;
		}
		return null;
	}

	/// <summary>
	/// Searches every entry in turn and returns the key of the first pair whose value Equals color,
	/// or null when none does; each call costs time in proportion to the table size. Because
	/// several names share one RGB value, which of them comes back depends on Dictionary
	/// enumeration order, and that order is not promised to match insertion order.
	/// </summary>
	public static string GetName(RgbColor color)
	{
		foreach (KeyValuePair<string, RgbColor> pair in colors)
		{
			if (pair.Value.Equals(color))
			{
				return pair.Key;
			}
		}
		// Null means no entry matched, so callers must check for it before using the name.
		return null;
	}
}
