/*
 * Holds a table cell's own formatting in an OptionalStyle and resolves the effective values
 * through the CacheKey lookup helpers, falling back to fixed defaults when no key supplies a
 * value. Each getter passes a delegate that reads one nullable field of a key's state. Each setter
 * writes that field in place while state.Z() is null, and otherwise writes it on a clone that then
 * replaces the state. Borders live in a separate BorderCollection whose parent points back here,
 * and IBorderSource resolves per-side values the same way. SetState and Reset replace the whole
 * state and then call Refresh.
 */
using System.Dynamic;
using PrivovanSoft.Document;

internal sealed class CellProperties : CacheKey, IBorderSource
{
    /// <summary>
    /// The getters and setters map OptionalStyle members this way: Anchor is alignment, LineCap the
    /// style color, Order the row span, Join the margin, Offset the height, FillRule the fill,
    /// Index the column span and Blend the orientation.
    /// </summary>
    private OptionalStyle state;

    /// <summary>
    /// Assigned only through SetBorders, so the collection's parent always points at the owning
    /// CellProperties.
    /// </summary>
    private BorderCollection borders;

    public CellProperties()
    {
        // Starting with an empty state makes every getter fall through to other keys or to its
        // default.
        state = new OptionalStyle();
        SetBorders(new BorderCollection(BorderSides.All));
    }

    internal OptionalStyle GetState()
    {
        return state;
    }

    internal void SetState(OptionalStyle value)
    {
        state = value;
        // Refresh puts the new state through the same replacement steps the setters use. Assigning
        // the field directly, as Clone does, skips those steps.
        Refresh();
    }

    internal override CacheEntry2 CreateState()
    {
        // Built from the getters rather than from state, so the snapshot carries effective values
        // (inherited ones and defaults), not only own values.
        return new OptionalStyle
        {
            Anchor = GetAlignment(),
            IsVisible = GetVisible(),
            LineCap = GetStyle(),
            Order = GetRowSpan(),
            Join = GetMargin(),
            Opacity = GetOpacity(),
            Offset = GetHeight(),
            FillRule = GetFill(),
            Index = GetColumnSpan(),
            Blend = GetOrientation()
        };
    }

    public ObjectReference GetContainer()
    {
        // Returns null when the stored container is not an ObjectReference.
        return csc as ObjectReference;
    }

    public void SetContainer(ObjectReference value)
    {
        Q8FgZ(value);
    }

    public BorderCollection GetBorders()
    {
        return borders;
    }

    internal void SetBorders(BorderCollection value)
    {
        borders = value;
        // The back-reference is set on every assignment, including the clones made in Clone and
        // CloneFor.
        borders.parent = this;
    }

    public Alignment5 GetAlignment()
    {
        // The delegate reports a value only when the state of the key it is handed has Anchor set.
        // When no key reports one, the result is the default Alignment5.
        Alignment5? alignment = base.Z<Alignment5?>(delegate (CacheKey key, out Alignment5? result, object[] args)
        {
            result = ((CellProperties)key).state.Anchor;
            return result.HasValue;
        }, System.Array.Empty<object>());
        return alignment.GetValueOrDefault();
    }

    public void SetAlignment(Alignment5 value)
    {
        // While state.Z() is null the field is written in place. Otherwise the current instance is
        // never mutated: a clone takes the value, previous.Z().Z returns the object that becomes
        // state, jvp runs on it, and u runs on the old instance last, after the replacement is
        // stored.
        if (state.Z() == null)
        {
            state.Anchor = value;
            return;
        }
        CacheEntry2 previous = state;
        state = state.Clone();
        state.Anchor = value;
        state = (OptionalStyle)previous.Z().Z(state);
        state.jvp();
        previous.u();
    }

    public bool GetVisible()
    {
        bool? visible = base.Z<bool?>(delegate (CacheKey key, out bool? result, object[] args)
        {
            // Keys whose Z() is an ObjectReference report no visibility, so the lookup moves past
            // them. Visibility that stays unset reads as true.
            if (key.Z() is ObjectReference)
            {
                result = null;
                return false;
            }
            result = ((CellProperties)key).state.IsVisible;
            return result.HasValue;
        }, System.Array.Empty<object>());
        return visible ?? true;
    }

    public void SetVisible(bool value)
    {
        // Same in-place or clone-and-replace steps as SetAlignment; the other setters follow this
        // pattern too.
        if (state.Z() == null)
        {
            state.IsVisible = value;
            return;
        }
        CacheEntry2 previous = state;
        state = state.Clone();
        state.IsVisible = value;
        state = (OptionalStyle)previous.Z().Z(state);
        state.jvp();
        previous.u();
    }

    public ArgbColor GetStyle()
    {
        ArgbColor? style = base.Z<ArgbColor?>(delegate (CacheKey key, out ArgbColor? result, object[] args)
        {
            result = ((CellProperties)key).state.LineCap;
            return result.HasValue;
        }, System.Array.Empty<object>());
        return style.GetValueOrDefault();
    }

    public void SetStyle(ArgbColor value)
    {
        if (state.Z() == null)
        {
            state.LineCap = value;
            return;
        }
        CacheEntry2 previous = state;
        state = state.Clone();
        state.LineCap = value;
        state = (OptionalStyle)previous.Z().Z(state);
        state.jvp();
        previous.u();
    }

    public int GetRowSpan()
    {
        // Uses base.u instead of base.Z, as GetColumnSpan and GetOrientation do. A span that stays
        // unset reads as 1.
        int? rowSpan = base.u<int?>(delegate (CacheKey key, out int? result, object[] args)
        {
            result = ((CellProperties)key).state.Order;
            return result.HasValue;
        }, System.Array.Empty<object>());
        return rowSpan ?? 1;
    }

    public void SetRowSpan(int value)
    {
        // Spans below 1 are rejected before any state changes. For example, SetRowSpan(0) throws
        // and leaves the current span as it was.
        if (value < 1)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508112995));
        }
        if (state.Z() == null)
        {
            state.Order = value;
            return;
        }
        CacheEntry2 previous = state;
        state = state.Clone();
        state.Order = value;
        state = (OptionalStyle)previous.Z().Z(state);
        state.jvp();
        previous.u();
    }

    /// <summary>
    /// The accumulated margin travels in args[0], so it persists between delegate calls. Each call
    /// merges this key's own Join into it through Z (default Margins when Join is unset), stores it
    /// back, and reports success once hzi returns false.
    /// </summary>
    internal static bool ReadMargin(CacheKey key, out Margins result, object[] args)
    {
        result = (Margins)args[0];
        Margins own = ((CellProperties)key).state.Join.GetValueOrDefault();
        result.Z(own);
        args[0] = result;
        return !result.hzi();
    }

    public Margins GetMargin()
    {
        // args starts with an empty Margins accumulator. If the lookup ends while hzi is still
        // true, the partly merged value left in args[0] is returned instead.
        object[] args = new object[1] { default(Margins) };
        Margins margin = base.Z<Margins>(ReadMargin, args);
        if (!margin.hzi())
        {
            return margin;
        }
        return (Margins)args[0];
    }

    public void SetMargin(Margins value)
    {
        if (state.Z() == null)
        {
            state.Join = value;
            return;
        }
        CacheEntry2 previous = state;
        state = state.Clone();
        state.Join = value;
        state = (OptionalStyle)previous.Z().Z(state);
        state.jvp();
        previous.u();
    }

    public double? GetOpacity()
    {
        // An unset opacity reads as 0.0, so this never returns null despite the nullable type.
        return base.Z<double?>(delegate (CacheKey key, out double? result, object[] args)
        {
            result = ((CellProperties)key).state.Opacity;
            return result.HasValue;
        }, System.Array.Empty<object>()) ?? 0.0;
    }

    public void SetOpacity(double? value)
    {
        if (state.Z() == null)
        {
            // Passing null clears the own opacity.
            state.Opacity = value;
            return;
        }
        CacheEntry2 previous = state;
        state = state.Clone();
        state.Opacity = value;
        state = (OptionalStyle)previous.Z().Z(state);
        state.jvp();
        previous.u();
    }

    public double GetHeight()
    {
        double? height = base.Z<double?>(delegate (CacheKey key, out double? result, object[] args)
        {
            result = ((CellProperties)key).state.Offset;
            return result.HasValue;
        }, System.Array.Empty<object>());
        // A height that stays unset reads as 0.0.
        return height ?? 0.0;
    }

    public void SetHeight(double value)
    {
        if (state.Z() == null)
        {
            state.Offset = value;
            return;
        }
        CacheEntry2 previous = state;
        state = state.Clone();
        state.Offset = value;
        state = (OptionalStyle)previous.Z().Z(state);
        state.jvp();
        previous.u();
    }

    public WeightedHandle GetFill()
    {
        WeightedHandle? fill = base.Z<WeightedHandle?>(delegate (CacheKey key, out WeightedHandle? result, object[] args)
        {
            // As in GetVisible, keys whose Z() is an ObjectReference supply no fill.
            if (key.Z() is ObjectReference)
            {
                result = null;
                return false;
            }
            result = ((CellProperties)key).state.FillRule;
            return result.HasValue;
        }, System.Array.Empty<object>());
        return fill.GetValueOrDefault();
    }

    public void SetFill(WeightedHandle value)
    {
        if (state.Z() == null)
        {
            state.FillRule = value;
            return;
        }
        CacheEntry2 previous = state;
        state = state.Clone();
        state.FillRule = value;
        state = (OptionalStyle)previous.Z().Z(state);
        state.jvp();
        previous.u();
    }

    public int GetColumnSpan()
    {
        int? columnSpan = base.u<int?>(delegate (CacheKey key, out int? result, object[] args)
        {
            result = ((CellProperties)key).state.Index;
            return result.HasValue;
        }, System.Array.Empty<object>());
        return columnSpan ?? 1;
    }

    public void SetColumnSpan(int value)
    {
        // Same range rule as SetRowSpan: any value below 1 throws.
        if (value < 1)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508112976));
        }
        if (state.Z() == null)
        {
            state.Index = value;
            return;
        }
        CacheEntry2 previous = state;
        state = state.Clone();
        state.Index = value;
        state = (OptionalStyle)previous.Z().Z(state);
        state.jvp();
        previous.u();
    }

    public ChartItem GetOrientation()
    {
        ChartItem? orientation = base.u<ChartItem?>(delegate (CacheKey key, out ChartItem? result, object[] args)
        {
            result = ((CellProperties)key).state.Blend;
            return result.HasValue;
        }, System.Array.Empty<object>());
        return orientation ?? default(ChartItem);
    }

    public void SetOrientation(ChartItem value)
    {
        if (state.Z() == null)
        {
            state.Blend = value;
            return;
        }
        CacheEntry2 previous = state;
        state = state.Clone();
        state.Blend = value;
        state = (OptionalStyle)previous.Z().Z(state);
        state.jvp();
        previous.u();
    }

    public CellProperties Clone()
    {
        // The clone shares the same container object but gets its own Clone() of state and
        // borders. state is assigned directly, so Refresh does not run on the clone.
        CellProperties clone = new CellProperties();
        clone.SetContainer(GetContainer());
        clone.state = state.Clone();
        clone.SetBorders(GetBorders().Clone());
        return clone;
    }

    internal override CacheKey CloneFor(CloneContext context)
    {
        CellProperties clone = new CellProperties();
        // A null container stays null; any other container is mapped through the context.
        if (GetContainer() != null)
        {
            clone.SetContainer((ObjectReference)context.Translate(GetContainer()));
        }
        clone.state = state.Clone();
        clone.SetBorders(GetBorders().Clone());
        return clone;
    }

    public override void Reset()
    {
        // The base and the borders are reset first. The old state gets u before an empty state
        // replaces it, and Refresh then runs on that empty state.
        base.Reset();
        GetBorders().Reset();
        state.u();
        state = new OptionalStyle();
        Refresh();
    }

    public override bool Equals(object obj)
    {
        if (!(obj is CellProperties))
        {
            return false;
        }
        if (this == obj)
        {
            return true;
        }
        CellProperties other = (CellProperties)obj;
        // States must match by OptionalStyle.Equals before any border is compared.
        if (!other.state.Equals(state))
        {
            return false;
        }
        // Borders are compared side by side on own values only, with a missing value treated as
        // Dimension.Empty. So an unset side equals a side explicitly set to Dimension.Empty.
        foreach (SingleBorderType side in borders.Sides())
        {
            if (!(borders.GetOwnValue(side) ?? Dimension.Empty).Equals(other.borders.GetOwnValue(side) ?? Dimension.Empty))
            {
                return false;
            }
        }
        // Two null containers count as equal. A null container here against a non-null one there
        // does not.
        if (GetContainer() == other.GetContainer())
        {
            return true;
        }
        if (GetContainer() != null)
        {
            return GetContainer().Equals(other.GetContainer());
        }
        return false;
    }

    internal override void Refresh()
    {
        // When iio() is present, a state whose Z() is null goes through iio().ips().b().Z. An
        // attached state goes through its own Z(), and the old instance then gets u. When iio() is
        // absent, the state gets u and is replaced by its own clone.
        if (iio() != null)
        {
            if (state.Z() == null)
            {
                state = (OptionalStyle)iio().ips().b().Z(state);
                state.jvp();
                return;
            }
            CacheEntry2 previous = state;
            state = (OptionalStyle)previous.Z().Z(state);
            state.jvp();
            previous.u();
        }
        else
        {
            state.u();
            state = state.Clone();
        }
    }

    Dimension? IBorderSource.tZFgZ(SingleBorderType side)
    {
        // The side travels in args[0]. Keys that are not CellProperties, and calls without a
        // SingleBorderType, report nothing; the result is null when no key holds a value for that
        // side.
        return base.Z<Dimension?>(delegate (CacheKey key, out Dimension? result, object[] args)
        {
            CellProperties properties = key as CellProperties;
            if (properties != null && args[0] is SingleBorderType)
            {
                result = properties.GetBorders().GetOwnValue((SingleBorderType)args[0]);
            }
            else
            {
                result = null;
            }
            return result.HasValue;
        }, new object[1] { side });
    }

    ~CellProperties()
    {
        // Releases the held state through u and clears the field.
        if (state != null)
        {
            state.u();
            state = null;
        }
    }
}
