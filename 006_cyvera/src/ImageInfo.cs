/// <summary>
/// Mutable holder of image layout, sampling, compression, color and resolution properties, filled
/// field by field by its users; the constructor's defaults are its only behavior. A fresh instance
/// describes one page with one sample per pixel, one plane and one channel. Its defaults are
/// unsigned, uncompressed, MINISWHITE bilevel data in MSB2LSB bit order, TOPLEFT orientation, inch
/// resolution units, centered chroma position and 2 by 2 subsampling.
/// </summary>
internal sealed class ImageInfo
{
    public int ImageWidth;

    public int ImageLength;

    public int SamplesPerPixel;

    public int BitsPerSample;

    public int RowsPerStrip;

    public int Planes;

    public ImageFlags Predictor;

    public short Channels;

    public DataKind DataType;

    public CompressionType Compression;

    public ImageColorSpace Photometric;

    public DitherMode ImageKind;

    public FillOrder BitOrder;

    public OrientationType Orientation;

    public short Pages;

    public int ImageIndex;

    public ushort TileWidth;

    public ushort TileLength;

    public double XOffset;

    public double YOffset;

    public float XResolution;

    public float YResolution;

    public ResolutionUnitType ResolutionUnit;

    public SampleFormatKind SampleFormat;

    public float Scale;

    public float Gamma;

    public short Transparency;

    public AlphaMode[] Tags;

    public int Quality;

    public int Version;

    public ulong[] StripOffsets;

    public ulong[] StripByteCounts;

    public bool UseDefaults;

    public int Threads;

    public long[] Timestamps;

    public ChromaPosition Alignment;

    public float[] Matrix;

    public int Revision;

    public string Description;

    public int Level;

    public PixelBuffer[] Entries;

    /// <summary>
    /// These arrays are created with fixed lengths so callers can write elements by position
    /// without allocating: Sizes has four slots; Offsets and Bounds have two each.
    /// </summary>
    public int[] Sizes = new int[4];

    public short[] Offsets = new short[2];

    /// <summary>
    /// Only the outer array exists; its three rows stay null until assigned, so each row must be
    /// checked before indexing.
    /// </summary>
    public short[][] Coefficients = new short[3][];

    public short[] Bounds = new short[2];
    public short[] SubSampling = new short[2];

    /// <summary>
    /// Like Coefficients, the three rows start null.
    /// </summary>
    public short[][] ReferenceBlackWhite = new short[3][];

    public ImageInfo()
    {
        this.Predictor = ImageFlags.UNDEFINED;
        this.Compression = CompressionType.NONE;
        this.Photometric = ImageColorSpace.MINISWHITE;
        this.SampleFormat = SampleFormatKind.UNKNOWN;
        this.BitOrder = FillOrder.MSB2LSB;
        this.Channels = 1;
        this.ImageKind = DitherMode.BILEVEL;
        this.Orientation = OrientationType.TOPLEFT;
        this.Pages = 1;
        // -1 marks that no image has been selected yet, since valid indexes start at 0.
        this.ImageIndex = -1;
        this.Planes = 1;
        // Defaults are on unless a user clears this flag.
        this.UseDefaults = true;
        this.ResolutionUnit = ResolutionUnitType.INCH;
        this.DataType = DataKind.UINT;
        this.SamplesPerPixel = 1;
        this.SubSampling[0] = 2;
        this.SubSampling[1] = 2;
        this.Alignment = ChromaPosition.CENTERED;
    }
}
