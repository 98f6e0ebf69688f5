/// <summary>
/// Table of string constants, each decoded once by ResourceStringDecoder.GetString from an integer
/// key the first time the class is used. Static initializers run in declaration order and finish
/// before any member is read, so later reads return the same string instance without decoding
/// again. An exception thrown by GetString during this initialization would surface as a
/// TypeInitializationException on that access and every later one.
/// </summary>
internal static class Keyword
{
    public static readonly string Keyword1 = ResourceStringDecoder.GetString(508190683);

    public static readonly string Keyword2 = ResourceStringDecoder.GetString(508190636);

    public static readonly string Keyword3 = ResourceStringDecoder.GetString(508190653);

    public static readonly string Keyword4 = ResourceStringDecoder.GetString(508190604);

    public static readonly string Keyword5 = ResourceStringDecoder.GetString(508190615);

    public static readonly string Keyword6 = ResourceStringDecoder.GetString(508190308);

    public static readonly string Keyword7 = ResourceStringDecoder.GetString(508190321);

    public static readonly string Keyword8 = ResourceStringDecoder.GetString(508190331);

    public static readonly string Keyword9 = ResourceStringDecoder.GetString(508190280);

    public static readonly string Keyword10 = ResourceStringDecoder.GetString(508190291);

    public static readonly string Keyword11 = ResourceStringDecoder.GetString(508190246);

    public static readonly string Keyword12 = ResourceStringDecoder.GetString(508190261);

    public static readonly string Keyword13 = ResourceStringDecoder.GetString(508190212);

    public static readonly string Keyword14 = ResourceStringDecoder.GetString(508190239);

    public static readonly string Keyword15 = ResourceStringDecoder.GetString(508190460);

    public static readonly string Keyword16 = ResourceStringDecoder.GetString(508190416);

    public static readonly string Keyword17 = ResourceStringDecoder.GetString(508190374);

    public static readonly string Keyword18 = ResourceStringDecoder.GetString(508190391);

    public static readonly string Keyword19 = ResourceStringDecoder.GetString(508190349);

    public static readonly string Keyword20 = ResourceStringDecoder.GetString(508190363);

    public static readonly string Keyword21 = ResourceStringDecoder.GetString(508189035);

    public static readonly string Keyword22 = ResourceStringDecoder.GetString(508189046);

    public static readonly string Keyword23 = ResourceStringDecoder.GetString(508188994);

    public static readonly string Keyword24 = ResourceStringDecoder.GetString(508189006);

    public static readonly string Keyword25 = ResourceStringDecoder.GetString(508189022);

    /// <summary>
    /// Decoded the same way as the numbered fields around it; only its name differs, and code
    /// refers to it by that name.
    /// </summary>
    public static readonly string PropertyNameAttribute = ResourceStringDecoder.GetString(508188973);

    public static readonly string Keyword27 = ResourceStringDecoder.GetString(508188990);

    public static readonly string Keyword28 = ResourceStringDecoder.GetString(508188942);

    public static readonly string Keyword29 = ResourceStringDecoder.GetString(508188959);

    public static readonly string Keyword30 = ResourceStringDecoder.GetString(508189165);

    public static readonly string Keyword31 = ResourceStringDecoder.GetString(508189179);

    public static readonly string Keyword32 = ResourceStringDecoder.GetString(508189127);

    public static readonly string Keyword33 = ResourceStringDecoder.GetString(508189138);

    public static readonly string Keyword34 = ResourceStringDecoder.GetString(508189149);

    public static readonly string Keyword35 = ResourceStringDecoder.GetString(508189097);

    public static readonly string Keyword36 = ResourceStringDecoder.GetString(508189113);

    public static readonly string Keyword37 = ResourceStringDecoder.GetString(508189064);

    public static readonly string Keyword38 = ResourceStringDecoder.GetString(508189080);

    public static readonly string Keyword39 = ResourceStringDecoder.GetString(508188774);

    public static readonly string Keyword40 = ResourceStringDecoder.GetString(508188792);

    public static readonly string Keyword41 = ResourceStringDecoder.GetString(508188746);

    public static readonly string Keyword42 = ResourceStringDecoder.GetString(508188759);

    public static readonly string Keyword43 = ResourceStringDecoder.GetString(508188706);

    public static readonly string Keyword44 = ResourceStringDecoder.GetString(508188715);

    public static readonly string Keyword45 = ResourceStringDecoder.GetString(508188728);

    public static readonly string Keyword46 = ResourceStringDecoder.GetString(508188676);

    public static readonly string Keyword47 = ResourceStringDecoder.GetString(508188687);

    public static readonly string Keyword48 = ResourceStringDecoder.GetString(508188699);

    public static readonly string Keyword49 = ResourceStringDecoder.GetString(508188906);

    public static readonly string Keyword50 = ResourceStringDecoder.GetString(508188917);

    public static readonly string Keyword51 = ResourceStringDecoder.GetString(508188868);

    public static readonly string Keyword52 = ResourceStringDecoder.GetString(508188884);

    public static readonly string Keyword53 = ResourceStringDecoder.GetString(508188895);

    public static readonly string Keyword54 = ResourceStringDecoder.GetString(508188843);

    public static readonly string Keyword55 = ResourceStringDecoder.GetString(508188856);

    public static readonly string Keyword56 = ResourceStringDecoder.GetString(508188813);

    public static readonly string Keyword57 = ResourceStringDecoder.GetString(508188823);

    public static readonly string Keyword58 = ResourceStringDecoder.GetString(508189545);

    public static readonly string Keyword59 = ResourceStringDecoder.GetString(508189562);

    public static readonly string Keyword60 = ResourceStringDecoder.GetString(508189517);

    public static readonly string Keyword61 = ResourceStringDecoder.GetString(508189472);

    public static readonly string Keyword62 = ResourceStringDecoder.GetString(508189484);

    public static readonly string Keyword63 = ResourceStringDecoder.GetString(508189497);

    public static readonly string Keyword64 = ResourceStringDecoder.GetString(508189445);

    public static readonly string Keyword65 = ResourceStringDecoder.GetString(508189458);

    public static readonly string Keyword66 = ResourceStringDecoder.GetString(508189470);

    public static readonly string Keyword67 = ResourceStringDecoder.GetString(508189674);

    public static readonly string Keyword68 = ResourceStringDecoder.GetString(508189687);

    public static readonly string Keyword69 = ResourceStringDecoder.GetString(508189639);

    public static readonly string Keyword70 = ResourceStringDecoder.GetString(508189652);

    public static readonly string Keyword71 = ResourceStringDecoder.GetString(508189603);

    public static readonly string Keyword72 = ResourceStringDecoder.GetString(508189618);

    public static readonly string Keyword73 = ResourceStringDecoder.GetString(508189630);

    public static readonly string Keyword74 = ResourceStringDecoder.GetString(508189577);

    public static readonly string Keyword75 = ResourceStringDecoder.GetString(508189589);

    public static readonly string Keyword76 = ResourceStringDecoder.GetString(508189288);

    public static readonly string Keyword77 = ResourceStringDecoder.GetString(508189308);

    public static readonly string Keyword78 = ResourceStringDecoder.GetString(508189258);

    public static readonly string Keyword79 = ResourceStringDecoder.GetString(508189272);

    public static readonly string Keyword80 = ResourceStringDecoder.GetString(508189219);

    public static readonly string Keyword81 = ResourceStringDecoder.GetString(508189232);

    public static readonly string Keyword82 = ResourceStringDecoder.GetString(508189244);

    public static readonly string Keyword83 = ResourceStringDecoder.GetString(508189199);

    public static readonly string Keyword84 = ResourceStringDecoder.GetString(508189215);

    public static readonly string Keyword85 = ResourceStringDecoder.GetString(508189426);

    public static readonly string Keyword86 = ResourceStringDecoder.GetString(508189438);

    public static readonly string Keyword87 = ResourceStringDecoder.GetString(508189394);

    public static readonly string Keyword88 = ResourceStringDecoder.GetString(508189347);

    public static readonly string Keyword89 = ResourceStringDecoder.GetString(508189366);

    public static readonly string Keyword90 = ResourceStringDecoder.GetString(508189327);

    public static readonly string Keyword91 = ResourceStringDecoder.GetString(508183912);

    public static readonly string Keyword92 = ResourceStringDecoder.GetString(508183873);

    public static readonly string Keyword93 = ResourceStringDecoder.GetString(508183889);

    public static readonly string Keyword94 = ResourceStringDecoder.GetString(508183847);

    public static readonly string Keyword95 = ResourceStringDecoder.GetString(508183858);

    public static readonly string Keyword96 = ResourceStringDecoder.GetString(508183812);

    public static readonly string Keyword97 = ResourceStringDecoder.GetString(508183823);

    public static readonly string Keyword98 = ResourceStringDecoder.GetString(508184033);

    public static readonly string Keyword99 = ResourceStringDecoder.GetString(508184047);

    public static readonly string Keyword100 = ResourceStringDecoder.GetString(508184060);

    public static readonly string Keyword101 = ResourceStringDecoder.GetString(508184011);

    public static readonly string Keyword102 = ResourceStringDecoder.GetString(508184024);

    public static readonly string Keyword103 = ResourceStringDecoder.GetString(508183975);

    public static readonly string Keyword104 = ResourceStringDecoder.GetString(508183990);

    public static readonly string Keyword105 = ResourceStringDecoder.GetString(508183939);

    public static readonly string Keyword106 = ResourceStringDecoder.GetString(508183951);

    public static readonly string Keyword107 = ResourceStringDecoder.GetString(508183648);

    public static readonly string Keyword108 = ResourceStringDecoder.GetString(508183664);

    public static readonly string Keyword109 = ResourceStringDecoder.GetString(508183678);

    public static readonly string Keyword110 = ResourceStringDecoder.GetString(508183628);

    public static readonly string Keyword111 = ResourceStringDecoder.GetString(508183642);

    public static readonly string Keyword112 = ResourceStringDecoder.GetString(508183589);

    public static readonly string Keyword113 = ResourceStringDecoder.GetString(508183600);

    public static readonly string Keyword114 = ResourceStringDecoder.GetString(508183554);

    public static readonly string Keyword115 = ResourceStringDecoder.GetString(508183574);

    public static readonly string Keyword116 = ResourceStringDecoder.GetString(508183783);

    public static readonly string Keyword117 = ResourceStringDecoder.GetString(508183796);

    public static readonly string Keyword118 = ResourceStringDecoder.GetString(508183746);

    public static readonly string Keyword119 = ResourceStringDecoder.GetString(508183768);

    public static readonly string Keyword120 = ResourceStringDecoder.GetString(508183726);

    public static readonly string Keyword121 = ResourceStringDecoder.GetString(508183742);

    public static readonly string Keyword122 = ResourceStringDecoder.GetString(508183699);

    public static readonly string Keyword123 = ResourceStringDecoder.GetString(508184423);

    public static readonly string Keyword124 = ResourceStringDecoder.GetString(508184438);

    public static readonly string Keyword125 = ResourceStringDecoder.GetString(508184395);

    public static readonly string Keyword126 = ResourceStringDecoder.GetString(508184352);

    public static readonly string Keyword127 = ResourceStringDecoder.GetString(508184363);

    public static readonly string Keyword128 = ResourceStringDecoder.GetString(508184376);

    public static readonly string Keyword129 = ResourceStringDecoder.GetString(508184326);

    public static readonly string Keyword130 = ResourceStringDecoder.GetString(508184339);

    public static readonly string Keyword131 = ResourceStringDecoder.GetString(508184548);

    public static readonly string Keyword132 = ResourceStringDecoder.GetString(508184563);

    public static readonly string Keyword133 = ResourceStringDecoder.GetString(508184513);

    public static readonly string Keyword134 = ResourceStringDecoder.GetString(508184529);

    public static readonly string Keyword135 = ResourceStringDecoder.GetString(508184480);

    public static readonly string Keyword136 = ResourceStringDecoder.GetString(508184499);

    public static readonly string Keyword137 = ResourceStringDecoder.GetString(508184511);

    public static readonly string Keyword138 = ResourceStringDecoder.GetString(508184459);

    public static readonly string Keyword139 = ResourceStringDecoder.GetString(508184472);

    public static readonly string Keyword140 = ResourceStringDecoder.GetString(508184165);

    public static readonly string Keyword141 = ResourceStringDecoder.GetString(508184178);

    public static readonly string Keyword142 = ResourceStringDecoder.GetString(508184189);

    public static readonly string Keyword143 = ResourceStringDecoder.GetString(508184142);

    public static readonly string Keyword144 = ResourceStringDecoder.GetString(508184158);

    public static readonly string Keyword145 = ResourceStringDecoder.GetString(508184110);

    public static readonly string Keyword146 = ResourceStringDecoder.GetString(508184127);

    public static readonly string Keyword147 = ResourceStringDecoder.GetString(508184078);

    public static readonly string Keyword148 = ResourceStringDecoder.GetString(508184088);

    public static readonly string Keyword149 = ResourceStringDecoder.GetString(508184292);

    public static readonly string Keyword150 = ResourceStringDecoder.GetString(508184307);

    public static readonly string Keyword151 = ResourceStringDecoder.GetString(508184261);

    public static readonly string Keyword152 = ResourceStringDecoder.GetString(508188629);

    public static readonly string Keyword153 = ResourceStringDecoder.GetString(508184274);

    public static readonly string Keyword154 = ResourceStringDecoder.GetString(508184287);

    public static readonly string Keyword155 = ResourceStringDecoder.GetString(508184240);

    public static readonly string Keyword156 = ResourceStringDecoder.GetString(508184196);

    public static readonly string Keyword157 = ResourceStringDecoder.GetString(508184214);

    public static readonly string Keyword158 = ResourceStringDecoder.GetString(508182891);

    public static readonly string Keyword159 = ResourceStringDecoder.GetString(508182903);

    public static readonly string Keyword160 = ResourceStringDecoder.GetString(508182853);

    public static readonly string Keyword161 = ResourceStringDecoder.GetString(508182876);

    public static readonly string Keyword162 = ResourceStringDecoder.GetString(508182832);

    public static readonly string Keyword163 = ResourceStringDecoder.GetString(508182784);

    public static readonly string Keyword164 = ResourceStringDecoder.GetString(508182798);

    public static readonly string Keyword165 = ResourceStringDecoder.GetString(508183009);

    public static readonly string Keyword166 = ResourceStringDecoder.GetString(508183020);

    public static readonly string Keyword167 = ResourceStringDecoder.GetString(508183034);

    public static readonly string Keyword168 = ResourceStringDecoder.GetString(508182985);

    public static readonly string Keyword169 = ResourceStringDecoder.GetString(508182996);

    public static readonly string Keyword170 = ResourceStringDecoder.GetString(508183007);

    public static readonly string Keyword171 = ResourceStringDecoder.GetString(508182959);

    public static readonly string Keyword172 = ResourceStringDecoder.GetString(508182970);

    public static readonly string Keyword173 = ResourceStringDecoder.GetString(508182926);

    public static readonly string Keyword174 = ResourceStringDecoder.GetString(508182938);

    public static readonly string Keyword175 = ResourceStringDecoder.GetString(508182629);

    public static readonly string Keyword176 = ResourceStringDecoder.GetString(508182640);

    public static readonly string Keyword177 = ResourceStringDecoder.GetString(508182654);

    public static readonly string Keyword178 = ResourceStringDecoder.GetString(508182608);

    public static readonly string Keyword179 = ResourceStringDecoder.GetString(508182623);

    public static readonly string Keyword180 = ResourceStringDecoder.GetString(508182574);

    public static readonly string Keyword181 = ResourceStringDecoder.GetString(508182590);

    public static readonly string Keyword182 = ResourceStringDecoder.GetString(508182542);

    public static readonly string Keyword183 = ResourceStringDecoder.GetString(508182557);

    public static readonly string Keyword184 = ResourceStringDecoder.GetString(508182765);

    public static readonly string Keyword185 = ResourceStringDecoder.GetString(508182781);

    public static readonly string Keyword186 = ResourceStringDecoder.GetString(508182732);

    public static readonly string Keyword187 = ResourceStringDecoder.GetString(508182748);

    public static readonly string Keyword188 = ResourceStringDecoder.GetString(508182700);

    public static readonly string Keyword189 = ResourceStringDecoder.GetString(508182718);

    public static readonly string Keyword190 = ResourceStringDecoder.GetString(508182672);

    public static readonly string Keyword191 = ResourceStringDecoder.GetString(508183393);

    public static readonly string Keyword192 = ResourceStringDecoder.GetString(508183410);

    public static readonly string Keyword193 = ResourceStringDecoder.GetString(508183363);

    public static readonly string Keyword194 = ResourceStringDecoder.GetString(508183377);

    public static readonly string Keyword195 = ResourceStringDecoder.GetString(508183328);

    public static readonly string Keyword196 = ResourceStringDecoder.GetString(508183339);

    public static readonly string Keyword197 = ResourceStringDecoder.GetString(508183354);

    public static readonly string Keyword198 = ResourceStringDecoder.GetString(508183301);

    public static readonly string Keyword199 = ResourceStringDecoder.GetString(508183314);

    public static readonly string Keyword200 = ResourceStringDecoder.GetString(508183326);

    public static readonly string Keyword201 = ResourceStringDecoder.GetString(508183531);

    public static readonly string Keyword202 = ResourceStringDecoder.GetString(508183545);

    public static readonly string Keyword203 = ResourceStringDecoder.GetString(508183498);

    public static readonly string Keyword204 = ResourceStringDecoder.GetString(508183516);

    public static readonly string Keyword205 = ResourceStringDecoder.GetString(508183470);

    public static readonly string Keyword206 = ResourceStringDecoder.GetString(508188575);

    public static readonly string Keyword207 = ResourceStringDecoder.GetString(508183484);

    public static readonly string Keyword208 = ResourceStringDecoder.GetString(508183444);

    public static readonly string Keyword209 = ResourceStringDecoder.GetString(508183455);

    public static readonly string Keyword210 = ResourceStringDecoder.GetString(508183149);

    public static readonly string Keyword211 = ResourceStringDecoder.GetString(508183164);

    public static readonly string Keyword212 = ResourceStringDecoder.GetString(508183118);

    public static readonly string Keyword213 = ResourceStringDecoder.GetString(508183131);

    public static readonly string Keyword214 = ResourceStringDecoder.GetString(508183084);

    public static readonly string Keyword215 = ResourceStringDecoder.GetString(508183099);

    public static readonly string Keyword216 = ResourceStringDecoder.GetString(508183046);

    public static readonly string Keyword217 = ResourceStringDecoder.GetString(508183059);

    public static readonly string Keyword218 = ResourceStringDecoder.GetString(508183264);

    public static readonly string Keyword219 = ResourceStringDecoder.GetString(508183278);

    public static readonly string Keyword220 = ResourceStringDecoder.GetString(508183241);

    public static readonly string Keyword221 = ResourceStringDecoder.GetString(508183259);

    public static readonly string Keyword222 = ResourceStringDecoder.GetString(508183213);

    public static readonly string Keyword223 = ResourceStringDecoder.GetString(508183231);

    public static readonly string Keyword224 = ResourceStringDecoder.GetString(508183185);

    public static readonly string Keyword225 = ResourceStringDecoder.GetString(508185955);

    public static readonly string Keyword226 = ResourceStringDecoder.GetString(508185970);

    public static readonly string Keyword227 = ResourceStringDecoder.GetString(508185921);

    public static readonly string Keyword228 = ResourceStringDecoder.GetString(508185939);

    public static readonly string Keyword229 = ResourceStringDecoder.GetString(508185893);

    public static readonly string Keyword230 = ResourceStringDecoder.GetString(508185908);

    public static readonly string Keyword231 = ResourceStringDecoder.GetString(508185858);

    public static readonly string Keyword232 = ResourceStringDecoder.GetString(508185870);

    public static readonly string Keyword233 = ResourceStringDecoder.GetString(508185882);

    public static readonly string Keyword234 = ResourceStringDecoder.GetString(508186088);

    public static readonly string Keyword235 = ResourceStringDecoder.GetString(508186103);

    public static readonly string Keyword236 = ResourceStringDecoder.GetString(508186052);

    public static readonly string Keyword237 = ResourceStringDecoder.GetString(508186066);

    public static readonly string Keyword238 = ResourceStringDecoder.GetString(508188062);

    public static readonly string Keyword239 = ResourceStringDecoder.GetString(508186076);

    public static readonly string Keyword240 = ResourceStringDecoder.GetString(508186022);

    public static readonly string Keyword241 = ResourceStringDecoder.GetString(508186033);

    public static readonly string Keyword242 = ResourceStringDecoder.GetString(508186044);

    public static readonly string Keyword243 = ResourceStringDecoder.GetString(508185991);

    public static readonly string Keyword244 = ResourceStringDecoder.GetString(508186004);

    public static readonly string Keyword245 = ResourceStringDecoder.GetString(508186015);

    public static readonly string Keyword246 = ResourceStringDecoder.GetString(508185713);

    public static readonly string Keyword247 = ResourceStringDecoder.GetString(508185666);

    public static readonly string Keyword248 = ResourceStringDecoder.GetString(508185678);

    public static readonly string Keyword249 = ResourceStringDecoder.GetString(508185690);

    public static readonly string Keyword250 = ResourceStringDecoder.GetString(508185640);

    public static readonly string Keyword251 = ResourceStringDecoder.GetString(508185653);

    public static readonly string Keyword252 = ResourceStringDecoder.GetString(508185604);

    public static readonly string Keyword253 = ResourceStringDecoder.GetString(508185616);

    public static readonly string Keyword254 = ResourceStringDecoder.GetString(508185630);

    public static readonly string Keyword255 = ResourceStringDecoder.GetString(508185832);

    public static readonly string Keyword256 = ResourceStringDecoder.GetString(508185842);

    public static readonly string Keyword257 = ResourceStringDecoder.GetString(508185852);

    public static readonly string Keyword258 = ResourceStringDecoder.GetString(508185802);

    public static readonly string Keyword259 = ResourceStringDecoder.GetString(508185817);

    public static readonly string Keyword260 = ResourceStringDecoder.GetString(508185765);

    public static readonly string Keyword261 = ResourceStringDecoder.GetString(508185775);

    public static readonly string Keyword262 = ResourceStringDecoder.GetString(508185786);

    public static readonly string Keyword263 = ResourceStringDecoder.GetString(508185735);

    public static readonly string Keyword264 = ResourceStringDecoder.GetString(508185747);

    public static readonly string Keyword265 = ResourceStringDecoder.GetString(508186464);

    public static readonly string Keyword266 = ResourceStringDecoder.GetString(508186481);

    public static readonly string Keyword267 = ResourceStringDecoder.GetString(508186432);

    public static readonly string Keyword268 = ResourceStringDecoder.GetString(508186448);

    public static readonly string Keyword269 = ResourceStringDecoder.GetString(508186402);

    public static readonly string Keyword270 = ResourceStringDecoder.GetString(508186418);

    public static readonly string Keyword271 = ResourceStringDecoder.GetString(508186427);

    public static readonly string Keyword272 = ResourceStringDecoder.GetString(508186375);

    public static readonly string Keyword273 = ResourceStringDecoder.GetString(508186392);

    public static readonly string Keyword274 = ResourceStringDecoder.GetString(508186602);

    public static readonly string Keyword275 = ResourceStringDecoder.GetString(508186615);

    public static readonly string Keyword276 = ResourceStringDecoder.GetString(508186568);

    public static readonly string Keyword277 = ResourceStringDecoder.GetString(508186584);

    public static readonly string Keyword278 = ResourceStringDecoder.GetString(508186537);

    public static readonly string Keyword279 = ResourceStringDecoder.GetString(508186547);

    public static readonly string Keyword280 = ResourceStringDecoder.GetString(508186497);

    public static readonly string Keyword281 = ResourceStringDecoder.GetString(508186514);

    public static readonly string Keyword282 = ResourceStringDecoder.GetString(508186209);

    public static readonly string Keyword283 = ResourceStringDecoder.GetString(508186223);

    public static readonly string Keyword284 = ResourceStringDecoder.GetString(508186176);

    public static readonly string Keyword285 = ResourceStringDecoder.GetString(508186193);

    public static readonly string Keyword286 = ResourceStringDecoder.GetString(508186207);

    public static readonly string Keyword287 = ResourceStringDecoder.GetString(508186162);

    public static readonly string Keyword288 = ResourceStringDecoder.GetString(508186119);

    public static readonly string Keyword289 = ResourceStringDecoder.GetString(508186139);

    public static readonly string Keyword290 = ResourceStringDecoder.GetString(508186353);

    public static readonly string Keyword291 = ResourceStringDecoder.GetString(508186364);

    public static readonly string Keyword292 = ResourceStringDecoder.GetString(508186314);

    public static readonly string Keyword293 = ResourceStringDecoder.GetString(508186329);

    public static readonly string Keyword294 = ResourceStringDecoder.GetString(508186284);

    public static readonly string Keyword295 = ResourceStringDecoder.GetString(508186297);

    public static readonly string Keyword296 = ResourceStringDecoder.GetString(508186244);

    public static readonly string Keyword297 = ResourceStringDecoder.GetString(508186260);

    public static readonly string Keyword298 = ResourceStringDecoder.GetString(508186271);

    public static readonly string Keyword299 = ResourceStringDecoder.GetString(508184939);

    public static readonly string Keyword300 = ResourceStringDecoder.GetString(508184951);

    public static readonly string Keyword301 = ResourceStringDecoder.GetString(508184904);

    public static readonly string Keyword302 = ResourceStringDecoder.GetString(508184923);

    public static readonly string Keyword303 = ResourceStringDecoder.GetString(508184874);

    public static readonly string Keyword304 = ResourceStringDecoder.GetString(508184890);

    public static readonly string Keyword305 = ResourceStringDecoder.GetString(508184844);

    public static readonly string Keyword306 = ResourceStringDecoder.GetString(508184863);

    public static readonly string Keyword307 = ResourceStringDecoder.GetString(508185068);

    public static readonly string Keyword308 = ResourceStringDecoder.GetString(508185082);

    public static readonly string Keyword309 = ResourceStringDecoder.GetString(508185038);

    public static readonly string Keyword310 = ResourceStringDecoder.GetString(508184992);

    public static readonly string Keyword311 = ResourceStringDecoder.GetString(508185013);

    public static readonly string Keyword312 = ResourceStringDecoder.GetString(508184960);
}
