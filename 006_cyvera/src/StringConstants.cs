/// <summary>
/// Holds eighty-four text values as static readonly fields. Each is decoded once, from its own id,
/// through ResourceStringDecoder.GetString when the class is first initialized. After that the
/// values stay unchanged and are shared by every reader. The numbered names say nothing about the
/// text, so callers depend on the decoded value behind each field.
/// </summary>
internal static class StringConstants
{
	/// <summary>
	/// The initializers run in declaration order the first time the type is used. If any GetString
	/// call throws, every later access to the class fails with a TypeInitializationException.
	/// </summary>
	public static readonly string TextKey01 = ResourceStringDecoder.GetString(508194383);

	public static readonly string TextKey02 = ResourceStringDecoder.GetString(508169530);

	public static readonly string TextKey03 = ResourceStringDecoder.GetString(508169477);

	public static readonly string TextKey04 = ResourceStringDecoder.GetString(508188510);

	public static readonly string TextKey05 = ResourceStringDecoder.GetString(508169500);

	public static readonly string TextKey06 = ResourceStringDecoder.GetString(508169718);

	public static readonly string TextKey07 = ResourceStringDecoder.GetString(508169679);

	public static readonly string TextKey08 = ResourceStringDecoder.GetString(508169639);

	public static readonly string TextKey09 = ResourceStringDecoder.GetString(508169651);

	public static readonly string TextKey10 = ResourceStringDecoder.GetString(508169662);

	public static readonly string TextKey11 = ResourceStringDecoder.GetString(508169611);

	public static readonly string TextKey12 = ResourceStringDecoder.GetString(508169623);

	public static readonly string TextKey13 = ResourceStringDecoder.GetString(508169316);

	public static readonly string TextKey14 = ResourceStringDecoder.GetString(508169337);

	public static readonly string TextKey15 = ResourceStringDecoder.GetString(508169287);

	public static readonly string TextKey16 = ResourceStringDecoder.GetString(508169303);

	public static readonly string TextKey17 = ResourceStringDecoder.GetString(508169254);

	public static readonly string TextKey18 = ResourceStringDecoder.GetString(508169265);

	public static readonly string TextKey19 = ResourceStringDecoder.GetString(508169279);

	public static readonly string TextKey20 = ResourceStringDecoder.GetString(508169231);

	public static readonly string TextKey21 = ResourceStringDecoder.GetString(508169246);

	public static readonly string TextKey22 = ResourceStringDecoder.GetString(508169454);

	public static readonly string TextKey23 = ResourceStringDecoder.GetString(508169469);

	public static readonly string TextKey24 = ResourceStringDecoder.GetString(508169421);

	public static readonly string TextKey25 = ResourceStringDecoder.GetString(508169432);

	public static readonly string TextKey26 = ResourceStringDecoder.GetString(508169389);

	public static readonly string TextKey27 = ResourceStringDecoder.GetString(508194720);

	public static readonly string TextKey28 = ResourceStringDecoder.GetString(508169403);

	public static readonly string TextKey29 = ResourceStringDecoder.GetString(508169362);

	public static readonly string TextKey30 = ResourceStringDecoder.GetString(508170088);

	public static readonly string TextKey31 = ResourceStringDecoder.GetString(508170105);

	public static readonly string TextKey32 = ResourceStringDecoder.GetString(508170053);

	public static readonly string TextKey33 = ResourceStringDecoder.GetString(508170067);

	public static readonly string TextKey34 = ResourceStringDecoder.GetString(508170017);

	public static readonly string TextKey35 = ResourceStringDecoder.GetString(508170032);

	public static readonly string TextKey36 = ResourceStringDecoder.GetString(508170044);

	public static readonly string TextKey37 = ResourceStringDecoder.GetString(508169992);

	public static readonly string TextKey38 = ResourceStringDecoder.GetString(508170009);

	public static readonly string TextKey39 = ResourceStringDecoder.GetString(508170222);

	public static readonly string TextKey40 = ResourceStringDecoder.GetString(508170236);

	public static readonly string TextKey41 = ResourceStringDecoder.GetString(508170188);

	public static readonly string TextKey42 = ResourceStringDecoder.GetString(508170200);

	public static readonly string TextKey43 = ResourceStringDecoder.GetString(508170150);

	public static readonly string TextKey44 = ResourceStringDecoder.GetString(508170166);

	public static readonly string TextKey45 = ResourceStringDecoder.GetString(508170117);

	public static readonly string TextKey46 = ResourceStringDecoder.GetString(508170133);

	public static readonly string TextKey47 = ResourceStringDecoder.GetString(508169830);

	public static readonly string TextKey48 = ResourceStringDecoder.GetString(508169847);

	public static readonly string TextKey49 = ResourceStringDecoder.GetString(508169799);

	public static readonly string TextKey50 = ResourceStringDecoder.GetString(508169811);

	public static readonly string TextKey51 = ResourceStringDecoder.GetString(508169822);

	public static readonly string TextKey52 = ResourceStringDecoder.GetString(508183034);

	public static readonly string TextKey53 = ResourceStringDecoder.GetString(508169772);

	public static readonly string TextKey54 = ResourceStringDecoder.GetString(508169789);

	public static readonly string TextKey55 = ResourceStringDecoder.GetString(508169739);

	public static readonly string TextKey56 = ResourceStringDecoder.GetString(508195999);

	public static readonly string TextKey57 = ResourceStringDecoder.GetString(508169758);

	public static readonly string TextKey58 = ResourceStringDecoder.GetString(508169967);

	public static readonly string TextKey59 = ResourceStringDecoder.GetString(508169981);

	public static readonly string TextKey60 = ResourceStringDecoder.GetString(508169930);

	public static readonly string TextKey61 = ResourceStringDecoder.GetString(508186033);

	public static readonly string TextKey62 = ResourceStringDecoder.GetString(508169944);

	public static readonly string TextKey63 = ResourceStringDecoder.GetString(508169893);

	public static readonly string TextKey64 = ResourceStringDecoder.GetString(508169907);

	public static readonly string TextKey65 = ResourceStringDecoder.GetString(508189674);

	public static readonly string TextKey66 = ResourceStringDecoder.GetString(508190783);

	public static readonly string TextKey67 = ResourceStringDecoder.GetString(508169856);

	public static readonly string TextKey68 = ResourceStringDecoder.GetString(508169868);

	public static readonly string TextKey69 = ResourceStringDecoder.GetString(508185735);

	public static readonly string TextKey70 = ResourceStringDecoder.GetString(508169885);

	public static readonly string TextKey71 = ResourceStringDecoder.GetString(508168559);

	public static readonly string TextKey72 = ResourceStringDecoder.GetString(508168514);

	public static readonly string TextKey73 = ResourceStringDecoder.GetString(508168530);

	public static readonly string TextKey74 = ResourceStringDecoder.GetString(508168480);

	public static readonly string TextKey75 = ResourceStringDecoder.GetString(508168493);

	public static readonly string TextKey76 = ResourceStringDecoder.GetString(508168508);

	public static readonly string TextKey77 = ResourceStringDecoder.GetString(508168459);

	public static readonly string TextKey78 = ResourceStringDecoder.GetString(508168474);

	public static readonly string TextKey79 = ResourceStringDecoder.GetString(508168679);

	public static readonly string TextKey80 = ResourceStringDecoder.GetString(508168699);

	public static readonly string TextKey81 = ResourceStringDecoder.GetString(508168649);

	public static readonly string TextKey82 = ResourceStringDecoder.GetString(508168663);

	public static readonly string TextKey83 = ResourceStringDecoder.GetString(508168612);

	public static readonly string TextKey84 = ResourceStringDecoder.GetString(508168629);
}
