/*
 * Lazily yields a flat copy of nested paragraph content: field and hyperlink wrappers are replaced
 * by their own recursively flattened content, and kinds not listed are dropped.
 */
using System.Collections.Generic;

internal sealed partial class ParagraphElement : BlockNode, ContainerNode2
{
	private IEnumerable<BlockElement> IterateContent(IEnumerable<BlockElement> content, bool flattenBreaks)
	{
		foreach (BlockElement element in content)
		{
			BlockElement result;
			switch (((ChildElement)element).E8FgZ())
			{
			case ElementKind2.Field:
				foreach (BlockElement child in IterateContent((IEnumerable<BlockElement>)((FieldElement)element).GetTrailing(), flattenBreaks))
				{
					yield return child;
				}
				continue;
			case ElementKind2.Hyperlink:
				foreach (BlockElement child in IterateContent((IEnumerable<BlockElement>)((BlockMarker)element).GetChildren(), flattenBreaks))
				{
					yield return child;
				}
				continue;
			// Line breaks are kept when flattenBreaks is false; all other breaks, and every break
			// when it is true, become a single space.
			case ElementKind2.Break:
				if (!flattenBreaks && ((BreakElement)element).Mode() == BreakKind.Line)
				{
					result = element.Z(true);
				}
				else
				{
					result = new TextElement2(((ChildElement)this).Z(), ' ');
				}
				break;
			case ElementKind2.Text:
			case ElementKind2.Tab:
			case ElementKind2.Symbol:
			case ElementKind2.SoftHyphen:
				result = element.Z(true);
				break;
			default:
				continue;
			}
			// Copies the source properties onto the result with six option values cleared.
			BodyResult sourceProperties = element.v8FgZ();
			if (sourceProperties != null)
			{
				BodyResult targetProperties = result.v8FgZ();
				((CacheKey)targetProperties).Q8FgZ();
				ShapeOptions options = sourceProperties.State().Z();
				options.A = null;
				options.y = null;
				options.J = null;
				options.g = null;
				options.D = null;
				options.fgx = null;
				targetProperties.State(options);
			}
			yield return result;
		}
	}
}
