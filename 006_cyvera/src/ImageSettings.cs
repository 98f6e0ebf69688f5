/// <summary>
/// Builds and holds the full set of helper objects used for one image of the given width and
/// height. The constructor first checks the configuration's keys against the layer templates. It
/// then creates every helper with the same dimensions and configuration. Some helpers receive
/// earlier ones: the tracker gets the hasher, the selector gets the tracker, and the binder gets
/// the catalog and the point mapper. Construction order therefore matters. All fields are public
/// and writable, so callers can replace a helper after construction.
/// </summary>
internal sealed class ImageSettings {
	public PredictorParams Transform;

	public GridSource Hasher;

	public Checksum Checksum;

	public ConstraintGrid Mixer;

	public RuleMatrix Tracker;

	public SizeCalculator Selector;

	public RangeMatrix Catalog;

	public PatternSelection ModeOption;

	public PatternSelection LevelOption;

	public PatternSelection FirstOption;

	public PatternSelection SecondOption;

	public PatternSelection ThirdOption;

	public PatternSelection FourthOption;

	public PatternSelection FifthOption;

	public Reader Reader;

	public Binder Binder;

	public PatternSelection ShortFlag;

	public PatternSelection LongFlag;

	public ParsedSpec Resolver;

	public int Width;

	public int Height;

	public ImageSettings(int width, int height, IPointMapper mapper, ConfigCollection config) {
		this.Width = width;
		this.Height = height;
		this.Transform = new PredictorParams(width, height, 2);
		// This runs before any helper reads the configuration, so the key check against the
		// templates' first column happens first.
		config.CheckUnknownKeys('Q', ConfigCollection.FirstColumn(LayerBase.GetTemplates()));
		this.Hasher = new GridSource(width, height, (byte)2, config);
		this.Checksum = new Checksum(width, height, (byte)2, config);
		this.Mixer = new ConstraintGrid(width, height, (byte)2, config);
		// Must follow the creation of Hasher, since this RuleMatrix is given that instance.
		this.Tracker = new RuleMatrix(width, height, 2, this.Hasher, config);
		this.Catalog = new RangeMatrix(width, height, (byte)2, config, ResourceStringDecoder.GetString(508053244));
		// Uses 1 where its neighbours use 2, and takes Tracker, so it has to be built after
		// Tracker.
		this.Selector = new TagFilterReader(width, height, 1, this.Tracker, config);
		string[] modeKeys = new string[3] {
			ResourceStringDecoder.GetString(508053191), ResourceStringDecoder.GetString(508053206), ResourceStringDecoder.GetString(508053158)
		};
		this.ModeOption = new PatternSelection(width, height, (byte)2, ResourceStringDecoder.GetString(508053169), modeKeys, config);
		string[] levelKeys = new string[4] {
			ResourceStringDecoder.GetString(508053191), ResourceStringDecoder.GetString(508053121), ResourceStringDecoder.GetString(508058142), ResourceStringDecoder.GetString(508053132)
		};
		this.LevelOption = new PatternSelection(width, height, (byte)2, ResourceStringDecoder.GetString(508053143), levelKeys, config);
		// This single array instance is passed to all seven selections that follow it.
		string[] optionKeys = new string[2] {
			ResourceStringDecoder.GetString(508188646), ResourceStringDecoder.GetString(508188655)
		};
		this.FirstOption = new PatternSelection(width, height, (byte)2, ResourceStringDecoder.GetString(508051816), optionKeys, config);
		this.SecondOption = new PatternSelection(width, height, (byte)2, ResourceStringDecoder.GetString(508051834), optionKeys, config);
		this.ThirdOption = new PatternSelection(width, height, (byte)2, ResourceStringDecoder.GetString(508051784), optionKeys, config);
		this.FourthOption = new PatternSelection(width, height, (byte)2, ResourceStringDecoder.GetString(508051801), optionKeys, config);
		this.FifthOption = new PatternSelection(width, height, (byte)2, ResourceStringDecoder.GetString(508051752), optionKeys, config);
		this.Reader = new Reader(width, height, (byte)2, config);
		// Catalog must already exist, because Binder receives that instance together with the
		// mapper.
		this.Binder = new Binder(width, height, (byte)2, mapper, this.Catalog, config);
		// The two flag selections pass 1 as the byte argument, where the other selections pass 2.
		this.ShortFlag = new PatternSelection(width, height, (byte)1, ResourceStringDecoder.GetString(508052682), optionKeys, config);
		this.LongFlag = new PatternSelection(width, height, (byte)1, ResourceStringDecoder.GetString(508053296), optionKeys, config);
	}
}
