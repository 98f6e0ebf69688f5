/*
 * Reads an image file that has a text header followed by three 8-bit samples per pixel, and serves
 * rectangles of one colour component as integer blocks to an image encoder. The constructor parses
 * the header and leaves position at the first pixel byte. MapPoint seeks row by row from that
 * offset, splits each row into red, green and blue arrays shifted by ChannelBias, and caches the
 * rectangle. Later requests for another component, or for a rectangle inside the cached one, then
 * reuse the arrays. UnmapPoint hands back a block that owns a compact copy of one component.
 */
using System;
using System.IO;

internal sealed class PpmReader : ImageDecoderBase {
    private FileStream stream;

    /// <summary>
    /// Counts the bytes consumed by the header readers. After construction it is the file offset of
    /// the first pixel, which MapPoint adds to every seek.
    /// </summary>
    private int position;

    private int bitDepth;

    /// <summary>
    /// Holds one row of the requested width at three bytes per pixel. It is grown only when a wider
    /// region is requested.
    /// </summary>
    private byte[] lineBuffer;

    /// <summary>
    /// Reused wrapper for incoming blocks whose data kind is not 3, so MapPoint can return integer
    /// data in it.
    /// </summary>
    private ImageRegion intBlock;

    /// <summary>
    /// One array per component, indexed red, green, blue. All three are filled in a single pass
    /// over the file.
    /// </summary>
    private int[][] channels = new int[3][];

    /// <summary>
    /// Rectangle currently held in channels. Index and Rows are its left column and top row;
    /// Columns and Offset are its width and height.
    /// </summary>
    private ImageRegion cachedRegion = new ImageRegion();

    public PpmReader(FileInfo file) : this(BitHelpers.FileOpener.Open(file, ResourceStringDecoder.GetString(508039493))) {
    }

    public PpmReader(string path) : this(BitHelpers.FileOpener.Open(path, ResourceStringDecoder.GetString(508039493))) {
    }

    /// <summary>
    /// The header is read in a fixed order: the magic bytes, then width, height and a third number
    /// that is read and discarded. The reader then always reports 3 components of 8 bits.
    /// </summary>
    private PpmReader(FileStream stream) {
        this.stream = stream;
        try {
            CheckMagic();
            SkipWhitespace();
            base.Width = ReadInteger();
            SkipWhitespace();
            base.Height = ReadInteger();
            SkipWhitespace();
            // ReadInteger also consumes the single whitespace byte that ends the number, so afterwards
            // position points at the pixel data.
            ReadInteger();
        } catch {
            stream.Dispose();
            throw;
        }
        base.Depth = 3;
        this.bitDepth = 8;
    }

    /// <summary>
    /// Subtracted from every sample, so byte 0 becomes -128 and byte 255 becomes 127. The field is
    /// static, so changing it affects every reader.
    /// </summary>
    public static int ChannelBias = 128;

    /// <summary>
    /// Closes the file and drops all buffers. After this, any MapPoint call that has to read the
    /// file has no stream to read from.
    /// </summary>
    public override void Reset() {
        stream.Dispose();
        stream = null;
        this.channels[0] = null;
        this.channels[1] = null;
        this.channels[2] = null;
        this.lineBuffer = null;
    }

    /// <summary>
    /// Returns the bit depth, 8, for each of the three components; any other index throws.
    /// </summary>
    public override int GetTileOffset(int component) {
        if (component < 0 || component > 2) {
            throw new ArgumentException();
        }

        return this.bitDepth;
    }

    public override int MapIndex(int component) {
        if (component < 0 || component > 2) {
            throw new ArgumentException();
        }

        return 0;
    }

    /// <summary>
    /// Serves one component of a rectangle, reading the file only when the rectangle lies outside
    /// the cached one. The returned block's data is one of the shared channel arrays, so a later
    /// call can overwrite it.
    /// </summary>
    public override ImageBuffer MapPoint(ImageBuffer block, int component) {
        if (component < 0 || component > 2) {
            throw new ArgumentException();
        }

        // Such blocks are swapped for the reused intBlock with the same rectangle. The returned
        // object can therefore differ from the argument, and it changes on the next such call.
        if (block.GetDataKind() != 3) {
            if (this.intBlock == null) {
                this.intBlock = new ImageRegion(block.Index, block.Rows, block.Columns, block.Offset);
            } else {
                this.intBlock.Index = block.Index;
                this.intBlock.Rows = block.Rows;
                this.intBlock.Columns = block.Columns;
                this.intBlock.Offset = block.Offset;
            }

            block = this.intBlock;
        }

        // Rereads when this component has no array yet, or when the requested rectangle is not
        // entirely inside the cached one (left, top, right or bottom edge outside).
        if (this.channels[component] == null || this.cachedRegion.Index > block.Index || this.cachedRegion.Rows > block.Rows || this.cachedRegion.Index + this.cachedRegion.Columns < block.Index + block.Columns || this.cachedRegion.Rows + this.cachedRegion.Offset < block.Rows + block.Offset) {
            // Each component needs Columns*Offset ints. An array is replaced only when it is too
            // small, so it may be longer than the region.
            if (this.channels[component] == null || this.channels[component].Length < block.Columns * block.Offset) {
                this.channels[component] = new int[block.Columns * block.Offset];
            }

            block.ApplyValue(this.channels[component]);
            // The other two components are sized as well, because the row loop fills all three
            // arrays at once.
            int other = (component + 1) % 3;
            if (this.channels[other] == null || this.channels[other].Length < block.Columns * block.Offset) {
                this.channels[other] = new int[block.Columns * block.Offset];
            }

            other = (component + 2) % 3;
            if (this.channels[other] == null || this.channels[other].Length < block.Columns * block.Offset) {
                this.channels[other] = new int[block.Columns * block.Offset];
            }

            this.cachedRegion.Index = block.Index;
            this.cachedRegion.Rows = block.Rows;
            this.cachedRegion.Columns = block.Columns;
            this.cachedRegion.Offset = block.Offset;
            if (this.lineBuffer == null || this.lineBuffer.Length < 3 * block.Columns) {
                this.lineBuffer = new byte[3 * block.Columns];
            }

            int[] red = this.channels[0];
            int[] green = this.channels[1];
            int[] blue = this.channels[2];
            try {
                int end = block.Rows + block.Offset;
                for (int row = block.Rows; row < end; row++) {
                    // Each row starts at position + row*3*Width + 3*Index. For example, with Width
                    // 10, position 15, row 2 and left column 4, the seek goes to 15 + 60 + 12 =
                    // 87.
                    stream.Seek((long)(this.position + row * 3 * base.Width + 3 * block.Index), SeekOrigin.Begin);
                    stream.Read(this.lineBuffer, 0, 3 * block.Columns);
                    // Fills each output row from its end. target starts at the row's last pixel in
                    // the region-local array, and the source walks the line buffer backwards,
                    // taking blue, green, then red from each three-byte group. With Columns 2,
                    // bytes 5, 4, 3 go to pixel 1 and bytes 2, 1, 0 go to pixel 0.
                    int target = (row - block.Rows) * block.Columns + block.Columns - 1;
                    int source = 3 * block.Columns - 1;
                    while (source >= 0) {
                        blue[target] = (this.lineBuffer[source--] & 255) - ChannelBias;
                        green[target] = (this.lineBuffer[source--] & 255) - ChannelBias;
                        red[target] = (this.lineBuffer[source--] & 255) - ChannelBias;
                        target--;
                    }
                }
            } catch (IOException e) {
                this.cachedRegion.Offset = 0;
                ErrorReporter.Report(e);
                throw;
            }

            this.channels[0] = red;
            this.channels[1] = green;
            this.channels[2] = blue;
            block.ApplyValue(this.channels[component]);
            // A fresh read holds exactly the region, so data starts at 0 and each row is Columns
            // long.
            block.Stride = 0;
            block.Length = block.Columns;
        } else {
            block.ApplyValue(this.channels[component]);
            // On a cache hit the block points into the larger cached array, and Stride is the
            // index of its top-left pixel, counting rows by the cached width. For example, with
            // the cache at column 0, row 0 and 8 wide, a block at column 3, row 2 gets (2-0)*8 + 3
            // - 0 = 19.
            block.Stride = (block.Rows - this.cachedRegion.Rows) * this.cachedRegion.Columns + block.Index - this.cachedRegion.Index;
            block.Length = this.cachedRegion.Columns;
        }

        block.IsEnabled = false;
        return block;
    }

    /// <summary>
    /// Returns a block whose data is a compact array of exactly Columns*Offset values, reusing the
    /// caller's array when the block already had one; that array must hold at least that many ints.
    /// The data is copied out so the result does not share the channel arrays that later MapPoint
    /// calls overwrite.
    /// </summary>
    public override ImageBuffer UnmapPoint(ImageBuffer block, int component) {
        if (block.GetDataKind() != 3) {
            block = new ImageRegion(block.Index, block.Rows, block.Columns, block.Offset);
        }

        int[] data = (int[])block.GetData();
        int width = block.Columns;
        int height = block.Offset;
        block.ApplyValue(null);
        MapPoint(block, component);
        if (data == null) {
            data = new int[width * height];
        }

        // The view is already compact when it starts at 0 with rows of the block's width, so one
        // copy suffices; otherwise each row is copied from Stride + row*Length.
        if (block.Stride == 0 && block.Length == width) {
            Array.Copy((Array)block.GetData(), 0, data, 0, width * height);
        } else {
            for (int row = height - 1; row >= 0; row--) {
                Array.Copy((Array)block.GetData(), block.Stride + row * block.Length, data, row * width, width);
            }
        }

        block.ApplyValue(data);
        block.Stride = 0;
        block.Length = block.Columns;
        return block;
    }

    /// <summary>
    /// Every header byte goes through here, so position stays equal to the number of bytes
    /// consumed. ReadByte's -1 at end of stream throws EndOfStreamException.
    /// </summary>
    private byte NextByte() {
        this.position++;
        int value = stream.ReadByte();
        if (value < 0) {
            throw new EndOfStreamException();
        }

        return (byte)value;
    }

    /// <summary>
    /// Compares the first two bytes with the expected pair. A second byte of 51 gets its own
    /// message; any other mismatch gets a general one. Both are thrown as ArgumentException.
    /// </summary>
    private void CheckMagic() {
        byte[] magic = new byte[] {
            80,
            54
        };
        for (int i = 0; i < 2; i++) {
            byte value = NextByte();
            if (value != magic[i]) {
                if (i == 1 && value == 51) {
                    throw new ArgumentException(ResourceStringDecoder.GetString(508040016));
                }

                throw new ArgumentException(ResourceStringDecoder.GetString(508039963));
            }
        }
    }

    /// <summary>
    /// Skips tab, line feed, carriage return and space bytes, and skips a byte 35 together with the
    /// rest of its line. It then steps back so the next read starts at the first byte that is not
    /// blank.
    /// </summary>
    private void SkipWhitespace() {
        bool done = false;
        while (!done) {
            byte value = NextByte();
            if (value == 35) {
                while (value != 10 && value != 13) {
                    value = NextByte();
                }
            } else if (value != 9 && value != 10 && value != 13 && value != 32) {
                done = true;
            }
        }

        // Stepping back needs both the counter decrement and the seek, because the stream has
        // already moved past that byte.
        this.position--;
        stream.Seek((long)this.position, SeekOrigin.Begin);
    }

    /// <summary>
    /// Builds a decimal number from digit bytes until a whitespace byte, which is consumed. For
    /// example, bytes 54, 52, 48 followed by 32 give (6*10+4)*10+0 = 640.
    /// </summary>
    private int ReadInteger() {
        int result = 0;
        byte value = NextByte();
        while (value != 32 && value != 10 && value != 9 && value != 13) {
            result = result * 10 + value - 48;
            value = NextByte();
        }

        return result;
    }

    /// <summary>
    /// Reports false for every component; indices outside 0 to 2 throw.
    /// </summary>
    public override bool IsValid(int component) {
        if (component < 0 || component > 2) {
            throw new ArgumentException();
        }

        return false;
    }

    public override string ToString() {
        return ResourceStringDecoder.GetString(508040180) + base.Width.ToString() + ResourceStringDecoder.GetString(508256986) + base.Height.ToString() + ResourceStringDecoder.GetString(508040143) + stream.ToString();
    }
}
