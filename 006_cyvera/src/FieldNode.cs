/// <summary>
/// Column converter tied to a target field. When the context is an ItemProperties with a path, it
/// locates the node on that path and binds a size source to it; Width and Height report that size,
/// or 0 when there is none. Emit writes two entries with suffixed names and a fixed value, plus the
/// field's own value when it is non-empty.
/// </summary>
internal sealed class FieldNode : ColumnConverterBase
{
	private readonly SizeSource size;

	public FieldNode(ColumnContext context, string name)
		: base(context, name, true)
	{
		ItemProperties properties = context as ItemProperties;
		string path = context.Path;
		// With no path, or a context that is not ItemProperties, size stays null and both Width
		// and Height return 0.
		if (path != null && properties != null)
		{
			LocatorValue locator = NodeFinder.Find((Container)properties, path);
			size = new SizeSource(((ElementBase2)properties).GetItems());
			PropertyAccessor.Bind(properties, size, locator);
		}
	}

	public int Width()
	{
		return size?.Width() ?? 0;
	}

	public int Height()
	{
		return size?.Height() ?? 0;
	}

	public override bool Matches(LayoutRect rect)
	{
		// True only when rect is the target itself and the target has a non-empty name.
		return rect == Target() && !string.IsNullOrEmpty(Target().Name);
	}

	public override void Emit(MultipartBuilder builder)
	{
		string name = Target().Name;
		string value = Target().Value;
		// The two suffixed entries are always written. For example, a field with an empty value
		// yields only those two entries and no plain one.
		builder.AddItem(name + ResourceStringDecoder.GetString(508212829), ResourceStringDecoder.GetString(508198427), Target().ContentType);
		builder.AddItem(name + ResourceStringDecoder.GetString(508212774), ResourceStringDecoder.GetString(508198427), Target().ContentType);
		if (!string.IsNullOrEmpty(value))
		{
			builder.AddItem(name, value, Target().ContentType);
		}
	}
}
