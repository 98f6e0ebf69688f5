/*
 * Keeps one cell's border settings as nullable values inside the zc held in current, plus a
 * BorderCollection of per-side Dimension values that points back to this object. Each getter
 * passes a static resolver to base.Z and falls back to a fixed default when nothing resolves. Each
 * setter writes the field and, when the zc's Z() is non-null, routes the result through that
 * object before replacing current. GetColor and the border-side lookup query the enclosing table
 * only when the cell's own lookup yields nothing and the parent is an ElementItem in a row.
 */
using PrivovanSoft.Document;

internal sealed class CellBorders : CacheKey, IBorderSource
{
	private zc current;
	private BorderCollection borders;
	/// <summary>
	/// Starts with an empty zc and a collection covering BorderSides.All; CloneDeep and CloneFor
	/// replace both right after construction.
	/// </summary>
	public CellBorders() : base()
	{
		this.current = new zc();
		this.SetBorders(new BorderCollection(BorderSides.All));
	}

	internal zc GetCurrent()
	{
		return this.current;
	}

	/// <summary>
	/// Refresh runs after the assignment so the new zc goes through the same Z() step the setters
	/// use.
	/// </summary>
	internal void SetCurrent(zc value)
	{
		this.current = value;
		this.Refresh();
	}

	/// <summary>
	/// Every field of the returned zc is non-null: each holds the resolved getter value, including
	/// that getter's fallback when nothing resolved.
	/// </summary>
	internal override CacheEntry2 CreateState()
	{
		return new zc
		{
			hek = new ArgbColor?(this.GetWeight()),
			u = new bool?(this.GetEnabled()),
			C = new Margins?(this.GetColor()),
			y = new WeightedHandle?(this.GetLineStyle()),
			U = new BorderKind?(this.GetThickness()),
			b = new Direction2?(this.GetPattern()),
			D = new bool?(this.GetVisible())
		};
	}

	public BorderCollection GetBorders()
	{
		return this.borders;
	}

	/// <summary>
	/// Use this instead of assigning the field so the collection's parent link points at this
	/// object; the clone methods rely on it to re-parent the cloned collection.
	/// </summary>
	internal void SetBorders(BorderCollection value)
	{
		this.borders = value;
		this.borders.parent = this;
	}

	/// <summary>
	/// Reports success only when current.hek is non-null.
	/// </summary>
	private static bool ResolveWeight(CacheKey source, out ArgbColor? value, object[] args)
	{
		value = (source as CellBorders).current.hek;
		return value != null;
	}

	/// <summary>
	/// If base.Z yields null, ArgbColor.q is returned. The other getters have the same shape with
	/// their own fallbacks: false, WeightedHandle.Zero, the enum defaults, and true for GetVisible.
	/// </summary>
	public ArgbColor GetWeight()
	{
		return base.Z<ArgbColor?>(new ContentResolver<ArgbColor?>(CellBorders.ResolveWeight), new object[]
		{
			false
		}).GetValueOrDefault(ArgbColor.q);
	}

	/// <summary>
	/// When current.Z() is null the field is written in place. Otherwise the value goes on the
	/// object current.Z() returns, that object is passed to previous.Z().Z(...), and the result
	/// becomes current. jvp runs on the new current and u on the old one only after the swap, so
	/// previous must be held until then. The other setters repeat this sequence.
	/// </summary>
	public void SetWeight(ArgbColor value)
	{
		if (((CacheEntry2)this.current).Z() == null)
		{
			this.current.hek = new ArgbColor?(value);
			return;
		}
		CacheEntry2 previous = this.current;
		this.current = this.current.Z();
		this.current.hek = new ArgbColor?(value);
		this.current = (zc)previous.Z().Z(this.current);
		this.current.jvp();
		previous.u();
	}

	private static bool ResolveEnabled(CacheKey source, out bool? value, object[] args)
	{
		value = (source as CellBorders).current.u;
		return value != null;
	}

	public bool GetEnabled()
	{
		return this.Z(new ContentResolver<bool?>(CellBorders.ResolveEnabled), new object[]
		{
			false
		}).GetValueOrDefault(false);
	}

	public void SetEnabled(bool value)
	{
		if (((CacheEntry2)this.current).Z() == null)
		{
			this.current.u = new bool?(value);
			return;
		}
		CacheEntry2 previous = this.current;
		this.current = this.current.Z();
		this.current.u = new bool?(value);
		this.current = (zc)previous.Z().Z(this.current);
		this.current.jvp();
		previous.u();
	}

	/// <summary>
	/// args[0] carries a Margins between calls: the incoming value is combined with current.C
	/// through Z and written back. The lookup counts as found when hzi() is false.
	/// </summary>
	private static bool ResolveColor(CacheKey source, out Margins value, object[] args)
	{
		value = (Margins)args[0];
		Margins own = (source as CellBorders).current.C.GetValueOrDefault();
		value.Z(own);
		// Margins is a struct, so value.Z changed only the local copy; storing it back makes the
		// change visible to the next resolver call and to GetColor, which reads args[0] at the
		// end.
		args[0] = value;
		return !value.hzi();
	}

	/// <summary>
	/// Tries the cell's own chain first. If hzi() is still true and the parent is an ElementItem
	/// whose hzm() is non-null, it tries the table's jsn() chain with CellProperties.Z, then
	/// table.u with the row and cell. Last, it returns whatever args[0] holds.
	/// </summary>
	public Margins GetColor()
	{
		object[] args = new object[]
		{
			default(Margins)
		};
		Margins result = base.Z<Margins>(new ContentResolver<Margins>(CellBorders.ResolveColor), args);
		if (!result.hzi())
		{
			return result;
		}
		ElementItem item = base.Z() as ElementItem;
		if (((item != null) ? item.hzm() : null) != null)
		{
			ElementItem cell = (ElementItem)base.Z();
			ArrayNode row = cell.Z();
			TableElement table = row.hik();
			result = table.jsn().Z<Margins>(new ContentResolver<Margins>(CellProperties.Z), args);
			if (!result.hzi())
			{
				return result;
			}
			// table.u receives both row and cell, so this step can depend on the cell's position;
			// on false the accumulated args[0] is used instead of result.
			if (table.u<Margins>(table.jsn(), new ContentResolver<Margins>(CellProperties.Z), row, cell, out result, args))
			{
				return result;
			}
			result = (Margins)args[0];
		}
		return result;
	}

	public void SetColor(Margins value)
	{
		if (((CacheEntry2)this.current).Z() == null)
		{
			this.current.C = new Margins?(value);
			return;
		}
		CacheEntry2 previous = this.current;
		this.current = this.current.Z();
		this.current.C = new Margins?(value);
		this.current = (zc)previous.Z().Z(this.current);
		this.current.jvp();
		previous.u();
	}

	private static bool ResolveLineStyle(CacheKey source, out WeightedHandle? value, object[] args)
	{
		value = (source as CellBorders).current.y;
		return value != null;
	}

	public WeightedHandle GetLineStyle()
	{
		return base.Z<WeightedHandle?>(new ContentResolver<WeightedHandle?>(CellBorders.ResolveLineStyle), new object[]
		{
			false
		}).GetValueOrDefault(WeightedHandle.Zero);
	}

	public void SetLineStyle(WeightedHandle value)
	{
		if (((CacheEntry2)this.current).Z() == null)
		{
			this.current.y = new WeightedHandle?(value);
			return;
		}
		CacheEntry2 previous = this.current;
		this.current = this.current.Z();
		this.current.y = new WeightedHandle?(value);
		this.current = (zc)previous.Z().Z(this.current);
		this.current.jvp();
		previous.u();
	}

	private static bool ResolveThickness(CacheKey source, out BorderKind? value, object[] args)
	{
		value = (source as CellBorders).current.U;
		return value != null;
	}

	public BorderKind GetThickness()
	{
		return base.Z<BorderKind?>(new ContentResolver<BorderKind?>(CellBorders.ResolveThickness), new object[]
		{
			false
		}).GetValueOrDefault(default(BorderKind));
	}

	public void SetThickness(BorderKind value)
	{
		if (((CacheEntry2)this.current).Z() == null)
		{
			this.current.U = new BorderKind?(value);
			return;
		}
		CacheEntry2 previous = this.current;
		this.current = this.current.Z();
		this.current.U = new BorderKind?(value);
		this.current = (zc)previous.Z().Z(this.current);
		this.current.jvp();
		previous.u();
	}

	private static bool ResolvePattern(CacheKey source, out Direction2? value, object[] args)
	{
		value = (source as CellBorders).current.b;
		return value != null;
	}

	public Direction2 GetPattern()
	{
		return base.Z<Direction2?>(new ContentResolver<Direction2?>(CellBorders.ResolvePattern), new object[]
		{
			false
		}).GetValueOrDefault(default(Direction2));
	}

	public void SetPattern(Direction2 value)
	{
		if (((CacheEntry2)this.current).Z() == null)
		{
			this.current.b = new Direction2?(value);
			return;
		}
		zc previous = this.current;
		this.current = this.current.Z();
		this.current.b = new Direction2?(value);
		// Unlike the other setters, this one checks the object from previous.Z() for null; when it
		// is null, the object from current.Z() stays as current.
		XW source = ((CacheEntry2)previous).Z();
		if (source != null)
		{
			this.current = (zc)source.Z(this.current);
		}
		this.current.jvp();
		previous.u();
	}

	private static bool ResolveVisible(CacheKey source, out bool? value, object[] args)
	{
		value = (source as CellBorders).current.D;
		return value != null;
	}

	/// <summary>
	/// Unlike GetEnabled, an unresolved value counts as true.
	/// </summary>
	public bool GetVisible()
	{
		return this.Z(new ContentResolver<bool?>(CellBorders.ResolveVisible), new object[]
		{
			false
		}).GetValueOrDefault(true);
	}

	public void SetVisible(bool value)
	{
		if (((CacheEntry2)this.current).Z() == null)
		{
			this.current.D = new bool?(value);
			return;
		}
		CacheEntry2 previous = this.current;
		this.current = this.current.Z();
		this.current.D = new bool?(value);
		this.current = (zc)previous.Z().Z(this.current);
		this.current.jvp();
		previous.u();
	}

	/// <summary>
	/// The object initializer runs after the constructor, so the copy's fresh zc is replaced by
	/// this.current.Z() and its All-sides collection by a clone of this one, which SetBorders
	/// re-parents to the copy.
	/// </summary>
	public CellBorders CloneDeep()
	{
		CellBorders copy = new CellBorders
		{
			current = this.current.Z()
		};
		copy.SetBorders(this.GetBorders().Clone());
		return copy;
	}

	/// <summary>
	/// Builds the same copy as CloneDeep.
	/// </summary>
	internal override CacheKey CloneFor(CloneContext context)
	{
		CellBorders copy = new CellBorders
		{
			current = this.current.Z()
		};
		copy.SetBorders(this.GetBorders().Clone());
		return copy;
	}

	/// <summary>
	/// Order matters: u is called on the old zc before a new one replaces it, and Refresh runs last
	/// so the fresh zc goes through the iio() path.
	/// </summary>
	public override void Reset()
	{
		base.Reset();
		this.GetBorders().Reset();
		this.current.u();
		this.current = new zc();
		this.Refresh();
	}

	/// <summary>
	/// Only sides listed by this object's collection are compared, and a missing own value counts
	/// as Dimension.Empty, so an unset side equals one set explicitly to Dimension.Empty.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (!(obj is CellBorders))
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		CellBorders other = (CellBorders)obj;
		if (!other.current.Equals(this.current))
		{
			return false;
		}
		foreach (SingleBorderType side in this.borders.Sides())
		{
			Dimension own = this.borders.GetOwnValue(side).GetValueOrDefault(Dimension.Empty);
			if (!own.Equals(other.borders.GetOwnValue(side).GetValueOrDefault(Dimension.Empty)))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// With iio() non-null, a zc whose Z() is null is passed through iio().ips().y().Z(...);
	/// otherwise it goes through its own Z(), and u is called on the old one afterwards. With iio()
	/// null, u runs on current before current is replaced by current.Z().
	/// </summary>
	internal override void Refresh()
	{
		if (this.iio() != null)
		{
			if (((CacheEntry2)this.current).Z() == null)
			{
				this.current = (zc)this.iio().ips().y().Z(this.current);
				this.current.jvp();
				return;
			}
			CacheEntry2 previous = this.current;
			this.current = (zc)previous.Z().Z(this.current);
			this.current.jvp();
			previous.u();
			return;
		}
		else
		{
			this.current.u();
			this.current = this.current.Z();
		}
	}

	/// <summary>
	/// args[1] is an edge mask: 1 left, 2 top, 4 right, 8 bottom. A side whose bit is set is read
	/// as itself, and a clear bit maps it to the inside line of the same direction. Other sides
	/// pass through unchanged. The source may be this class or CellProperties, whose collection
	/// comes from kia().
	/// </summary>
	private static bool ResolveBorder(CacheKey source, out Dimension? value, object[] args)
	{
		BorderCollection collection = (source is CellBorders) ? (source as CellBorders).GetBorders() : (source as CellProperties).kia();
		SingleBorderType side = (SingleBorderType)args[0];
		int edges = (int)args[1];
		SingleBorderType target;
		switch (side)
		{
		case SingleBorderType.Left:
			target = (((edges & 1) > 0) ? SingleBorderType.Left : SingleBorderType.InsideVertical);
			break;
		case SingleBorderType.Top:
			target = (((edges & 2) > 0) ? SingleBorderType.Top : SingleBorderType.InsideHorizontal);
			break;
		case SingleBorderType.Right:
			target = (((edges & 4) > 0) ? SingleBorderType.Right : SingleBorderType.InsideVertical);
			break;
		case SingleBorderType.Bottom:
			target = (((edges & 8) > 0) ? SingleBorderType.Bottom : SingleBorderType.InsideHorizontal);
			break;
		default:
			target = side;
			break;
		}
		value = collection.GetOwnValue(target);
		return value != null;
	}

	/// <summary>
	/// Looks up the cell's own chain with mask 255, so every outer side maps to itself. Only when
	/// that gives null and the cell sits in a table row is the table's jsn() chain asked, with the
	/// cell's real edge mask. Returns null when neither answers.
	/// </summary>
	Dimension? IBorderSource.tZFgZ(SingleBorderType side)
	{
		Dimension? result = base.Z<Dimension?>(new ContentResolver<Dimension?>(CellBorders.ResolveBorder), new object[]
		{
			side,
			255
		});
		if (result != null)
		{
			return new Dimension?(result.GetValueOrDefault());
		}
		if (base.Z() is ElementItem && (base.Z() as ElementItem).hzm() != null)
		{
			ElementItem cell = (ElementItem)base.Z();
			ArrayNode row = cell.Z();
			TableElement table = row.hik();
			int columnIndex = row.Z().IndexOf(cell);
			int lastColumn = row.Z().Count - 1;
			int rowIndex = table.jsm().IndexOf(row);
			int lastRow = table.jsm().Count - 1;
			// Example: in a 3x3 table, the middle cell of the first row has columnIndex 1 and
			// rowIndex 0, so edges = 2. Asking for Left then reads InsideVertical, while Top reads
			// Top. A lone 1x1 cell gets 15.
			int edges = 0;
			edges += ((columnIndex == 0) ? 1 : 0);
			edges += ((rowIndex == 0) ? 2 : 0);
			edges += ((columnIndex == lastColumn) ? 4 : 0);
			edges += ((rowIndex == lastRow) ? 8 : 0);
			result = table.jsn().Z<Dimension?>(new ContentResolver<Dimension?>(CellBorders.ResolveBorder), new object[]
			{
				side,
				edges
			});
			if (result != null)
			{
				return new Dimension?(result.GetValueOrDefault());
			}
		}
		return null;
	}

	/// <summary>
	/// If current is still set at finalization, u is called on it and the field is cleared.
	/// </summary>
	~CellBorders()
	{
		if (this.current != null)
		{
			this.current.u();
			this.current = null;
		}
	}
}
