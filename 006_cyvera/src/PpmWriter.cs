/*
 * Writes three chosen components of a tiled image source to a binary colour image file, one byte
 * per component per pixel. The constructor validates the components, replaces whatever is at the
 * path, opens the stream and writes the header, recording its length. Step covers the tile given
 * by GetTileIndex in strips of up to 64 rows through Initialize, which pulls each component's line
 * through MapPoint, shifts and clamps the samples, interleaves them and writes them at the pixel's
 * file offset. Begin comes last: it pads the file to full size and closes it, after which the
 * writer holds no stream or grid.
 */
using System;
using System.IO;

internal sealed class PpmWriter : GridWalker {
	private FileStream stream;

	private int headerLength;

	private byte[] lineBuffer;

	/// <summary>
	/// Per component 2^(bits-1), added to each sample: 8 range bits give 128, so samples -128..127
	/// land on 0..255.
	/// </summary>
	private int[] levelShifts = new int[3];

	private int[] components = new int[3];

	/// <summary>
	/// Per component MapIndex result; when nonzero, samples are shifted right by it before the
	/// level shift is added.
	/// </summary>
	private int[] fractionalBits = new int[3];

	private ImageRegion region = new ImageRegion();

	public PpmWriter(FileInfo file, IPointMapper source, int red, int green, int blue) {
		// Each component is limited to at most 8 range bits, so clamped values fit in one byte.
		if (red < 0 || red >= ((PlaneView)source).GetComponentCount() || green < 0 || green >= ((PlaneView)source).GetComponentCount() || blue < 0 || blue >= ((PlaneView)source).GetComponentCount() || ((PlaneView)source).GetRangeBits(red) > 8 || ((PlaneView)source).GetRangeBits(green) > 8 || ((PlaneView)source).GetRangeBits(blue) > 8) {
			throw new ArgumentException(ResourceStringDecoder.GetString(508042683));
		}
		base.Rows = ((PlaneView)source).GetComponentWidth(red);
		base.Layers = ((PlaneView)source).GetComponentHeight(red);
		if (base.Rows != ((PlaneView)source).GetComponentWidth(green) || base.Rows != ((PlaneView)source).GetComponentWidth(blue) || base.Layers != ((PlaneView)source).GetComponentHeight(green) || base.Layers != ((PlaneView)source).GetComponentHeight(blue)) {
			throw new ArgumentException(ResourceStringDecoder.GetString(508042651));
		}
		// Rows and Layers end as the full image size, which the header and every seek use.
		base.Rows = ((PlaneView)source).GetImageWidth();
		base.Layers = ((PlaneView)source).GetImageHeight();
		bool existed;
		// Any file or directory at the path is removed; Directory.Delete without recursion throws
		// on a non-empty directory.
		if (File.Exists(file.FullName)) {
			existed = true;
		} else {
			existed = Directory.Exists(file.FullName);
		}
		bool deleted;
		if (File.Exists(file.FullName)) {
			File.Delete(file.FullName);
			deleted = true;
		} else if (Directory.Exists(file.FullName)) {
			Directory.Delete(file.FullName);
			deleted = true;
		} else {
			deleted = false;
		}
		if (existed && !deleted) {
			throw new IOException(ResourceStringDecoder.GetString(508042592));
		}
		this.stream = BitHelpers.FileOpener.Open(file, ResourceStringDecoder.GetString(508042619));
		base.Grid = source;
		this.components[0] = red;
		this.components[1] = green;
		this.components[2] = blue;
		this.fractionalBits[0] = source.MapIndex(red);
		this.fractionalBits[1] = source.MapIndex(green);
		this.fractionalBits[2] = source.MapIndex(blue);
		levelShifts[0] = 1 << ((PlaneView)source).GetRangeBits(red) - 1;
		levelShifts[1] = 1 << ((PlaneView)source).GetRangeBits(green) - 1;
		levelShifts[2] = 1 << ((PlaneView)source).GetRangeBits(blue) - 1;
		this.WriteHeader();
	}

	public PpmWriter(string file, IPointMapper source, int red, int green, int blue)
		: this(new FileInfo(file), source, red, green, blue) {
	}

	public override void Begin() {
		// The expected size is the header plus 3 bytes per pixel, e.g. 23 for a 2x2 image with an
		// 11-byte header; any short tail is zero-filled.
		if (this.stream.Length != 3 * base.Rows * base.Layers + this.headerLength) {
			this.stream.Seek(this.stream.Length, SeekOrigin.Begin);
			for (int remaining = 3 * base.Rows * base.Layers + this.headerLength - (int)this.stream.Length; remaining > 0; remaining--) {
				this.stream.WriteByte(0);
			}
		}
		this.stream.Dispose();
		base.Grid = null;
		this.stream = null;
		this.region = null;
	}

	public override void Release() {
		this.lineBuffer = null;
	}

	public override void Initialize(int x, int y, int width, int height) {
		int bufferIndex;
		int component;
		int dataIndex;
		int value;
		int line;
		int maxValue;
		int shift;
		int levelShift;
		// Component 0's origin relative to the image origin in its own sampling grid, applied to
		// all three components; component X 5, image X 10 and subsampling 2 give 5 - ceil(10/2) =
		// 0.
		int offsetX = ((PlaneView)base.Grid).GetComponentX(this.components[0]) - (int)Math.Ceiling((double)base.Grid.GetImageX() / (double)((PlaneView)base.Grid).GetSubsamplingX(this.components[0]));
		int offsetY = ((PlaneView)base.Grid).GetComponentY(this.components[0]) - (int)Math.Ceiling((double)base.Grid.GetImageY() / (double)((PlaneView)base.Grid).GetSubsamplingY(this.components[0]));
		if (this.region.Data != null && this.region.Data.Length < width) {
			this.region.Data = null;
		}
		if (this.lineBuffer == null || this.lineBuffer.Length < 3 * width) {
			this.lineBuffer = new byte[3 * width];
		}
		for (line = 0; line < height; line++) {
			for (component = 0; component < 3; component++) {
				maxValue = (1 << ((PlaneView)base.Grid).GetRangeBits(this.components[component])) - 1;
				levelShift = levelShifts[component];
				this.region.Index = x;
				this.region.Rows = y + line;
				this.region.Columns = width;
				this.region.Offset = 1;
				// MapPoint is called again while the returned region reports IsEnabled.
				do {
					this.region = (ImageRegion)(object)base.Grid.MapPoint((ImageBuffer)this.region, this.components[component]);
				} while (this.region.IsEnabled);
				shift = this.fractionalBits[component];
				if (shift == 0) {
					// Reads backwards from the line's last sample at Stride + width - 1;
					// bufferIndex starts at 3*width - 3 + component, so each pixel holds
					// components 0, 1 and 2 in that order.
					dataIndex = this.region.Stride + width - 1;
					bufferIndex = 3 * width - 1 + component - 2;
					while (bufferIndex >= 0) {
						value = this.region.Data[dataIndex] + levelShift;
						// Clamped to 0..maxValue: with 8 bits, 300 gives 255 and -5 gives 0.
						this.lineBuffer[bufferIndex] = (byte)((value < 0) ? 0 : ((value > maxValue) ? maxValue : value));
						bufferIndex -= 3;
						dataIndex--;
					}
				} else {
					dataIndex = this.region.Stride + width - 1;
					bufferIndex = 3 * width - 1 + component - 2;
					while (bufferIndex >= 0) {
						value = (this.region.Data[dataIndex] >> shift) + levelShift;
						this.lineBuffer[bufferIndex] = (byte)((value < 0) ? 0 : ((value > maxValue) ? maxValue : value));
						bufferIndex -= 3;
						dataIndex--;
					}
				}
			}
			// The offset is header + 3*(Rows*row + column): header 15, Rows 640, row 2 and column
			// 0 give 3855.
			this.stream.Seek((long)(this.headerLength + 3 * (base.Rows * (y + offsetY + line) + x + offsetX)), SeekOrigin.Begin);
			this.stream.Write(this.lineBuffer, 0, 3 * width);
		}
	}

	public override void Step() {
		int row;
		int tileIndex = base.Grid.GetTileIndex();
		int tileWidth = ((PlaneView)base.Grid).GetTileWidth(tileIndex, 0);
		{
			int tileHeight = ((PlaneView)base.Grid).GetTileHeight(tileIndex, 0);
			row = 0;
			// A height of 150 is written as strips of 64, 64 and 22 rows.
			for (; row < tileHeight; row += 64) {
				this.Initialize(0, row, tileWidth, ((tileHeight - row < 64) ? (tileHeight - row) : 64));
			}
		}
	}

	private void WriteHeader() {
		// headerLength counts every byte: a fixed 3-byte line, the width, a space, the height,
		// then 5 fixed bytes, so 640 by 480 gives 3+3+1+3+5 = 15.
		this.stream.Seek(0L, SeekOrigin.Begin);
		this.stream.WriteByte(80);
		this.stream.WriteByte(54);
		this.stream.WriteByte(10);
		this.headerLength = 3;
		byte[] bytes;
		int index;
		string text = Convert.ToString(base.Rows);
		bytes = System.Text.Encoding.ASCII.GetBytes(text);
		for (index = 0; index < bytes.Length; index++) {
			this.stream.WriteByte(bytes[index]);
			this.headerLength++;
		}
		this.stream.WriteByte(32);
		this.headerLength++;
		text = Convert.ToString(base.Layers);
		bytes = System.Text.Encoding.ASCII.GetBytes(text);
		for (index = 0; index < bytes.Length; index++) {
			this.stream.WriteByte(bytes[index]);
			this.headerLength++;
		}
		this.stream.WriteByte(10);
		this.stream.WriteByte(50);
		this.stream.WriteByte(53);
		this.stream.WriteByte(53);
		this.stream.WriteByte(10);
		this.headerLength += 5;
	}

	public override string ToString() {
		return ResourceStringDecoder.GetString(508042273) + base.Rows.ToString() + ResourceStringDecoder.GetString(508256986) + base.Layers.ToString() + ResourceStringDecoder.GetString(508042300) + this.components[0] + ResourceStringDecoder.GetString(508195159) + this.components[1] + ResourceStringDecoder.GetString(508195159) + this.components[2] + ResourceStringDecoder.GetString(508042546) + this.stream.ToString();
	}
}
