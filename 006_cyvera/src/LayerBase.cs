/// <summary>
/// An abstract layer over an IStreamReaderSet that answers row counts, column counts and cells from
/// that host. Each cell goes through the subclass's ApplyStyle before it is returned. Subclasses
/// supply the extent, range fetching and validity checks. Create builds the DefaultLayer
/// implementation, and a static table of templates is shared by all layers.
/// </summary>
internal abstract class LayerBase : BaseDecoder, IRowSource, IMatrixSource, PlaneView
{
	public virtual int GetRows()
	{
		return ((IMatrixSource)this.host).GetRows();
	}

	public virtual int GetColumns()
	{
		return this.host.GetColumns();
	}

	public static string[][] GetTemplates()
	{
		return LayerBase.templates;
	}

	/// <summary>
	/// The cell comes from the host's IMatrixSource view, and ApplyStyle is given its column index.
	/// The object returned is the same one ApplyStyle received, so any change it makes is visible
	/// to the caller.
	/// </summary>
	public virtual DataSource GetCell(int row, int column)
	{
		DataSource text = ((IMatrixSource)this.host).GetCell(row, column);
		this.ApplyStyle(text, column);
		return text;
	}

	public static LayerBase Create(IStreamReaderSet readers, ImageSettings settings)
	{
		return new DefaultLayer(readers, settings);
	}

	protected internal abstract void ApplyStyle(DataSource source, int column);

	public abstract int ComputeExtent(int index);

	public abstract RowRange FetchRange(int index, RowRange range);

	public abstract RowRange Fetch(int index, RowRange range);

	public abstract bool IsValid(int row, int column);

	/// <summary>
	/// The reader set goes to the base decoder and is also kept as host, which every row, column
	/// and cell query forwards to.
	/// </summary>
	public LayerBase(IStreamReaderSet readers)
		: base(readers)
	{
		this.host = readers;
	}

	protected internal IStreamReaderSet host;

	/// <summary>
	/// Three rows of four decoded strings. The first row's last entry is null, so code that reads
	/// it must handle null.
	/// </summary>
	private static readonly string[][] templates = new string[][]
	{
		new string[]
		{
			ResourceStringDecoder.GetString(508042794),
			ResourceStringDecoder.GetString(508041523),
			ResourceStringDecoder.GetString(508041720),
			null
		},
		new string[]
		{
			ResourceStringDecoder.GetString(508043173),
			ResourceStringDecoder.GetString(508042098),
			ResourceStringDecoder.GetString(508042043),
			ResourceStringDecoder.GetString(508041787)
		},
		new string[]
		{
			ResourceStringDecoder.GetString(508043090),
			ResourceStringDecoder.GetString(508041739),
			ResourceStringDecoder.GetString(508041936),
			ResourceStringDecoder.GetString(508036463)
		}
	};
}
