/*
 * Models an image-map element whose name is kept in the attribute that Title2 reads and writes.
 * Areas is a lazily created collection of its area elements. Images is a lazily created collection
 * that scans from the document element and keeps an image only when IsLinkedImage accepts it.
 */
using System;

internal sealed class Document3 : BaseRequest, IMapElement, LayoutRect, IElement, Container, Settings, Element4, IParentNode, IChildNode, ISiblingNavigation, IElementHost
{
	private NodeList3<AreaElement> areas;

	private NodeList3<ImageElement> images;

	public string Title2()
	{
		return PropertyAccessor.GetAttribute((ElementBase2)(object)this, CharsetKeywords.Name);
	}

	public void Title2(string value)
	{
		PropertyAccessor.SetAttribute((ElementBase2)(object)this, CharsetKeywords.Name, value, false);
	}

	public Document3(ContainerHandle handle, string prefix = null)
		: base(handle, Defaults2.Map, prefix, ElementFlags.None)
	{
	}

	public IHtmlCollection<AreaElement> Areas()
	{
		return areas ?? (areas = new NodeList3<AreaElement>((Container)(object)this, false, (Func<AreaElement, bool>)null));
	}

	public IHtmlCollection<ImageElement> Images()
	{
		return images ?? (images = new NodeList3<ImageElement>((Container)(object)GetOwnerDocument().GetDocumentElement(), true, IsLinkedImage));
	}

	private bool IsLinkedImage(ImageElement image)
	{
		string useMap = image.UseMap;
		if (!string.IsNullOrEmpty(useMap))
		{
			// An empty use-map never matches. A leading '#' means the expected text is a fixed
			// prefix followed by the name; otherwise the name alone is expected.
			string expected = (IntConverter.HasCharAt(useMap, '#', 0) ? (ResourceStringDecoder.GetString(508184789) + Title2()) : Title2());
			return IntConverter.Matches(useMap, expected);
		}
		return false;
	}
}
