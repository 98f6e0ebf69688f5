/// <summary>
/// Splits the image area reported by a single-tile source into a grid of tiles and exposes one
/// current tile at a time. The constructor validates its arguments and fills in zero tile sizes
/// from the source's full size. It also moves the tile origin forward by whole tiles until it lies
/// within one tile of the image offset, then counts the tiles across and down. SetTile records the
/// current tile and computes its size and each component's origin and size from the source's
/// subsampling. The component getters and the point mappers read those arrays, so SetTile must run
/// first.
/// </summary>
internal sealed class TileMapper : BaseDecoder, IPointMapper, PlaneView {
    private IPointMapper source;

    private int imageX;

    private int imageY;

    private int tileOriginX;

    private int tileOriginY;

    private int tileWidth;

    private int tileHeight;

    private int tilesAcross;

    private int tilesDown;

    private int[] componentWidths;

    private int[] componentHeights;

    private int[] componentXs;

    private int[] componentYs;

    private int tileX;

    private int tileY;

    private int currentWidth;

    private int currentHeight;

    public TileMapper(IPointMapper source, int imageX, int imageY, int tileOriginX, int tileOriginY, int tileWidth, int tileHeight) : base(source) {
        this.source = source;
        this.imageX = imageX;
        this.imageY = imageY;
        this.tileOriginX = tileOriginX;
        this.tileOriginY = tileOriginY;
        this.tileWidth = tileWidth;
        this.tileHeight = tileHeight;
        // The source must present exactly one tile and report ImageWidth and ImageHeight of zero.
        if (source.TileCount() != 1) {
            throw new global::System.ArgumentException(ResourceStringDecoder.GetString(508061808));
        }
        if (source.ImageWidth != 0 || source.ImageHeight != 0) {
            throw new global::System.ArgumentException(ResourceStringDecoder.GetString(508061766));
        }
        // Every coordinate and size must be non-negative, and the tile origin may not lie past the
        // image offset.
        if (this.imageX < 0 || this.imageY < 0 || this.tileOriginX < 0 || this.tileOriginY < 0 || this.tileWidth < 0 || this.tileHeight < 0 || this.tileOriginX > this.imageX || this.tileOriginY > this.imageY) {
            throw new global::System.ArgumentException(ResourceStringDecoder.GetString(508061729));
        }
        // A zero tile width makes one tile span from the origin to the image's right edge, which
        // is imageX plus the source's full width.
        if (this.tileWidth == 0) {
            this.tileWidth = this.imageX + ((PlaneView)source).FullWidth() - this.tileOriginX;
        }
        if (this.tileHeight == 0) {
            this.tileHeight = this.imageY + ((PlaneView)source).FullHeight() - this.tileOriginY;
        }
        // Moves the origin forward by the whole number of tiles that fit before the image offset.
        // Example: imageX 100, origin 0 and tile width 32 move the origin by 3 tiles to 96,
        // leaving 4 pixels before the image starts.
        if (this.imageX - this.tileOriginX >= this.tileWidth) {
            this.tileOriginX += (this.imageX - this.tileOriginX) / this.tileWidth * this.tileWidth;
        }
        if (this.imageY - this.tileOriginY >= this.tileHeight) {
            this.tileOriginY += (this.imageY - this.tileOriginY) / this.tileHeight * this.tileHeight;
        }
        if (this.imageX - this.tileOriginX >= this.tileWidth || this.imageY - this.tileOriginY >= this.tileHeight) {
            Logger.Instance().Log(1, ResourceStringDecoder.GetString(508061920) + this.tileOriginX.ToString() + ResourceStringDecoder.GetString(508195159) + this.tileOriginY.ToString() + ResourceStringDecoder.GetString(508061919));
        }
        // Counts tiles from the origin to the far edge and rounds up for a partial last tile.
        // Example: imageX 100, full width 200, origin 96 and tile width 32 give ceil(204 / 32) = 7
        // columns.
        tilesAcross = (int)global::System.Math.Ceiling((double)(this.imageX + ((PlaneView)source).FullWidth() - this.tileOriginX) / (double)this.tileWidth);
        tilesDown = (int)global::System.Math.Ceiling((double)(this.imageY + ((PlaneView)source).FullHeight() - this.tileOriginY) / (double)this.tileHeight);
    }

    public override int CurrentTileWidth {
        get {
            return currentWidth;
        }
    }

    public override int CurrentTileHeight {
        get {
            return currentHeight;
        }
    }

    /// <summary>
    /// Tiles are numbered row by row, so tile (2, 1) with 7 tiles across has index 9.
    /// </summary>
    public override int CurrentLinearIndex {
        get {
            return tileY * tilesAcross + tileX;
        }
    }

    public override int TileOriginX {
        get {
            return tileOriginX;
        }
    }

    public override int TileOriginY {
        get {
            return tileOriginY;
        }
    }

    public override int ImageWidth {
        get {
            return imageX;
        }
    }

    public override int ImageHeight {
        get {
            return imageY;
        }
    }

    public override int TileWidth {
        get {
            return tileWidth;
        }
    }

    public override int TileHeight {
        get {
            return tileHeight;
        }
    }

    public override int GetComponentTileWidth(int tile, int component) {
        // Component sizes are stored only for the current tile, so any other index throws.
        if (tile != CurrentLinearIndex) {
            throw new global::System.Exception(ResourceStringDecoder.GetString(508061837));
        }
        return componentWidths[component];
    }

    public override int GetComponentTileHeight(int tile, int component) {
        if (tile != CurrentLinearIndex) {
            throw new global::System.Exception(ResourceStringDecoder.GetString(508061837));
        }
        return componentHeights[component];
    }

    public int MapIndex(int index) {
        return source.MapIndex(index);
    }

    public ImageBuffer MapPoint(ImageBuffer buffer, int component) {
        // The buffer must start at non-negative offsets and fit within the current tile's
        // component size. This needs a prior SetTile call, because the arrays are null until then.
        if (buffer.OffsetX < 0 || buffer.OffsetY < 0 || buffer.Width > componentWidths[component] || buffer.Height > componentHeights[component]) {
            throw new global::System.ArgumentException(ResourceStringDecoder.GetString(508062472));
        }
        // Converts the image offset into component units, rounding up. Example: imageX 100 with
        // subsampling 2 gives a shift of 50. The offsets passed to the source are reduced by the
        // shift, and the shift is added back to the buffer the source returns.
        int shiftX = (int)global::System.Math.Ceiling((double)imageX / (double)((PlaneView)source).SubsamplingX(component));
        int shiftY = (int)global::System.Math.Ceiling((double)imageY / (double)((PlaneView)source).SubsamplingY(component));
        buffer.OffsetX -= shiftX;
        buffer.OffsetY -= shiftY;
        buffer = source.MapPoint(buffer, component);
        buffer.OffsetX += shiftX;
        buffer.OffsetY += shiftY;
        return buffer;
    }

    public ImageBuffer UnmapPoint(ImageBuffer buffer, int component) {
        // Applies the same checks and offset shift as MapPoint but delegates to the source's
        // UnmapPoint.
        if (buffer.OffsetX < 0 || buffer.OffsetY < 0 || buffer.Width > componentWidths[component] || buffer.Height > componentHeights[component]) {
            throw new global::System.ArgumentException(ResourceStringDecoder.GetString(508062472));
        }
        int shiftX = (int)global::System.Math.Ceiling((double)imageX / (double)((PlaneView)source).SubsamplingX(component));
        int shiftY = (int)global::System.Math.Ceiling((double)imageY / (double)((PlaneView)source).SubsamplingY(component));
        buffer.OffsetX -= shiftX;
        buffer.OffsetY -= shiftY;
        buffer = source.UnmapPoint(buffer, component);
        buffer.OffsetX += shiftX;
        buffer.OffsetY += shiftY;
        return buffer;
    }

    public override void SetTile(int x, int y) {
        if (x < 0 || y < 0 || x >= tilesAcross || y >= tilesDown) {
            throw new global::System.ArgumentException(ResourceStringDecoder.GetString(508062696));
        }
        tileX = x;
        tileY = y;
        int component, componentCount;
        // The first column starts at the image offset rather than at the grid line, and the last
        // column ends at the image's right edge. Example with the numbers above: tile 0 spans 100
        // to 128 (width 28), and tile 6 spans 288 to 300 (width 12).
        int startX = x != 0 ? (tileOriginX + x * tileWidth) : imageX;
        int startY = y != 0 ? (tileOriginY + y * tileHeight) : imageY;
        int endX = x != tilesAcross - 1 ? (tileOriginX + (x + 1) * tileWidth) : (imageX + ((PlaneView)source).FullWidth());
        int endY = y != tilesDown - 1 ? (tileOriginY + (y + 1) * tileHeight) : (imageY + ((PlaneView)source).FullHeight());
        currentWidth = endX - startX;
        currentHeight = endY - startY;
        componentCount = ((PlaneView)source).ComponentCount();
        // The component arrays are allocated on the first SetTile only, sized by the component
        // count the source reports at that time.
        if (componentWidths == null) {
            componentWidths = new int[componentCount];
        }
        if (componentHeights == null) {
            componentHeights = new int[componentCount];
        }
        if (componentXs == null) {
            componentXs = new int[componentCount];
        }
        if (componentYs == null) {
            componentYs = new int[componentCount];
        }
        for (component = 0; component < componentCount; component++) {
            // Component starts and ends are both rounded up after dividing by the subsampling, and
            // the size is their difference, so adjacent tiles meet without gaps or overlap.
            // Example: subsampling 2 on the span 100 to 128 gives origin 50 and width 64 - 50 =
            // 14.
            componentXs[component] = (int)global::System.Math.Ceiling((double)startX / (double)((PlaneView)source).SubsamplingX(component));
            componentYs[component] = (int)global::System.Math.Ceiling((double)startY / (double)((PlaneView)source).SubsamplingY(component));
            componentWidths[component] = (int)global::System.Math.Ceiling((double)endX / (double)((PlaneView)source).SubsamplingX(component)) - componentXs[component];
            componentHeights[component] = (int)global::System.Math.Ceiling((double)endY / (double)((PlaneView)source).SubsamplingY(component)) - componentYs[component];
        }
    }

    public override void NextTile() {
        // Advances along the row and wraps to the next row, throwing UnsupportedException once the
        // last tile is current. Before any SetTile the current tile is (0, 0), so the first call
        // moves to the tile after it.
        if (tileX == tilesAcross - 1 && tileY == tilesDown - 1) {
            throw new UnsupportedException();
        }
        if (tileX < tilesAcross - 1) {
            SetTile(tileX + 1, tileY);
        }
        else {
            SetTile(0, tileY + 1);
        }
    }

    public override Rect GetTile(Rect target) {
        // A supplied target is filled and returned instead of allocating a new Rect, and
        // GetTileCount and GetOrigin follow the same pattern.
        if (target != null) {
            target.X = tileX;
            target.Y = tileY;
            return target;
        }
        return new Rect(tileX, tileY);
    }

    public override int GetComponentOriginX(int component) {
        return componentXs[component];
    }

    public override int GetComponentOriginY(int component) {
        return componentYs[component];
    }

    public override Rect GetTileCount(Rect target) {
        if (target != null) {
            target.X = tilesAcross;
            target.Y = tilesDown;
            return target;
        }
        return new Rect(tilesAcross, tilesDown);
    }

    public override int TileCount() {
        return tilesAcross * tilesDown;
    }

    public Rect GetOrigin(Rect target) {
        if (target != null) {
            target.X = tileOriginX;
            target.Y = tileOriginY;
            return target;
        }
        return new Rect(tileOriginX, tileOriginY);
    }

    public override string ToString() {
        return ResourceStringDecoder.GetString(508062667) + source?.ToString() + ResourceStringDecoder.GetString(508198635) + TileCount().ToString() + ResourceStringDecoder.GetString(508062625) + tileWidth.ToString() + ResourceStringDecoder.GetString(508062592) + tileHeight.ToString();
    }
}
