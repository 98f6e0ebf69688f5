/*
 * Models name objects as raw byte arrays of two kinds. The slashed kind comes from every Create
 * call and from Empty, and writes byte 47 (ASCII '/') before its content. The bare kind comes only
 * from FromBytes and writes its content alone. A string reaches the byte form through UTF-8
 * encoding and FromSlashedBytes, while a byte array goes straight into either factory and is kept
 * as the same array. Equality and hashing combine the kind with the bytes, and the hash is
 * computed on first use and cached in the instance. The long run of static fields is built during
 * type initialization from decoded resource strings, and the later ones go through one more
 * transformation before Create.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

/// <summary>
/// Abstract base for the two private nested kinds. The factories at the end of the class are the
/// only places in this code that construct instances, and each factory picks exactly one of the two
/// kinds. Because the nested kinds differ only in IsBare and in the output prefix, any new
/// behaviour that depends on the kind should branch on IsBare, as Equals, GetHashCode and ToString
/// already do.
/// </summary>
internal abstract class PdfName : ValueBase, IEquatable<PdfName>
{
	/// <summary>
	/// Kind with no prefix in its output, created only by FromBytes. It does not override WriteTo,
	/// so writing a bare name emits exactly the escaped bytes produced by the shared loop in the
	/// base class and nothing before them.
	/// </summary>
	private sealed class BareName : PdfName
	{
		/// <summary>
		/// Returning true gives this kind the hash seed true.GetHashCode(), which is 1 in .NET. It
		/// also makes ToString drop the prefix and makes Equals reject any slashed name, even one
		/// holding the same bytes.
		/// </summary>
		[SpecialName]
		internal override bool IsBare()
		{
			return true;
		}
	}

	/// <summary>
	/// Kind produced by Create, by FromSlashedBytes and by the Empty field. It is the only kind
	/// that any static field in this class holds.
	/// </summary>
	private sealed class SlashedName : PdfName
	{
		/// <summary>
		/// Emits byte 47 through writer.u and then runs the shared byte loop. For example,
		/// Create("A") stores the single byte 65, and writing it produces u(47) followed by u(65).
		/// </summary>
		internal override void WriteTo(ContentWriter writer)
		{
			// The leading 47 goes through u directly. A 47 inside the content is in the base
			// loop's listed set and goes to jvq instead, so the prefix and a content byte of the
			// same value are written through different calls.
			writer.u(47);
			// Must come after the prefix. Swapping these two lines would place the 47 after the
			// content rather than before it.
			base.WriteTo(writer);
		}

		/// <summary>
		/// Returning false gives a hash seed of false.GetHashCode(), which is 0. It also makes
		/// ToString put the decoded prefix string in front of the text.
		/// </summary>
		[SpecialName]
		internal override bool IsBare()
		{
			return false;
		}
	}

	/// <summary>
	/// Null until the first GetHashCode call, after which it keeps the folded value. Nothing in
	/// this class clears or recomputes it, so the value reflects the bytes as they were at that
	/// first call.
	/// </summary>
	private int? hashCode;

	/// <summary>
	/// The name's content, without any prefix. Only the factories' object initializers assign it,
	/// and GetBytes returns this same array. Equals, GetHashCode, GetText and WriteTo all read it,
	/// so its contents must stay unchanged once the name has been created.
	/// </summary>
	private byte[] bytes;

	/// <summary>
	/// The single switch between the two kinds. The nested classes differ only in how they answer
	/// this and in whether WriteTo adds a prefix.
	/// </summary>
	internal abstract bool IsBare();

	/// <summary>
	/// A slashed name with zero bytes. Aggregate over an empty array returns the seed 0 unchanged,
	/// so its hash is 0, and writing it produces only u(47). Create(string.Empty) yields a name
	/// equal to this one under Equals, but it is a separate object.
	/// </summary>
	public static readonly PdfName Empty = FromSlashedBytes(new byte[0]);

	/// <summary>
	/// Each field from here to Name907 decodes a resource string during type initialization and
	/// passes it to Create, so every one is a slashed name holding UTF-8 bytes. Static initializers
	/// run in textual order, starting with Empty. If any decoded value were null, Create would
	/// throw, and the exception would abort the type initializer, leaving the whole type unusable.
	/// PdfName does not overload ==, so == against these fields tests identity and Equals tests
	/// content.
	/// </summary>
	public static readonly PdfName Name001 = Create(ResourceStringDecoder.GetString(508140416));

	public static readonly PdfName Name002 = Create(ResourceStringDecoder.GetString(508140425));

	public static readonly PdfName Name003 = Create(ResourceStringDecoder.GetString(508140435));

	public static readonly PdfName Name004 = Create(ResourceStringDecoder.GetString(508140445));

	public static readonly PdfName Name005 = Create(ResourceStringDecoder.GetString(508140146));

	public static readonly PdfName Name006 = Create(ResourceStringDecoder.GetString(508140156));

	public static readonly PdfName Name007 = Create(ResourceStringDecoder.GetString(508140102));

	public static readonly PdfName Name008 = Create(ResourceStringDecoder.GetString(508140112));

	public static readonly PdfName Name009 = Create(ResourceStringDecoder.GetString(508180155));

	public static readonly PdfName Name010 = Create(ResourceStringDecoder.GetString(508120056));

	public static readonly PdfName Name011 = Create(ResourceStringDecoder.GetString(508140125));

	public static readonly PdfName Name012 = Create(ResourceStringDecoder.GetString(508140071));

	public static readonly PdfName Name013 = Create(ResourceStringDecoder.GetString(508140080));

	public static readonly PdfName Name014 = Create(ResourceStringDecoder.GetString(508140089));

	public static readonly PdfName Name015 = Create(ResourceStringDecoder.GetString(508140052));

	public static readonly PdfName Name016 = Create(ResourceStringDecoder.GetString(508140259));

	public static readonly PdfName Name017 = Create(ResourceStringDecoder.GetString(508140272));

	public static readonly PdfName Name018 = Create(ResourceStringDecoder.GetString(508140225));

	public static readonly PdfName Name019 = Create(ResourceStringDecoder.GetString(508140236));

	public static readonly PdfName Name020 = Create(ResourceStringDecoder.GetString(508140198));

	public static readonly PdfName Name021 = Create(ResourceStringDecoder.GetString(508140218));

	public static readonly PdfName Name022 = Create(ResourceStringDecoder.GetString(508140174));

	public static readonly PdfName Name023 = Create(ResourceStringDecoder.GetString(508134756));

	public static readonly PdfName Name024 = Create(ResourceStringDecoder.GetString(508134781));

	public static readonly PdfName Name025 = Create(ResourceStringDecoder.GetString(508134737));

	public static readonly PdfName Name026 = Create(ResourceStringDecoder.GetString(508134691));

	public static readonly PdfName Name027 = Create(ResourceStringDecoder.GetString(508134710));

	public static readonly PdfName Name028 = Create(ResourceStringDecoder.GetString(508134658));

	public static readonly PdfName Name029 = Create(ResourceStringDecoder.GetString(508134670));

	public static readonly PdfName Name030 = Create(ResourceStringDecoder.GetString(508134679));

	public static readonly PdfName Name031 = Create(ResourceStringDecoder.GetString(508134892));

	public static readonly PdfName Name032 = Create(ResourceStringDecoder.GetString(508134904));

	public static readonly PdfName Name033 = Create(ResourceStringDecoder.GetString(508134850));

	public static readonly PdfName Name034 = Create(ResourceStringDecoder.GetString(508134860));

	public static readonly PdfName Name035 = Create(ResourceStringDecoder.GetString(508134871));

	public static readonly PdfName Name036 = Create(ResourceStringDecoder.GetString(508134817));

	public static readonly PdfName Name037 = Create(ResourceStringDecoder.GetString(508134830));

	public static readonly PdfName Name038 = Create(ResourceStringDecoder.GetString(508134842));

	public static readonly PdfName Name039 = Create(ResourceStringDecoder.GetString(508134788));

	public static readonly PdfName Name040 = Create(ResourceStringDecoder.GetString(508134804));

	public static readonly PdfName Name041 = Create(ResourceStringDecoder.GetString(508134501));

	public static readonly PdfName Name042 = Create(ResourceStringDecoder.GetString(508134466));

	public static readonly PdfName Name043 = Create(ResourceStringDecoder.GetString(508134484));

	public static readonly PdfName Name044 = Create(ResourceStringDecoder.GetString(508134493));

	public static readonly PdfName Name045 = Create(ResourceStringDecoder.GetString(508134439));

	public static readonly PdfName Name046 = Create(ResourceStringDecoder.GetString(508134451));

	public static readonly PdfName Name047 = Create(ResourceStringDecoder.GetString(508134400));

	public static readonly PdfName Name048 = Create(ResourceStringDecoder.GetString(508134417));

	public static readonly PdfName Name049 = Create(ResourceStringDecoder.GetString(508134627));

	public static readonly PdfName Name050 = Create(ResourceStringDecoder.GetString(508134643));

	public static readonly PdfName Name051 = Create(ResourceStringDecoder.GetString(508134592));

	public static readonly PdfName Name052 = Create(ResourceStringDecoder.GetString(508134604));

	public static readonly PdfName Name053 = Create(ResourceStringDecoder.GetString(508134613));

	public static readonly PdfName Name054 = Create(ResourceStringDecoder.GetString(508134623));

	public static readonly PdfName Name055 = Create(ResourceStringDecoder.GetString(508252955));

	public static readonly PdfName Name056 = Create(ResourceStringDecoder.GetString(508261783));

	public static readonly PdfName Name057 = Create(ResourceStringDecoder.GetString(508256333));

	public static readonly PdfName Name058 = Create(ResourceStringDecoder.GetString(508134576));

	public static readonly PdfName Name059 = Create(ResourceStringDecoder.GetString(508134591));

	public static readonly PdfName Name060 = Create(ResourceStringDecoder.GetString(508134537));

	public static readonly PdfName Name061 = Create(ResourceStringDecoder.GetString(508134550));

	public static readonly PdfName Name062 = Create(ResourceStringDecoder.GetString(508135269));

	public static readonly PdfName Name063 = Create(ResourceStringDecoder.GetString(508135278));

	public static readonly PdfName Name064 = Create(ResourceStringDecoder.GetString(508135291));

	public static readonly PdfName Name065 = Create(ResourceStringDecoder.GetString(508135247));

	public static readonly PdfName Name066 = Create(ResourceStringDecoder.GetString(508135204));

	public static readonly PdfName Name067 = Create(ResourceStringDecoder.GetString(508135216));

	public static readonly PdfName Name068 = Create(ResourceStringDecoder.GetString(508135227));

	public static readonly PdfName Name069 = Create(ResourceStringDecoder.GetString(508135179));

	public static readonly PdfName Name070 = Create(ResourceStringDecoder.GetString(508135192));

	public static readonly PdfName Name071 = Create(ResourceStringDecoder.GetString(508159166));

	public static readonly PdfName Name072 = Create(ResourceStringDecoder.GetString(508135399));

	public static readonly PdfName Name073 = Create(ResourceStringDecoder.GetString(508135416));

	public static readonly PdfName Name074 = Create(ResourceStringDecoder.GetString(508135374));

	public static readonly PdfName Name075 = Create(ResourceStringDecoder.GetString(508135389));

	public static readonly PdfName Name076 = Create(ResourceStringDecoder.GetString(508135344));

	public static readonly PdfName Name077 = Create(ResourceStringDecoder.GetString(508135300));

	public static readonly PdfName Name078 = Create(ResourceStringDecoder.GetString(508135316));

	public static readonly PdfName Name079 = Create(ResourceStringDecoder.GetString(508135014));

	public static readonly PdfName Name080 = Create(ResourceStringDecoder.GetString(508135026));

	public static readonly PdfName Name081 = Create(ResourceStringDecoder.GetString(508135037));

	public static readonly PdfName Name082 = Create(ResourceStringDecoder.GetString(508134982));

	public static readonly PdfName Name083 = Create(ResourceStringDecoder.GetString(508134995));

	public static readonly PdfName Name084 = Create(ResourceStringDecoder.GetString(508135004));

	public static readonly PdfName Name085 = Create(ResourceStringDecoder.GetString(508134949));

	public static readonly PdfName Name086 = Create(ResourceStringDecoder.GetString(508134959));

	public static readonly PdfName Name087 = Create(ResourceStringDecoder.GetString(508134974));

	public static readonly PdfName Name088 = Create(ResourceStringDecoder.GetString(508134933));

	public static readonly PdfName Name089 = Create(ResourceStringDecoder.GetString(508135149));

	public static readonly PdfName Name090 = Create(ResourceStringDecoder.GetString(508241785));

	public static readonly PdfName Name091 = Create(ResourceStringDecoder.GetString(508135167));

	public static readonly PdfName Name092 = Create(ResourceStringDecoder.GetString(508135112));

	public static readonly PdfName Name093 = Create(ResourceStringDecoder.GetString(508135127));

	public static readonly PdfName Name094 = Create(ResourceStringDecoder.GetString(508135080));

	public static readonly PdfName Name095 = Create(ResourceStringDecoder.GetString(508135095));

	public static readonly PdfName Name096 = Create(ResourceStringDecoder.GetString(508135043));

	public static readonly PdfName Name097 = Create(ResourceStringDecoder.GetString(508135060));

	public static readonly PdfName Name098 = Create(ResourceStringDecoder.GetString(508133733));

	public static readonly PdfName Name099 = Create(ResourceStringDecoder.GetString(508133742));

	public static readonly PdfName Name100 = Create(ResourceStringDecoder.GetString(508133753));

	public static readonly PdfName Name101 = Create(ResourceStringDecoder.GetString(508133702));

	public static readonly PdfName Name102 = Create(ResourceStringDecoder.GetString(508133720));

	public static readonly PdfName Name103 = Create(ResourceStringDecoder.GetString(508133674));

	public static readonly PdfName Name104 = Create(ResourceStringDecoder.GetString(508133632));

	public static readonly PdfName Name105 = Create(ResourceStringDecoder.GetString(508133643));

	public static readonly PdfName Name106 = Create(ResourceStringDecoder.GetString(508133656));

	public static readonly PdfName Name107 = Create(ResourceStringDecoder.GetString(508164641));

	public static readonly PdfName Name108 = Create(ResourceStringDecoder.GetString(508133867));

	public static readonly PdfName Name109 = Create(ResourceStringDecoder.GetString(508133876));

	public static readonly PdfName Name110 = Create(ResourceStringDecoder.GetString(508157703));

	public static readonly PdfName Name111 = Create(ResourceStringDecoder.GetString(508133886));

	public static readonly PdfName Name112 = Create(ResourceStringDecoder.GetString(508109875));

	public static readonly PdfName Name113 = Create(ResourceStringDecoder.GetString(508133838));

	public static readonly PdfName Name114 = Create(ResourceStringDecoder.GetString(508133847));

	public static readonly PdfName Name115 = Create(ResourceStringDecoder.GetString(508133792));

	public static readonly PdfName Name116 = Create(ResourceStringDecoder.GetString(508133801));

	public static readonly PdfName Name117 = Create(ResourceStringDecoder.GetString(508133810));

	public static readonly PdfName Name118 = Create(ResourceStringDecoder.GetString(508133760));

	public static readonly PdfName Name119 = Create(ResourceStringDecoder.GetString(508156918));

	public static readonly PdfName Name120 = Create(ResourceStringDecoder.GetString(508133773));

	public static readonly PdfName Name121 = Create(ResourceStringDecoder.GetString(508133783));

	public static readonly PdfName Name122 = Create(ResourceStringDecoder.GetString(508133477));

	public static readonly PdfName Name123 = Create(ResourceStringDecoder.GetString(508133498));

	public static readonly PdfName Name124 = Create(ResourceStringDecoder.GetString(508133451));

	public static readonly PdfName Name125 = Create(ResourceStringDecoder.GetString(508133463));

	public static readonly PdfName Name126 = Create(ResourceStringDecoder.GetString(508133413));

	public static readonly PdfName Name127 = Create(ResourceStringDecoder.GetString(508133428));

	public static readonly PdfName Name128 = Create(ResourceStringDecoder.GetString(508133385));

	public static readonly PdfName Name129 = Create(ResourceStringDecoder.GetString(508133398));

	public static readonly PdfName Name130 = Create(ResourceStringDecoder.GetString(508133609));

	public static readonly PdfName Name131 = Create(ResourceStringDecoder.GetString(508133620));

	public static readonly PdfName Name132 = Create(ResourceStringDecoder.GetString(508133568));

	public static readonly PdfName Name133 = Create(ResourceStringDecoder.GetString(508133577));

	public static readonly PdfName Name134 = Create(ResourceStringDecoder.GetString(508133587));

	public static readonly PdfName Name135 = Create(ResourceStringDecoder.GetString(508133597));

	public static readonly PdfName Name136 = Create(ResourceStringDecoder.GetString(508133542));

	public static readonly PdfName Name137 = Create(ResourceStringDecoder.GetString(508133557));

	public static readonly PdfName Name138 = Create(ResourceStringDecoder.GetString(508133505));

	public static readonly PdfName Name139 = Create(ResourceStringDecoder.GetString(508133514));

	public static readonly PdfName Name140 = Create(ResourceStringDecoder.GetString(508133533));

	public static readonly PdfName Name141 = Create(ResourceStringDecoder.GetString(508134256));

	public static readonly PdfName Name142 = Create(ResourceStringDecoder.GetString(508134269));

	public static readonly PdfName Name143 = Create(ResourceStringDecoder.GetString(508134225));

	public static readonly PdfName Name144 = Create(ResourceStringDecoder.GetString(508134179));

	public static readonly PdfName Name145 = Create(ResourceStringDecoder.GetString(508134192));

	public static readonly PdfName Name146 = Create(ResourceStringDecoder.GetString(508134201));

	public static readonly PdfName Name147 = Create(ResourceStringDecoder.GetString(508134155));

	public static readonly PdfName Name148 = Create(ResourceStringDecoder.GetString(508164614));

	public static readonly PdfName Name149 = Create(ResourceStringDecoder.GetString(508134170));

	public static readonly PdfName Name150 = Create(ResourceStringDecoder.GetString(508134371));

	public static readonly PdfName Name151 = Create(ResourceStringDecoder.GetString(508134382));

	public static readonly PdfName Name152 = Create(ResourceStringDecoder.GetString(508134399));

	public static readonly PdfName Name153 = Create(ResourceStringDecoder.GetString(508134349));

	public static readonly PdfName Name154 = Create(ResourceStringDecoder.GetString(508134367));

	public static readonly PdfName Name155 = Create(ResourceStringDecoder.GetString(508134319));

	public static readonly PdfName Name156 = Create(ResourceStringDecoder.GetString(508134274));

	public static readonly PdfName Name157 = Create(ResourceStringDecoder.GetString(508134292));

	public static readonly PdfName Name158 = Create(ResourceStringDecoder.GetString(508133988));

	public static readonly PdfName Name159 = Create(ResourceStringDecoder.GetString(508134000));

	public static readonly PdfName Name160 = Create(ResourceStringDecoder.GetString(508133952));

	public static readonly PdfName Name161 = Create(ResourceStringDecoder.GetString(508133969));

	public static readonly PdfName Name162 = Create(ResourceStringDecoder.GetString(508133921));

	public static readonly PdfName Name163 = Create(ResourceStringDecoder.GetString(508242861));

	public static readonly PdfName Name164 = Create(ResourceStringDecoder.GetString(508133934));

	public static readonly PdfName Name165 = Create(ResourceStringDecoder.GetString(508133891));

	public static readonly PdfName Name166 = Create(ResourceStringDecoder.GetString(508133904));

	public static readonly PdfName Name167 = Create(ResourceStringDecoder.GetString(508133918));

	public static readonly PdfName Name168 = Create(ResourceStringDecoder.GetString(508134127));

	public static readonly PdfName Name169 = Create(ResourceStringDecoder.GetString(508134084));

	public static readonly PdfName Name170 = Create(ResourceStringDecoder.GetString(508134103));

	public static readonly PdfName Name171 = Create(ResourceStringDecoder.GetString(508134053));

	public static readonly PdfName Name172 = Create(ResourceStringDecoder.GetString(508134068));

	public static readonly PdfName Name173 = Create(ResourceStringDecoder.GetString(508134017));

	public static readonly PdfName Name174 = Create(ResourceStringDecoder.GetString(508134029));

	public static readonly PdfName Name175 = Create(ResourceStringDecoder.GetString(508134038));

	public static readonly PdfName Name176 = Create(ResourceStringDecoder.GetString(508136800));

	public static readonly PdfName Name177 = Create(ResourceStringDecoder.GetString(508136811));

	public static readonly PdfName Name178 = Create(ResourceStringDecoder.GetString(508101016));

	public static readonly PdfName Name179 = Create(ResourceStringDecoder.GetString(508136830));

	public static readonly PdfName Name180 = Create(ResourceStringDecoder.GetString(508136784));

	public static readonly PdfName Name181 = Create(ResourceStringDecoder.GetString(508136798));

	public static readonly PdfName Name182 = Create(ResourceStringDecoder.GetString(508136746));

	public static readonly PdfName Name183 = Create(ResourceStringDecoder.GetString(508136755));

	public static readonly PdfName Name184 = Create(ResourceStringDecoder.GetString(508081742));

	public static readonly PdfName Name185 = Create(ResourceStringDecoder.GetString(508136764));

	public static readonly PdfName Name186 = Create(ResourceStringDecoder.GetString(508136709));

	public static readonly PdfName Name187 = Create(ResourceStringDecoder.GetString(508136930));

	public static readonly PdfName Name188 = Create(ResourceStringDecoder.GetString(508136943));

	public static readonly PdfName Name189 = Create(ResourceStringDecoder.GetString(508136956));

	public static readonly PdfName Name190 = Create(ResourceStringDecoder.GetString(508136903));

	public static readonly PdfName Name191 = Create(ResourceStringDecoder.GetString(508164836));

	public static readonly PdfName Name192 = Create(ResourceStringDecoder.GetString(508136919));

	public static readonly PdfName Name193 = Create(ResourceStringDecoder.GetString(508136869));

	public static readonly PdfName Name194 = Create(ResourceStringDecoder.GetString(508136882));

	public static readonly PdfName Name195 = Create(ResourceStringDecoder.GetString(508279965));

	public static readonly PdfName Name196 = Create(ResourceStringDecoder.GetString(508136836));

	public static readonly PdfName Name197 = Create(ResourceStringDecoder.GetString(508136854));

	public static readonly PdfName Name198 = Create(ResourceStringDecoder.GetString(508136559));

	public static readonly PdfName Name199 = Create(ResourceStringDecoder.GetString(508136513));

	public static readonly PdfName Name200 = Create(ResourceStringDecoder.GetString(508136530));

	public static readonly PdfName Name201 = Create(ResourceStringDecoder.GetString(508136485));

	public static readonly PdfName Name202 = Create(ResourceStringDecoder.GetString(508136507));

	public static readonly PdfName Name203 = Create(ResourceStringDecoder.GetString(508136454));

	public static readonly PdfName Name204 = Create(ResourceStringDecoder.GetString(508136468));

	public static readonly PdfName Name205 = Create(ResourceStringDecoder.GetString(508136673));

	public static readonly PdfName Name206 = Create(ResourceStringDecoder.GetString(508136684));

	public static readonly PdfName Name207 = Create(ResourceStringDecoder.GetString(508136644));

	public static readonly PdfName Name208 = Create(ResourceStringDecoder.GetString(508136656));

	public static readonly PdfName Name209 = Create(ResourceStringDecoder.GetString(508136608));

	public static readonly PdfName Name210 = Create(ResourceStringDecoder.GetString(508136625));

	public static readonly PdfName Name211 = Create(ResourceStringDecoder.GetString(508136578));

	public static readonly PdfName Name212 = Create(ResourceStringDecoder.GetString(508136592));

	public static readonly PdfName Name213 = Create(ResourceStringDecoder.GetString(508137312));

	public static readonly PdfName Name214 = Create(ResourceStringDecoder.GetString(508137329));

	public static readonly PdfName Name215 = Create(ResourceStringDecoder.GetString(508137343));

	public static readonly PdfName Name216 = Create(ResourceStringDecoder.GetString(508137296));

	public static readonly PdfName Name217 = Create(ResourceStringDecoder.GetString(508137250));

	public static readonly PdfName Name218 = Create(ResourceStringDecoder.GetString(508137260));

	public static readonly PdfName Name219 = Create(ResourceStringDecoder.GetString(508137217));

	public static readonly PdfName Name220 = Create(ResourceStringDecoder.GetString(508137236));

	public static readonly PdfName Name221 = Create(ResourceStringDecoder.GetString(508179420));

	public static readonly PdfName Name222 = Create(ResourceStringDecoder.GetString(508137446));

	public static readonly PdfName Name223 = Create(ResourceStringDecoder.GetString(508137457));

	public static readonly PdfName Name224 = Create(ResourceStringDecoder.GetString(508166851));

	public static readonly PdfName Name225 = Create(ResourceStringDecoder.GetString(508137415));

	public static readonly PdfName Name226 = Create(ResourceStringDecoder.GetString(508137428));

	public static readonly PdfName Name227 = Create(ResourceStringDecoder.GetString(508137378));

	public static readonly PdfName Name228 = Create(ResourceStringDecoder.GetString(508137397));

	public static readonly PdfName Name229 = Create(ResourceStringDecoder.GetString(508137348));

	public static readonly PdfName Name230 = Create(ResourceStringDecoder.GetString(508137371));

	public static readonly PdfName Name231 = Create(ResourceStringDecoder.GetString(508137064));

	public static readonly PdfName Name232 = Create(ResourceStringDecoder.GetString(508137077));

	public static readonly PdfName Name233 = Create(ResourceStringDecoder.GetString(508137087));

	public static readonly PdfName Name234 = Create(ResourceStringDecoder.GetString(508159779));

	public static readonly PdfName Name235 = Create(ResourceStringDecoder.GetString(508137036));

	public static readonly PdfName Name236 = Create(ResourceStringDecoder.GetString(508137045));

	public static readonly PdfName Name237 = Create(ResourceStringDecoder.GetString(508136993));

	public static readonly PdfName Name238 = Create(ResourceStringDecoder.GetString(508137002));

	public static readonly PdfName Name239 = Create(ResourceStringDecoder.GetString(508137014));

	public static readonly PdfName Name240 = Create(ResourceStringDecoder.GetString(508137023));

	public static readonly PdfName Name241 = Create(ResourceStringDecoder.GetString(508136969));

	public static readonly PdfName Name242 = Create(ResourceStringDecoder.GetString(508136982));

	public static readonly PdfName Name243 = Create(ResourceStringDecoder.GetString(508137200));

	public static readonly PdfName Name244 = Create(ResourceStringDecoder.GetString(508137161));

	public static readonly PdfName Name245 = Create(ResourceStringDecoder.GetString(508137171));

	public static readonly PdfName Name246 = Create(ResourceStringDecoder.GetString(508137180));

	public static readonly PdfName Name247 = Create(ResourceStringDecoder.GetString(508137125));

	public static readonly PdfName Name248 = Create(ResourceStringDecoder.GetString(508137133));

	public static readonly PdfName Name249 = Create(ResourceStringDecoder.GetString(508137151));

	public static readonly PdfName Name250 = Create(ResourceStringDecoder.GetString(508137096));

	public static readonly PdfName Name251 = Create(ResourceStringDecoder.GetString(508137106));

	public static readonly PdfName Name252 = Create(ResourceStringDecoder.GetString(508137119));

	public static readonly PdfName Name253 = Create(ResourceStringDecoder.GetString(508135784));

	public static readonly PdfName Name254 = Create(ResourceStringDecoder.GetString(508135803));

	public static readonly PdfName Name255 = Create(ResourceStringDecoder.GetString(508135759));

	public static readonly PdfName Name256 = Create(ResourceStringDecoder.GetString(508135772));

	public static readonly PdfName Name257 = Create(ResourceStringDecoder.GetString(508135731));

	public static readonly PdfName Name258 = Create(ResourceStringDecoder.GetString(508135682));

	public static readonly PdfName Name259 = Create(ResourceStringDecoder.GetString(508135696));

	public static readonly PdfName Name260 = Create(ResourceStringDecoder.GetString(508135910));

	public static readonly PdfName Name261 = Create(ResourceStringDecoder.GetString(508135933));

	public static readonly PdfName Name262 = Create(ResourceStringDecoder.GetString(508135879));

	public static readonly PdfName Name263 = Create(ResourceStringDecoder.GetString(508135895));

	public static readonly PdfName Name264 = Create(ResourceStringDecoder.GetString(508153464));

	public static readonly PdfName Name265 = Create(ResourceStringDecoder.GetString(508135848));

	public static readonly PdfName Name266 = Create(ResourceStringDecoder.GetString(508135862));

	public static readonly PdfName Name267 = Create(ResourceStringDecoder.GetString(508135871));

	public static readonly PdfName Name268 = Create(ResourceStringDecoder.GetString(508135818));

	public static readonly PdfName Name269 = Create(ResourceStringDecoder.GetString(508135524));

	public static readonly PdfName Name270 = Create(ResourceStringDecoder.GetString(508135543));

	public static readonly PdfName Name271 = Create(ResourceStringDecoder.GetString(508135491));

	public static readonly PdfName Name272 = Create(ResourceStringDecoder.GetString(508135505));

	public static readonly PdfName Name273 = Create(ResourceStringDecoder.GetString(508135457));

	public static readonly PdfName Name274 = Create(ResourceStringDecoder.GetString(508135470));

	public static readonly PdfName Name275 = Create(ResourceStringDecoder.GetString(508135425));

	public static readonly PdfName Name276 = Create(ResourceStringDecoder.GetString(508135439));

	public static readonly PdfName Name277 = Create(ResourceStringDecoder.GetString(508135452));

	public static readonly PdfName Name278 = Create(ResourceStringDecoder.GetString(508135662));

	public static readonly PdfName Name279 = Create(ResourceStringDecoder.GetString(508135675));

	public static readonly PdfName Name280 = Create(ResourceStringDecoder.GetString(508135625));

	public static readonly PdfName Name281 = Create(ResourceStringDecoder.GetString(508135642));

	public static readonly PdfName Name282 = Create(ResourceStringDecoder.GetString(508135599));

	public static readonly PdfName Name283 = Create(ResourceStringDecoder.GetString(508135615));

	public static readonly PdfName Name284 = Create(ResourceStringDecoder.GetString(508179356));

	public static readonly PdfName Name285 = Create(ResourceStringDecoder.GetString(508135559));

	public static readonly PdfName Name286 = Create(ResourceStringDecoder.GetString(508135568));

	public static readonly PdfName Name287 = Create(ResourceStringDecoder.GetString(508135583));

	public static readonly PdfName Name288 = Create(ResourceStringDecoder.GetString(508136300));

	public static readonly PdfName Name289 = Create(ResourceStringDecoder.GetString(508136313));

	public static readonly PdfName Name290 = Create(ResourceStringDecoder.GetString(508136270));

	public static readonly PdfName Name291 = Create(ResourceStringDecoder.GetString(508136285));

	public static readonly PdfName Name292 = Create(ResourceStringDecoder.GetString(508136234));

	public static readonly PdfName Name293 = Create(ResourceStringDecoder.GetString(508136248));

	public static readonly PdfName Name294 = Create(ResourceStringDecoder.GetString(508136204));

	public static readonly PdfName Name295 = Create(ResourceStringDecoder.GetString(508136217));

	public static readonly PdfName Name296 = Create(ResourceStringDecoder.GetString(508136425));

	public static readonly PdfName Name297 = Create(ResourceStringDecoder.GetString(508110044));

	public static readonly PdfName Name298 = Create(ResourceStringDecoder.GetString(508136437));

	public static readonly PdfName Name299 = Create(ResourceStringDecoder.GetString(508136389));

	public static readonly PdfName Name300 = Create(ResourceStringDecoder.GetString(508136405));

	public static readonly PdfName Name301 = Create(ResourceStringDecoder.GetString(508136414));

	public static readonly PdfName Name302 = Create(ResourceStringDecoder.GetString(508136360));

	public static readonly PdfName Name303 = Create(ResourceStringDecoder.GetString(508136371));

	public static readonly PdfName Name304 = Create(ResourceStringDecoder.GetString(508136383));

	public static readonly PdfName Name305 = Create(ResourceStringDecoder.GetString(508136331));

	public static readonly PdfName Name306 = Create(ResourceStringDecoder.GetString(508136342));

	public static readonly PdfName Name307 = Create(ResourceStringDecoder.GetString(508136033));

	public static readonly PdfName Name308 = Create(ResourceStringDecoder.GetString(508136044));

	public static readonly PdfName Name309 = Create(ResourceStringDecoder.GetString(508136060));

	public static readonly PdfName Name310 = Create(ResourceStringDecoder.GetString(508136013));

	public static readonly PdfName Name311 = Create(ResourceStringDecoder.GetString(508136022));

	public static readonly PdfName Name312 = Create(ResourceStringDecoder.GetString(508136031));

	public static readonly PdfName Name313 = Create(ResourceStringDecoder.GetString(508135979));

	public static readonly PdfName Name314 = Create(ResourceStringDecoder.GetString(508135997));

	public static readonly PdfName Name315 = Create(ResourceStringDecoder.GetString(508135942));

	public static readonly PdfName Name316 = Create(ResourceStringDecoder.GetString(508135956));

	public static readonly PdfName Name317 = Create(ResourceStringDecoder.GetString(508156739));

	public static readonly PdfName Name318 = Create(ResourceStringDecoder.GetString(508135967));

	public static readonly PdfName Name319 = Create(ResourceStringDecoder.GetString(508136180));

	public static readonly PdfName Name320 = Create(ResourceStringDecoder.GetString(508136133));

	public static readonly PdfName Name321 = Create(ResourceStringDecoder.GetString(508136151));

	public static readonly PdfName Name322 = Create(ResourceStringDecoder.GetString(508136102));

	public static readonly PdfName Name323 = Create(ResourceStringDecoder.GetString(508136118));

	public static readonly PdfName Name324 = Create(ResourceStringDecoder.GetString(508136070));

	public static readonly PdfName Name325 = Create(ResourceStringDecoder.GetString(508156788));

	public static readonly PdfName Name326 = Create(ResourceStringDecoder.GetString(508136087));

	public static readonly PdfName Name327 = Create(ResourceStringDecoder.GetString(508147048));

	public static readonly PdfName Name328 = Create(ResourceStringDecoder.GetString(508147066));

	public static readonly PdfName Name329 = Create(ResourceStringDecoder.GetString(508147015));

	public static readonly PdfName Name330 = Create(ResourceStringDecoder.GetString(508147032));

	public static readonly PdfName Name331 = Create(ResourceStringDecoder.GetString(508146979));

	public static readonly PdfName Name332 = Create(ResourceStringDecoder.GetString(508146994));

	public static readonly PdfName Name333 = Create(ResourceStringDecoder.GetString(508146953));

	public static readonly PdfName Name334 = Create(ResourceStringDecoder.GetString(508146968));

	public static readonly PdfName Name335 = Create(ResourceStringDecoder.GetString(508147175));

	public static readonly PdfName Name336 = Create(ResourceStringDecoder.GetString(508147197));

	public static readonly PdfName Name337 = Create(ResourceStringDecoder.GetString(508147158));

	public static readonly PdfName Name338 = Create(ResourceStringDecoder.GetString(508147167));

	public static readonly PdfName Name339 = Create(ResourceStringDecoder.GetString(508147117));

	public static readonly PdfName Name340 = Create(ResourceStringDecoder.GetString(508147126));

	public static readonly PdfName Name341 = Create(ResourceStringDecoder.GetString(508147073));

	public static readonly PdfName Name342 = Create(ResourceStringDecoder.GetString(508147088));

	public static readonly PdfName Name343 = Create(ResourceStringDecoder.GetString(508146785));

	public static readonly PdfName Name344 = Create(ResourceStringDecoder.GetString(508146800));

	public static readonly PdfName Name345 = Create(ResourceStringDecoder.GetString(508146752));

	public static readonly PdfName Name346 = Create(ResourceStringDecoder.GetString(508164660));

	public static readonly PdfName Name347 = Create(ResourceStringDecoder.GetString(508115287));

	public static readonly PdfName Name348 = Create(ResourceStringDecoder.GetString(508146771));

	public static readonly PdfName Name349 = Create(ResourceStringDecoder.GetString(508146738));

	public static readonly PdfName Name350 = Create(ResourceStringDecoder.GetString(508146749));

	public static readonly PdfName Name351 = Create(ResourceStringDecoder.GetString(508146702));

	public static readonly PdfName Name352 = Create(ResourceStringDecoder.GetString(508146715));

	public static readonly PdfName Name353 = Create(ResourceStringDecoder.GetString(508146919));

	public static readonly PdfName Name354 = Create(ResourceStringDecoder.GetString(508146931));

	public static readonly PdfName Name355 = Create(ResourceStringDecoder.GetString(508146943));

	public static readonly PdfName Name356 = Create(ResourceStringDecoder.GetString(508146891));

	public static readonly PdfName Name357 = Create(ResourceStringDecoder.GetString(508146904));

	public static readonly PdfName Name358 = Create(ResourceStringDecoder.GetString(508146856));

	public static readonly PdfName Name359 = Create(ResourceStringDecoder.GetString(508166823));

	public static readonly PdfName Name360 = Create(ResourceStringDecoder.GetString(508166832));

	public static readonly PdfName Name361 = Create(ResourceStringDecoder.GetString(508166841));

	public static readonly PdfName Name362 = Create(ResourceStringDecoder.GetString(508166786));

	public static readonly PdfName Name363 = Create(ResourceStringDecoder.GetString(508166795));

	public static readonly PdfName Name364 = Create(ResourceStringDecoder.GetString(508166804));

	public static readonly PdfName Name365 = Create(ResourceStringDecoder.GetString(508146864));

	public static readonly PdfName Name366 = Create(ResourceStringDecoder.GetString(508146819));

	public static readonly PdfName Name367 = Create(ResourceStringDecoder.GetString(508146838));

	public static readonly PdfName Name368 = Create(ResourceStringDecoder.GetString(508147558));

	public static readonly PdfName Name369 = Create(ResourceStringDecoder.GetString(508147571));

	public static readonly PdfName Name370 = Create(ResourceStringDecoder.GetString(508147521));

	public static readonly PdfName Name371 = Create(ResourceStringDecoder.GetString(508147534));

	public static readonly PdfName Name372 = Create(ResourceStringDecoder.GetString(508147545));

	public static readonly PdfName Name373 = Create(ResourceStringDecoder.GetString(508147494));

	public static readonly PdfName Name374 = Create(ResourceStringDecoder.GetString(508147512));

	public static readonly PdfName Name375 = Create(ResourceStringDecoder.GetString(508147466));

	public static readonly PdfName Name376 = Create(ResourceStringDecoder.GetString(508147485));

	public static readonly PdfName Name377 = Create(ResourceStringDecoder.GetString(508147693));

	public static readonly PdfName Name378 = Create(ResourceStringDecoder.GetString(508147702));

	public static readonly PdfName Name379 = Create(ResourceStringDecoder.GetString(508147648));

	public static readonly PdfName Name380 = Create(ResourceStringDecoder.GetString(508147658));

	public static readonly PdfName Name381 = Create(ResourceStringDecoder.GetString(508120000));

	public static readonly PdfName Name382 = Create(ResourceStringDecoder.GetString(508147668));

	public static readonly PdfName Name383 = Create(ResourceStringDecoder.GetString(508147677));

	public static readonly PdfName Name384 = Create(ResourceStringDecoder.GetString(508147628));

	public static readonly PdfName Name385 = Create(ResourceStringDecoder.GetString(508147637));

	public static readonly PdfName Name386 = Create(ResourceStringDecoder.GetString(508109845));

	public static readonly PdfName Name387 = Create(ResourceStringDecoder.GetString(508151291));

	public static readonly PdfName Name388 = Create(ResourceStringDecoder.GetString(508147647));

	public static readonly PdfName Name389 = Create(ResourceStringDecoder.GetString(508147600));

	public static readonly PdfName Name390 = Create(ResourceStringDecoder.GetString(508147297));

	public static readonly PdfName Name391 = Create(ResourceStringDecoder.GetString(508147309));

	public static readonly PdfName Name392 = Create(ResourceStringDecoder.GetString(508147321));

	public static readonly PdfName Name393 = Create(ResourceStringDecoder.GetString(508164651));

	public static readonly PdfName Name394 = Create(ResourceStringDecoder.GetString(508147273));

	public static readonly PdfName Name395 = Create(ResourceStringDecoder.GetString(508147290));

	public static readonly PdfName Name396 = Create(ResourceStringDecoder.GetString(508147236));

	public static readonly PdfName Name397 = Create(ResourceStringDecoder.GetString(508147245));

	public static readonly PdfName Name398 = Create(ResourceStringDecoder.GetString(508147259));

	public static readonly PdfName Name399 = Create(ResourceStringDecoder.GetString(508147207));

	public static readonly PdfName Name400 = Create(ResourceStringDecoder.GetString(508147221));

	public static readonly PdfName Name401 = Create(ResourceStringDecoder.GetString(508147424));

	public static readonly PdfName Name402 = Create(ResourceStringDecoder.GetString(508147437));

	public static readonly PdfName Name403 = Create(ResourceStringDecoder.GetString(508147455));

	public static readonly PdfName Name404 = Create(ResourceStringDecoder.GetString(508147401));

	public static readonly PdfName Name405 = Create(ResourceStringDecoder.GetString(508147415));

	public static readonly PdfName Name406 = Create(ResourceStringDecoder.GetString(508147364));

	public static readonly PdfName Name407 = Create(ResourceStringDecoder.GetString(508147382));

	public static readonly PdfName Name408 = Create(ResourceStringDecoder.GetString(508147328));

	public static readonly PdfName Name409 = Create(ResourceStringDecoder.GetString(508156718));

	public static readonly PdfName Name410 = Create(ResourceStringDecoder.GetString(508147340));

	public static readonly PdfName Name411 = Create(ResourceStringDecoder.GetString(508147349));

	public static readonly PdfName Name412 = Create(ResourceStringDecoder.GetString(508146022));

	public static readonly PdfName Name413 = Create(ResourceStringDecoder.GetString(508146040));

	public static readonly PdfName Name414 = Create(ResourceStringDecoder.GetString(508145995));

	public static readonly PdfName Name415 = Create(ResourceStringDecoder.GetString(508146011));

	public static readonly PdfName Name416 = Create(ResourceStringDecoder.GetString(508162520));

	public static readonly PdfName Name417 = Create(ResourceStringDecoder.GetString(508153416));

	public static readonly PdfName Name418 = Create(ResourceStringDecoder.GetString(508145956));

	public static readonly PdfName Name419 = Create(ResourceStringDecoder.GetString(508145971));

	public static readonly PdfName Name420 = Create(ResourceStringDecoder.GetString(508145982));

	public static readonly PdfName Name421 = Create(ResourceStringDecoder.GetString(508109828));

	public static readonly PdfName Name422 = Create(ResourceStringDecoder.GetString(508145928));

	public static readonly PdfName Name423 = Create(ResourceStringDecoder.GetString(508145938));

	public static readonly PdfName Name424 = Create(ResourceStringDecoder.GetString(508145949));

	public static readonly PdfName Name425 = Create(ResourceStringDecoder.GetString(508146156));

	public static readonly PdfName Name426 = Create(ResourceStringDecoder.GetString(508146167));

	public static readonly PdfName Name427 = Create(ResourceStringDecoder.GetString(508146118));

	public static readonly PdfName Name428 = Create(ResourceStringDecoder.GetString(508146137));

	public static readonly PdfName Name429 = Create(ResourceStringDecoder.GetString(508146088));

	public static readonly PdfName Name430 = Create(ResourceStringDecoder.GetString(508146101));

	public static readonly PdfName Name431 = Create(ResourceStringDecoder.GetString(508146050));

	public static readonly PdfName Name432 = Create(ResourceStringDecoder.GetString(508146060));

	public static readonly PdfName Name433 = Create(ResourceStringDecoder.GetString(508146072));

	public static readonly PdfName Name434 = Create(ResourceStringDecoder.GetString(508145761));

	public static readonly PdfName Name435 = Create(ResourceStringDecoder.GetString(508145775));

	public static readonly PdfName Name436 = Create(ResourceStringDecoder.GetString(508145784));

	public static readonly PdfName Name437 = Create(ResourceStringDecoder.GetString(508145733));

	public static readonly PdfName Name438 = Create(ResourceStringDecoder.GetString(508169574));

	public static readonly PdfName Name439 = Create(ResourceStringDecoder.GetString(508145747));

	public static readonly PdfName Name440 = Create(ResourceStringDecoder.GetString(508145697));

	public static readonly PdfName Name441 = Create(ResourceStringDecoder.GetString(508145710));

	public static readonly PdfName Name442 = Create(ResourceStringDecoder.GetString(508145721));

	public static readonly PdfName Name443 = Create(ResourceStringDecoder.GetString(508145670));

	public static readonly PdfName Name444 = Create(ResourceStringDecoder.GetString(508145686));

	public static readonly PdfName Name445 = Create(ResourceStringDecoder.GetString(508145895));

	public static readonly PdfName Name446 = Create(ResourceStringDecoder.GetString(508145909));

	public static readonly PdfName Name447 = Create(ResourceStringDecoder.GetString(508253714));

	public static readonly PdfName Name448 = Create(ResourceStringDecoder.GetString(508145863));

	public static readonly PdfName Name449 = Create(ResourceStringDecoder.GetString(508145874));

	public static readonly PdfName Name450 = Create(ResourceStringDecoder.GetString(508145825));

	public static readonly PdfName Name451 = Create(ResourceStringDecoder.GetString(508145845));

	public static readonly PdfName Name452 = Create(ResourceStringDecoder.GetString(508145854));

	public static readonly PdfName Name453 = Create(ResourceStringDecoder.GetString(508145799));

	public static readonly PdfName Name454 = Create(ResourceStringDecoder.GetString(508145809));

	public static readonly PdfName Name455 = Create(ResourceStringDecoder.GetString(508145819));

	public static readonly PdfName Name456 = Create(ResourceStringDecoder.GetString(508146534));

	public static readonly PdfName Name457 = Create(ResourceStringDecoder.GetString(508253725));

	public static readonly PdfName Name458 = Create(ResourceStringDecoder.GetString(508146547));

	public static readonly PdfName Name459 = Create(ResourceStringDecoder.GetString(508146500));

	public static readonly PdfName Name460 = Create(ResourceStringDecoder.GetString(508146517));

	public static readonly PdfName Name461 = Create(ResourceStringDecoder.GetString(508146470));

	public static readonly PdfName Name462 = Create(ResourceStringDecoder.GetString(508245676));

	public static readonly PdfName Name463 = Create(ResourceStringDecoder.GetString(508285364));

	public static readonly PdfName Name464 = Create(ResourceStringDecoder.GetString(508109913));

	public static readonly PdfName Name465 = Create(ResourceStringDecoder.GetString(508146479));

	public static readonly PdfName Name466 = Create(ResourceStringDecoder.GetString(508146489));

	public static readonly PdfName Name467 = Create(ResourceStringDecoder.GetString(508146449));

	public static readonly PdfName Name468 = Create(ResourceStringDecoder.GetString(508146664));

	public static readonly PdfName Name469 = Create(ResourceStringDecoder.GetString(508146677));

	public static readonly PdfName Name470 = Create(ResourceStringDecoder.GetString(508146628));

	public static readonly PdfName Name471 = Create(ResourceStringDecoder.GetString(508146641));

	public static readonly PdfName Name472 = Create(ResourceStringDecoder.GetString(508146592));

	public static readonly PdfName Name473 = Create(ResourceStringDecoder.GetString(508146608));

	public static readonly PdfName Name474 = Create(ResourceStringDecoder.GetString(508146619));

	public static readonly PdfName Name475 = Create(ResourceStringDecoder.GetString(508146568));

	public static readonly PdfName Name476 = Create(ResourceStringDecoder.GetString(508167209));

	public static readonly PdfName Name477 = Create(ResourceStringDecoder.GetString(508146580));

	public static readonly PdfName Name478 = Create(ResourceStringDecoder.GetString(508146273));

	public static readonly PdfName Name479 = Create(ResourceStringDecoder.GetString(508146288));

	public static readonly PdfName Name480 = Create(ResourceStringDecoder.GetString(508146298));

	public static readonly PdfName Name481 = Create(ResourceStringDecoder.GetString(508146245));

	public static readonly PdfName Name482 = Create(ResourceStringDecoder.GetString(508146255));

	public static readonly PdfName Name483 = Create(ResourceStringDecoder.GetString(508146265));

	public static readonly PdfName Name484 = Create(ResourceStringDecoder.GetString(508146215));

	public static readonly PdfName Name485 = Create(ResourceStringDecoder.GetString(508146230));

	public static readonly PdfName Name486 = Create(ResourceStringDecoder.GetString(508146182));

	public static readonly PdfName Name487 = Create(ResourceStringDecoder.GetString(508146197));

	public static readonly PdfName Name488 = Create(ResourceStringDecoder.GetString(508167263));

	public static readonly PdfName Name489 = Create(ResourceStringDecoder.GetString(508146402));

	public static readonly PdfName Name490 = Create(ResourceStringDecoder.GetString(508146412));

	public static readonly PdfName Name491 = Create(ResourceStringDecoder.GetString(508146431));

	/// <summary>
	/// Name492 and Name494 (two fields below) pass the same resource id to the same decoding path.
	/// They are two distinct objects, yet Equals between them is true and their hashes match, while
	/// a reference comparison between them is false.
	/// </summary>
	public static readonly PdfName Name492 = Create(ResourceStringDecoder.GetString(508039207));

	public static readonly PdfName Name493 = Create(ResourceStringDecoder.GetString(508146376));

	public static readonly PdfName Name494 = Create(ResourceStringDecoder.GetString(508039207));

	public static readonly PdfName Name495 = Create(ResourceStringDecoder.GetString(508146390));

	public static readonly PdfName Name496 = Create(ResourceStringDecoder.GetString(508146340));

	public static readonly PdfName Name497 = Create(ResourceStringDecoder.GetString(508146352));

	public static readonly PdfName Name498 = Create(ResourceStringDecoder.GetString(508146361));

	public static readonly PdfName Name499 = Create(ResourceStringDecoder.GetString(508146309));

	public static readonly PdfName Name500 = Create(ResourceStringDecoder.GetString(508096398));

	public static readonly PdfName Name501 = Create(ResourceStringDecoder.GetString(508146324));

	public static readonly PdfName Name502 = Create(ResourceStringDecoder.GetString(508146333));

	public static readonly PdfName Name503 = Create(ResourceStringDecoder.GetString(508149096));

	public static readonly PdfName Name504 = Create(ResourceStringDecoder.GetString(508149108));

	public static readonly PdfName Name505 = Create(ResourceStringDecoder.GetString(508149056));

	public static readonly PdfName Name506 = Create(ResourceStringDecoder.GetString(508149072));

	public static readonly PdfName Name507 = Create(ResourceStringDecoder.GetString(508149025));

	public static readonly PdfName Name508 = Create(ResourceStringDecoder.GetString(508149041));

	public static readonly PdfName Name509 = Create(ResourceStringDecoder.GetString(508148999));

	public static readonly PdfName Name510 = Create(ResourceStringDecoder.GetString(508149020));

	public static readonly PdfName Name511 = Create(ResourceStringDecoder.GetString(508149228));

	public static readonly PdfName Name512 = Create(ResourceStringDecoder.GetString(508149239));

	public static readonly PdfName Name513 = Create(ResourceStringDecoder.GetString(508149190));

	public static readonly PdfName Name514 = Create(ResourceStringDecoder.GetString(508149199));

	public static readonly PdfName Name515 = Create(ResourceStringDecoder.GetString(508285353));

	public static readonly PdfName Name516 = Create(ResourceStringDecoder.GetString(508149163));

	public static readonly PdfName Name517 = Create(ResourceStringDecoder.GetString(508149179));

	public static readonly PdfName Name518 = Create(ResourceStringDecoder.GetString(508104131));

	public static readonly PdfName Name519 = Create(ResourceStringDecoder.GetString(508149126));

	public static readonly PdfName Name520 = Create(ResourceStringDecoder.GetString(508149136));

	public static readonly PdfName Name521 = Create(ResourceStringDecoder.GetString(508148834));

	public static readonly PdfName Name522 = Create(ResourceStringDecoder.GetString(508148845));

	public static readonly PdfName Name523 = Create(ResourceStringDecoder.GetString(508148807));

	public static readonly PdfName Name524 = Create(ResourceStringDecoder.GetString(508148816));

	public static readonly PdfName Name525 = Create(ResourceStringDecoder.GetString(508148826));

	public static readonly PdfName Name526 = Create(ResourceStringDecoder.GetString(508148778));

	public static readonly PdfName Name527 = Create(ResourceStringDecoder.GetString(508148789));

	public static readonly PdfName Name528 = Create(ResourceStringDecoder.GetString(508148797));

	public static readonly PdfName Name529 = Create(ResourceStringDecoder.GetString(508148743));

	public static readonly PdfName Name530 = Create(ResourceStringDecoder.GetString(508148754));

	public static readonly PdfName Name531 = Create(ResourceStringDecoder.GetString(508148767));

	public static readonly PdfName Name532 = Create(ResourceStringDecoder.GetString(508148968));

	public static readonly PdfName Name533 = Create(ResourceStringDecoder.GetString(508148978));

	public static readonly PdfName Name534 = Create(ResourceStringDecoder.GetString(508148989));

	public static readonly PdfName Name535 = Create(ResourceStringDecoder.GetString(508148936));

	public static readonly PdfName Name536 = Create(ResourceStringDecoder.GetString(508148955));

	public static readonly PdfName Name537 = Create(ResourceStringDecoder.GetString(508148902));

	public static readonly PdfName Name538 = Create(ResourceStringDecoder.GetString(508148914));

	public static readonly PdfName Name539 = Create(ResourceStringDecoder.GetString(508148923));

	public static readonly PdfName Name540 = Create(ResourceStringDecoder.GetString(508148869));

	public static readonly PdfName Name541 = Create(ResourceStringDecoder.GetString(508148885));

	public static readonly PdfName Name542 = Create(ResourceStringDecoder.GetString(508148894));

	public static readonly PdfName Name543 = Create(ResourceStringDecoder.GetString(508286910));

	public static readonly PdfName Name544 = Create(ResourceStringDecoder.GetString(508149607));

	public static readonly PdfName Name545 = Create(ResourceStringDecoder.GetString(508149624));

	public static readonly PdfName Name546 = Create(ResourceStringDecoder.GetString(508149576));

	public static readonly PdfName Name547 = Create(ResourceStringDecoder.GetString(508149592));

	public static readonly PdfName Name548 = Create(ResourceStringDecoder.GetString(508149543));

	public static readonly PdfName Name549 = Create(ResourceStringDecoder.GetString(508149553));

	public static readonly PdfName Name550 = Create(ResourceStringDecoder.GetString(508149563));

	public static readonly PdfName Name551 = Create(ResourceStringDecoder.GetString(508149509));

	public static readonly PdfName Name552 = Create(ResourceStringDecoder.GetString(508149518));

	public static readonly PdfName Name553 = Create(ResourceStringDecoder.GetString(508149530));

	public static readonly PdfName Name554 = Create(ResourceStringDecoder.GetString(508149736));

	public static readonly PdfName Name555 = Create(ResourceStringDecoder.GetString(508149751));

	public static readonly PdfName Name556 = Create(ResourceStringDecoder.GetString(508149702));

	public static readonly PdfName Name557 = Create(ResourceStringDecoder.GetString(508149724));

	public static readonly PdfName Name558 = Create(ResourceStringDecoder.GetString(508149692));

	public static readonly PdfName Name559 = Create(ResourceStringDecoder.GetString(508149647));

	public static readonly PdfName Name560 = Create(ResourceStringDecoder.GetString(508149347));

	public static readonly PdfName Name561 = Create(ResourceStringDecoder.GetString(508149360));

	public static readonly PdfName Name562 = Create(ResourceStringDecoder.GetString(508149374));

	public static readonly PdfName Name563 = Create(ResourceStringDecoder.GetString(508169522));

	public static readonly PdfName Name564 = Create(ResourceStringDecoder.GetString(508149328));

	public static readonly PdfName Name565 = Create(ResourceStringDecoder.GetString(508149337));

	public static readonly PdfName Name566 = Create(ResourceStringDecoder.GetString(508149287));

	public static readonly PdfName Name567 = Create(ResourceStringDecoder.GetString(508149298));

	public static readonly PdfName Name568 = Create(ResourceStringDecoder.GetString(508149252));

	public static readonly PdfName Name569 = Create(ResourceStringDecoder.GetString(508149269));

	public static readonly PdfName Name570 = Create(ResourceStringDecoder.GetString(508149478));

	public static readonly PdfName Name571 = Create(ResourceStringDecoder.GetString(508149493));

	public static readonly PdfName Name572 = Create(ResourceStringDecoder.GetString(508092625));

	public static readonly PdfName Name573 = Create(ResourceStringDecoder.GetString(508149443));

	public static readonly PdfName Name574 = Create(ResourceStringDecoder.GetString(508149460));

	public static readonly PdfName Name575 = Create(ResourceStringDecoder.GetString(508149412));

	public static readonly PdfName Name576 = Create(ResourceStringDecoder.GetString(508149425));

	public static readonly PdfName Name577 = Create(ResourceStringDecoder.GetString(508149377));

	public static readonly PdfName Name578 = Create(ResourceStringDecoder.GetString(508149390));

	public static readonly PdfName Name579 = Create(ResourceStringDecoder.GetString(508149403));

	public static readonly PdfName Name580 = Create(ResourceStringDecoder.GetString(508148076));

	public static readonly PdfName Name581 = Create(ResourceStringDecoder.GetString(508119858));

	public static readonly PdfName Name582 = Create(ResourceStringDecoder.GetString(508148036));

	public static readonly PdfName Name583 = Create(ResourceStringDecoder.GetString(508148047));

	public static readonly PdfName Name584 = Create(ResourceStringDecoder.GetString(508148061));

	public static readonly PdfName Name585 = Create(ResourceStringDecoder.GetString(508148015));

	public static readonly PdfName Name586 = Create(ResourceStringDecoder.GetString(508148027));

	public static readonly PdfName Name587 = Create(ResourceStringDecoder.GetString(508147980));

	public static readonly PdfName Name588 = Create(ResourceStringDecoder.GetString(508147992));

	public static readonly PdfName Name589 = Create(ResourceStringDecoder.GetString(508148200));

	public static readonly PdfName Name590 = Create(ResourceStringDecoder.GetString(508148209));

	/// <summary>
	/// Name591 through Name596 use the same six resource ids, in the same order, as the internal
	/// Name901 through Name906 further down. Each pair therefore holds equal content in separate
	/// objects.
	/// </summary>
	public static readonly PdfName Name591 = Create(ResourceStringDecoder.GetString(508162766));

	public static readonly PdfName Name592 = Create(ResourceStringDecoder.GetString(508159943));

	public static readonly PdfName Name593 = Create(ResourceStringDecoder.GetString(508159953));

	public static readonly PdfName Name594 = Create(ResourceStringDecoder.GetString(508159963));

	public static readonly PdfName Name595 = Create(ResourceStringDecoder.GetString(508159909));

	public static readonly PdfName Name596 = Create(ResourceStringDecoder.GetString(508159919));

	public static readonly PdfName Name597 = Create(ResourceStringDecoder.GetString(508148219));

	public static readonly PdfName Name598 = Create(ResourceStringDecoder.GetString(508148176));

	public static readonly PdfName Name599 = Create(ResourceStringDecoder.GetString(508148185));

	public static readonly PdfName Name600 = Create(ResourceStringDecoder.GetString(508148130));

	public static readonly PdfName Name601 = Create(ResourceStringDecoder.GetString(508148154));

	public static readonly PdfName Name602 = Create(ResourceStringDecoder.GetString(508148106));

	public static readonly PdfName Name603 = Create(ResourceStringDecoder.GetString(508148117));

	public static readonly PdfName Name604 = Create(ResourceStringDecoder.GetString(508148126));

	public static readonly PdfName Name605 = Create(ResourceStringDecoder.GetString(508147820));

	public static readonly PdfName Name606 = Create(ResourceStringDecoder.GetString(508147835));

	public static readonly PdfName Name607 = Create(ResourceStringDecoder.GetString(508147783));

	public static readonly PdfName Name608 = Create(ResourceStringDecoder.GetString(508233806));

	public static readonly PdfName Name609 = Create(ResourceStringDecoder.GetString(508147798));

	public static readonly PdfName Name610 = Create(ResourceStringDecoder.GetString(508147750));

	public static readonly PdfName Name611 = Create(ResourceStringDecoder.GetString(508147767));

	public static readonly PdfName Name612 = Create(ResourceStringDecoder.GetString(508147719));

	public static readonly PdfName Name613 = Create(ResourceStringDecoder.GetString(508147730));

	public static readonly PdfName Name614 = Create(ResourceStringDecoder.GetString(508147937));

	public static readonly PdfName Name615 = Create(ResourceStringDecoder.GetString(508147955));

	public static readonly PdfName Name616 = Create(ResourceStringDecoder.GetString(508147967));

	public static readonly PdfName Name617 = Create(ResourceStringDecoder.GetString(508147919));

	public static readonly PdfName Name618 = Create(ResourceStringDecoder.GetString(508147935));

	public static readonly PdfName Name619 = Create(ResourceStringDecoder.GetString(508147889));

	public static readonly PdfName Name620 = Create(ResourceStringDecoder.GetString(508147846));

	public static readonly PdfName Name621 = Create(ResourceStringDecoder.GetString(508147865));

	public static readonly PdfName Name622 = Create(ResourceStringDecoder.GetString(508148586));

	public static readonly PdfName Name623 = Create(ResourceStringDecoder.GetString(508148600));

	public static readonly PdfName Name624 = Create(ResourceStringDecoder.GetString(508101001));

	public static readonly PdfName Name625 = Create(ResourceStringDecoder.GetString(508148550));

	public static readonly PdfName Name626 = Create(ResourceStringDecoder.GetString(508148513));

	public static readonly PdfName Name627 = Create(ResourceStringDecoder.GetString(508148530));

	public static readonly PdfName Name628 = Create(ResourceStringDecoder.GetString(508148483));

	public static readonly PdfName Name629 = Create(ResourceStringDecoder.GetString(508148492));

	public static readonly PdfName Name630 = Create(ResourceStringDecoder.GetString(508148506));

	public static readonly PdfName Name631 = Create(ResourceStringDecoder.GetString(508148707));

	public static readonly PdfName Name632 = Create(ResourceStringDecoder.GetString(508159989));

	public static readonly PdfName Name633 = Create(ResourceStringDecoder.GetString(508104124));

	public static readonly PdfName Name634 = Create(ResourceStringDecoder.GetString(508148716));

	public static readonly PdfName Name635 = Create(ResourceStringDecoder.GetString(508039493));

	public static readonly PdfName Name636 = Create(ResourceStringDecoder.GetString(508138963));

	public static readonly PdfName Name637 = Create(ResourceStringDecoder.GetString(508148733));

	public static readonly PdfName Name638 = Create(ResourceStringDecoder.GetString(508166166));

	public static readonly PdfName Name639 = Create(ResourceStringDecoder.GetString(508148679));

	public static readonly PdfName Name640 = Create(ResourceStringDecoder.GetString(508148689));

	public static readonly PdfName Name641 = Create(ResourceStringDecoder.GetString(508148698));

	public static readonly PdfName Name642 = Create(ResourceStringDecoder.GetString(508148649));

	public static readonly PdfName Name643 = Create(ResourceStringDecoder.GetString(508148658));

	public static readonly PdfName Name644 = Create(ResourceStringDecoder.GetString(508148613));

	public static readonly PdfName Name645 = Create(ResourceStringDecoder.GetString(508148622));

	public static readonly PdfName Name646 = Create(ResourceStringDecoder.GetString(508148635));

	public static readonly PdfName Name647 = Create(ResourceStringDecoder.GetString(508148332));

	public static readonly PdfName Name648 = Create(ResourceStringDecoder.GetString(508148343));

	public static readonly PdfName Name649 = Create(ResourceStringDecoder.GetString(508148292));

	public static readonly PdfName Name650 = Create(ResourceStringDecoder.GetString(508148308));

	public static readonly PdfName Name651 = Create(ResourceStringDecoder.GetString(508148260));

	public static readonly PdfName Name652 = Create(ResourceStringDecoder.GetString(508148275));

	public static readonly PdfName Name653 = Create(ResourceStringDecoder.GetString(508148230));

	public static readonly PdfName Name654 = Create(ResourceStringDecoder.GetString(508148449));

	public static readonly PdfName Name655 = Create(ResourceStringDecoder.GetString(508148465));

	public static readonly PdfName Name656 = Create(ResourceStringDecoder.GetString(508148418));

	public static readonly PdfName Name657 = Create(ResourceStringDecoder.GetString(508148431));

	public static readonly PdfName Name658 = Create(ResourceStringDecoder.GetString(508148447));

	public static readonly PdfName Name659 = Create(ResourceStringDecoder.GetString(508148396));

	public static readonly PdfName Name660 = Create(ResourceStringDecoder.GetString(508148414));

	public static readonly PdfName Name661 = Create(ResourceStringDecoder.GetString(508148369));

	public static readonly PdfName Name662 = Create(ResourceStringDecoder.GetString(508154718));

	public static readonly PdfName Name663 = Create(ResourceStringDecoder.GetString(508142945));

	public static readonly PdfName Name664 = Create(ResourceStringDecoder.GetString(508142959));

	public static readonly PdfName Name665 = Create(ResourceStringDecoder.GetString(508142918));

	public static readonly PdfName Name666 = Create(ResourceStringDecoder.GetString(508142928));

	public static readonly PdfName Name667 = Create(ResourceStringDecoder.GetString(508164668));

	public static readonly PdfName Name668 = Create(ResourceStringDecoder.GetString(508142938));

	public static readonly PdfName Name669 = Create(ResourceStringDecoder.GetString(508142883));

	public static readonly PdfName Name670 = Create(ResourceStringDecoder.GetString(508142892));

	public static readonly PdfName Name671 = Create(ResourceStringDecoder.GetString(508142908));

	public static readonly PdfName Name672 = Create(ResourceStringDecoder.GetString(508142867));

	public static readonly PdfName Name673 = Create(ResourceStringDecoder.GetString(508164625));

	public static readonly PdfName Name674 = Create(ResourceStringDecoder.GetString(508142879));

	public static readonly PdfName Name675 = Create(ResourceStringDecoder.GetString(508143080));

	public static readonly PdfName Name676 = Create(ResourceStringDecoder.GetString(508143094));

	public static readonly PdfName Name677 = Create(ResourceStringDecoder.GetString(508143046));

	public static readonly PdfName Name678 = Create(ResourceStringDecoder.GetString(508143063));

	public static readonly PdfName Name679 = Create(ResourceStringDecoder.GetString(508143010));

	public static readonly PdfName Name680 = Create(ResourceStringDecoder.GetString(508143023));

	public static readonly PdfName Name681 = Create(ResourceStringDecoder.GetString(508143033));

	public static readonly PdfName Name682 = Create(ResourceStringDecoder.GetString(508142980));

	public static readonly PdfName Name683 = Create(ResourceStringDecoder.GetString(508142994));

	public static readonly PdfName Name684 = Create(ResourceStringDecoder.GetString(508143003));

	public static readonly PdfName Name685 = Create(ResourceStringDecoder.GetString(508142692));

	public static readonly PdfName Name686 = Create(ResourceStringDecoder.GetString(508142703));

	public static readonly PdfName Name687 = Create(ResourceStringDecoder.GetString(508142719));

	public static readonly PdfName Name688 = Create(ResourceStringDecoder.GetString(508142674));

	public static readonly PdfName Name689 = Create(ResourceStringDecoder.GetString(508142632));

	public static readonly PdfName Name690 = Create(ResourceStringDecoder.GetString(508142641));

	public static readonly PdfName Name691 = Create(ResourceStringDecoder.GetString(508289342));

	public static readonly PdfName Name692 = Create(ResourceStringDecoder.GetString(508142654));

	public static readonly PdfName Name693 = Create(ResourceStringDecoder.GetString(508286431));

	public static readonly PdfName Name694 = Create(ResourceStringDecoder.GetString(508142599));

	public static readonly PdfName Name695 = Create(ResourceStringDecoder.GetString(508142612));

	public static readonly PdfName Name696 = Create(ResourceStringDecoder.GetString(508142816));

	public static readonly PdfName Name697 = Create(ResourceStringDecoder.GetString(508142829));

	public static readonly PdfName Name698 = Create(ResourceStringDecoder.GetString(508142838));

	public static readonly PdfName Name699 = Create(ResourceStringDecoder.GetString(508142794));

	public static readonly PdfName Name700 = Create(ResourceStringDecoder.GetString(508142805));

	public static readonly PdfName Name701 = Create(ResourceStringDecoder.GetString(508142758));

	public static readonly PdfName Name702 = Create(ResourceStringDecoder.GetString(508142721));

	public static readonly PdfName Name703 = Create(ResourceStringDecoder.GetString(508142742));

	public static readonly PdfName Name704 = Create(ResourceStringDecoder.GetString(508143460));

	public static readonly PdfName Name705 = Create(ResourceStringDecoder.GetString(508143478));

	public static readonly PdfName Name706 = Create(ResourceStringDecoder.GetString(508143432));

	public static readonly PdfName Name707 = Create(ResourceStringDecoder.GetString(508111831));

	public static readonly PdfName Name708 = Create(ResourceStringDecoder.GetString(508063349));

	public static readonly PdfName Name709 = Create(ResourceStringDecoder.GetString(508143447));

	public static readonly PdfName Name710 = Create(ResourceStringDecoder.GetString(508143393));

	public static readonly PdfName Name711 = Create(ResourceStringDecoder.GetString(508143412));

	public static readonly PdfName Name712 = Create(ResourceStringDecoder.GetString(508143363));

	public static readonly PdfName Name713 = Create(ResourceStringDecoder.GetString(508143376));

	public static readonly PdfName Name714 = Create(ResourceStringDecoder.GetString(508143389));

	public static readonly PdfName Name715 = Create(ResourceStringDecoder.GetString(508143595));

	public static readonly PdfName Name716 = Create(ResourceStringDecoder.GetString(508143612));

	public static readonly PdfName Name717 = Create(ResourceStringDecoder.GetString(508143559));

	public static readonly PdfName Name718 = Create(ResourceStringDecoder.GetString(508143571));

	public static readonly PdfName Name719 = Create(ResourceStringDecoder.GetString(508143580));

	public static readonly PdfName Name720 = Create(ResourceStringDecoder.GetString(508143528));

	public static readonly PdfName Name721 = Create(ResourceStringDecoder.GetString(508143546));

	public static readonly PdfName Name722 = Create(ResourceStringDecoder.GetString(508143498));

	public static readonly PdfName Name723 = Create(ResourceStringDecoder.GetString(508157124));

	public static readonly PdfName Name724 = Create(ResourceStringDecoder.GetString(508143509));

	public static readonly PdfName Name725 = Create(ResourceStringDecoder.GetString(508143200));

	public static readonly PdfName Name726 = Create(ResourceStringDecoder.GetString(508143212));

	public static readonly PdfName Name727 = Create(ResourceStringDecoder.GetString(508133306));

	public static readonly PdfName Name728 = Create(ResourceStringDecoder.GetString(508143225));

	public static readonly PdfName Name729 = Create(ResourceStringDecoder.GetString(508143179));

	public static readonly PdfName Name730 = Create(ResourceStringDecoder.GetString(508143196));

	public static readonly PdfName Name731 = Create(ResourceStringDecoder.GetString(508157714));

	public static readonly PdfName Name732 = Create(ResourceStringDecoder.GetString(508143144));

	public static readonly PdfName Name733 = Create(ResourceStringDecoder.GetString(508143159));

	public static readonly PdfName Name734 = Create(ResourceStringDecoder.GetString(508143104));

	public static readonly PdfName Name735 = Create(ResourceStringDecoder.GetString(508143116));

	public static readonly PdfName Name736 = Create(ResourceStringDecoder.GetString(508143133));

	public static readonly PdfName Name737 = Create(ResourceStringDecoder.GetString(508143345));

	public static readonly PdfName Name738 = Create(ResourceStringDecoder.GetString(508143296));

	public static readonly PdfName Name739 = Create(ResourceStringDecoder.GetString(508143319));

	public static readonly PdfName Name740 = Create(ResourceStringDecoder.GetString(508143267));

	public static readonly PdfName Name741 = Create(ResourceStringDecoder.GetString(508143285));

	public static readonly PdfName Name742 = Create(ResourceStringDecoder.GetString(508143233));

	public static readonly PdfName Name743 = Create(ResourceStringDecoder.GetString(508153595));

	public static readonly PdfName Name744 = Create(ResourceStringDecoder.GetString(508143250));

	public static readonly PdfName Name745 = Create(ResourceStringDecoder.GetString(508143262));

	public static readonly PdfName Name746 = Create(ResourceStringDecoder.GetString(508141930));

	public static readonly PdfName Name747 = Create(ResourceStringDecoder.GetString(508141941));

	public static readonly PdfName Name748 = Create(ResourceStringDecoder.GetString(508141951));

	public static readonly PdfName Name749 = Create(ResourceStringDecoder.GetString(508141898));

	public static readonly PdfName Name750 = Create(ResourceStringDecoder.GetString(508141909));

	public static readonly PdfName Name751 = Create(ResourceStringDecoder.GetString(508104042));

	public static readonly PdfName Name752 = Create(ResourceStringDecoder.GetString(508141861));

	public static readonly PdfName Name753 = Create(ResourceStringDecoder.GetString(508141878));

	public static readonly PdfName Name754 = Create(ResourceStringDecoder.GetString(508141833));

	public static readonly PdfName Name755 = Create(ResourceStringDecoder.GetString(508141853));

	public static readonly PdfName Name756 = Create(ResourceStringDecoder.GetString(508099356));

	public static readonly PdfName Name757 = Create(ResourceStringDecoder.GetString(508142066));

	public static readonly PdfName Name758 = Create(ResourceStringDecoder.GetString(508142076));

	public static readonly PdfName Name759 = Create(ResourceStringDecoder.GetString(508142028));

	public static readonly PdfName Name760 = Create(ResourceStringDecoder.GetString(508142039));

	public static readonly PdfName Name761 = Create(ResourceStringDecoder.GetString(508141989));

	public static readonly PdfName Name762 = Create(ResourceStringDecoder.GetString(508142006));

	public static readonly PdfName Name763 = Create(ResourceStringDecoder.GetString(508141956));

	public static readonly PdfName Name764 = Create(ResourceStringDecoder.GetString(508141971));

	public static readonly PdfName Name765 = Create(ResourceStringDecoder.GetString(508141668));

	public static readonly PdfName Name766 = Create(ResourceStringDecoder.GetString(508141677));

	public static readonly PdfName Name767 = Create(ResourceStringDecoder.GetString(508046415));

	public static readonly PdfName Name768 = Create(ResourceStringDecoder.GetString(508141686));

	public static readonly PdfName Name769 = Create(ResourceStringDecoder.GetString(508213186));

	public static readonly PdfName Name770 = Create(ResourceStringDecoder.GetString(508141640));

	public static readonly PdfName Name771 = Create(ResourceStringDecoder.GetString(508141650));

	public static readonly PdfName Name772 = Create(ResourceStringDecoder.GetString(508141605));

	public static readonly PdfName Name773 = Create(ResourceStringDecoder.GetString(508141614));

	public static readonly PdfName Name774 = Create(ResourceStringDecoder.GetString(508141626));

	public static readonly PdfName Name775 = Create(ResourceStringDecoder.GetString(508141573));

	public static readonly PdfName Name776 = Create(ResourceStringDecoder.GetString(508141585));

	public static readonly PdfName Name777 = Create(ResourceStringDecoder.GetString(508141594));

	public static readonly PdfName Name778 = Create(ResourceStringDecoder.GetString(508163296));

	public static readonly PdfName Name779 = Create(ResourceStringDecoder.GetString(508141802));

	public static readonly PdfName Name780 = Create(ResourceStringDecoder.GetString(508141818));

	public static readonly PdfName Name781 = Create(ResourceStringDecoder.GetString(508141780));

	public static readonly PdfName Name782 = Create(ResourceStringDecoder.GetString(508141746));

	public static readonly PdfName Name783 = Create(ResourceStringDecoder.GetString(508141707));

	public static readonly PdfName Name784 = Create(ResourceStringDecoder.GetString(508141724));

	public static readonly PdfName Name785 = Create(ResourceStringDecoder.GetString(508142441));

	public static readonly PdfName Name786 = Create(ResourceStringDecoder.GetString(508142450));

	public static readonly PdfName Name787 = Create(ResourceStringDecoder.GetString(508142462));

	public static readonly PdfName Name788 = Create(ResourceStringDecoder.GetString(508142407));

	public static readonly PdfName Name789 = Create(ResourceStringDecoder.GetString(508142419));

	public static readonly PdfName Name790 = Create(ResourceStringDecoder.GetString(508142431));

	public static readonly PdfName Name791 = Create(ResourceStringDecoder.GetString(508142376));

	public static readonly PdfName Name792 = Create(ResourceStringDecoder.GetString(508104144));

	public static readonly PdfName Name793 = Create(ResourceStringDecoder.GetString(508142393));

	public static readonly PdfName Name794 = Create(ResourceStringDecoder.GetString(508142344));

	public static readonly PdfName Name795 = Create(ResourceStringDecoder.GetString(508142358));

	public static readonly PdfName Name796 = Create(ResourceStringDecoder.GetString(508142367));

	public static readonly PdfName Name797 = Create(ResourceStringDecoder.GetString(508142568));

	public static readonly PdfName Name798 = Create(ResourceStringDecoder.GetString(508142578));

	public static readonly PdfName Name799 = Create(ResourceStringDecoder.GetString(508142589));

	public static readonly PdfName Name800 = Create(ResourceStringDecoder.GetString(508142534));

	public static readonly PdfName Name801 = Create(ResourceStringDecoder.GetString(508142547));

	public static readonly PdfName Name802 = Create(ResourceStringDecoder.GetString(508142557));

	public static readonly PdfName Name803 = Create(ResourceStringDecoder.GetString(508142509));

	public static readonly PdfName Name804 = Create(ResourceStringDecoder.GetString(508142525));

	public static readonly PdfName Name805 = Create(ResourceStringDecoder.GetString(508142470));

	public static readonly PdfName Name806 = Create(ResourceStringDecoder.GetString(508142480));

	public static readonly PdfName Name807 = Create(ResourceStringDecoder.GetString(508142492));

	public static readonly PdfName Name808 = Create(ResourceStringDecoder.GetString(508142194));

	public static readonly PdfName Name809 = Create(ResourceStringDecoder.GetString(508142152));

	public static readonly PdfName Name810 = Create(ResourceStringDecoder.GetString(508142171));

	public static readonly PdfName Name811 = Create(ResourceStringDecoder.GetString(508142121));

	public static readonly PdfName Name812 = Create(ResourceStringDecoder.GetString(508142135));

	public static readonly PdfName Name813 = Create(ResourceStringDecoder.GetString(508142089));

	public static readonly PdfName Name814 = Create(ResourceStringDecoder.GetString(508142106));

	public static readonly PdfName Name815 = Create(ResourceStringDecoder.GetString(508179048));

	public static readonly PdfName Name816 = Create(ResourceStringDecoder.GetString(508142309));

	public static readonly PdfName Name817 = Create(ResourceStringDecoder.GetString(508142324));

	public static readonly PdfName Name818 = Create(ResourceStringDecoder.GetString(508142333));

	public static readonly PdfName Name819 = Create(ResourceStringDecoder.GetString(508142289));

	public static readonly PdfName Name820 = Create(ResourceStringDecoder.GetString(508142246));

	public static readonly PdfName Name821 = Create(ResourceStringDecoder.GetString(508142264));

	public static readonly PdfName Name822 = Create(ResourceStringDecoder.GetString(508155664));

	public static readonly PdfName Name823 = Create(ResourceStringDecoder.GetString(508142219));

	public static readonly PdfName Name824 = Create(ResourceStringDecoder.GetString(508142230));

	public static readonly PdfName Name825 = Create(ResourceStringDecoder.GetString(508144994));

	public static readonly PdfName Name826 = Create(ResourceStringDecoder.GetString(508145006));

	public static readonly PdfName Name827 = Create(ResourceStringDecoder.GetString(508289334));

	public static readonly PdfName Name828 = Create(ResourceStringDecoder.GetString(508145018));

	public static readonly PdfName Name829 = Create(ResourceStringDecoder.GetString(508144964));

	public static readonly PdfName Name830 = Create(ResourceStringDecoder.GetString(508144974));

	public static readonly PdfName Name831 = Create(ResourceStringDecoder.GetString(508144985));

	public static readonly PdfName Name832 = Create(ResourceStringDecoder.GetString(508144930));

	public static readonly PdfName Name833 = Create(ResourceStringDecoder.GetString(508144939));

	public static readonly PdfName Name834 = Create(ResourceStringDecoder.GetString(508144955));

	public static readonly PdfName Name835 = Create(ResourceStringDecoder.GetString(508144902));

	public static readonly PdfName Name836 = Create(ResourceStringDecoder.GetString(508144918));

	public static readonly PdfName Name837 = Create(ResourceStringDecoder.GetString(508145128));

	public static readonly PdfName Name838 = Create(ResourceStringDecoder.GetString(508145145));

	public static readonly PdfName Name839 = Create(ResourceStringDecoder.GetString(508145098));

	public static readonly PdfName Name840 = Create(ResourceStringDecoder.GetString(508145108));

	public static readonly PdfName Name841 = Create(ResourceStringDecoder.GetString(508145118));

	public static readonly PdfName Name842 = Create(ResourceStringDecoder.GetString(508145065));

	public static readonly PdfName Name843 = Create(ResourceStringDecoder.GetString(508145077));

	public static readonly PdfName Name844 = Create(ResourceStringDecoder.GetString(508145034));

	public static readonly PdfName Name845 = Create(ResourceStringDecoder.GetString(508145055));

	public static readonly PdfName Name846 = Create(ResourceStringDecoder.GetString(508144749));

	public static readonly PdfName Name847 = Create(ResourceStringDecoder.GetString(508144761));

	public static readonly PdfName Name848 = Create(ResourceStringDecoder.GetString(508144715));

	public static readonly PdfName Name849 = Create(ResourceStringDecoder.GetString(508144731));

	public static readonly PdfName Name850 = Create(ResourceStringDecoder.GetString(508144678));

	public static readonly PdfName Name851 = Create(ResourceStringDecoder.GetString(508144699));

	public static readonly PdfName Name852 = Create(ResourceStringDecoder.GetString(508109854));

	public static readonly PdfName Name853 = Create(ResourceStringDecoder.GetString(508144650));

	public static readonly PdfName Name854 = Create(ResourceStringDecoder.GetString(508144659));

	public static readonly PdfName Name855 = Create(ResourceStringDecoder.GetString(508144668));

	public static readonly PdfName Name856 = Create(ResourceStringDecoder.GetString(508144874));

	public static readonly PdfName Name857 = Create(ResourceStringDecoder.GetString(508144889));

	public static readonly PdfName Name858 = Create(ResourceStringDecoder.GetString(508144846));

	public static readonly PdfName Name859 = Create(ResourceStringDecoder.GetString(508144857));

	public static readonly PdfName Name860 = Create(ResourceStringDecoder.GetString(508144808));

	public static readonly PdfName Name861 = Create(ResourceStringDecoder.GetString(508144768));

	public static readonly PdfName Name862 = Create(ResourceStringDecoder.GetString(508144783));

	public static readonly PdfName Name863 = Create(ResourceStringDecoder.GetString(508144799));

	public static readonly PdfName Name864 = Create(ResourceStringDecoder.GetString(508145522));

	public static readonly PdfName Name865 = Create(ResourceStringDecoder.GetString(508145473));

	public static readonly PdfName Name866 = Create(ResourceStringDecoder.GetString(508145486));

	public static readonly PdfName Name867 = Create(ResourceStringDecoder.GetString(508145495));

	public static readonly PdfName Name868 = Create(ResourceStringDecoder.GetString(508159149));

	public static readonly PdfName Name869 = Create(ResourceStringDecoder.GetString(508145441));

	public static readonly PdfName Name870 = Create(ResourceStringDecoder.GetString(508145450));

	public static readonly PdfName Name871 = Create(ResourceStringDecoder.GetString(508145464));

	public static readonly PdfName Name872 = Create(ResourceStringDecoder.GetString(508145416));

	public static readonly PdfName Name873 = Create(ResourceStringDecoder.GetString(508240297));

	public static readonly PdfName Name874 = Create(ResourceStringDecoder.GetString(508145425));

	public static readonly PdfName Name875 = Create(ResourceStringDecoder.GetString(508145437));

	public static readonly PdfName Name876 = Create(ResourceStringDecoder.GetString(508145642));

	public static readonly PdfName Name877 = Create(ResourceStringDecoder.GetString(508145655));

	public static readonly PdfName Name878 = Create(ResourceStringDecoder.GetString(508145601));

	public static readonly PdfName Name879 = Create(ResourceStringDecoder.GetString(508145623));

	public static readonly PdfName Name880 = Create(ResourceStringDecoder.GetString(508145577));

	public static readonly PdfName Name881 = Create(ResourceStringDecoder.GetString(508145586));

	public static readonly PdfName Name882 = Create(ResourceStringDecoder.GetString(508145595));

	public static readonly PdfName Name883 = Create(ResourceStringDecoder.GetString(508119742));

	public static readonly PdfName Name884 = Create(ResourceStringDecoder.GetString(508145540));

	public static readonly PdfName Name885 = Create(ResourceStringDecoder.GetString(508145554));

	public static readonly PdfName Name886 = Create(ResourceStringDecoder.GetString(508166578));

	public static readonly PdfName Name887 = Create(ResourceStringDecoder.GetString(508145564));

	public static readonly PdfName Name888 = Create(ResourceStringDecoder.GetString(508156870));

	public static readonly PdfName Name889 = Create(ResourceStringDecoder.GetString(508145258));

	public static readonly PdfName Name890 = Create(ResourceStringDecoder.GetString(508145269));

	public static readonly PdfName Name891 = Create(ResourceStringDecoder.GetString(508145219));

	public static readonly PdfName Name892 = Create(ResourceStringDecoder.GetString(508145231));

	public static readonly PdfName Name893 = Create(ResourceStringDecoder.GetString(508145241));

	public static readonly PdfName Name894 = Create(ResourceStringDecoder.GetString(508145189));

	public static readonly PdfName Name895 = Create(ResourceStringDecoder.GetString(508046747));

	public static readonly PdfName Name896 = Create(ResourceStringDecoder.GetString(508145199));

	public static readonly PdfName Name897 = Create(ResourceStringDecoder.GetString(508145156));

	public static readonly PdfName Name898 = Create(ResourceStringDecoder.GetString(508145179));

	/// <summary>
	/// From here on the fields are internal rather than public, so only code in the same assembly
	/// can reach them. Up to Name907 they are built exactly like the public ones above.
	/// </summary>
	internal static readonly PdfName Name899 = Create(ResourceStringDecoder.GetString(508166588));

	internal static readonly PdfName Name900 = Create(ResourceStringDecoder.GetString(508159997));

	/// <summary>
	/// This field and the five that follow reuse the ids of Name591 to Name596. Code that may hold
	/// either member of such a pair has to compare with Equals, because == sees two different
	/// objects.
	/// </summary>
	internal static readonly PdfName Name901 = Create(ResourceStringDecoder.GetString(508162766));

	internal static readonly PdfName Name902 = Create(ResourceStringDecoder.GetString(508159943));

	internal static readonly PdfName Name903 = Create(ResourceStringDecoder.GetString(508159953));

	internal static readonly PdfName Name904 = Create(ResourceStringDecoder.GetString(508159963));

	internal static readonly PdfName Name905 = Create(ResourceStringDecoder.GetString(508159909));

	internal static readonly PdfName Name906 = Create(ResourceStringDecoder.GetString(508159919));

	internal static readonly PdfName Name907 = Create(ResourceStringDecoder.GetString(508166534));

	/// <summary>
	/// From Name908 to the end, each decoded string first passes through ObjectResolver.Z together
	/// with the result of ColorFactory.C(), and only Z's return value reaches Create.
	/// ColorFactory.C() is called again for every field. The explicit cast throws
	/// InvalidCastException if that result does not implement IHasher, and such an exception would
	/// abort type initialization like any other.
	/// </summary>
	internal static readonly PdfName Name908 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508139004)));

	internal static readonly PdfName Name909 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508138950)));

	/// <summary>
	/// Uses the same resource id as Name636, which is built without Z. Whether the two names end up
	/// equal depends entirely on what Z returns, and nothing in this class guarantees it.
	/// </summary>
	internal static readonly PdfName Name910 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508138963)));

	internal static readonly PdfName Name911 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508138971)));

	internal static readonly PdfName Name912 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508138918)));

	internal static readonly PdfName Name913 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508138934)));

	internal static readonly PdfName Name914 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508138883)));

	internal static readonly PdfName Name915 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508138899)));

	internal static readonly PdfName Name916 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508195120)));

	internal static readonly PdfName Name917 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508087253)));

	internal static readonly PdfName Name918 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508179345)));

	/// <summary>
	/// Uses the same id as Name815, but this field goes through Z first. As with every Z-built
	/// field, equality with its plain counterpart is not guaranteed by anything in this class.
	/// </summary>
	internal static readonly PdfName Name919 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508179048)));

	/// <summary>
	/// Uses the same id as Name284, with Z applied here and not there.
	/// </summary>
	internal static readonly PdfName Name920 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508179356)));

	internal static readonly PdfName Name921 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508180185)));

	/// <summary>
	/// Uses the same id as Name632, with Z applied here and not there.
	/// </summary>
	internal static readonly PdfName Name922 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508159989)));

	internal static readonly PdfName Name923 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508193547)));

	internal static readonly PdfName Name924 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508097793)));

	internal static readonly PdfName Name925 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508091546)));

	internal static readonly PdfName Name926 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508280085)));

	internal static readonly PdfName Name927 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508269558)));

	internal static readonly PdfName Name928 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508091407)));

	internal static readonly PdfName Name929 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508091538)));

	internal static readonly PdfName Name930 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508145382)));

	/// <summary>
	/// Uses the same id as Name691, with Z applied here and not there.
	/// </summary>
	internal static readonly PdfName Name931 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508289342)));

	internal static readonly PdfName Name932 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508193607)));

	/// <summary>
	/// Uses the same id as Name283, with Z applied here and not there.
	/// </summary>
	internal static readonly PdfName Name933 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508135615)));

	internal static readonly PdfName Name934 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508159119)));

	/// <summary>
	/// Uses the same id as Name071, with Z applied here and not there.
	/// </summary>
	internal static readonly PdfName Name935 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508159166)));

	internal static readonly PdfName Name936 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508159110)));

	internal static readonly PdfName Name937 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508180416)));

	internal static readonly PdfName Name938 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508145391)));

	/// <summary>
	/// Uses the same id as Name868, with Z applied here and not there.
	/// </summary>
	internal static readonly PdfName Name939 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508159149)));

	internal static readonly PdfName Name940 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508159157)));

	internal static readonly PdfName Name941 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508159980)));

	internal static readonly PdfName Name942 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508159769)));

	internal static readonly PdfName Name943 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508145400)));

	internal static readonly PdfName Name944 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508145345)));

	internal static readonly PdfName Name945 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508145354)));

	internal static readonly PdfName Name946 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508145363)));

	internal static readonly PdfName Name947 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508145372)));

	internal static readonly PdfName Name948 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508145317)));

	internal static readonly PdfName Name949 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508145326)));

	internal static readonly PdfName Name950 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508145335)));

	/// <summary>
	/// Uses the same id as Name776, with Z applied here and not there.
	/// </summary>
	internal static readonly PdfName Name951 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508141585)));

	internal static readonly PdfName Name952 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508145280)));

	internal static readonly PdfName Name953 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508145289)));

	internal static readonly PdfName Name954 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508159200)));

	internal static readonly PdfName Name955 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508159209)));

	internal static readonly PdfName Name956 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508054615)));

	internal static readonly PdfName Name957 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508212304)));

	internal static readonly PdfName Name958 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508089839)));

	internal static readonly PdfName Name959 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508145298)));

	internal static readonly PdfName Name960 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508145306)));

	/// <summary>
	/// Uses the same id as Name464, with Z applied here and not there.
	/// </summary>
	internal static readonly PdfName Name961 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508109913)));

	internal static readonly PdfName Name962 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508113725)));

	internal static readonly PdfName Name963 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508132045)));

	internal static readonly PdfName Name964 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508195073)));

	internal static readonly PdfName Name965 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143970)));

	/// <summary>
	/// Uses the same id as Name182, with Z applied here and not there.
	/// </summary>
	internal static readonly PdfName Name966 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508136746)));

	internal static readonly PdfName Name967 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508187686)));

	internal static readonly PdfName Name968 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143979)));

	internal static readonly PdfName Name969 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143988)));

	internal static readonly PdfName Name970 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143998)));

	internal static readonly PdfName Name971 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143943)));

	/// <summary>
	/// Uses the same id as Name346, with Z applied here and not there.
	/// </summary>
	internal static readonly PdfName Name972 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508164660)));

	internal static readonly PdfName Name973 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508097364)));

	internal static readonly PdfName Name974 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143953)));

	internal static readonly PdfName Name975 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143962)));

	/// <summary>
	/// Uses the same id as Name417, with Z applied here and not there.
	/// </summary>
	internal static readonly PdfName Name976 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508153416)));

	internal static readonly PdfName Name977 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143907)));

	internal static readonly PdfName Name978 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143915)));

	internal static readonly PdfName Name979 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143924)));

	/// <summary>
	/// Uses the same id as Name384, with Z applied here and not there.
	/// </summary>
	internal static readonly PdfName Name980 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508147628)));

	internal static readonly PdfName Name981 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143933)));

	internal static readonly PdfName Name982 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143878)));

	internal static readonly PdfName Name983 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143887)));

	/// <summary>
	/// Uses the same id as Name234, with Z applied here and not there.
	/// </summary>
	internal static readonly PdfName Name984 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508159779)));

	internal static readonly PdfName Name985 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143896)));

	internal static readonly PdfName Name986 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508159833)));

	internal static readonly PdfName Name987 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508159866)));

	internal static readonly PdfName Name988 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508144098)));

	internal static readonly PdfName Name989 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508144107)));

	internal static readonly PdfName Name990 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508144116)));

	internal static readonly PdfName Name991 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508144125)));

	internal static readonly PdfName Name992 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508091014)));

	internal static readonly PdfName Name993 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508185765)));

	internal static readonly PdfName Name994 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508144070)));

	internal static readonly PdfName Name995 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508144086)));

	internal static readonly PdfName Name996 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508144036)));

	internal static readonly PdfName Name997 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508144050)));

	internal static readonly PdfName Name998 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508144012)));

	internal static readonly PdfName Name999 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143716)));

	internal static readonly PdfName Name1000 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143730)));

	internal static readonly PdfName Name1001 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143684)));

	internal static readonly PdfName Name1002 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143700)));

	internal static readonly PdfName Name1003 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143655)));

	internal static readonly PdfName Name1004 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143672)));

	internal static readonly PdfName Name1005 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143627)));

	internal static readonly PdfName Name1006 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143644)));

	internal static readonly PdfName Name1007 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143856)));

	internal static readonly PdfName Name1008 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143810)));

	internal static readonly PdfName Name1009 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143832)));

	internal static readonly PdfName Name1010 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143788)));

	/// <summary>
	/// Last static name. Since static initializers run in textual order, a new field added below
	/// this line is built after every field above it, and it can safely refer to any of them.
	/// </summary>
	internal static readonly PdfName Name1011 = Create(ObjectResolver.Z((IHasher)ColorFactory.C(), ResourceStringDecoder.GetString(508143747)));

	/// <summary>
	/// Sealed, so both kinds report ObjectKind.Name and neither nested class can reclassify itself.
	/// </summary>
	[SpecialName]
	public sealed override ObjectKind GetOwner()
	{
		return ObjectKind.Name;
	}

	/// <summary>
	/// Every name, bare or slashed, reports false here. Neither nested class overrides this.
	/// </summary>
	[SpecialName]
	internal override bool IsDirect()
	{
		return false;
	}

	/// <summary>
	/// Returns false for null. Otherwise the two names are compared through GetHashCode, whose
	/// value covers both the byte sequence and the bare/slashed seed, and then by kind and by
	/// their byte content. A bare and a slashed name
	/// with identical bytes therefore start from different seeds, 1 and 0.
	/// </summary>
	public bool Equals(PdfName other)
	{
		// The hash test comes first. It usually settles unequal names without comparing any bytes,
		// and it computes and caches the hash of both operands as a side effect.
		if (other != null)
		{
			// Example: Create("A") and FromBytes(new byte[] { 65 }) start from seeds 0 and 1. Even
			// if their folded hashes happened to match, the IsBare test would still fail and the
			// result would be false. Two separate Create("A") calls pass all three tests.
			// SequenceEqual compares length and every byte, so a prefix such as "Ab" against "A"
			// fails.
			return GetHashCode() == other.GetHashCode() && IsBare() == other.IsBare() && bytes.SequenceEqual(other.bytes);
		}
		return false;
	}

	/// <summary>
	/// The as cast turns any argument that is not a PdfName into null. That sends it to the null
	/// branch above, so Equals("A") with a plain string returns false, and so does Equals(null).
	/// </summary>
	public override bool Equals(object obj)
	{
		return Equals(obj as PdfName);
	}

	/// <summary>
	/// Starts from IsBare().GetHashCode(), which is 1 for bare and 0 for slashed. It then folds
	/// every byte from left to right through HashCombiner.Z, passing the running value and the byte
	/// as a two-element array. Equal names take the same seed and the same byte sequence, so they
	/// produce equal hashes as long as Z returns the same output for the same input.
	/// </summary>
	public override int GetHashCode()
	{
		// Computed only once per instance. Later calls return the stored value and never read the
		// bytes again.
		if (!hashCode.HasValue)
		{
			// For an empty array Aggregate returns the seed unchanged: Empty hashes to 0 and an
			// empty bare name to 1. Each result of Z feeds the next call, so the same bytes in a
			// different order can give a different value. A null array makes Aggregate throw
			// ArgumentNullException.
			hashCode = bytes.Aggregate(IsBare().GetHashCode(), (hash, value) => HashCombiner.Z(new int[] { hash, value }));
		}
		return hashCode.Value;
	}

	/// <summary>
	/// Sealed, so both kinds share this format. The text always comes from GetText, so for names
	/// whose bytes are not valid UTF-8 this string is not a byte-exact view of the content.
	/// </summary>
	public sealed override string ToString()
	{
		// Bare names show only their text. Slashed names get the decoded prefix string in front,
		// with the text appended unchanged.
		return (IsBare() ? string.Empty : ResourceStringDecoder.GetString(508168406)) + GetText();
	}

	public string GetText()
	{
		return Encoding.UTF8.GetString(bytes);
	}

	/// <summary>
	/// Returns the stored array itself, not a copy, so the caller sees the very bytes that Equals,
	/// GetHashCode and WriteTo read. A write to it would reach every holder of this name and would
	/// not refresh a hash that is already cached.
	/// </summary>
	internal byte[] GetBytes()
	{
		return bytes;
	}

	/// <summary>
	/// Shared byte writer for both kinds; the slashed kind calls it after emitting its prefix. Each
	/// byte goes to exactly one of two writer calls, u or jvq, in the array's order, and an empty
	/// array writes nothing at all.
	/// </summary>
	internal override void WriteTo(ContentWriter writer)
	{
		byte[] array = bytes;
		// foreach widens each byte to int, so every value lies between 0 and 255 and is never
		// negative.
		foreach (int value in array)
		{
			switch (value)
			{
			// The listed values are the ASCII codes of space, '#', '%', '(', ')', '/', '<', '>',
			// '[', ']', '{' and '}'. All of them go to jvq even though every one except space lies
			// in the printable range tested below.
			case 32:
			case 35:
			case 37:
			case 40:
			case 41:
			case 47:
			case 60:
			case 62:
			case 91:
			case 93:
			case 123:
			case 125:
				writer.jvq(value);
				break;
			default:
				// Only bytes outside the list reach this test. Values 33 to 126 go to u, while 0
				// to 31 and 127 to 255 go to jvq. The lower bound 32 never arrives here, because
				// it is handled by the list above.
				if (value >= 32 && value <= 126)
				{
					// Worked example: the bytes of "a b" (97, 32, 98) produce u(97), jvq(32),
					// u(98). The UTF-8 bytes of 'é' (195, 169) produce jvq(195) and then jvq(169).
					writer.u(value);
				}
				else
				{
					writer.jvq(value);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Wraps the caller's array as a bare name. The object initializer stores that same array
	/// without copying or checking it. A null is accepted here and fails only later, when the name
	/// is hashed, decoded or written: Aggregate and Encoding.GetString throw ArgumentNullException,
	/// and foreach throws NullReferenceException.
	/// </summary>
	internal static PdfName FromBytes(byte[] bytes)
	{
		return new BareName
		{
			bytes = bytes
		};
	}

	/// <summary>
	/// Same wrapping as FromBytes, but it produces the slashed kind. Create and the Empty field
	/// both go through here, and the caller's array becomes the name's storage as-is.
	/// </summary>
	internal static PdfName FromSlashedBytes(byte[] bytes)
	{
		return new SlashedName
		{
			bytes = bytes
		};
	}

	/// <summary>
	/// The only public factory, and it always produces the slashed kind. To obtain a bare name,
	/// internal code must call FromBytes with raw bytes. An empty string yields a zero-length name
	/// that equals Empty.
	/// </summary>
	public static PdfName Create(string name)
	{
		// Rejects null before encoding, so a null never becomes stored bytes. The exception's
		// parameter name comes from a decoded resource string.
		if (name == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508143768));
		}
		return FromSlashedBytes(Encoding.UTF8.GetBytes(name));
	}
}
