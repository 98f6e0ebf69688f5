/// <summary>
/// Abstract matrix-style decoder that forwards row count, column count, validity checks and cell
/// lookup to a wrapped row source, while subclasses supply the two compute methods, row paths, cell
/// tests and cell writes. The source passed to the constructor goes both to the BaseDecoder base
/// and to the protected field that the forwarding members read. A static table of nine rows, each
/// with four strings from resources, is built once when the type loads and is exposed through
/// GetTable.
/// </summary>
internal abstract class CodeTableBase : BaseDecoder, IMatrixWriter, IMatrixSource, PlaneView
{
	/// <summary>
	/// The same object given to the base constructor; the forwarding members below read it, and
	/// subclasses can reach it too.
	/// </summary>
	protected internal IRowSource source;

	public abstract int ComputeFirst(int first, int second);

	public abstract int ComputeSecond(int first, int second);

	public abstract LinearPath GetRow(int index, LinearPath path);

	public abstract bool HasCell(int row, int column);

	public abstract int SetCell(int row, int column, int value);

	public abstract int AddCell(int row, int column, int value);

	public CodeTableBase(IRowSource source)
		: base(source)
	{
		this.source = source;
	}

	/// <summary>
	/// Every row has four entries. The fourth entry of the last row is null, so code that reads
	/// that column must handle null. Several rows share the same second and fourth entries.
	/// </summary>
	private static readonly string[][] codeTable = new string[][]
	{
		new string[]
		{
			ResourceStringDecoder.GetString(508051766),
			ResourceStringDecoder.GetString(508065071),
			ResourceStringDecoder.GetString(508065223),
			ResourceStringDecoder.GetString(508064796)
		},
		new string[]
		{
			ResourceStringDecoder.GetString(508051752),
			ResourceStringDecoder.GetString(508065000),
			ResourceStringDecoder.GetString(508064944),
			ResourceStringDecoder.GetString(508188655)
		},
		new string[]
		{
			ResourceStringDecoder.GetString(508051801),
			ResourceStringDecoder.GetString(508065000),
			ResourceStringDecoder.GetString(508065365),
			ResourceStringDecoder.GetString(508188655)
		},
		new string[]
		{
			ResourceStringDecoder.GetString(508051784),
			ResourceStringDecoder.GetString(508065000),
			ResourceStringDecoder.GetString(508065408),
			ResourceStringDecoder.GetString(508188655)
		},
		new string[]
		{
			ResourceStringDecoder.GetString(508051834),
			ResourceStringDecoder.GetString(508065000),
			ResourceStringDecoder.GetString(508064172),
			ResourceStringDecoder.GetString(508188655)
		},
		new string[]
		{
			ResourceStringDecoder.GetString(508051816),
			ResourceStringDecoder.GetString(508065000),
			ResourceStringDecoder.GetString(508063998),
			ResourceStringDecoder.GetString(508188655)
		},
		new string[]
		{
			ResourceStringDecoder.GetString(508053143),
			ResourceStringDecoder.GetString(508064532),
			ResourceStringDecoder.GetString(508064644),
			ResourceStringDecoder.GetString(508053191)
		},
		new string[]
		{
			ResourceStringDecoder.GetString(508053169),
			ResourceStringDecoder.GetString(508067015),
			ResourceStringDecoder.GetString(508066969),
			ResourceStringDecoder.GetString(508053191)
		},
		new string[]
		{
			ResourceStringDecoder.GetString(508051994),
			ResourceStringDecoder.GetString(508067488),
			ResourceStringDecoder.GetString(508066165),
			null
		}
	};

	public virtual int GetRows()
	{
		// Both the row count and the cell lookup read the source through its IMatrixSource view;
		// the column count and IsValid use it directly.
		return ((IMatrixSource)source).GetRows();
	}

	public virtual int GetColumns()
	{
		return source.GetColumns();
	}

	public static string[][] GetTable()
	{
		// Returns the shared static array itself, not a copy, so a change made through the result
		// is seen by every later caller.
		return codeTable;
	}

	public virtual bool IsValid(int row, int column)
	{
		return source.IsValid(row, column);
	}

	public virtual DataSource GetCell(int row, int column)
	{
		return ((IMatrixSource)source).GetCell(row, column);
	}
}
