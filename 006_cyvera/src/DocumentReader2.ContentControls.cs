/*
 * Turns the XML for one wrapped content element into a ParsedElement. ReadElement looks for two
 * children by local name in the W namespace. One child is scanned into the element's content
 * through DocumentScanner and BuildElements. The other is passed to ReadElements, which fills the
 * element's ListFormatting and returns the ContextType. For combo-box and drop-down results with
 * no selected entry, the entry is matched against the text just read. ReadSingleItem separately
 * reduces an element to a symbol or its first child shape, and gives up on field-character markup.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

internal sealed partial class DocumentReader2 : IStreamReader
{
	/// <summary>
	/// Walks the direct children once and dispatches on each local name. Every matching branch
	/// writes into properties, and children that match no branch are ignored. The type starts as
	/// RichText, and each branch that assigns it overwrites it, so the last kind-setting child
	/// wins. Branches that only set properties leave the type as it was.
	/// </summary>
	private ContextType ReadElements(XElement element, ListFormatting properties)
	{
		ContextType type = ContextType.RichText;
		foreach (XElement child in element.Elements())
		{
			string name = child.Name.LocalName;
			if (name == ResourceStringDecoder.GetString(508087021))
			{
				// The child is handed to ReadEntry together with the container taken from
				// properties. The type is not changed here.
				ReadEntry(child, properties.Container());
			}
			else if (name == ResourceStringDecoder.GetString(508099324))
			{
				// Three W-namespace attributes of the child and the current document are combined
				// by ValueFactory.Create into a single template value.
				properties.SetTemplate(ValueFactory.Create(document, XmlValueReader.GetAttribute<string>(child, XmlNamespaces.W, ResourceStringDecoder.GetString(508093908)), XmlValueReader.GetAttribute<string>(child, XmlNamespaces.W, ResourceStringDecoder.GetString(508093865)), XmlValueReader.GetAttribute<string>(child, XmlNamespaces.W, ResourceStringDecoder.GetString(508093877))));
			}
			else if (name == ResourceStringDecoder.GetString(508182926))
			{
				properties.SetTooltip(XmlValueReader.GetValue<string>(child, XmlNamespaces.W));
			}
			else if (name == ResourceStringDecoder.GetString(508099232))
			{
				// GetValueOrDefault falls back to the enum's default value when the read returns
				// null.
				properties.SetTabs(XmlValueReader.GetValue<Alignment2?>(child, XmlNamespaces.W15).GetValueOrDefault());
			}
			else if (name == ResourceStringDecoder.GetString(508099202))
			{
				type = ContextType.Bibliography;
			}
			else if (name == ResourceStringDecoder.GetString(508212473))
			{
				type = ContextType.Date;
				properties.SetPrefix(XmlValueReader.GetChildValue<string>(child, ResourceStringDecoder.GetString(508093831), XmlNamespaces.W));
				// CultureInfo.GetCultureInfo throws for an unknown or null name. The empty catch
				// swallows that, so the culture simply stays unset and the rest of this branch
				// still runs.
				try
				{
					properties.SetCulture(CultureInfo.GetCultureInfo(XmlValueReader.GetChildValue<string>(child, ResourceStringDecoder.GetString(508093848), XmlNamespaces.W)));
				}
				catch
				{
				}
				// When the child value is absent, the numbering falls back to UnitKind.DateTime
				// rather than to the enum default.
				properties.SetNumbering(XmlValueReader.GetChildValue<UnitKind?>(child, ResourceStringDecoder.GetString(508093538), XmlNamespaces.W).GetValueOrDefault(UnitKind.DateTime));
				properties.SetEffects(XmlValueReader.GetChildValue<Direction3?>(child, ResourceStringDecoder.GetString(508093562), XmlNamespaces.W).GetValueOrDefault());
				DateTime date;
				// DateTime.TryParse returns false for null or unparsable text, so in that case no
				// modified date is set.
				if (DateTime.TryParse(XmlValueReader.GetAttribute<string>(child, XmlNamespaces.W, ResourceStringDecoder.GetString(508093513)), out date))
				{
					properties.SetModifiedDate(date);
				}
			}
			else if (name == ResourceStringDecoder.GetString(508093811))
			{
				type = ContextType.Citation;
			}
			else if (name == ResourceStringDecoder.GetString(508093762) || name == ResourceStringDecoder.GetString(508099221))
			{
				// The same branch serves two element names, and this line re-tests the name to
				// choose between ComboBox and DropDownList.
				type = name == ResourceStringDecoder.GetString(508093762) ? ContextType.ComboBox : ContextType.DropDownList;
				// Each item element adds one ReferenceEntry built from two attributes. Entries are
				// appended in document order and duplicates are kept.
				foreach (XElement item in XmlExtensions.ElementsByLocalName(child, XName.Get(ResourceStringDecoder.GetString(508085012), XmlNamespaces.W.NamespaceName)))
				{
					properties.Items().Add(new ReferenceEntry(XmlValueReader.GetAttribute<string>(item, XmlNamespaces.W, ResourceStringDecoder.GetString(508099296)), XmlValueReader.GetAttribute<string>(item, XmlNamespaces.W, ResourceStringDecoder.GetString(508172735))));
				}
				string lastValue = XmlValueReader.GetAttribute<string>(child, XmlNamespaces.W, ResourceStringDecoder.GetString(508099088));
				// Selects the first entry whose value equals lastValue, ignoring case. With no
				// match, or a null lastValue, the linked item stays null, and ReadElement later
				// retries using the element's text.
				properties.SetLinkedItem(properties.Items().FirstOrDefault((ReferenceEntry entry) => entry.GetValue().Equals(lastValue, StringComparison.OrdinalIgnoreCase)));
			}
			else if (name == ResourceStringDecoder.GetString(508212404))
			{
				type = ContextType.CheckBox;
				// The checked and unchecked symbols are read the same way and are each optional. A
				// missing child leaves that bullet unset.
				properties.SetHidden(XmlValueReader.GetChildValue<bool>(child, ResourceStringDecoder.GetString(508194745), XmlNamespaces.W14));
				XElement checkedState = XmlExtensions.FirstElementByLocalName(child, XName.Get(ResourceStringDecoder.GetString(508093528), XmlNamespaces.W14.NamespaceName));
				if (checkedState != null)
				{
					SeparatorSpec checkedSymbol = new SeparatorSpec();
					// The hex text is parsed and cast to char. For example "41" gives 0x41, which
					// is 'A'.
					checkedSymbol.SetCharacter((char)XmlValueReader.ParseHex(XmlValueReader.GetValue<string>(checkedState, XmlNamespaces.W14)));
					checkedSymbol.SetFont(XmlValueReader.GetAttribute<string>(checkedState, XmlNamespaces.W14, ResourceStringDecoder.GetString(508195541)));
					properties.SetCheckedBullet(checkedSymbol);
				}
				XElement uncheckedState = XmlExtensions.FirstElementByLocalName(child, XName.Get(ResourceStringDecoder.GetString(508093483), XmlNamespaces.W14.NamespaceName));
				if (uncheckedState != null)
				{
					SeparatorSpec uncheckedSymbol = new SeparatorSpec();
					uncheckedSymbol.SetCharacter((char)XmlValueReader.ParseHex(XmlValueReader.GetValue<string>(uncheckedState, XmlNamespaces.W14)));
					uncheckedSymbol.SetFont(XmlValueReader.GetAttribute<string>(uncheckedState, XmlNamespaces.W14, ResourceStringDecoder.GetString(508195541)));
					properties.SetUncheckedBullet(uncheckedSymbol);
				}
			}
			else if (name == ResourceStringDecoder.GetString(508186427))
			{
				// When the child has no value, ArgbColor.Empty is stored instead of null.
				properties.SetJustification(XmlValueReader.GetValue<ArgbColor?>(child, XmlNamespaces.W).GetValueOrDefault(ArgbColor.Empty));
			}
			else if (name == ResourceStringDecoder.GetString(508099278) || name == ResourceStringDecoder.GetString(508099249))
			{
				type = name == ResourceStringDecoder.GetString(508099278) ? ContextType.DocPartList : ContextType.DocPartObject;
				properties.SetSuffix(XmlValueReader.GetChildValue<string>(child, ResourceStringDecoder.GetString(508093440), XmlNamespaces.W));
				properties.SetTitle(XmlValueReader.GetChildValue<string>(child, ResourceStringDecoder.GetString(508093461), XmlNamespaces.W));
				// A missing or unparsable flag is treated as false.
				properties.SetActive(XmlValueReader.GetChildValue<bool?>(child, ResourceStringDecoder.GetString(508093675), XmlNamespaces.W).GetValueOrDefault(false));
			}
			else if (name == ResourceStringDecoder.GetString(508093777))
			{
				type = ContextType.Equation;
			}
			else if (name == ResourceStringDecoder.GetString(508086881))
			{
				type = ContextType.Group;
			}
			else if (name == ResourceStringDecoder.GetString(508167420))
			{
				string partName = XmlValueReader.GetChildValue<string>(child, ResourceStringDecoder.GetString(508093695), XmlNamespaces.W);
				PackageItem part;
				// The description is filled only if the name is non-empty, a parent document
				// exists, and that parent's mail-merge map holds the name. Otherwise it is left
				// untouched.
				if (!string.IsNullOrEmpty(partName) && document.GetParentDocument() != null && document.GetParentDocument().GetMailMerge().TryGetValue(partName, out part))
				{
					// The part's whole range is flattened to plain text with empty separators and
					// every flag off.
					properties.SetDescription(part.GetContent().GetRange().GetText(string.Empty, string.Empty, string.Empty, string.Empty, false, false, false, false));
				}
			}
			else if (name == ResourceStringDecoder.GetString(508093728))
			{
				type = ContextType.RichText;
			}
			else if (name == ResourceStringDecoder.GetString(508093758))
			{
				type = ContextType.RepeatingSection;
				// Both the W15 and W namespaces are passed for these two child lookups.
				properties.SetHanging(XmlValueReader.GetChildValue<bool>(child, ResourceStringDecoder.GetString(508093645), XmlNamespaces.W15, XmlNamespaces.W));
				properties.SetLabel(XmlValueReader.GetChildValue<string>(child, ResourceStringDecoder.GetString(508093617), XmlNamespaces.W15, XmlNamespaces.W));
			}
			else if (name == ResourceStringDecoder.GetString(508093717))
			{
				type = ContextType.RepeatingSectionItem;
			}
			else if (name == ResourceStringDecoder.GetString(508093936))
			{
				properties.SetContinueNumbering(true);
			}
			else if (name == ResourceStringDecoder.GetString(508099314))
			{
				properties.SetMarker(XmlValueReader.GetValue<string>(child, XmlNamespaces.W));
			}
			else if (name == ResourceStringDecoder.GetString(508093892))
			{
				properties.SetVisible(true);
			}
			else if (name == ResourceStringDecoder.GetString(508182959))
			{
				type = ContextType.Text;
				properties.SetWidowControl(XmlValueReader.GetAttribute<bool>(child, XmlNamespaces.W, ResourceStringDecoder.GetString(508093572)));
			}
			else if (name == ResourceStringDecoder.GetString(508172874))
			{
				int id;
				// Non-numeric text is skipped, leaving any earlier value in place.
				if (int.TryParse(XmlValueReader.GetValue<string>(child, XmlNamespaces.W), out id))
				{
					properties.SetModifiedDate(id);
				}
			}
			else if (name == ResourceStringDecoder.GetString(508093800))
			{
				string lockValue = XmlValueReader.GetValue<string>(child, XmlNamespaces.W);
				// Two of the three recognized values set one flag each, and the middle one sets
				// both. Any other value sets neither flag.
				if (lockValue == ResourceStringDecoder.GetString(508093588))
				{
					properties.SetKeepTogether(true);
				}
				else if (lockValue == ResourceStringDecoder.GetString(508094308))
				{
					properties.SetKeepTogether(true);
					properties.SetKeepWithNext(true);
				}
				else if (lockValue == ResourceStringDecoder.GetString(508094331))
				{
					properties.SetKeepWithNext(true);
				}
			}
			else if (name == ResourceStringDecoder.GetString(508178830))
			{
				type = ContextType.Picture;
			}
		}
		return type;
	}

	/// <summary>
	/// The type defaults to Text, and that is what is returned when no properties child exists.
	/// </summary>
	private ParsedElement ReadElement(XElement element, ChildElement2 parent)
	{
		ParsedElement parsed = new ParsedElement(document, ContextType.Text);
		XElement xElement = XmlExtensions.FirstElementByLocalName(element, XName.Get(ResourceStringDecoder.GetString(508086950), XmlNamespaces.W.NamespaceName));
		if (xElement != null)
		{
			DocumentScanner scanner = new DocumentScanner(this, xElement);
			// Content is built before the properties are read. The fallback below depends on that
			// order, because it needs the content's text.
			BuildElements(scanner, parsed.GetContent(), parent);
		}
		XElement xElement2 = XmlExtensions.FirstElementByLocalName(element, XName.Get(ResourceStringDecoder.GetString(508087002), XmlNamespaces.W.NamespaceName));
		if (xElement2 != null)
		{
			parsed.SetContentType(ReadElements(xElement2, parsed.Properties()));
		}
		if (parsed.ContentType() == ContextType.ComboBox || parsed.ContentType() == ContextType.DropDownList)
		{
			// Runs only when the properties did not already select an entry, so an explicit
			// selection is never overridden by the displayed text.
			if (parsed.Properties().LinkedItem() == null)
			{
				string text = ((ChildElement)parsed).GetText().ToString();
				// Matches the displayed text against entry values, ignoring case. For example,
				// text "yes" selects an entry whose value is "Yes", and with no match the linked
				// item stays null.
				parsed.Properties().SetLinkedItem(parsed.Properties().Items().FirstOrDefault((ReferenceEntry entry) => entry.GetValue().Equals(text, StringComparison.OrdinalIgnoreCase)));
			}
		}
		return parsed;
	}

	private BlockElement ReadSingleItem(XElement element)
	{
		// The search covers the element itself and every descendant. Any field-character match
		// makes the whole element unusable here, so null is returned.
		if (element.DescendantsAndSelf().Any(Predicates.Instance.IsFieldCharElement))
		{
			return null;
		}
		XElement xElement = XmlExtensions.FirstElementByLocalName(element, XName.Get(ResourceStringDecoder.GetString(508094287), XmlNamespaces.W.NamespaceName));
		if (xElement != null)
		{
			// A symbol child takes precedence over shapes.
			return ParseSymbol(xElement);
		}
		// Returns null when the element has no child shapes, and only the first shape is used
		// otherwise.
		return EnumerateChildShapes(element, null).FirstOrDefault();
	}
}
