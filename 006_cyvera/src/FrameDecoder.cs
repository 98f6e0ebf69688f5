/// <summary>
/// Sits over a source IPointMapper and undoes a per-tile component transform on the first three
/// components. SetRegion or Reset picks kind 0 (none), 1 (reversible integer) or 2 (irreversible
/// float) from the tile's size value and per-component flags, so one of them must run before
/// MapPoint for the kind to match the tile. For components 0–2 a request pulls all three source
/// planes at once and computes all three outputs. It hands back the requested one and keeps the
/// other two, tied to the region in cached, for the next requests. A config boolean can switch the
/// transform off entirely.
/// </summary>
internal sealed class FrameDecoder : BaseDecoder, IPointMapper, PlaneView {
    public FrameDecoder(IPointMapper source, DecodeParams parameters, int[] offsets, ConfigCollection config) : base(source) {
        this.buffers = new int[3][];
        this.cached = new ImageRegion();
        this.sizes = parameters.Sizes;
        this.flags = parameters.Flags;
        this.source = source;
        this.offsets = offsets;
        // The setting is negated, so when it reads false every MapPoint and UnmapPoint call goes
        // straight to the source.
        this.disabled = !config.GetBoolean(ResourceStringDecoder.GetString(508265219));
    }

    public static string[][] GetTables() => tables;
    /// <summary>
    /// Until SetRegion or Reset runs, transform is 0 and counts as coded.
    /// </summary>
    public bool IsCoded() => transform switch {0 => true, 1 => true, 2 => false, _ => throw new System.ArgumentException(ResourceStringDecoder.GetString(508040689)) };

    public override string ToString() => transform switch {
        1 => ResourceStringDecoder.GetString(508040071),
        2 => ResourceStringDecoder.GetString(508040089),
        0 => ResourceStringDecoder.GetString(508040197),
        _ => throw new System.ArgumentException(ResourceStringDecoder.GetString(508040689))
    };

    public int MapIndex(int index) => source.MapIndex(index);

    /// <summary>
    /// Derives per-component bit depths after a transform of the given kind. Kind 0 copies all
    /// depths. Kinds 1 and 2 copy entries from index 3 on and recompute the first three from sums
    /// of 2^depth. Fewer than three depths throw unless kind is 0, a null result is allocated, and
    /// any other kind leaves result as passed.
    /// </summary>
    public static int[] BuildOffsets(int[] depths, int kind, int[] result) {
        if (depths.Length < 3 && kind != 0) throw new System.ArgumentException();
        if (result == null) result = new int[depths.Length];
        switch (kind) {
            case 0:
                System.Array.Copy(depths, 0, result, 0, depths.Length);
                break;
            case 1:
                if (depths.Length > 3) System.Array.Copy(depths, 3, result, 3, depths.Length - 3);
                // With all three depths at 8, the argument is 256 + 512 + 256 - 1 = 1023; the next
                // two lines get 256 + 256 - 1 = 511.
                result[0] = IntMath.FloorLog2((1 << depths[0]) + (2 << depths[1]) + (1 << depths[2]) - 1) - 2 + 1;
                result[1] = IntMath.FloorLog2((1 << depths[2]) + (1 << depths[1]) - 1) + 1;
                result[2] = IntMath.FloorLog2((1 << depths[0]) + (1 << depths[1]) - 1) + 1;
                break;
            case 2: {
                if (depths.Length > 3) System.Array.Copy(depths, 3, result, 3, depths.Length - 3);
                // Each weight triple in this case sums to 1.0 (0.299072 + 0.586914 + 0.114014). So
                // with equal depths d each argument is 2^d - 1, for example 255 for d = 8.
                result[0] = IntMath.FloorLog2((int)System.Math.Floor((1 << depths[0]) * 0.299072 + (1 << depths[1]) * 0.586914 +
                                                   (1 << depths[2]) * 0.114014) -
                            1) +
                       1;

                result[1] = IntMath.FloorLog2((int)System.Math.Floor((1 << depths[0]) * 0.168701 + (1 << depths[1]) * 0.331299 +
                                                   (1 << depths[2]) * 0.5) -
                            1) +
                       1;

                result[2] = IntMath.FloorLog2((int)System.Math.Floor((1 << depths[0]) * 0.5 + (1 << depths[1]) * 0.418701 + (1 << depths[2]) * 0.081299) -
                            1) +
                       1;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Offsets are read straight from the constructor's array, indexed by component.
    /// </summary>
    public override int GetTileOffset(int component) => offsets[component];
    /// <summary>
    /// Components 3 and up, kind 0 or a disabled transform go to the source's UnmapPoint.
    /// Everything else runs this class's MapPoint path.
    /// </summary>
    public ImageBuffer UnmapPoint(ImageBuffer block, int component) => component >= 3 || transform == 0 || disabled ? source.UnmapPoint(block, component) : MapPoint(block, component);

    public ImageBuffer MapPoint(ImageBuffer block, int component) => disabled
                                        ? source.MapPoint(block, component)
                                        : transform switch {
                                            0 => source.MapPoint(block, component),
                                            1 => this.InverseReversible(block, component),
                                            2 => this.InverseIrreversible(block, component),
                                            _ => throw new System.ArgumentException(ResourceStringDecoder.GetString(508040689))
                                        };

    /// <summary>
    /// Rebuilds components 0–2 from the source's integer planes with the reversible inverse and
    /// caches the two outputs not requested. A later request inside the cached region takes its
    /// array from the cache instead of recomputing.
    /// </summary>
    private ImageBuffer InverseReversible(ImageBuffer block, int component) {
        // Extra components beyond the first three pass through untouched.
        if (component >= 3 && component < DepthCount()) return source.MapPoint(block, component);
        // A cache miss means no stored array for this component, or a block reaching outside the
        // cached rectangle on any side.
        if (buffers[component] == null || cached.X > block.X || cached.Y > block.Y || cached.X + cached.Width < block.X + block.Width || cached.Y + cached.Height < block.Y + block.Height) {
            int width = block.Width;
            int height = block.Height;
            // The block's own int array is reused when it holds exactly width*height samples;
            // otherwise a new one is created and attached.
            buffers[component] = (int[])block.GetData();
            if (buffers[component] == null || buffers[component].Length != height * width) {
                buffers[component] = new int[height * width];
                block.SetData(buffers[component]);
            }

            buffers[(component + 1) % 3] = new int[buffers[component].Length];
            buffers[(component + 2) % 3] = new int[buffers[component].Length];
            // Planes are reused only while they hold data type 3, the int form read below; a float
            // plane left by the other path is replaced.
            if (planeA == null || planeA.GetDataType() != 3) planeA = new ImageRegion();
            if (planeB == null || planeB.GetDataType() != 3) planeB = new ImageRegion();
            if (planeC == null || planeC.GetDataType() != 3) planeC = new ImageRegion();
            planeA.Width = planeB.Width = planeC.Width = block.Width;
            planeA.Height = planeB.Height = planeC.Height = block.Height;
            planeA.X = planeB.X = planeC.X = block.X;
            planeA.Y = planeB.Y = planeC.Y = block.Y;
            // Source components 0, 1 and 2 are fetched in that order into planeA, planeB and
            // planeC.
            planeA = (ImageRegion)source.MapPoint(planeA, 0);
            int[] dataA = (int[])planeA.GetData();
            planeB = (ImageRegion)source.MapPoint(planeB, 1);
            int[] dataB = (int[])planeB.GetData();
            planeC = (ImageRegion)source.MapPoint(planeC, 2);
            int[] dataC = (int[])planeC.GetData();
            block.Progressive = planeA.Progressive || planeB.Progressive || planeC.Progressive;
            // Output is packed tightly with offset 0 and scan width equal to the block width,
            // unlike the source planes.
            block.Offset = 0;
            block.ScanWidth = width;
            cached.Progressive = block.Progressive;
            cached.X = block.X;
            cached.Y = block.Y;
            cached.Width = block.Width;
            cached.Height = block.Height;
            // Both the output and each source plane are walked backwards from their last sample.
            // Each source index starts from its own Offset and ScanWidth.
            int target = width * height - 1;
            int indexA = planeA.Offset + (height - 1) * planeA.ScanWidth + width - 1;
            int indexB = planeB.Offset + (height - 1) * planeB.ScanWidth + width - 1;
            int indexC = planeC.Offset + (height - 1) * planeC.ScanWidth + width - 1;
            for (int row = height - 1; row >= 0; row--) {
                int rowStart = target - width;
                while (target > rowStart) {
                    // The shift applies to B + C, so it is a floor division by 4. Example: A=100,
                    // B=10, C=-3 gives 7>>2=1, then out1=99, out0=-3+99=96 and out2=10+99=109.
                    buffers[1][target] = dataA[indexA] - (dataB[indexB] + dataC[indexC] >> 2);
                    buffers[0][target] = dataC[indexC] + buffers[1][target];
                    buffers[2][target] = dataB[indexB] + buffers[1][target];
                    target--;
                    indexA--;
                    indexB--;
                    indexC--;
                }

                // Steps back over the unused tail of each source row when the plane's scan width
                // exceeds the block width.
                indexA -= planeA.ScanWidth - width;
                indexB -= planeB.ScanWidth - width;
                indexC -= planeC.ScanWidth - width;
            }

            // The requested array now belongs to the block, so its slot is cleared while the other
            // two stay cached.
            buffers[component] = null;
        } else {
            if (component < 0 || component >= 3) throw new System.ArgumentException();
            block.SetData(buffers[component]);
            block.Progressive = cached.Progressive;
            // Places the block inside the cached rectangle; for example cached at (0,0) with width
            // 64 and block at (8,4) gives offset 4*64+8 = 264.
            block.Offset = (block.Y - cached.Y) * cached.Width + block.X - cached.X;
            block.ScanWidth = cached.Width;
            // Clearing the slot means each cached component is handed out once; asking for it
            // again recomputes all three.
            buffers[component] = null;
        }

        return block;
    }

    /// <summary>
    /// Float counterpart of InverseReversible. Extra components are fetched as floats and truncated
    /// to ints. Components 0–2 are rebuilt from float planes with YCbCr-style coefficients and
    /// cached in the same way.
    /// </summary>
    private ImageBuffer InverseIrreversible(ImageBuffer block, int component) {
        int height, width;
        if (component >= 3 && component < DepthCount()) {
            width = block.Width;
            height = block.Height;
            int[] data = (int[])block.GetData();
            if (data == null) {
                data = new int[height * width];
                block.SetData(data);
            }

            FloatPlane plane = new FloatPlane(block.X, block.Y, width, height);
            source.MapPoint(plane, component);
            float[] planeData = (float[])plane.GetData();
            int target = width * height - 1;
            int index = plane.Offset + (height - 1) * plane.ScanWidth + width - 1;
            for (int row = height - 1; row >= 0; row--) {
                int rowStart = target - width;
                while (target > rowStart) {
                    // The cast truncates toward zero, so 3.9 becomes 3 and -3.9 becomes -3.
                    data[target] = (int)planeData[index];
                    target--;
                    index--;
                }

                index -= plane.ScanWidth - width;
            }

            block.Progressive = plane.Progressive;
            block.Offset = 0;
            block.ScanWidth = width;
        } else if (buffers[component] == null || cached.X > block.X || cached.Y > block.Y || cached.X + cached.Width < block.X + block.Width || cached.Y + cached.Height < block.Y + block.Height) {
            int blockWidth = block.Width;
            int blockHeight = block.Height;
            buffers[component] = (int[])block.GetData();
            if (buffers[component] == null || buffers[component].Length != blockWidth * blockHeight) {
                buffers[component] = new int[blockHeight * blockWidth];
                block.SetData(buffers[component]);
            }

            buffers[(component + 1) % 3] = new int[buffers[component].Length];
            buffers[(component + 2) % 3] = new int[buffers[component].Length];
            // Planes are kept only while they hold data type 4, the float form read below.
            if (planeA == null || planeA.GetDataType() != 4) planeA = new FloatPlane();
            if (planeC == null || planeC.GetDataType() != 4) planeC = new FloatPlane();
            if (planeB == null || planeB.GetDataType() != 4) planeB = new FloatPlane();
            planeA.Width = planeC.Width = planeB.Width = block.Width;
            planeA.Height = planeC.Height = planeB.Height = block.Height;
            planeA.X = planeC.X = planeB.X = block.X;
            planeA.Y = planeC.Y = planeB.Y = block.Y;
            planeA = (FloatPlane)source.MapPoint(planeA, 0);
            float[] luma = (float[])planeA.GetData();
            // In this path planeC carries component 1 and planeB component 2, the reverse of the
            // plane-to-component pairing in the reversible path.
            planeC = (FloatPlane)source.MapPoint(planeC, 1);
            float[] chromaBlue = (float[])planeC.GetData();
            planeB = (FloatPlane)source.MapPoint(planeB, 2);
            float[] chromaRed = (float[])planeB.GetData();
            block.Progressive = planeA.Progressive || planeB.Progressive || planeC.Progressive;
            block.Offset = 0;
            block.ScanWidth = blockWidth;
            cached.Progressive = block.Progressive;
            cached.X = block.X;
            cached.Y = block.Y;
            cached.Width = block.Width;
            cached.Height = block.Height;
            int target = blockWidth * blockHeight - 1;
            int indexA = planeA.Offset + (blockHeight - 1) * planeA.ScanWidth + blockWidth - 1;
            int indexC = planeC.Offset + (blockHeight - 1) * planeC.ScanWidth + blockWidth - 1;
            int indexB = planeB.Offset + (blockHeight - 1) * planeB.ScanWidth + blockWidth - 1;
            for (int row = blockHeight - 1; row >= 0; row--) {
                int rowStart = target - blockWidth;
                while (target > rowStart) {
                    // These are the usual YCbCr-to-RGB coefficients, and adding 0.5 before the
                    // cast rounds non-negative results. Example: Y=100, Cb=0, Cr=10 gives
                    // 100+14.02+0.5 = 114.52, stored as 114.
                    buffers[0][target] = (int)(luma[indexA] + 1.402f * chromaRed[indexB] + 0.5f);
                    buffers[1][target] = (int)(luma[indexA] - 0.34413f * chromaBlue[indexC] - 0.71414f * chromaRed[indexB] + 0.5f);
                    buffers[2][target] = (int)(luma[indexA] + 1.772f * chromaBlue[indexC] + 0.5f);
                    target--;
                    indexA--;
                    indexC--;
                    indexB--;
                }

                indexA -= planeA.ScanWidth - blockWidth;
                indexC -= planeC.ScanWidth - blockWidth;
                indexB -= planeB.ScanWidth - blockWidth;
            }

            buffers[component] = null;
        } else {
            if (component < 0 || component > 3) throw new System.ArgumentException();
            block.SetData(buffers[component]);
            block.Progressive = cached.Progressive;
            block.Offset = (block.Y - cached.Y) * cached.Width + block.X - cached.X;
            block.ScanWidth = cached.Width;
            buffers[component] = null;
        }

        return block;
    }

    /// <summary>
    /// Moves the source to the tile and re-reads the tile index from Padding(), then picks the
    /// transform kind. A tile value of 0 means none. Otherwise it counts set flags on up to three
    /// components: all three set means reversible and none set means irreversible. A mix throws
    /// with the tile index. A source with fewer than three components can never reach reversible.
    /// </summary>
    public override void SetRegion(int x, int y) {
        ((PlaneView)source).SetRegion(x, y);
        base.TileIndex = Padding();
        if ((int)((GridBase)sizes).GetTileValue(base.TileIndex) == 0) {
            transform = 0;
            return;
        }

        int count = ((PlaneView)source).DepthCount() > 3 ? 3 : ((PlaneView)source).DepthCount();
        int enabled = 0;
        for (int i = 0; i < count; i++) enabled += flags.IsSet(base.TileIndex, i) ? 1 : 0;
        if (enabled == 3) {
            transform = 1;
            return;
        }

        if (enabled == 0) {
            transform = 2;
            return;
        }

        throw new System.ArgumentException(ResourceStringDecoder.GetString(508039787) + base.TileIndex);
    }

    /// <summary>
    /// Same kind selection as SetRegion, run after resetting the source instead of moving it.
    /// </summary>
    public override void Reset() {
        ((PlaneView)source).Reset();
        base.TileIndex = Padding();
        if ((int)((GridBase)sizes).GetTileValue(base.TileIndex) == 0) {
            transform = 0;
            return;
        }

        int count = ((PlaneView)source).DepthCount() > 3 ? 3 : ((PlaneView)source).DepthCount();
        int enabled = 0;
        for (int i = 0; i < count; i++) enabled += flags.IsSet(base.TileIndex, i) ? 1 : 0;
        if (enabled == 3) {
            transform = 1;
            return;
        }

        if (enabled == 0) {
            transform = 2;
            return;
        }

        throw new System.ArgumentException(ResourceStringDecoder.GetString(508039787) + base.TileIndex);
    }

    private IPointMapper source;
    private SizeCalculator sizes;
    private FlagReader flags;
    /// <summary>
    /// Holds 0 for none, 1 for reversible or 2 for irreversible, and is set by SetRegion and Reset.
    /// </summary>
    private int transform;
    /// <summary>
    /// Holds one output array per component 0–2. A non-null entry is a computed result still
    /// waiting to be handed out for the region in cached.
    /// </summary>
    private int[][] buffers;
    private ImageBuffer planeA;
    private ImageBuffer planeB;
    private ImageBuffer planeC;
    /// <summary>
    /// Records the rectangle and progressive flag the cached arrays were computed for, and is used
    /// for the containment test and the offset arithmetic.
    /// </summary>
    private ImageRegion cached;
    private int[] offsets;
    private bool disabled;
    private static readonly string[][] tables;
}
