/*
 * Tags each kind of PDF object so that XRef.FindObject can locate one by its type.
 */
namespace sautinsoft
{
	public enum ObjectType { Custom, Catalog, Info, Pages, Page, Font, Color, Stream, Resources, Image };
}
