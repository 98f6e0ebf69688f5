/*
 * Decodes a fixed table of strings once, when the class is first initialized, and groups them into
 * named HashSet lookups. Each string field holds the result of ResourceStringDecoder.GetString for
 * a numeric id, and each set is built from those fields, so membership tests compare against
 * decoded text, not against the ids. Many sets overlap or nest inside one another, so one string
 * can be a member of several of them at once. The set fields are readonly, but the HashSet objects
 * they point to can still be changed.
 */
using System.Collections.Generic;

/// <summary>
/// Static readonly fields initialize in textual order, so every string is declared above the first
/// set. Moving a set above a string it names would put null into that set, because the string field
/// would not yet be assigned.
/// </summary>
internal static class Defaults2 {
    /// <summary>
    /// The ids are not in ascending order and do not follow field order. Keep each id with its
    /// field, because other code refers to the field name, not to the id.
    /// </summary>
    public static readonly string Z = ResourceStringDecoder.GetString(508179945);

    /// <summary>
    /// Member of y9, c9 and T9, but not of C9.
    /// </summary>
    public static readonly string u = ResourceStringDecoder.GetString(508179959);

    /// <summary>
    /// Member of C9, y9, c9 and T9, so changing its id changes all four lookups.
    /// </summary>
    public static readonly string C = ResourceStringDecoder.GetString(508167725);

    /// <summary>
    /// Member of C9, y9 and H9.
    /// </summary>
    public static readonly string y = ResourceStringDecoder.GetString(508179906);

    /// <summary>
    /// Member of C9, b9, D9 and m9.
    /// </summary>
    public static readonly string b = ResourceStringDecoder.GetString(508179917);

    public static readonly string D = ResourceStringDecoder.GetString(508172683);

    public static readonly string t = ResourceStringDecoder.GetString(508179928);

    public static readonly string M = ResourceStringDecoder.GetString(508179878);

    public static readonly string e = ResourceStringDecoder.GetString(508172772);

    public static readonly string m = ResourceStringDecoder.GetString(508179891);

    public static readonly string k = ResourceStringDecoder.GetString(508179841);

    public static readonly string p = ResourceStringDecoder.GetString(508179856);

    public static readonly string O = ResourceStringDecoder.GetString(508183589);

    public static readonly string d = ResourceStringDecoder.GetString(508179871);

    public static readonly string x = ResourceStringDecoder.GetString(508195893);

    public static readonly string E = ResourceStringDecoder.GetString(508179566);

    public static readonly string v = ResourceStringDecoder.GetString(508184078);

    public static readonly string N = ResourceStringDecoder.GetString(508179577);

    public static readonly string H = ResourceStringDecoder.GetString(508179523);

    public static readonly string q = ResourceStringDecoder.GetString(508179532);

    public static readonly string c = ResourceStringDecoder.GetString(508179541);

    public static readonly string X = ResourceStringDecoder.GetString(508179550);

    public static readonly string G = ResourceStringDecoder.GetString(508179496);

    public static readonly string K = ResourceStringDecoder.GetString(508182891);

    /// <summary>
    /// Member of U9 and I9.
    /// </summary>
    public static readonly string T = ResourceStringDecoder.GetString(508179509);

    public static readonly string J = ResourceStringDecoder.GetString(508179459);

    public static readonly string g = ResourceStringDecoder.GetString(508179471);

    public static readonly string n = ResourceStringDecoder.GetString(508179484);

    public static readonly string r = ResourceStringDecoder.GetString(508195541);

    public static readonly string h = ResourceStringDecoder.GetString(508179689);

    public static readonly string j = ResourceStringDecoder.GetString(508179699);

    public static readonly string i = ResourceStringDecoder.GetString(508179709);

    public static readonly string W = ResourceStringDecoder.GetString(508167714);

    public static readonly string Y = ResourceStringDecoder.GetString(508183628);

    public static readonly string s = ResourceStringDecoder.GetString(508179660);

    public static readonly string w = ResourceStringDecoder.GetString(508179670);

    /// <summary>
    /// Member of C9, K9, J9 and n9.
    /// </summary>
    public static readonly string R = ResourceStringDecoder.GetString(508189426);

    public static readonly string F = ResourceStringDecoder.GetString(508179621);

    /// <summary>
    /// V, f and F belong to the same eleven sets: H9, q9, c9, A9, X9, P9, G9, K9, J9, g9 and n9.
    /// </summary>
    public static readonly string V = ResourceStringDecoder.GetString(508179633);

    public static readonly string f = ResourceStringDecoder.GetString(508179645);

    /// <summary>
    /// Member of H9, q9, c9, T9, g9, n9, Q9 and r9.
    /// </summary>
    public static readonly string L = ResourceStringDecoder.GetString(508187858);

    /// <summary>
    /// Member of H9, q9, c9, A9, T9, g9, n9, Q9 and r9.
    /// </summary>
    public static readonly string a = ResourceStringDecoder.GetString(508179593);

    /// <summary>
    /// Member of H9, q9, c9, A9, K9, J9, g9, n9 and r9.
    /// </summary>
    public static readonly string z = ResourceStringDecoder.GetString(508187658);

    /// <summary>
    /// Member of U9 and d9.
    /// </summary>
    public static readonly string l = ResourceStringDecoder.GetString(508170105);

    /// <summary>
    /// Member of U9, d9 and M9.
    /// </summary>
    public static readonly string o = ResourceStringDecoder.GetString(508179602);

    /// <summary>
    /// Member of U9 and d9.
    /// </summary>
    public static readonly string ZA = ResourceStringDecoder.GetString(508179615);

    public static readonly string uA = ResourceStringDecoder.GetString(508180334);

    public static readonly string CA = ResourceStringDecoder.GetString(508189630);

    public static readonly string yA = ResourceStringDecoder.GetString(508180342);

    public static readonly string UA = ResourceStringDecoder.GetString(508180291);

    public static readonly string bA = ResourceStringDecoder.GetString(508180306);

    public static readonly string DA = ResourceStringDecoder.GetString(508172784);

    public static readonly string tA = ResourceStringDecoder.GetString(508180319);

    public static readonly string MA = ResourceStringDecoder.GetString(508167237);

    public static readonly string eA = ResourceStringDecoder.GetString(508180269);

    public static readonly string mA = ResourceStringDecoder.GetString(508190321);

    public static readonly string kA = ResourceStringDecoder.GetString(508172975);

    public static readonly string pA = ResourceStringDecoder.GetString(508180283);

    public static readonly string OA = ResourceStringDecoder.GetString(508180234);

    public static readonly string IA = ResourceStringDecoder.GetString(508180243);

    public static readonly string dA = ResourceStringDecoder.GetString(508180252);

    public static readonly string xA = ResourceStringDecoder.GetString(508180453);

    public static readonly string EA = ResourceStringDecoder.GetString(508180462);

    public static readonly string vA = ResourceStringDecoder.GetString(508180471);

    public static readonly string NA = ResourceStringDecoder.GetString(508180416);

    public static readonly string HA = ResourceStringDecoder.GetString(508180424);

    public static readonly string qA = ResourceStringDecoder.GetString(508180434);

    public static readonly string cA = ResourceStringDecoder.GetString(508180447);

    public static readonly string AA = ResourceStringDecoder.GetString(508193593);

    public static readonly string XA = ResourceStringDecoder.GetString(508195073);

    public static readonly string PA = ResourceStringDecoder.GetString(508193607);

    public static readonly string GA = ResourceStringDecoder.GetString(508185858);

    public static readonly string KA = ResourceStringDecoder.GetString(508180394);

    public static readonly string TA = ResourceStringDecoder.GetString(508180407);

    public static readonly string JA = ResourceStringDecoder.GetString(508180415);

    public static readonly string gA = ResourceStringDecoder.GetString(508180360);

    public static readonly string nA = ResourceStringDecoder.GetString(508169944);

    public static readonly string QA = ResourceStringDecoder.GetString(508180371);

    public static readonly string rA = ResourceStringDecoder.GetString(508180064);

    /// <summary>
    /// Member of b9, D9, t9 and m9. HA, a separate field, is in C9, v9 and N9 instead.
    /// </summary>
    public static readonly string hA = ResourceStringDecoder.GetString(508194810);

    public static readonly string jA = ResourceStringDecoder.GetString(508180079);

    public static readonly string iA = ResourceStringDecoder.GetString(508167289);

    public static readonly string WA = ResourceStringDecoder.GetString(508180094);

    public static readonly string YA = ResourceStringDecoder.GetString(508180043);

    public static readonly string sA = ResourceStringDecoder.GetString(508180055);

    public static readonly string wA = ResourceStringDecoder.GetString(508180003);

    public static readonly string RA = ResourceStringDecoder.GetString(508180016);

    public static readonly string FA = ResourceStringDecoder.GetString(508180028);

    public static readonly string VA = ResourceStringDecoder.GetString(508179973);

    public static readonly string fA = ResourceStringDecoder.GetString(508179982);

    public static readonly string LA = ResourceStringDecoder.GetString(508179991);

    public static readonly string SA = ResourceStringDecoder.GetString(508180192);

    public static readonly string aA = ResourceStringDecoder.GetString(508180201);

    public static readonly string zA = ResourceStringDecoder.GetString(508180210);

    public static readonly string BA = ResourceStringDecoder.GetString(508180220);

    public static readonly string lA = ResourceStringDecoder.GetString(508180168);

    public static readonly string oA = ResourceStringDecoder.GetString(508180185);

    public static readonly string Zh = ResourceStringDecoder.GetString(508180129);

    public static readonly string uh = ResourceStringDecoder.GetString(508180140);

    public static readonly string Ch = ResourceStringDecoder.GetString(508180155);

    public static readonly string yh = ResourceStringDecoder.GetString(508180099);

    public static readonly string Uh = ResourceStringDecoder.GetString(508180110);

    public static readonly string bh = ResourceStringDecoder.GetString(508168164);

    public static readonly string Dh = ResourceStringDecoder.GetString(508180123);

    public static readonly string th = ResourceStringDecoder.GetString(508167577);

    public static readonly string Mh = ResourceStringDecoder.GetString(508178790);

    /// <summary>
    /// Member of C9, y9 and M9.
    /// </summary>
    public static readonly string eh = ResourceStringDecoder.GetString(508178800);

    public static readonly string mh = ResourceStringDecoder.GetString(508178809);

    public static readonly string kh = ResourceStringDecoder.GetString(508188035);

    public static readonly string ph = ResourceStringDecoder.GetString(508194507);

    public static readonly string Oh = ResourceStringDecoder.GetString(508184326);

    public static readonly string Ih = ResourceStringDecoder.GetString(508178755);

    public static readonly string dh = ResourceStringDecoder.GetString(508178769);

    public static readonly string xh = ResourceStringDecoder.GetString(508196011);

    public static readonly string Eh = ResourceStringDecoder.GetString(508178779);

    public static readonly string vh = ResourceStringDecoder.GetString(508178725);

    public static readonly string Nh = ResourceStringDecoder.GetString(508178739);

    public static readonly string Hh = ResourceStringDecoder.GetString(508178689);

    public static readonly string qh = ResourceStringDecoder.GetString(508178701);

    public static readonly string ch = ResourceStringDecoder.GetString(508178718);

    public static readonly string Ah = ResourceStringDecoder.GetString(508178923);

    public static readonly string Xh = ResourceStringDecoder.GetString(508178937);

    public static readonly string Ph = ResourceStringDecoder.GetString(508178886);

    public static readonly string Gh = ResourceStringDecoder.GetString(508178899);

    public static readonly string Kh = ResourceStringDecoder.GetString(508182832);

    public static readonly string Jh = ResourceStringDecoder.GetString(508178848);

    /// <summary>
    /// TimedElement passes this to its base class as the element name. It is also a member of U9.
    /// </summary>
    public static readonly string gh = ResourceStringDecoder.GetString(508183034);

    public static readonly string nh = ResourceStringDecoder.GetString(508178859);

    public static readonly string Qh = ResourceStringDecoder.GetString(508178871);

    public static readonly string rh = ResourceStringDecoder.GetString(508178820);

    public static readonly string hh = ResourceStringDecoder.GetString(508178830);

    public static readonly string jh = ResourceStringDecoder.GetString(508178844);

    public static readonly string ih = ResourceStringDecoder.GetString(508178535);

    public static readonly string Wh = ResourceStringDecoder.GetString(508178545);

    public static readonly string Yh = ResourceStringDecoder.GetString(508178555);

    public static readonly string sh = ResourceStringDecoder.GetString(508167639);

    public static readonly string wh = ResourceStringDecoder.GetString(508178502);

    public static readonly string Rh = ResourceStringDecoder.GetString(508178512);

    public static readonly string Fh = ResourceStringDecoder.GetString(508178522);

    public static readonly string Vh = ResourceStringDecoder.GetString(508178469);

    public static readonly string fh = ResourceStringDecoder.GetString(508178478);

    public static readonly string Lh = ResourceStringDecoder.GetString(508178487);

    public static readonly string Sh = ResourceStringDecoder.GetString(508193662);

    public static readonly string ah = ResourceStringDecoder.GetString(508178432);

    public static readonly string zh = ResourceStringDecoder.GetString(508178444);

    /// <summary>
    /// Decoded from the same id that SvgRenderer.IsSvgStream checks the root element name against.
    /// It belongs to none of the sets below.
    /// </summary>
    public static readonly string Bh = ResourceStringDecoder.GetString(508178657);

    public static readonly string lh = ResourceStringDecoder.GetString(508178667);

    public static readonly string oh = ResourceStringDecoder.GetString(508178687);

    /// <summary>
    /// Z9 and u9 are not placed in any set of this class.
    /// </summary>
    public static readonly string Z9 = ResourceStringDecoder.GetString(508183046);

    public static readonly string u9 = ResourceStringDecoder.GetString(508169117);

    /// <summary>
    /// The largest set here, with 44 members. It contains every member of E9 and k9, and every
    /// member of N9 except r. Every set uses the default string comparer, so Contains is ordinal
    /// and case-sensitive.
    /// </summary>
    internal static readonly HashSet<string> C9 = new HashSet<string> { NA, HA, lA, C, eh, Oh, cA, EA, zA, dA, vA, AA, K, y, kh, XA, dh, xA, IA, fA, VA, LA, FA, aA, SA, Ih, O, b, gA, OA, uA, mA, E, PA, GA, CA, qA, KA, v, N, R, JA, TA, x };

    /// <summary>
    /// Shares C, eh and y with C9, and adds u, which C9 lacks.
    /// </summary>
    internal static readonly HashSet<string> y9 = new HashSet<string> { u, C, eh, y };

    /// <summary>
    /// Contains all of d9 (l, o and ZA) plus six more members, including gh.
    /// </summary>
    internal static readonly HashSet<string> U9 = new HashSet<string> { Uh, tA, l, T, nh, gh, nA, ZA, o };

    /// <summary>
    /// Differs from D9 only by holding i where D9 holds M. Both sets contain every member of t9 and
    /// m9.
    /// </summary>
    internal static readonly HashSet<string> b9 = new HashSet<string> { e, hA, b, D, p, i, Zh, uh, t };

    /// <summary>
    /// Lists its members in a different order from b9; the order has no effect on a HashSet.
    /// </summary>
    internal static readonly HashSet<string> D9 = new HashSet<string> { hA, b, M, e, D, Zh, uh, t, p };

    internal static readonly HashSet<string> t9 = new HashSet<string> { hA, Zh, uh, t };

    /// <summary>
    /// Shares eh with C9 and y9, and o with U9 and d9.
    /// </summary>
    internal static readonly HashSet<string> M9 = new HashSet<string> { eh, yh, K, o, mh };

    /// <summary>
    /// None of these four members appears in any other set here.
    /// </summary>
    internal static readonly HashSet<string> e9 = new HashSet<string> { d, J, wA, RA };

    /// <summary>
    /// Lies inside both b9 and D9. Unlike t9, it lacks Zh.
    /// </summary>
    internal static readonly HashSet<string> m9 = new HashSet<string> { e, hA, uh, b, p, t };

    /// <summary>
    /// All six members are also in C9.
    /// </summary>
    internal static readonly HashSet<string> k9 = new HashSet<string> { fA, VA, LA, FA, aA, SA };

    /// <summary>
    /// O9 is this set without IA, Uh, Ih and mA.
    /// </summary>
    internal static readonly HashSet<string> p9 = new HashSet<string> { OA, IA, dA, UA, Uh, qh, ch, Nh, Hh, lA, Oh, vh, yA, ph, th, tA, Ih, Xh, Ph, Eh, Ah, O, Gh, Dh, mA };

    /// <summary>
    /// Has 21 members, each of which is also in p9.
    /// </summary>
    internal static readonly HashSet<string> O9 = new HashSet<string> { OA, dA, UA, qh, ch, Nh, Hh, lA, Oh, vh, yA, ph, th, tA, Dh, Xh, Ph, Eh, Ah, O, Gh };

    /// <summary>
    /// Shares T with U9.
    /// </summary>
    internal static readonly HashSet<string> I9 = new HashSet<string> { G, T, g };

    internal static readonly HashSet<string> d9 = new HashSet<string> { l, o, ZA };

    /// <summary>
    /// vh also belongs to p9 and O9, while zA and uA belong to C9.
    /// </summary>
    internal static readonly HashSet<string> x9 = new HashSet<string> { vh, zA, uA };

    internal static readonly HashSet<string> E9 = new HashSet<string> { NA, KA, cA, AA, TA, XA };

    internal static readonly HashSet<string> v9 = new HashSet<string> { r, PA, GA, qA, HA, JA };

    /// <summary>
    /// Equals the union of E9 and v9 plus gA. A string added to either smaller set does not appear
    /// here unless it is added here too.
    /// </summary>
    internal static readonly HashSet<string> N9 = new HashSet<string> { NA, KA, cA, AA, TA, XA, gA, r, PA, GA, qA, HA, JA };

    /// <summary>
    /// q9 is this set without iA and y.
    /// </summary>
    internal static readonly HashSet<string> H9 = new HashSet<string> { V, a, f, L, F, z, Y, s, w, iA, y };

    internal static readonly HashSet<string> q9 = new HashSet<string> { V, s, f, a, F, Y, L, w, z };

    /// <summary>
    /// A9 plus C, L, w and u.
    /// </summary>
    internal static readonly HashSet<string> c9 = new HashSet<string> { V, s, f, a, F, z, C, L, w, u };

    /// <summary>
    /// Nested inside q9, c9 and H9.
    /// </summary>
    internal static readonly HashSet<string> A9 = new HashSet<string> { V, s, f, a, F, z };

    internal static readonly HashSet<string> X9 = new HashSet<string> { Y, w, V, f, F };

    /// <summary>
    /// X9 plus s.
    /// </summary>
    internal static readonly HashSet<string> P9 = new HashSet<string> { Y, w, s, V, f, F };

    internal static readonly HashSet<string> G9 = new HashSet<string> { V, f, F };

    internal static readonly HashSet<string> K9 = new HashSet<string> { V, f, F, R, z };

    internal static readonly HashSet<string> T9 = new HashSet<string> { a, L, C, Y, s, w, u };

    /// <summary>
    /// Holds the same five members as K9, listed in a different order.
    /// </summary>
    internal static readonly HashSet<string> J9 = new HashSet<string> { z, R, V, f, F };

    /// <summary>
    /// A9 with s replaced by L. Both r9 and Q9 nest inside it.
    /// </summary>
    internal static readonly HashSet<string> g9 = new HashSet<string> { V, z, F, L, f, a };

    /// <summary>
    /// J9 plus a, L and Y.
    /// </summary>
    internal static readonly HashSet<string> n9 = new HashSet<string> { z, R, V, f, F, a, L, Y };

    internal static readonly HashSet<string> Q9 = new HashSet<string> { a, L };

    /// <summary>
    /// Q9 plus z.
    /// </summary>
    internal static readonly HashSet<string> r9 = new HashSet<string> { z, a, L };

    /// <summary>
    /// Holds i, found only in b9, M, found only in D9, and e, which both contain.
    /// </summary>
    internal static readonly HashSet<string> h9 = new HashSet<string> { M, e, i };
}
