/*
 * Holds the generic and country-code root domain suffixes as a string array, split from one
 * space-separated literal.
 */
namespace Engine.MultiThreading.Web
{
	/// <summary>
	/// The array is built once, when the class is first used, and is a public field, so all callers
	/// share the same entries; no entry has a leading dot.
	/// </summary>
	public static class HTTP
	{
		/// <summary>
		/// The root domains a site's name may end in: the generic ones and the country codes.
		/// </summary>
		public static string[] DefaultValidDomains = ( "com net org edu gov mil int info biz name pro aero coop museum mobi asia tel travel jobs cat " +
			"ac ad ae af ag ai al am ao aq ar as at au aw ax az ba bb bd be bf bg bh bi bj bm bn bo br bs bt bw by bz ca cc cd cf cg ch ci ck cl cm cn " +
			"co cr cu cv cw cx cy cz de dj dk dm do dz ec ee eg er es et eu fi fj fk fm fo fr ga gd ge gf gg gh gi gl gm gn gp gq gr gs gt gu gw gy hk " +
			"hm hn hr ht hu id ie il im in io iq ir is it je jm jo jp ke kg kh ki km kn kp kr kw ky kz la lb lc li lk lr ls lt lu lv ly ma mc md me mg " +
			"mh mk ml mm mn mo mp mq mr ms mt mu mv mw mx my mz na nc ne nf ng ni nl no np nr nu nz om pa pe pf pg ph pk pl pm pn pr ps pt pw py qa re " +
			"ro rs ru rw sa sb sc sd se sg sh si sk sl sm sn so sr ss st su sv sx sy sz tc td tf tg th tj tk tl tm tn to tr tt tv tw tz ua ug uk us uy " +
			"uz va vc ve vg vi vn vu wf ws ye yt za zm zw" ).Split( ' ' );
	}
}
