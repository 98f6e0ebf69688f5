/*
 * Abstract base for CSS rules that tracks the rule type, the parent rule and the owning style
 * sheet. Key serializes the rule. SetKey reparses text through the parser resolved from the
 * sheet's host and passes the result to OnBind only if it parsed and has the same rule type.
 * Setting a parent also adopts that parent's sheet.
 */
using System.IO;
using System.Runtime.CompilerServices;

internal abstract class ElementBase : ICssRule, ICssNode
{
	private readonly CssRuleType ruleType;

	private CssStyleSheet container;

	private ICssRule parent;

	internal ElementBase(CssStyleSheet container, CssRuleType ruleType)
	{
		this.container = container;
		this.ruleType = ruleType;
	}

	public string Key()
	{
		return CssSerializer.Serialize(this);
	}

	public void SetKey(string text)
	{
		// GetRoot casts the container and resolves from its host, so a rule with no sheet cannot
		// be reparsed.
		ICssRule rule = GetRoot().ParseRule(Key(), text);
		if (rule == null)
		{
			throw new CssException(CssError.Syntax);
		}
		if (rule.RuleType() != ruleType)
		{
			throw new CssException(CssError.InvalidModification);
		}
		OnBind(rule);
	}

	public ICssRule ParentRule()
	{
		return parent;
	}

	public void SetParent(ICssRule rule)
	{
		parent = rule;
		// A null rule clears only the parent and keeps the current sheet.
		if (rule != null)
		{
			container = parent.Container();
		}
	}

	public CssStyleSheet Container()
	{
		return container;
	}

	public void SetContainer(CssStyleSheet sheet)
	{
		container = sheet;
	}

	public CssRuleType RuleType()
	{
		return ruleType;
	}

	public CssParser GetRoot()
	{
		return ((IStyleSheet)container).GetHost().Resolve<CssParser>();
	}

	public void Insert(ICssRule rule)
	{
		parent = rule;
		// Unlike SetParent, a null rule here also clears the sheet.
		container = ((rule != null) ? rule.Container() : null);
	}

	public void Append(CssStyleSheet sheet)
	{
		parent = null;
		container = sheet;
	}

	protected IFilter Lookup(string text)
	{
		return ((IStyleSheet)container).GetHost().Resolve<ParserBase>().CreateFilter(text);
	}

	public abstract void WriteCss(TextWriter writer, ITextJoiner joiner);

	protected abstract void OnBind(ICssRule rule);
}
