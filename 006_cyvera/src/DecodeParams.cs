/*
 * Bundles the per-image grids used while decoding, all sized width by height. Some are built with
 * an argument of 2 and others with 1. Snapshot makes a copy in which six grids, and Secondary when
 * present, are duplicated. Every other field still refers to the same objects as the source, so a
 * change made through those fields shows up in both copies.
 */
using System;

internal sealed class DecodeParams : ICloneable {
    public GridBase Primary;
    public PredictorParams Secondary;
    public GridSource Colors;
    public Checksum Indices;
    public ConstraintGrid Offsets;
    public FlagReader Bounds;
    public RangeMatrix Masks;
    public RangeMatrix Shadows;
    public RangeMatrix Highlights;
    public GridBase Pending;
    public SizeCalculator Cache;
    public GridBase Temporary;
    public GridBase Scratch;
    public Binder Layers;
    public GridBase Overlay;
    public GridBase Buffer;
    public Reader Filters;
    public GridBase Enabled;

    /// <summary>
    /// Secondary is not created here and stays null until something assigns it. Layers is given
    /// this instance's Masks grid, so the two stay linked.
    /// </summary>
    public DecodeParams(int width, int height) {
        this.Colors = new GridSource(width, height, (byte)2);
        this.Indices = new Checksum(width, height, (byte)2);
        this.Offsets = new ConstraintGrid(width, height, (byte)2);
        this.Bounds = new FlagReader(width, height, 2);
        this.Masks = new RangeMatrix(width, height, (byte)2);
        this.Cache = new SizeCalculator(width, height, 2);
        this.Pending = new GridBase(width, height, 2);
        this.Scratch = new GridBase(width, height, 2);
        this.Filters = new Reader(width, height, (byte)2);
        this.Layers = new Binder(width, height, (byte)2, this.Masks);
        this.Shadows = new RangeMatrix(width, height, (byte)1);
        this.Highlights = new RangeMatrix(width, height, (byte)1);
        this.Temporary = new GridBase(width, height, 1);
        this.Overlay = new GridBase(width, height, 1);
        this.Buffer = new GridBase(width, height, 1);
        this.Enabled = new GridBase(width, height, 1);
        this.Primary = new GridBase(width, height, 1);
        // Within construction, Enabled is the only grid whose tag is set, and it is set to false.
        this.Enabled.SetTag(false);
    }

    /// <summary>
    /// Starts from MemberwiseClone, which copies references only. It then replaces Colors, Indices,
    /// Offsets, Bounds, Masks and Cache with the results of their own Duplicate calls. Secondary is
    /// duplicated only when it is non-null. copy.Layers still points at the source's Layers, which
    /// was built on the source's Masks rather than on the copy's.
    /// </summary>
    public DecodeParams Snapshot() {
        DecodeParams copy;
        try {
            copy = (DecodeParams)Clone();
        } catch (Exception) {
            throw new Exception(ResourceStringDecoder.GetString(508053007));
        }
        copy.Colors = (GridSource)((GridBase)this.Colors).Duplicate();
        copy.Indices = (Checksum)((GridBase)this.Indices).Duplicate();
        copy.Offsets = (ConstraintGrid)((GridBase)this.Offsets).Duplicate();
        copy.Bounds = (FlagReader)((GridBase)this.Bounds).Duplicate();
        copy.Masks = (RangeMatrix)((GridBase)this.Masks).Duplicate();
        copy.Cache = (SizeCalculator)((GridBase)this.Cache).Duplicate();
        if (this.Secondary != null) {
            copy.Secondary = (PredictorParams)((GridBase)this.Secondary).Duplicate();
        }
        return copy;
    }

    public object Clone() {
        return MemberwiseClone();
    }
}
