/*
 * Static helpers tagged for CSS in window scope: one escapes a string character by character, and
 * two evaluate a support condition against the host's document session.
 */
using System.Text;

[Tag("CSS")]
[Scope("Window")]
internal static class CssHelpers
{
	[Tag("escape")]
	public static string Escape(string ch)
	{
		if (ch.Length == 1 && ch[0] == '-')
		{
			return ResourceStringDecoder.GetString(508184808);
		}
		StringBuilder stringBuilder = StringBuilderHelper.irm();
		for (int i = 0; i < ch.Length; i++)
		{
			char c = ch[i];
			if (c == '\0')
			{
				// NUL becomes U+FFFD and is appended without a backslash.
				c = '\ufffd';
			}
			else if (c == '\u007f' || CharClass.Z(c, 1, 31) || (CharClass.I(c) && (i == 0 || (i == 1 && ch[0] == '-'))))
			{
				// Characters that pass the test above are written as a backslash, CharClass.hol(c)
				// and a space, and the character itself is dropped. The test covers DEL,
				// CharClass.Z(c, 1, 31), and CharClass.I at index 0 or right after a leading '-'.
				stringBuilder.Append('\\');
				stringBuilder.Append(CharClass.hol(c));
				stringBuilder.Append(' ');
				continue;
			}
			else if (c < '\u0080' && !CharClass.Z(c, '-', '_') && !CharClass.U(c))
			{
				// Other ASCII characters that fail both CharClass.Z(c, '-', '_') and CharClass.U
				// get a backslash before the literal; non-ASCII characters pass unchanged.
				stringBuilder.Append('\\');
			}
			stringBuilder.Append(c);
		}
		return StringBuilderHelper.Z(stringBuilder);
	}

	[Tag("supports")]
	public static bool Supports(this StyleHost host, string property, string value)
	{
		SupportsCondition condition = new SupportsCondition(host.Z?.DSFgZ(), property, value);
		return condition.sTFgZ(null);
	}

	[Tag("supports")]
	public static bool Supports(this StyleHost host, string conditionText)
	{
		IDocumentSession session = host.Z?.DSFgZ();
		return ConditionParser.Z(conditionText, session).sTFgZ(null);
	}
}
