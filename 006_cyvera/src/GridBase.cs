/*
 * Stores a rows-by-columns grid in which each cell's byte says where its value comes from. A 0
 * means the shared tag, 1 a per-column value, 2 a per-row value, and 3 a value keyed by row and
 * column in a synchronized hashtable. The mode set at construction decides which setters work:
 * mode 0 rejects row values, mode 1 rejects column values, and only mode 2 accepts keyed values.
 * The setters raise cell bytes, ResolveValue reads them back, and Clone deep-copies the cells and
 * the value containers.
 */
using System;
using System.Collections;

internal class GridBase : System.ICloneable {
	protected internal int mode;
	protected internal int Rows;
	protected internal int Columns;
	/// <summary>
	/// Every cell starts at 0, so until a setter runs each cell resolves to the tag.
	/// </summary>
	protected internal byte[][] Cells;
	protected internal object Tag;
	protected internal object[] ColumnValues;
	protected internal object[] RowValues;
	protected internal Hashtable KeyedValues;
	public GridBase(int rows, int columns, byte kind) {
		this.Rows = rows;
		this.Columns = columns;
		this.Cells = new byte[rows][];
		for (int row = 0; row < rows; row++)
			this.Cells[row] = new byte[columns];
		// A kind outside 0 to 2 matches no case, and mode stays at its default of 0.
		switch (kind) {
			case 1:
				mode = 1;
				break;
			case 0:
				mode = 0;
				break;
			case 2:
				mode = 2;
				break;
		}
	}
	public virtual GridBase Copy() {
		return (GridBase) this.Clone();
	}
	public virtual Object Clone() {
		GridBase copy;
		try {
			// MemberwiseClone copies only references, so the steps below give the copy its own
			// cells, value arrays and table; Tag and the stored value objects stay shared with the
			// original.
			copy = (GridBase) MemberwiseClone();
		} catch (Exception) {
			throw new Exception(ResourceStringDecoder.GetString(508277671));
		}
        // Rebuilding Cells row by row means changing the copy's cell bytes leaves the original
        // untouched.
        copy.Cells = new byte[Rows][];
        for (int j = 0; j < Rows; j++)
            copy.Cells[j] = new byte[Columns];
        for (int x = 0; x < Rows; x++)
            for (int i = 0; i < Columns; i++)
                copy.Cells[x][i] = Cells[x][i];
		if (ColumnValues != null)
			copy.ColumnValues = (Object[]) ColumnValues.Clone();
		if (RowValues != null) {
			copy.RowValues = new Object[Rows];
			for (int row = 0; row < Rows; row++)
				copy.RowValues[row] = RowValues[row];
		}
		if (KeyedValues != null) {
			// The copy gets its own synchronized table holding the same key-value pairs.
			copy.KeyedValues = Hashtable.Synchronized(new Hashtable());
			System.Collections.IEnumerator keys = KeyedValues.Keys.GetEnumerator();
			String key;
            while (keys.MoveNext()) {
                key = (String) keys.Current;
                Object value = KeyedValues[key];
                copy.KeyedValues[key] = value;
			}
		}
		return copy;
	}
	public virtual void Rotate(Rect size) {
		// Rotación de bloques
		Rect rotated;
		int targetCol, targetRow, row, col, valueRow, valueCol;
		String key;
		byte[][] cells = new byte[Rows][];
		// The rotated shape swaps size's X and Y, and each position (row, col) moves to (col,
		// rotated.Y − row − 1), addressed by row-major flat index.
		rotated = new Rect(size.Y, size.X);
		for (row = 0; row < rotated.Y; row++)
			for (col = 0; col < rotated.X; col++) {
				targetRow = col;
				targetCol = rotated.Y - row - 1;
				cells[targetRow * size.X + targetCol] = Cells[row * rotated.X + col];
			}
		this.Cells = cells;
		if (RowValues != null) {
			Object[] values = new Object[Rows];
			for (valueRow = 0; valueRow < rotated.Y; valueRow++)
				for (valueCol = 0; valueCol < rotated.X; valueCol++) {
					targetRow = valueCol;
					targetCol = rotated.Y - valueRow - 1;
					values[targetRow * size.X + targetCol] = RowValues[valueRow * rotated.X + valueCol];
				}
			this.RowValues = values;
		}
		if (KeyedValues != null && KeyedValues.Count > 0) {
			Hashtable rotatedValues = Hashtable.Synchronized(new Hashtable());
			int rowMarker, columnMarker;
			IEnumerator keys = KeyedValues.Keys.GetEnumerator();
			while (keys.MoveNext()) {
				key = (String) keys.Current;
				Object value = KeyedValues[key];
				rowMarker = key.IndexOf('t');
				columnMarker = key.IndexOf('c');
				// The number between a key's first 't' and first 'c' is read as a flat index. With
				// rotated.X = 3, rotated.Y = 2 and size.X = 2, index 4 is old row 1, col 1, moves
				// to row 1, col 0, and becomes new index 2; the key keeps its text from the 'c'
				// onward.
				int index = Int32.Parse(key.Substring(rowMarker + 1, columnMarker - (rowMarker + 1)));
				int oldCol = index % rotated.X;
				int oldRow = index / rotated.X;
				targetRow = oldCol;
				targetCol = rotated.Y - oldRow - 1;
				int newIndex = targetCol + targetRow * size.X;
				rotatedValues[ResourceStringDecoder.GetString(508277652) + newIndex.ToString() + key.Substring(columnMarker)] = value;
			}
			KeyedValues = rotatedValues;
		}
	}
	public virtual void SetTag(Object tag) {
		Tag = tag;
	}
	public virtual Object GetTag() {
		return Tag;
	}
	/// <summary>
	/// Column values rank lowest: only cells still at 0 become 1, so this setter never hides a row
	/// or keyed value already in that column.
	/// </summary>
	public virtual void SetColumnValue(int column, Object value) {
		if (mode == 1)
			throw new Exception(ResourceStringDecoder.GetString(508277660) + (value != null ? value.ToString() : null) + ResourceStringDecoder.GetString(508277370));
		if (ColumnValues == null)
			ColumnValues = new Object[Columns];
		for (int row = 0; row < Rows; row++)
			if (Cells[row][column] < 1)
				Cells[row][column] = 1;
		ColumnValues[column] = value;
	}
	public virtual Object GetColumnValue(int column) {
		if (mode == 1)
			throw new Exception(ResourceStringDecoder.GetString(508277260));
		if ((ColumnValues == null) || (ColumnValues[column] == null))
			return GetTag();
		return ColumnValues[column];
	}
	/// <summary>
	/// Cells below 2 become 2, so a row value overrides the tag and column values in that row, but
	/// not keyed cells.
	/// </summary>
	public virtual void SetRowValue(int row, Object value) {
		if (mode == 0)
			throw new Exception(ResourceStringDecoder.GetString(508277660) + (value != null ? value.ToString() : null) + ResourceStringDecoder.GetString(508277490));
		if (RowValues == null)
			RowValues = new Object[Rows];
		for (int column = 0; column < Columns; column++)
			if (Cells[row][column] < 2)
				Cells[row][column] = 2;
		RowValues[row] = value;
	}
	public virtual Object GetRowValue(int row) {
		if (mode == 0)
			throw new Exception(ResourceStringDecoder.GetString(508277260));
		if ((RowValues == null) || (RowValues[row] == null))
			return GetTag();
		return RowValues[row];
	}
	public virtual void SetKeyedValue(int row, int column, Object value) {
		if (mode != 2) {
			String message = ResourceStringDecoder.GetString(508277660) + (value != null ? value.ToString() : null) + ResourceStringDecoder.GetString(508277380);
            // The exception message gets an extra suffix for mode 0 or mode 1.
            switch (mode) {
                case 0:
                    message += ResourceStringDecoder.GetString(508280157);
                    break;
                case 1:
                    message += ResourceStringDecoder.GetString(508280165);
                    break;
            }
			throw new Exception(message);
		}
		if (KeyedValues == null)
			KeyedValues = Hashtable.Synchronized(new Hashtable());
		// Keyed cells are set to 3 without a check, and later row or column setters never lower
		// them.
		Cells[row][column] = 3;
		KeyedValues[ResourceStringDecoder.GetString(508277652) + row.ToString() + ResourceStringDecoder.GetString(508280085) + column.ToString()] = value;

	}
	public virtual Object GetKeyedValue(int row, int column) {
		if (mode != 2)
			throw new Exception(ResourceStringDecoder.GetString(508277260));
		return ResolveValue(row, column);
	}
	/// <summary>
	/// The cell byte picks the source, and cells 1 and 2 still fall back to the tag when their slot
	/// is null. GetKeyedValue reaches this only in mode 2, where neither nested getter throws. A
	/// byte above 3 throws ArgumentException.
	/// </summary>
	protected internal virtual Object ResolveValue(int row, int column) {
		switch (Cells[row][column]) {
            case 0:
                return GetTag();
            case 1:
                return GetColumnValue(column);
            case 2:
                return GetRowValue(row);
            case 3:
                return KeyedValues[ResourceStringDecoder.GetString(508277652) + row.ToString() + ResourceStringDecoder.GetString(508280085) + column.ToString()];
            default:
                throw new ArgumentException(ResourceStringDecoder.GetString(508280093));
		}
	}
	public virtual byte GetCellType(int row, int column) {
		return Cells[row][column];
	}
	/// <summary>
	/// The Has methods never check mode. They report only stored non-null values and ignore the tag
	/// fallback.
	/// </summary>
	public virtual bool HasColumnValue(int column) {
		if ((ColumnValues == null) || (ColumnValues[column] == null))
			return false;
		return true;
	}
	public virtual bool HasRowValue(int row) {
		if ((RowValues == null) || (RowValues[row] == null))
			return false;
		return true;
	}
	public virtual bool HasKeyedValue(int row, int column) {
		if ((KeyedValues == null) || (KeyedValues[ResourceStringDecoder.GetString(508277652) + row.ToString() + ResourceStringDecoder.GetString(508280085) + column.ToString()] == null))
			return false;
		return true;
	}
	/// <summary>
	/// Turns a list of indices, separated by commas and joined into ranges by dashes, into a bool
	/// mask of the given length. Tracing "x1-3,5" with length 6: 1 is marked and opens a range, 3
	/// closes it and fills 2, and 5 is marked, giving true at 1, 2, 3 and 5.
	/// </summary>
	public static bool[] ParseIndexSet(String text, int length) {
		int current;
		char ch;
		bool[] result;
		bool inRange;
		int pos, i, j, previous;
		int textLength = text.Length;
		// The first character is read but never checked, and parsing starts at position 1; empty
		// text throws here.
		ch = text[0];
		current = -1;
		previous = -1;
		inRange = false;
		result = new bool[length];
		for (pos = 1; pos < textLength; pos++) {
			ch = text[pos];
			if (Char.IsDigit(ch)) {
				if (current == -1)
					current = 0;
				current = current * 10 + (ch - '0');
			} else {
				// A separator with no number before it, as in ",," or a leading '-', throws. So
				// does any character other than a digit, ',' or '-'.
				if ((current == -1) || ch != ',' && ch != '-')
					throw new ArgumentException(ResourceStringDecoder.GetString(508280316) + text);
				// Every number must lie in 0 to length − 1.
				if (current < 0 || current >= length)
					throw new ArgumentException(ResourceStringDecoder.GetString(508280227) + text + ResourceStringDecoder.GetString(508280203) + current.ToString());
				if (ch == ',') {
					// Only ascending spans are filled: "5-2" marks just 5 and 2.
					if (inRange)
						for (i = previous + 1; i < current; i++)
							result[i] = true;
					inRange = false;
				} else
					inRange = true;
				result[current] = true;
				previous = current;
				current = -1;
			}
		}
		// The text must end in a number; a trailing separator leaves current at −1 and throws
		// here.
		if (current < 0 || current >= length)
			throw new ArgumentException(ResourceStringDecoder.GetString(508280227) + text + ResourceStringDecoder.GetString(508280203) + current.ToString());
		if (inRange)
			for (j = previous + 1; j < current; j++)
				result[j] = true;
		result[current] = true;
		return result;
	}
}
