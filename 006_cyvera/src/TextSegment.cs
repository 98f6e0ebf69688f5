/*
 * CSS rule node that holds a label, an owner, and its own style declaration created for the
 * container's owner. Setting Owner registers this node's container with the new owner. OnBind
 * copies styles, label and owner from another segment. WriteCss writes the decoded label followed
 * by the CSS text, and a resource separator goes between them only when the CSS text is non-empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class TextSegment : ElementBase, ITextSegment, ICssRule, ICssNode
{
	private readonly StyleDeclaration styles;

	private string label;

	private Container3 owner;

	internal TextSegment(Container3 container)
		: base(container, NodeKind5.Segment)
	{
		styles = new StyleDeclaration(((IStyleSheet)container).GetOwner());
	}

	public string Label
	{
		get
		{
			return label;
		}
		set
		{
			label = value;
		}
	}

	IStyleDeclaration ITextSegment.StyleSet
	{
		get
		{
			return styles;
		}
	}

	public StyleDeclaration GetRoot()
	{
		return styles;
	}

	public Container3 Owner
	{
		get
		{
			return owner;
		}
		set
		{
			owner = value;
			// A null owner is stored without registering anything.
			owner?.Register(((ElementBase)this).Container());
		}
	}

	protected override void OnBind(ICssRule rule)
	{
		// The bound rule must be an ITextSegment, or the cast throws InvalidCastException.
		ITextSegment segment = (ITextSegment)rule;
		// This segment keeps its own declaration object, and the other segment's properties are
		// copied into it.
		styles.CopyFrom((IEnumerable<StyleProperty>)segment.StyleSet);
		label = segment.Label;
		// Assigns the field directly, skipping the Owner setter, so binding does not register the
		// container.
		owner = segment.Owner;
	}

	public override void WriteCss(TextWriter writer, ITextJoiner joiner)
	{
		string text = GetRoot().GetCssText();
		// With no CSS text, the separator is empty and the output is just the decoded label.
		string text2 = (string.IsNullOrEmpty(text) ? string.Empty : ResourceStringDecoder.GetString(508186923));
		string s = StringExtensions.DecodeText(label) + text2 + text;
		writer.Write(joiner.JoinPair(EncodedStrings.Text06, s));
	}
}
