/*
 * Represents a @charset rule holding its encoding text, which is never null. It copies that text
 * from another charset rule on bind and writes it as a fixed key paired with the quoted text.
 */
using System.IO;

internal sealed class TextElement7 : ElementBase, ICharsetRule, ICssRule, ICssNode
{
	private string text;

	public string Text()
	{
		return text;
	}

	public void Text(string value)
	{
		text = value ?? string.Empty;
	}

	internal TextElement7(Container3 container)
		: base(container, NodeKind5.Charset)
	{
		text = string.Empty;
	}

	protected override void OnBind(ICssRule rule)
	{
		text = ((ICharsetRule)(object)rule).Text();
	}

	public override void WriteCss(TextWriter writer, ITextJoiner joiner)
	{
		writer.Write(joiner.JoinPair(EncodedStrings.Text02, IntConverter.Quote(text)));
	}
}
