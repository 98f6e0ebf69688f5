/// <summary>
/// A mutable record of layout values. Eight private edge, size and spacing fields sit behind
/// overloaded get and set methods, and public fields hold position, counters, flags and an owner.
/// CopyFrom copies every field, and CreateArray builds a fully populated array.
/// </summary>
internal sealed class LayoutCell {

    private int left;

    private int top;

    private int right;

    private int bottom;

    private int width;

    private int height;

    private int spacingX;

    private int spacingY;

    internal int Flags;

    internal int Column;

    internal int Row;

    internal int Index;

    internal int Offset;

    internal bool IsHidden;

    internal int Depth;

    internal int Span;

    internal int Extent;

    internal int Count;

    internal int Stride;

    internal int Weight;

    internal LayoutOwner Owner;

    internal LayoutCell() {
    }

    /// <summary>
    /// Copies by assignment, so Owner ends up referring to the same LayoutOwner object as the
    /// source rather than a copy.
    /// </summary>
    internal void CopyFrom(LayoutCell source) {
        left = source.left;
        top = source.top;
        right = source.right;
        bottom = source.bottom;
        width = source.width;
        height = source.height;
        spacingX = source.spacingX;
        spacingY = source.spacingY;
        Flags = source.Flags;
        Column = source.Column;
        Row = source.Row;
        Index = source.Index;
        Offset = source.Offset;
        IsHidden = source.IsHidden;
        Depth = source.Depth;
        Span = source.Span;
        Extent = source.Extent;
        Count = source.Count;
        Stride = source.Stride;
        Weight = source.Weight;
        Owner = source.Owner;
    }

    /// <summary>
    /// Each property is a pair of same-named methods: the parameterless one returns the field and
    /// the one taking an int replaces it.
    /// </summary>
    public int Left() {
        return left;
    }

    public void Left(int value) {
        left = value;
    }

    public int Top() {
        return top;
    }

    public void Top(int value) {
        top = value;
    }

    public int Right() {
        return right;
    }

    public void Right(int value) {
        right = value;
    }

    public int Bottom() {
        return bottom;
    }

    public void Bottom(int value) {
        bottom = value;
    }

    public int Width() {
        return width;
    }

    public void Width(int value) {
        width = value;
    }

    public int Height() {
        return height;
    }

    public void Height(int value) {
        height = value;
    }

    public int SpacingX() {
        return spacingX;
    }

    public void SpacingX(int value) {
        spacingX = value;
    }

    public int SpacingY() {
        return spacingY;
    }

    public void SpacingY(int value) {
        spacingY = value;
    }

    /// <summary>
    /// Returns the public Index field under another name.
    /// </summary>
    public int CurrentIndex() {
        return Index;
    }

    internal static LayoutCell[] CreateArray(int length) {
        // A negative length throws ArgumentOutOfRangeException before anything is allocated, and
        // zero gives an empty array.
        if (length < 0) {
            throw new global::System.ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508235996));
        }
        LayoutCell[] cells = new LayoutCell[length];
        // Every slot gets its own new LayoutCell, so no slot is null and no two slots share an
        // instance.
        for (int i = 0; i < cells.Length; i++) {
            cells[i] = new LayoutCell();
        }
        return cells;
    }
}
