/*
 * Tests one property declaration for a supports condition. Matches resolves the property through
 * the session's resolver, or a default one. It succeeds only when the property is known, its
 * converter is not Unknown and the trimmed value parses. WriteCss writes the name and value back
 * as a pair.
 */
using System.IO;

internal sealed class SupportsCondition : TypeSymbol, ICssNode
{
	private readonly string propertyName;

	private readonly string value;

	private readonly IDocumentSession session;

	public SupportsCondition(IDocumentSession session, string propertyName, string value)
	{
		this.session = session;
		this.propertyName = propertyName;
		this.value = value;
	}

	public bool Matches(Rule2 rule)
	{
		IUrlResolver resolver = session?.Get<IUrlResolver>() ?? ServiceDefaults.Resolver;
		PropertyDefinition definition = resolver?.Resolve(propertyName);
		if (definition != null && !object.Equals(definition.Converter(), Catalog.Unknown))
		{
			string cleaned = TrimKeyword(value);
			return CollectionHelper.Parse(definition.Converter(), cleaned) != null;
		}
		return false;
	}

	public void WriteCss(TextWriter writer, ITextJoiner joiner)
	{
		writer.Write(joiner.JoinWithFlag(propertyName, value, false));
	}

	private static string TrimKeyword(string text)
	{
		string keyword = Keyword.Important;
		// Strips a trailing Keyword.Important and the spaces around the rest before parsing.
		if (text.EndsWith(keyword))
		{
			return text.Remove(text.Length - keyword.Length).Trim();
		}
		return text;
	}
}
