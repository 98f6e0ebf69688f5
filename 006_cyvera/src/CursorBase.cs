/*
 * Abstract grid cursor that keeps a position and a capacity and delegates nearly every query to an
 * IMetricSet index. The DecodeParams store is used only for mask lookups. Subclasses supply the
 * range check, lookup and measure. The remaining virtual members turn keys, columns and the
 * current position into index calls, and some of them first resolve a cell's row through the
 * index.
 */
using System;

internal abstract class CursorBase : IRowSource2, IRangeChecker, PlaneView {
	protected internal DecodeParams Store;

	protected internal IMetricSet Index;

	protected internal int Position;

	protected internal int Capacity;

	public abstract bool IsInRange(int start, int end);

	public abstract int Lookup(int key);

	public abstract int Measure(int key);

	protected internal CursorBase(IMetricSet index, DecodeParams store) {
		this.Index = index;
		this.Store = store;
		// Capacity is taken from the store's masks at construction.
		this.Capacity = store.Masks.Minimum();
	}

	/// <summary>
	/// Negative values throw ArgumentException; any non-negative value is accepted, with no upper
	/// bound.
	/// </summary>
	public virtual void Position2(int value) {
		if (value < 0) {
			throw new ArgumentException(ResourceStringDecoder.GetString(508048313));
		}
		this.Position = value;
	}

	public virtual int MinimumPosition() {
		int key = this.StartKey();
		// Scans every column at the start key for the smallest row, beginning from 10000. For
		// example, rows 4, 2 and 7 give 2. With no columns, or with every row at or above 10000,
		// the value 10000 is passed on.
		int minimum = 10000;
		int count = this.Index.FoFgC();
		for (int i = 0; i < count; i++) {
			int row = this.Index.FoFgZ(key, i).y;
			if (row < minimum) {
				minimum = row;
			}
		}
		return this.Index.FoFgZ(minimum);
	}

	/// <summary>
	/// Uses the same smallest-row search as MinimumPosition and differs only in asking the index
	/// for FoFgu instead of FoFgZ.
	/// </summary>
	public virtual int MaximumPosition() {
		int key = this.StartKey();
		int minimum = 10000;
		int count = this.Index.FoFgC();
		for (int i = 0; i < count; i++) {
			int row = this.Index.FoFgZ(key, i).y;
			if (row < minimum) {
				minimum = row;
			}
		}
		return this.Index.FoFgu(minimum);
	}

	public virtual int FirstKey() {
		return this.Index.FoFgZ();
	}

	public virtual int LastKey() {
		return this.Index.FoFgu();
	}

	public virtual int CurrentFirst() {
		return this.Index.FoFgC(this.Position);
	}

	public virtual int CurrentLast() {
		return this.Index.FoFgy(this.Position);
	}

	public virtual int KeyCount() {
		return this.Index.FoFgC();
	}

	public virtual int StartKey() {
		return this.Index.FoFgy();
	}

	public virtual int CurrentOffset() {
		return this.Index.FoFgD(this.Position);
	}

	public virtual int CurrentSize() {
		return this.Index.FoFgt(this.Position);
	}

	public virtual int TotalCount() {
		return this.Index.FoFgU();
	}

	public virtual int TotalSize() {
		return this.Index.FoFgb();
	}

	public virtual int RowAt(int key) {
		return this.Index.FoFgU(key);
	}

	public virtual int SizeAt(int key) {
		return this.Index.FoFgb(key);
	}

	/// <summary>
	/// Two-step lookup: the cell at (key, column) supplies the row, and then key, column and row
	/// together fetch the value.
	/// </summary>
	public virtual int ValueAt(int key, int column) {
		int row = this.Index.FoFgZ(key, column).y;
		return this.Index.FoFgZ(key, column, row);
	}

	public virtual int UpdateSize(int key, int column) {
		int row = this.Index.FoFgZ(key, column).y;
		return this.Index.FoFgu(key, column, row);
	}

	/// <summary>
	/// The column is not given by the caller; the store's masks choose it for this key.
	/// </summary>
	public virtual int Seek(int key) {
		int column = this.Store.Masks.MinInColumn(key);
		return this.Index.FoFgZ(key, column);
	}

	public virtual int SeekSize(int key) {
		int column = this.Store.Masks.MinInColumn(key);
		return this.Index.FoFgu(key, column);
	}

	public virtual void Set(int key, int column) {
		this.Index.FoFgZ(key, column);
	}

	public virtual void Clear() {
		this.Index.FoFgZ();
	}

	public virtual Rect Insert(Rect area) {
		return this.Index.FoFgZ(area);
	}

	/// <summary>
	/// Always resolves the row at StartKey, not at a key the caller gives.
	/// </summary>
	public virtual int Remove(int column) {
		int key = this.StartKey();
		int row = this.Index.FoFgZ(key, column).y;
		return this.Index.FoFgC(column, row);
	}

	public virtual int RemoveSize(int column) {
		int key = this.StartKey();
		int row = this.Index.FoFgZ(key, column).y;
		return this.Index.FoFgy(column, row);
	}

	public virtual Rect Extract(Rect area) {
		return this.Index.FoFgu(area);
	}

	public virtual int Count() {
		return this.Index.FoFgD();
	}

	public virtual Cell2 CreateCursor(int key, int column) {
		return this.Index.FoFgZ(key, column);
	}
}
