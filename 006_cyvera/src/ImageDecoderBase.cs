/// <summary>
/// Serves as the base for decoders that expose a single-tile image at one resolution. Most size
/// getters return the Width and Height fields, depth comes from Depth, offsets default to 0 and
/// per-component factors to 1. Subclasses set these three fields and supply the abstract mapping
/// methods. Per-level sizes support only component 0, and moving to any tile but (0,0) is rejected.
/// </summary>
internal abstract class ImageDecoderBase : IPointMapper, PlaneView {
    public abstract void ResetDecoder();
    public abstract bool IsValid(int component);
    public abstract int MapIndex(int index);
    public abstract ImageBuffer MapPoint(ImageBuffer block, int component);
    public abstract int GetTileOffset(int component);
    public abstract ImageBuffer UnmapPoint(ImageBuffer block, int component);
    protected ImageDecoderBase() {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public virtual int PrimaryX() => Width;
    [System.Runtime.CompilerServices.SpecialName]
    public virtual int PrimaryY() => Height;
    [System.Runtime.CompilerServices.SpecialName]
    public virtual int SecondaryX() => Width;
    [System.Runtime.CompilerServices.SpecialName]
    public virtual int SecondaryY() => Height;
    [System.Runtime.CompilerServices.SpecialName]
    public virtual int TertiaryX() => Width;
    [System.Runtime.CompilerServices.SpecialName]
    public virtual int TertiaryY() => Height;
    [System.Runtime.CompilerServices.SpecialName]
    public virtual int DepthCount() => Depth;
    [System.Runtime.CompilerServices.SpecialName]
    public virtual int Padding() => 0;
    [System.Runtime.CompilerServices.SpecialName]
    public virtual int Margin() => 0;
    [System.Runtime.CompilerServices.SpecialName]
    public virtual int Offset() => 0;
    [System.Runtime.CompilerServices.SpecialName]
    public virtual int Skip() => 0;
    [System.Runtime.CompilerServices.SpecialName]
    public virtual int Flags() => 0;
    public virtual int GetPrimaryFor(int component) => 1;
    public virtual int GetSecondaryFor(int component) => 1;
    /// <summary>
    /// The level argument is ignored; any component other than 0 throws, and component 0 yields the
    /// full Width.
    /// </summary>
    public virtual int PrimaryAt(int component, int level) {
        if (component != 0)
            throw new System.Exception(ResourceStringDecoder.GetString(508040866));
        return Width;
    }
    public virtual int SecondaryAt(int component, int level) {
        if (component != 0)
            throw new System.Exception(ResourceStringDecoder.GetString(508040866));
        return Height;
    }
    public virtual int GetSecondaryXFor(int component) => Width;
    public virtual int GetSecondaryYFor(int component) => Height;
    /// <summary>
    /// Only position (0,0) is accepted, matching the single-tile layout.
    /// </summary>
    public virtual void SetRegion(int x, int y) {
        if (x != 0 || y != 0)
            throw new System.ArgumentException();
    }
    public virtual void Reset() {
        // This throws UnsupportedException in every case, so callers need a subclass override
        // before resetting.
        throw new UnsupportedException();
    }
    /// <summary>
    /// Fills the passed rectangle in place when one is given, so the caller's object is changed;
    /// otherwise it returns a new one.
    /// </summary>
    public virtual Rect ClearRect(Rect rect) {
        if (rect != null) {
            rect.X = 0;
            rect.Y = 0;
            return rect;
        }
        return new Rect(0, 0);
    }
    public virtual int GetTertiaryXFor(int component) => 0;
    public virtual int GetDepthFor(int component) => 0;
    /// <summary>
    /// Works like ClearRect but sets both coordinates to 1.
    /// </summary>
    public virtual Rect FillRect(Rect rect) {
        if (rect != null) {
            rect.X = 1;
            rect.Y = 1;
            return rect;
        }
        return new Rect(1, 1);
    }
    public virtual int Channels() => 1;
    /// <summary>
    /// The size getters above read these fields directly; they stay 0 until a subclass assigns
    /// them.
    /// </summary>
    protected internal int Width;
    protected internal int Height;
    protected internal int Depth;
}
