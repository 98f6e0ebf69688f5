/*
 * Extension checks that decide whether rule elements permit a Rule2. Each ComparisonKind can have
 * one IRenderer attached, held in a ConditionalWeakTable so the table does not keep the kind
 * alive. PassesCheck asks that renderer and returns false when none is attached.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

internal static class RuleChecks
{
	private static readonly ConditionalWeakTable<ComparisonKind, IRenderer> renderers = new ConditionalWeakTable<ComparisonKind, IRenderer>();

	private static readonly string[] reservedKeywords = new string[4]
	{
		Keyword.CB,
		Keyword.UB,
		Keyword.yB,
		Keyword.zg
	};

	public static void Attach(this ComparisonKind kind, IRenderer renderer)
	{
		// ConditionalWeakTable.Add throws if the kind already has a renderer, so each kind can be
		// attached only once.
		renderers.Add(kind, renderer);
	}

	public static bool PassesCheck(this ComparisonKind kind, Rule2 rule)
	{
		renderers.TryGetValue(kind, out var value);
		if (value == null)
		{
			return false;
		}
		return value.Render(kind, rule);
	}

	public static bool IsNotBlocked(this zx rules, Rule2 rule)
	{
		// True only when every wn element permits the rule; an empty collection gives true.
		return !rules.Any((wn z) => !z.IsPermitted(rule));
	}

	public static bool IsPermitted(this wn element, Rule2 rule)
	{
		if (!string.IsNullOrEmpty(element.wnFgZ()) && IntConverter.Z(reservedKeywords, element.wnFgZ(), StringComparison.Ordinal) == element.wnFgu())
		{
			return false;
		}
		if (!element.MatchesAnyKeyword(rule))
		{
			// Reached only when no keyword matched. The element is then refused if any of its
			// kinds gives a check result equal to wnFgu.
			return !element.wnFgZ().Any((ComparisonKind w) => w.PassesCheck(rule) == element.wnFgu());
		}
		return false;
	}

	private static bool MatchesAnyKeyword(this wn element, Rule2 rule)
	{
		// Tries the three keywords in order with modes 0, 2 and 1, and stops at the first match.
		if (!element.MatchesKeyword(rule, Keyword.CB, (jT)0) && !element.MatchesKeyword(rule, Keyword.UB, (jT)2))
		{
			return element.MatchesKeyword(rule, Keyword.yB, (jT)1);
		}
		return true;
	}

	private static bool MatchesKeyword(this wn element, Rule2 rule, string keyword, jT mode)
	{
		if (rule != null && IntConverter.Z(keyword, element.wnFgZ()))
		{
			// First tests whether the rule's rTFgZ() equals mode, then compares that result with
			// wnFgu. A true wnFgu therefore needs a mode match, and a false one needs a mismatch.
			return rule.rTFgZ() == mode == element.wnFgu();
		}
		return false;
	}
}
