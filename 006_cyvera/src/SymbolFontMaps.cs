/*
 * Builds, once per process, lookup tables that turn codes written in symbol fonts into ordinary
 * Unicode characters. Each table is keyed by a lowercased font name. The static constructor
 * registers each empty table through CreateMap and then fills it; this works because the outer
 * dictionary holds a reference to the same inner dictionary. GetSymbolMaps hands out the shared
 * outer dictionary itself.
 */
using System.Collections.Generic;

internal static class SymbolFontMaps
{
	/// <summary>
	/// Font name, stored lowercased, mapped to a char-to-char table. The default comparer is
	/// case-sensitive, so a lookup must lowercase the font name too.
	/// </summary>
	private static Dictionary<string, Dictionary<char, char>> maps;

	static SymbolFontMaps()
	{
		maps = new Dictionary<string, Dictionary<char, char>>();
		// The name is registered before any entry is added. A second CreateMap call with the same
		// lowercased name would make Dictionary.Add throw inside the static constructor.
		Dictionary<char, char> dictionary = CreateMap(ResourceStringDecoder.GetString(508132985));
		// Indexer assignment overwrites an existing key instead of throwing, so a repeated key
		// keeps its last value.
		dictionary['\uf020'] = ' ';
		dictionary['\uf021'] = '!';
		dictionary['\uf022'] = '∀';
		dictionary['"'] = '∀';
		dictionary['\uf023'] = '#';
		dictionary['\uf024'] = '∃';
		dictionary['$'] = '∃';
		dictionary['\uf025'] = '%';
		dictionary['\uf026'] = '&';
		dictionary['\uf027'] = '∋';
		dictionary['\''] = '∋';
		dictionary['\uf028'] = '(';
		dictionary['\uf029'] = ')';
		dictionary['\uf02a'] = '∗';
		dictionary['*'] = '∗';
		dictionary['\uf02b'] = '+';
		dictionary['\uf02c'] = ',';
		dictionary['\uf02d'] = '−';
		dictionary['-'] = '−';
		dictionary['\uf02e'] = '.';
		dictionary['\uf02f'] = '/';
		// Digits and most punctuation are keyed only by their private-use form and map back to the
		// plain character, so their plain codes need no entry.
		dictionary['\uf030'] = '0';
		dictionary['\uf031'] = '1';
		dictionary['\uf032'] = '2';
		dictionary['\uf033'] = '3';
		dictionary['\uf034'] = '4';
		dictionary['\uf035'] = '5';
		dictionary['\uf036'] = '6';
		dictionary['\uf037'] = '7';
		dictionary['\uf038'] = '8';
		dictionary['\uf039'] = '9';
		dictionary['\uf03a'] = ':';
		dictionary['\uf03b'] = ';';
		dictionary['\uf03c'] = '<';
		dictionary['\uf03d'] = '=';
		dictionary['\uf03e'] = '>';
		dictionary['\uf03f'] = '?';
		dictionary['\uf040'] = '≅';
		dictionary['@'] = '≅';
		dictionary['\uf041'] = 'Α';
		dictionary['A'] = 'Α';
		dictionary['\uf042'] = 'Β';
		dictionary['B'] = 'Β';
		dictionary['\uf043'] = 'Χ';
		dictionary['C'] = 'Χ';
		dictionary['\uf044'] = '\u0394';
		dictionary['D'] = '\u0394';
		dictionary['\uf045'] = 'Ε';
		dictionary['E'] = 'Ε';
		dictionary['\uf046'] = 'Φ';
		dictionary['F'] = 'Φ';
		dictionary['\uf047'] = '\u0393';
		dictionary['G'] = '\u0393';
		dictionary['\uf048'] = 'Η';
		dictionary['H'] = 'Η';
		dictionary['\uf049'] = 'Ι';
		dictionary['I'] = 'Ι';
		dictionary['\uf04a'] = 'ϑ';
		dictionary['J'] = 'ϑ';
		dictionary['\uf04b'] = 'Κ';
		dictionary['K'] = 'Κ';
		dictionary['\uf04c'] = 'Λ';
		dictionary['L'] = 'Λ';
		dictionary['\uf04d'] = 'Μ';
		dictionary['M'] = 'Μ';
		dictionary['\uf04e'] = 'Ν';
		dictionary['N'] = 'Ν';
		dictionary['\uf04f'] = 'Ο';
		dictionary['O'] = 'Ο';
		dictionary['\uf050'] = '\u03a0';
		dictionary['P'] = '\u03a0';
		dictionary['\uf051'] = '\u0398';
		dictionary['Q'] = '\u0398';
		dictionary['\uf052'] = '\u03a1';
		dictionary['R'] = '\u03a1';
		dictionary['\uf053'] = 'Σ';
		dictionary['S'] = 'Σ';
		dictionary['\uf054'] = 'Τ';
		dictionary['T'] = 'Τ';
		dictionary['\uf055'] = 'Υ';
		dictionary['U'] = 'Υ';
		dictionary['·'] = '•';
		dictionary['p'] = 'π';
		dictionary['\uf070'] = 'π';
		dictionary['Î'] = '∈';
		dictionary['\uf077'] = 'ω';
		dictionary['w'] = 'ω';
		dictionary['\uf0ce'] = '∈';
		// The second table uses single-byte codes only, with no U+F0xx forms. Its targets are
		// pictographs, zodiac signs, circled numbers, shapes and arrows.
		Dictionary<char, char> dictionary2 = CreateMap(ResourceStringDecoder.GetString(508113143));
		// Space maps to itself, so blanks pass through when this table is applied.
		dictionary2[' '] = ' ';
		dictionary2['"'] = '✂';
		dictionary2['#'] = '✁';
		dictionary2[')'] = '✆';
		dictionary2['6'] = '⌛';
		dictionary2['>'] = '✇';
		dictionary2['?'] = '✍';
		dictionary2['A'] = '✌';
		dictionary2['E'] = '☜';
		dictionary2['F'] = '☞';
		dictionary2['G'] = '☝';
		dictionary2['H'] = '☟';
		dictionary2['J'] = '☺';
		dictionary2['L'] = '☹';
		dictionary2['N'] = '☠';
		dictionary2['Q'] = '✈';
		dictionary2['R'] = '☼';
		dictionary2['T'] = '❄';
		dictionary2['V'] = '✞';
		dictionary2['X'] = '✠';
		dictionary2['Y'] = '✡';
		dictionary2['Z'] = '☪';
		dictionary2['['] = '☯';
		dictionary2['\\'] = 'ॐ';
		dictionary2[']'] = '☸';
		// Keys '^' through 'i' run in order through the twelve zodiac signs, Aries to Pisces.
		dictionary2['^'] = '♈';
		dictionary2['_'] = '♉';
		dictionary2['`'] = '♊';
		dictionary2['a'] = '♋';
		dictionary2['b'] = '♌';
		dictionary2['c'] = '♍';
		dictionary2['d'] = '♎';
		dictionary2['e'] = '♏';
		dictionary2['f'] = '♐';
		dictionary2['g'] = '♑';
		dictionary2['h'] = '♒';
		dictionary2['i'] = '♓';
		dictionary2['l'] = '●';
		dictionary2['n'] = '■';
		dictionary2['o'] = '□';
		dictionary2['q'] = '❑';
		dictionary2['r'] = '❒';
		dictionary2['s'] = '⬧';
		dictionary2['t'] = '⧫';
		dictionary2['u'] = '◆';
		dictionary2['v'] = '❖';
		dictionary2['w'] = '⬥';
		dictionary2['x'] = '⌧';
		dictionary2['y'] = '⮹';
		dictionary2['z'] = '⌘';
		// Codes 0x80 to 0x8A give circled digits 0 to 10, and 0x8B to 0x95 give the filled
		// (negative) circled forms 0 to 10.
		dictionary2['\u0080'] = '⓪';
		dictionary2['\u0081'] = '①';
		dictionary2['\u0082'] = '②';
		dictionary2['\u0083'] = '③';
		dictionary2['\u0084'] = '④';
		dictionary2['\u0085'] = '⑤';
		dictionary2['\u0086'] = '⑥';
		dictionary2['\u0087'] = '⑦';
		dictionary2['\u0088'] = '⑧';
		dictionary2['\u0089'] = '⑨';
		dictionary2['\u008a'] = '⑩';
		dictionary2['\u008b'] = '⓿';
		dictionary2['\u008c'] = '❶';
		dictionary2['\u008d'] = '❷';
		dictionary2['\u008e'] = '❸';
		dictionary2['\u008f'] = '❹';
		dictionary2['\u0090'] = '❺';
		dictionary2['\u0091'] = '❻';
		dictionary2['\u0092'] = '❼';
		dictionary2['\u0093'] = '❽';
		dictionary2['\u0094'] = '❾';
		dictionary2['\u0095'] = '❿';
		dictionary2['\u009e'] = '·';
		dictionary2['\u009f'] = '•';
		// Two keys, 0xA0 and '§', share the same target '▪'. The mapping is many-to-one, so it
		// cannot be inverted.
		dictionary2['\u00a0'] = '▪';
		dictionary2['¡'] = '⚪';
		dictionary2['¤'] = '◉';
		dictionary2['¥'] = '◎';
		dictionary2['§'] = '▪';
		dictionary2['¨'] = '◻';
		dictionary2['ª'] = '✦';
		dictionary2['«'] = '★';
		dictionary2['¬'] = '✶';
		dictionary2['\u00ad'] = '✴';
		dictionary2['®'] = '✹';
		dictionary2['¯'] = '✵';
		dictionary2['°'] = '⯐';
		dictionary2['±'] = '⌖';
		dictionary2['²'] = '⟡';
		dictionary2['³'] = '⌑';
		dictionary2['´'] = '⯑';
		dictionary2['µ'] = '✪';
		dictionary2['¶'] = '✰';
		dictionary2['Ã'] = '⮰';
		dictionary2['Ä'] = '⮱';
		dictionary2['Å'] = '⮲';
		dictionary2['Æ'] = '⮳';
		dictionary2['Ç'] = '⮴';
		dictionary2['È'] = '⮵';
		dictionary2['É'] = '⮶';
		dictionary2['Ê'] = '⮷';
		dictionary2['Õ'] = '⌫';
		dictionary2['Ö'] = '⌦';
		dictionary2['×'] = '⮘';
		dictionary2['Ø'] = '⮚';
		dictionary2['Ù'] = '⮙';
		dictionary2['Ú'] = '⮛';
		dictionary2['Û'] = '⮈';
		dictionary2['Ü'] = '⮊';
		dictionary2['Ý'] = '⮉';
		dictionary2['Þ'] = '⮋';
		// Codes 0xEF to 0xF8 map to outline and wide arrows; 0xFC maps to a check mark.
		dictionary2['ï'] = '⇦';
		dictionary2['ð'] = '⇨';
		dictionary2['ñ'] = '⇧';
		dictionary2['ò'] = '⇩';
		dictionary2['ó'] = '⬄';
		dictionary2['ô'] = '⇳';
		dictionary2['õ'] = '⬀';
		dictionary2['ö'] = '⬁';
		dictionary2['÷'] = '⬃';
		dictionary2['ø'] = '⬂';
		dictionary2['ü'] = '✔';
	}

	/// <summary>
	/// Returns the live shared dictionary, not a copy, so changes made by a caller affect every
	/// later lookup.
	/// </summary>
	public static Dictionary<string, Dictionary<char, char>> GetSymbolMaps()
	{
		return maps;
	}

	private static Dictionary<char, char> CreateMap(string fontName)
	{
		Dictionary<char, char> dictionary = new Dictionary<char, char>();
		// Lowercasing here sets the key form that every lookup has to match.
		maps.Add(fontName.ToLower(), dictionary);
		return dictionary;
	}
}
