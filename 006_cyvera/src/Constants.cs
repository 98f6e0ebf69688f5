/*
 * Gathers option holders, small value types and helpers used while converting content to PDF. The
 * document save options pick an encryption handler from an optional level. They also supply a
 * write delegate that stamps any attached signature with one timestamp, writes, signs, and then
 * either disposes or keeps the output engine. Window helpers answer media queries, pseudo-element
 * lists and computed styles for a style host. The remaining types fill per-layer buffers row by
 * row, track per-cell minimum progress in a halving pyramid, size compression buffers, compare a
 * ratio against a media value, pack boolean flags into one value and compute norms over a
 * subdivided quadtree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal static class SharedValues {
	public static readonly string defaultName = ResourceNames.Fh;
	public static readonly string[] names = new string[] { ResourceNames.Yh, ResourceNames.wh };
	public static readonly IContentProvider factory = new ExpressionResolver();
	public static readonly INamed fallback = null;
	public static readonly Level defaultLevel = (Level)16;

	/// <summary>
	/// Provide delegates to one parser shared by every instance. Create wraps items in a
	/// ContentGroup under the same decoded name, and Split takes such a group apart again.
	/// </summary>
	private sealed class ExpressionResolver : ParserBase2, IContentProvider {
		public ExpressionResolver() { }
		private static readonly string name = ResourceStringDecoder.GetString(508184642);
		private static readonly IContentProvider parser = CollectionHelper.Z(Catalog.Z(Catalog.Z(new IContentProvider[]{
				Catalog.Z<object>(Keyword.Q, null),
				Catalog.C(new IContentProvider[]{
						Catalog.Z(Keyword.HA, true),
						Catalog.P,
						Catalog.O
				})
		})), 1, 2, name);
		public INamed Provide(StringSource source) {
			return parser.Provide(source);
		}

		public INamed Create(INamed[] items) {
			return new ContentGroup(items, name);
		}

		/// <summary>
		/// Returns a pair made of the first child and the part chosen by GetPart. Any item that is
		/// not a ContentGroup gives null, so callers must check for it, and a group with no
		/// children throws on the index.
		/// </summary>
		public INamed[] Split(INamed item) {
			ContentGroup group = item as ContentGroup;
			if (group != null) {
				return new INamed[]
				{
				group.Z()[0],
				GetPart(group, 1)
				};
			}
			return null;
		}

		/// <summary>
		/// Uses the child at index when the group has one. Otherwise, if the first child is a group
		/// of exactly three whose first two entries are null, its third entry stands in. Failing
		/// both, a new keyword value with a null payload is returned. Example: a group holding only
		/// an inner group (null, null, x) yields x.
		/// </summary>
		private static INamed GetPart(ContentGroup group, int index) {
			if (group.Z().Length > index)
				return group.Z()[index];
			ContentGroup inner = group.Z()[0] as ContentGroup;
			if (inner != null && inner.Z().Length == 3 && inner.Z()[0] == null && inner.Z()[1] == null)
				return inner.Z()[2];
			return new Uy<object>(Keyword.Q, null);
		}
	}

}


/// <summary>
/// These fields are public and not readonly, so an assignment anywhere changes what every later
/// reader sees.
/// </summary>
internal static class FallbackValues2 {
	public static string Label = ResourceNames.p;
	public static string[] aliases = new string[] { ResourceNames.b };
	public static IContentProvider converter = CollectionHelper.Z(Catalog.yA);
	public static INamed fallback = CodecRegistry.CA;
	public static Level defaultLevel = default(Level);
}

internal sealed class DocumentOptions : SaveOptions {
	/// <summary>
	/// Shared by every caller of Instance, so setters used on it change the options for all of
	/// them.
	/// </summary>
	private static readonly DocumentOptions instance = new DocumentOptions();

	private bool enabled = true;
	private bool locked;
	private LoadState mode = LoadState.Ha;
	private CryptoHandlerBase target;
	private bool compressed = true;
	private bool verified = true;
	private bool finalized = true;
	/// <summary>
	/// Null means no level was chosen, and SelectTarget treats it like value 6.
	/// </summary>
	private ObjectType? precision;
	private string name;

	public
	DocumentOptions() { }

	public static DocumentOptions Instance() {
		return instance;
	}

	public bool Enabled() {
		return enabled;
	}

	public void SetEnabled(bool value) {
		enabled = value;
	}

	public bool Locked() {
		return locked;
	}

	public void SetLocked(bool value) {
		locked = value;
	}

	public LoadState Mode() {
		return mode;
	}

	public void SetMode(LoadState value) {
		mode = value;
	}

	public CryptoHandlerBase Target() {
		return target;
	}

	public void SetTarget(CryptoHandlerBase value) {
		target = value;
	}

	public bool Compressed() {
		return this.compressed;
	}

	public void SetCompressed(bool value) {
		this.compressed = value;
	}

	public bool Verified() {
		return this.verified;
	}

	public void SetVerified(bool value) {
		this.verified = value;
	}

	public bool Finalized() {
		return this.finalized;
	}

	public void SetFinalized(bool value) {
		this.finalized = value;
	}

	public ObjectType? Precision() {
		return this.precision;
	}

	public void SetPrecision(ObjectType? value) {
		this.precision = value;
	}

	public string Name() {
		return this.name;
	}

	public void SetName(string value) {
		this.name = value;
	}

	/// <summary>
	/// Maps the level to a cipher spec, creates a new handler, stores it as the target and returns
	/// it. Null or 6 gives bik, any value up to 3 including negatives gives y, 4 or 5 gives C, and
	/// 7 or more gives u; for example, level 2 selects y. Each call replaces the previous target.
	/// </summary>
	public StandardEncryption SelectTarget() {
		if (!Precision().HasValue || Precision().Value == (ObjectType)6) {
			SetTarget((CryptoHandlerBase)StandardEncryption.Create(CipherSpec.bik));
		} else if ((int)Precision().Value <= 3) {
			SetTarget((CryptoHandlerBase)StandardEncryption.Create(CipherSpec.y));
		} else if (Precision().Value == (ObjectType)4 || Precision().Value == (ObjectType)5) {
			SetTarget((CryptoHandlerBase)StandardEncryption.Create(CipherSpec.C));
		} else {
			SetTarget((CryptoHandlerBase)StandardEncryption.Create(CipherSpec.u));
		}

		return (StandardEncryption)Target();
	}

	internal override Action<Document2, Stream, SaveOptions> WriteAction() {
		return delegate (Document2 document, Stream output, SaveOptions saveOptions) {
			// The delegate casts its options argument, so passing a SaveOptions of another type
			// throws InvalidCastException.
			DocumentOptions options = (DocumentOptions)saveOptions;
			DocumentInfo created = new DocumentInfo();
			// The output stream is bound to the info object before the writer is built around it.
			created.Z(output);
			DocumentInfo info = created;
			PdfWriter2 pdfWriter = new PdfWriter2(document, info, options);
			if (document.Writer() != null) {
				PdfSigner signer = document.Writer();
				// The stamping runs only when the signer's stream reports idr, and it always runs
				// before Write.
				if (signer.GetStream().idr()) {
					// One local-clock reading feeds the symbolizer, the signature and the stream,
					// so all three carry the same instant. The implicit conversion to
					// DateTimeOffset attaches the local offset.
					DateTime now = DateTime.Now;
					PdfStream stream = signer.GetStream();
					PdfSignature signature = signer.GetLayout().kap();
					PointSymbolizer symbolizer = signer.GetLayout().Z();
					DateTimeOffset? stamp = new DateTimeOffset?((DateTimeOffset)now);
					symbolizer.Timestamp(stamp);
					signature.SigningTime(stamp);
					stream.Z(stamp);
					signer.GetLayout().Z().BuildLayers((PdfStream)null);
				}
			}

			pdfWriter.Write();
			// With Enabled set, the document is closed after writing and before the signer runs.
			if (options.Enabled())
				document.Close();
			info.iwv();
			if (document.Writer() != null) {
				// The finally block detaches the signer even when Write throws, so a later save
				// has no signer unless one is attached again.
				try {
					document.Writer().Write(info);
				} finally {
					document.SetWriter((PdfSigner)null);
				}
			}
			// Locked disposes the info and clears the engine, and the finally clears the engine
			// even if Dispose throws. Otherwise the info stays on the document as its engine.
			if (options.Locked()) {
				try {
					info.Dispose();
				} finally {
					document.SetEngine((DocumentInfo)null);
				}
			} else
				document.SetEngine(info);
		};
	}
}

internal struct DoubleSink : IEquatable<DoubleSink> {
	private FontStyle key;
	private double weight;

	public
	DoubleSink(double value, FontStyle style) {
		key = style;
		this.weight = value;
	}

	public FontStyle Key() {
		return key;
	}

	public double Weight() {
		return this.weight;
	}

	public bool Equals(DoubleSink other) {
		return this == other;
	}

	public override bool Equals(object obj) {
		return obj is DoubleSink && Equals((DoubleSink)obj);
	}

	/// <summary>
	/// Both fields feed the hash, so pairs that compare equal also hash alike.
	/// </summary>
	public override int GetHashCode() {
		return HashCombiner.HashOf(new int[] { Key().GetHashCode(), Weight().GetHashCode() });
	}

	/// <summary>
	/// Weights compare with ==, so a NaN weight never equals anything, not even itself, through ==,
	/// Equals or the boxed overload.
	/// </summary>
	public static bool operator ==(DoubleSink left, DoubleSink right) {
		return left.Key() == right.Key() && left.Weight() == right.Weight();
	}

	public static bool operator !=(DoubleSink left, DoubleSink right) {
		return !(left == right);
	}
}

internal sealed class ConnectionInfo : ExportOptions2 {
	private yk state;
	private string label;
	private bool active;

	public
	ConnectionInfo() {
		this.SetState(default(yk));
		this.SetLabel(string.Empty);
		this.SetActive(true);
	}

	/// <summary>
	/// Returns a new handler on every call; nothing is cached.
	/// </summary>
	internal override IDocumentWriter CreateHandler() {
		return new XY();
	}

	public override string Kind() {
		return ResourceStringDecoder.GetString(508121700);
	}

	public yk State() {
		return state;
	}

	public void SetState(yk value) {
		state = value;
	}

	public string Label() {
		return this.label;
	}

	public void SetLabel(string value) {
		this.label = value;
	}

	public bool Active() {
		return this.active;
	}

	public void SetActive(bool value) {
		this.active = value;
	}
}

/// <summary>
/// Keeps one buffer set per layer and remembers the current row, how much of it is filled, and
/// whether the offset was stepped back. This lets Decode stop when input runs out and resume on the
/// next call.
/// </summary>
internal sealed class BlockCursor {
	private ImageData image;
	private int row;
	private int filled;
	private bool stalled;
	/// <summary>
	/// The array has a fixed ten slots, so the constructor throws IndexOutOfRangeException when the
	/// image reports more than ten layers.
	/// </summary>
	private byte[][][] buffers = new byte[10][][];

	public
	BlockCursor(ImageData data) {
		image = data;
		for (int i = 0; i < data.H; i++) {
			LayerInfo layer = data.jfz()[i];
			this.buffers[i] = Controller.hzz(layer.SpacingY() * layer.Column, layer.Bottom() * layer.Row);
		}
	}

	public void Reset(Phase phase) {
		// Nothing is cleared while image.Q is set. Any non-default phase also reports ErrorCode 1
		// on the image, which must then be a Controller or the cast throws.
		if (image.Q)
			return;
		this.row = 0;
		this.filled = 0;
		this.stalled = false;
		if (phase != default(Phase))
			((Controller)image).Z((ErrorCode)1);
	}

	/// <summary>
	/// Each pass fills the buffers for one row through image.NA.Z, passing offset and filled by
	/// reference, until filled reaches image.CA. A short fill returns and leaves the state for the
	/// next call. Rows advance until image.yA is reached.
	/// </summary>
	public void Decode(byte[][] input, ref int offset, int count) {
		while (this.row < image.yA) {
			if (this.filled < image.CA)
				image.NA.Z(input, ref offset, count, this.buffers, ref this.filled, image.CA);
			if (this.filled != image.CA)
				return;
			// When image.HA.bmFgZ rejects the buffers, offset is stepped back once and stalled is
			// set, and repeated rejections do not step back again. On the next acceptance offset
			// moves forward again, so an offset of 10 that became 9 returns to 10.
			if (!image.HA.bmFgZ(this.buffers)) {
				if (!this.stalled) {
					offset = offset - 1;
					this.stalled = true;
				}
				return;
			}
			if (this.stalled) {
				offset = offset + 1;
				this.stalled = false;
			}
			// Clearing filled makes the next row start filling from zero.
			this.filled = 0;
			this.row++;
		}
	}
}

internal sealed class NamedNode2 : Uo {
	public static Uo Create(StreamInfo info) {
		return new NamedNode2(info);
	}

	/// <summary>
	/// The constructor is private, so Create is the only way to build an instance.
	/// </summary>
	private
	NamedNode2(StreamInfo info)
		: base(info) {
	}

	public override int Level() {
		return 0;
	}

	public override string ToString() {
		System.Text.StringBuilder builder = new System.Text.StringBuilder(ResourceStringDecoder.GetString(508270542) + Uo.der);
		builder.Append(ResourceStringDecoder.GetString(508270524) + Uo.der).Append(b[Uo.u]).Append(Uo.der);
		return builder.ToString();
	}
}

internal sealed class PacketHeader {
	public int start;
	public int length;
	public int count;
	public byte[] data;
	public int offset;
}

internal sealed class WindowObject : BaseRequest {
	public WindowObject(ContainerHandle handle, string name = null)
		: base(handle, Defaults2.X, name, (ElementFlags)48u) { }
}

[Scope("Window")]
internal static class WindowExtensions {
	[Tag("matchMedia")]
	public static @in MatchMedia(this StyleHost host, string media) {
		// Each call creates a new query and a new watcher; nothing is shared between calls.
		M0 query = new M0(host.Z.DSFgZ());
		query.zxFgZ(media);
		return new SourceWatcher(host, query);
	}

	[Tag("getPseudoElements")]
	public static on GetPseudoElements(this StyleHost host, IElement element, string pseudo) {
		string[] names = new string[] { ResourceStringDecoder.GetString(508178646), ResourceStringDecoder.GetString(508178597) };

		if (pseudo != null) {
			if (Enumerable.Contains(names, pseudo))
				names = new string[] { pseudo };
			else
				throw new DomException((ExceptionCode)9);
		}

		return new ItemCollection2(Enumerable.Select(
			names,
			name => {
				// A null element gives a null pseudo-element, which still gets a computed style.
				// Leading colons are removed only for the lookup, and the returned entry keeps the
				// name as given, so ':x' is looked up as 'x' but reported as ':x'.
				IPseudoElement pseudoElement = element == null ? null : qS.Z(element, name.TrimStart(':'));
				ICssStyleDeclaration style = WindowExtensions.getComputedStyle(host, (IElement)pseudoElement, (string)null);
				return new ForwardingHandler(pseudoElement, name, style);
			}
		));
	}

	[Tag("getComputedStyle")]
	public static ICssStyleDeclaration getComputedStyle(this StyleHost host, IElement element, string pseudo) {
		return StyleResolver.Z((IEnumerable<ICssStyleRule>)StyleResolver.Z(host), element, pseudo);
	}

	public static LayoutEntry CreateLayout(this StyleHost host, Rule2 rule) {
		RL builder = new RL(host, rule);
		return builder.Z();
	}
}

internal struct KeyedValue : uy, INamed, IEquatable<KeyedValue> {
	private readonly string name;
	private readonly int index;

	public
	KeyedValue(string name, int index) {
		this.name = name;
		this.index = index;
	}

	/// <summary>
	/// Joins the name, a decoded separator and the decimal index into one string. GetHashCode
	/// hashes this text, so each hash call builds a new string.
	/// </summary>
	public string GetLabel() {
		return name + ResourceStringDecoder.GetString(508186923) + this.index.ToString();
	}

	public string Name() {
		return name;
	}

	public int Index() {
		return this.index;
	}

	public bool Equals(KeyedValue other) {
		// Names compare through IntConverter.Z, and indexes compare by value.
		return IntConverter.Z(this.Name(), other.Name()) && this.Index() == other.Index();
	}

	public override bool Equals(object obj) {
		if (!(obj is KeyedValue))
			return false;
		return this.Equals((KeyedValue)obj);
	}

	public override int GetHashCode() {
		return this.GetLabel().GetHashCode();
	}
}

/// <summary>
/// Each level halves width and height, rounding up, until one cell remains. In values, level 0
/// holds the cell values and each higher level holds the minimum of each 2x2 block below it. minima
/// holds per-node progress that Query advances and that Save and Restore snapshot.
/// </summary>
internal sealed class RangeMinTree {
	internal int width;
	internal int height;
	internal int levels;
	internal int[][] values;
	internal int[][] minima;
	internal int[][] savedValues;
	internal int[][] savedMinima;
	internal bool saved;

	/// <summary>
	/// Rows come first here, but Allocate takes columns first. This constructor does not call
	/// Build. A zero dimension gives no levels, after which Update and SetValues throw.
	/// </summary>
	public RangeMinTree(int rows, int columns) {
		if (columns < 0 || rows < 0)
			throw new ArgumentException();
		this.Allocate(columns, rows);
		for (int i = this.values.Length - 1; i >= 0; i--)
			jM.Z(this.values[i], int.MaxValue);
	}

	/// <summary>
	/// data must hold at least rows*columns entries in row-major order; extra entries are ignored.
	/// </summary>
	public RangeMinTree(int rows, int columns, int[] data) {
		if (columns < 0 || rows < 0 || data.Length < columns * rows)
			throw new ArgumentException();
		this.Allocate(columns, rows);
		for (int i = columns * rows - 1; i >= 0; i--)
			this.values[0][i] = data[i];
		this.Build();
	}

	public int GetWidth() {
		return width;
	}

	public int GetHeight() {
		return this.height;
	}

	public void SetValues(int[] data) {
		if (this.levels == 0)
			throw new ArgumentException();
		int i, floor;
		// floor is the root's stored progress. A cell whose old or new value lies below it may not
		// change, or ArgumentException is thrown. Because the loop runs backward, the cells after
		// it already hold their new values when this throws.
		for (floor = this.minima[this.levels - 1][0], i = width * this.height - 1; i >= 0; i--) {
			if (((this.values[0][i] < floor) || (data[i] < floor)) && this.values[0][i] != data[i])
				throw new ArgumentException();
			this.values[0][i] = data[i];
		}
		this.Build();
	}

	/// <summary>
	/// The first loop counts the levels and the second sizes each one. Example: 5 columns by 3 rows
	/// gives 5x3, 3x2, 2x1 and 1x1, so four levels.
	/// </summary>
	private void Allocate(int columns, int rows) {
		width = columns;
		this.height = rows;
		if (columns == 0 || rows == 0) {
			this.levels = 0;
		} else {
			this.levels = 1;
			while (rows != 1 || columns != 1) {
				columns = columns + 1 >> 1;
				rows = rows + 1 >> 1;
				this.levels++;
			}
		}
		this.values = new int[this.levels][];
		this.minima = new int[this.levels][];
		columns = width;
		rows = this.height;
		for (int i = 0; i < this.levels; i++) {
			this.values[i] = new int[rows * columns];
			this.minima[i] = new int[rows * columns];
			columns = columns + 1 >> 1;
			rows = rows + 1 >> 1;
		}
	}
	
	/// <summary>
	/// For each level below the top, levelWidth is width divided by 2^i rounded up, so width 5 at
	/// i=1 gives 3. Each parent gets the minimum of its 2x2 block. An odd last column takes the
	/// minimum of a vertical pair, an odd last row takes that of a horizontal pair, and an odd
	/// corner is copied. minima is left untouched.
	/// </summary>
	private void Build() {
		int i;
		for (i = 0; i < levels - 1; i++) {
			int levelWidth = width + (1 << i) - 1 >> i;
			int levelHeight = height + (1 << i) - 1 >> i;
			int row, col, index;
			for (row = ((levelHeight >> 1) << 1) - 2; row >= 0; row -= 2) {
				for (col = ((levelWidth >> 1) << 1) - 2; col >= 0; col -= 2) {
					index = row * levelWidth + col;
					int upper = ((this.values[i][index] < (this.values[i][index + 1])) ? this.values[i][index] : (this.values[i][index + 1]));
					int lower = ((this.values[i][index + levelWidth] < (this.values[i][index + levelWidth + 1])) ? this.values[i][index + levelWidth] : (this.values[i][index + levelWidth + 1]));
					this.values[i + 1][(row >> 1) * (levelWidth + 1 >> 1) + (col >> 1)] = ((upper < lower) ? upper : lower);
				}
				if (levelWidth % 2 != 0) {
					col = (levelWidth >> 1) << 1;
					index = row * levelWidth + col;
					this.values[i + 1][(row >> 1) * (levelWidth + 1 >> 1) + (col >> 1)] = ((this.values[i][index] < (this.values[i][index + levelWidth])) ? this.values[i][index] : (this.values[i][index + levelWidth]));
				}
			}
			if (levelHeight % 2 != 0) {
				row = (levelHeight >> 1) << 1;
				for (col = ((levelWidth >> 1) << 1) - 2; col >= 0; col -= 2) {
					index = row * levelWidth + col;
					this.values[i + 1][(row >> 1) * (levelWidth + 1 >> 1) + (col >> 1)] = (this.values[i][index] < (this.values[i][index + 1])) ? this.values[i][index] : (this.values[i][index + 1]);
				}
				if (levelWidth % 2 != 0) {
					col = (levelWidth >> 1) << 1;
					this.values[i + 1][(row >> 1) * (levelWidth + 1 >> 1) + (col >> 1)] = this.values[i][row * levelWidth + col];
				}
			}
		}
	}

	public void Update(int row, int column, int value) {
		// levels must be non-zero, and both the new and the old cell value must be at least the
		// root's stored progress.
		if (this.levels == 0 || column < 0 || column >= width || value < this.minima[this.levels - 1][0] || this.values[0][row * width + column] < this.minima[this.levels - 1][0])
			throw new ArgumentException();

		this.values[0][row * width + column] = value;
		// Ancestors are only ever lowered, because the walk stops at the first ancestor already at
		// or below value. Example: ancestors 7 then 4 with value 5 turn the 7 into 5 and stop at
		// 4. Raising a cell leaves its ancestors as they were.
		for (int i = 1; i < this.levels; i++) {
			int m = (row >> i) * (width + (1 << i) - 1 >> i) + (column >> i);
			if (value >= this.values[i][m])
				break;
			this.values[i][m] = value;
		}
	}

	/// <summary>
	/// Walks from the root down to the cell. At each node, current starts from the stored progress,
	/// never below floor, and counts up toward threshold. It passes 0 to output while the node
	/// value is above current and 1 when they are equal, and once the value is below current it
	/// jumps to threshold. The result is stored, so later queries resume from there.
	/// </summary>
	public void Query(int row, int column, int threshold, uz output) {
		if (row >= this.height || column >= width || threshold < 0)
			throw new ArgumentException();

		int i = this.levels - 1;
		int floor = this.minima[i][0];


		while (true) {
			int m = (row >> i) * (width + (1 << i) - 1 >> i) + (column >> i);
			int current = this.minima[i][m];

			if (current < floor)
				current = floor;

			// Example: node value 3, stored 1, threshold 5. Currents 1 and 2 pass 0 and current 3
			// passes 1. At 4 the value is below, so current becomes 5 and is stored, and the
			// child's floor is then min(5, 3) = 3.
			while (threshold > current) {
				if (this.values[i][m] > current) {
					output.Z(0);
				} else if (this.values[i][m] == current) {
					output.Z(1);
				} else {
					current = threshold;
					break;
				}
				current++;
			}

			this.minima[i][m] = current;
			if (i <= 0)
				break;

			floor = current < this.values[i][m] ? current : this.values[i][m];
			i--;
		}
	}

	public void Save() {
		int i;
		// Snapshot arrays are allocated on the first call only and reused afterwards.
		if (savedValues == null) {
			this.savedValues = new int[levels][];
			this.savedMinima = new int[levels][];
			for (i = levels - 1; i >= 0; i--) {
				this.savedValues[i] = new int[values[i].Length];
				this.savedMinima[i] = new int[values[i].Length];
			}
		}

		for (i = values.Length - 1; i >= 0; i--) {
			Array.Copy(values[i], 0, savedValues[i], 0, values[i].Length);
			Array.Copy(minima[i], 0, savedMinima[i], 0, minima[i].Length);
		}
		saved = true;
	}

	public void Restore() {
		// Throws until Save runs after construction, Reset or Load. The snapshot is kept, so
		// Restore may be repeated.
		if (!saved)
			throw new ArgumentException();
		for (int i = levels - 1; i >= 0; i--) {
			Array.Copy(savedValues[i], 0, values[i], 0, values[i].Length);
			Array.Copy(savedMinima[i], 0, minima[i], 0, minima[i].Length);
		}
	}

	public void Reset() {
		// Clears saved, so Restore throws until the next Save.
		for (int i = levels - 1; i >= 0; i--) {
			jM.Z(values[i], int.MaxValue);
			jM.Z(minima[i], 0);
		}
		saved = false;
	}

	/// <summary>
	/// Unlike SetValues, there is no floor check. The pyramid is rebuilt, progress is cleared and
	/// any snapshot is dropped.
	/// </summary>
	public void Load(int[] data) {
		for (int i = width * this.height - 1; i >= 0; i--)
			this.values[0][i] = data[i];
		this.Build();
		for (int i = this.levels - 1; i >= 0; i--)
			jM.Z(this.minima[i], 0);
		this.saved = false;
	}
}

[AttributeUsage(AttributeTargets.Constructor, Inherited = false)]
internal sealed class ConstructorOnlyAttribute : Attribute {
	public ConstructorOnlyAttribute() { }
}

internal sealed class CompressionContext {
	public CompressionContext(int size, FlushMode flushMode, ProgressCallback2 callback, int level) {
		this.output = new byte[size];
		// Adds 10 bytes for every started 32768-byte block of size; for example, size 65536 gives
		// 65536 + 3*10 = 65566.
		int capacity = size + (size / 32768 + 1) * 5 * 2;
		this.window = new byte[capacity];
		this.engine = new InputBuffer();
		// Inflate runs before either buffer is assigned. After that, output becomes the engine's
		// Buffer and the larger window becomes its OutBuffer.
		this.engine.Inflate(flushMode, false);
		this.engine.OutBuffer = this.window;
		this.engine.Buffer = this.output;
		this.level = level;
	}

	public byte[] output;
	public byte[] window;
	public int blockSize;
	public int level;
	public int flushed;
	public int mode;
	public int position;
	public InputBuffer engine;
}

internal sealed class RatioMatcher : IRenderer {
	public RatioMatcher() { }

	/// <summary>
	/// The lookup depends on axFgu, and a null result gives false. The ratio divides the first rule
	/// value by the second as doubles, so no integer truncation occurs. A zero divisor gives
	/// infinity, or NaN for 0/0, and NaN fails every comparison. Without either test, only an exact
	/// double match returns true. Example: 16 and 9 give about 1.78, which fails the axFgu test
	/// against 1.5.
	/// </summary>
	public bool Render(ComparisonKind kind, Rule2 rule) {
		INamed value = CollectionHelper.Z(Catalog.dh, kind.axFgu());
		if (value != null) {
			double expected = CurveMath.Z(value);
			double ratio = (double)rule.rTFgC() / (double)rule.rTFgy();

			if (kind.axFgu())
				return ratio <= expected;
			if (kind.axFgZ())
				return ratio >= expected;
			return expected == ratio;
		}
		return false;
	}
}

/// <summary>
/// Ten named bits share one value. Each setter passes the current state to Toggle, which flips the
/// bit only when it differs, so setting true twice leaves it set.
/// </summary>
internal sealed class OptionFlags : Query {
	private ColumnValue flags;

	internal OptionFlags() {
		this.flags = (ColumnValue)0;
	}

	public bool Flag1() {
		return (this.flags & (ColumnValue)1) == (ColumnValue)1;
	}

	public void SetFlag1(bool value) {
		this.Toggle(this.Flag1(), value, (ColumnValue)1);
	}

	public bool Flag2() {
		return (this.flags & (ColumnValue)2) == (ColumnValue)2;
	}

	public void SetFlag2(bool value) {
		this.Toggle(this.Flag2(), value, (ColumnValue)2);
	}

	public bool Flag4() {
		return (this.flags & (ColumnValue)4) == (ColumnValue)4;
	}

	public void SetFlag4(bool value) {
		this.Toggle(this.Flag4(), value, (ColumnValue)4);
	}

	public bool Flag256() {
		return (this.flags & (ColumnValue)256) == (ColumnValue)256;
	}

	public void SetFlag256(bool value) {
		this.Toggle(this.Flag256(), value, (ColumnValue)256);
	}

	public bool Flag8() {
		return (this.flags & (ColumnValue)8) == (ColumnValue)8;
	}

	public void SetFlag8(bool value) {
		this.Toggle(this.Flag8(), value, (ColumnValue)8);
	}

	public bool Flag16() {
		return (this.flags & (ColumnValue)16) == (ColumnValue)16;
	}

	public void SetFlag16(bool value) {
		this.Toggle(this.Flag16(), value, (ColumnValue)16);
	}

	public bool Flag32() {
		return (this.flags & (ColumnValue)32) == (ColumnValue)32;
	}

	public void SetFlag32(bool value) {
		this.Toggle(this.Flag32(), value, (ColumnValue)32);
	}

	public bool Flag64() {
		return (this.flags & (ColumnValue)64) == (ColumnValue)64;
	}

	public void SetFlag64(bool value) {
		this.Toggle(this.Flag64(), value, (ColumnValue)64);
	}

	public bool Flag128() {
		return (this.flags & (ColumnValue)128) == (ColumnValue)128;
	}

	public void SetFlag128(bool value) {
		this.Toggle(this.Flag128(), value, (ColumnValue)128);
	}

	public bool Flag512() {
		return (this.flags & (ColumnValue)512) == (ColumnValue)512;
	}

	public void SetFlag512(bool value) {
		this.Toggle(this.Flag512(), value, (ColumnValue)512);
	}

	/// <summary>
	/// Any set bit counts here, including bits outside the named ten that SetFlags may have stored.
	/// </summary>
	public bool IsEmpty() {
		return this.flags == (ColumnValue)0;
	}

	public void SetFlags(ColumnValue value) {
		this.flags = value;
	}

	private void Toggle(bool current, bool value, ColumnValue flag) {
		if (value != current) {
			this.flags ^= flag;
		}
	}
}

/// <summary>
/// A quadtree node. An error below zero means no norm has been assigned yet, and a parent gets 0
/// once all its children are done.
/// </summary>
internal sealed class DataSource : SourceModel {
	public DataSource parent;
	public DataSource topLeft;
	public DataSource topRight;
	public DataSource bottomLeft;
	public DataSource bottomRight;
	public Cell leftCurve;
	public Cell rightCurve;
	public float threshold;
	public float error = -1.0f;

	public
	DataSource() { }

	public
	DataSource(int width, int height, int left, int top, int depth, Z6[] horizontal, Z6[] vertical)
		: base(width, height, left, top, depth, horizontal, vertical) {
		this.ComputeNorms();
	}

	public override SourceModel Parent() {
		return parent;
	}

	public override SourceModel TopLeft() {
		return this.topLeft;
	}

	public override SourceModel TopRight() {
		return this.topRight;
	}

	public override SourceModel BottomLeft() {
		return this.bottomLeft;
	}

	public override SourceModel BottomRight() {
		return this.bottomRight;
	}

	public override Z6 LeftCurve() {
		return this.leftCurve;
	}

	public override Z6 Curve() {
		return this.rightCurve;
	}

	protected internal override SourceModel Subdivide(Z6 horizontal, Z6 vertical) {
		// A node can be subdivided only once, and a second call throws. Each of the four new
		// children points back to this node, and the top-left child is returned.
		if (base.Z)
			throw new ArgumentException();

		base.Z = true;
		this.leftCurve = (Cell)horizontal;
		this.rightCurve = (Cell)vertical;
		this.topLeft = new DataSource();
		this.bottomLeft = new DataSource();
		this.topRight = new DataSource();
		this.bottomRight = new DataSource();
		this.topLeft.parent = this;
		this.topRight.parent = this;
		this.bottomLeft.parent = this;
		this.bottomRight.parent = this;
		base.BMFgZ();
		return this.topLeft;
	}

	/// <summary>
	/// Descends into the first child still pending, in the order top-left, top-right, bottom-left,
	/// bottom-right, then maps both vectors back through this node's curves. leftCurve uses U6FgZ
	/// for left children and U6Fgu for right ones, and rightCurve uses U6FgZ for top children and
	/// U6Fgu for bottom ones. A node without children starts both vectors as [1]. Calling it on a
	/// finished node, or on one whose children are all finished, throws.
	/// </summary>
	private void CollectWaveforms(float[][] waveforms) {
		if (this.error < 0) {
			if (base.Z) {
				if (this.topLeft.error < 0) {
					this.topLeft.CollectWaveforms(waveforms);
					waveforms[0] = this.leftCurve.U6FgZ(waveforms[0], null);
					waveforms[1] = this.rightCurve.U6FgZ(waveforms[1], null);
				} else if (this.topRight.error < 0) {
					this.topRight.CollectWaveforms(waveforms);
					waveforms[0] = this.leftCurve.U6Fgu(waveforms[0], null);
					waveforms[1] = this.rightCurve.U6FgZ(waveforms[1], null);
				} else if (this.bottomLeft.error < 0) {
					this.bottomLeft.CollectWaveforms(waveforms);
					waveforms[0] = this.leftCurve.U6FgZ(waveforms[0], null);
					waveforms[1] = this.rightCurve.U6Fgu(waveforms[1], null);
				} else if (this.bottomRight.error < 0) {
					this.bottomRight.CollectWaveforms(waveforms);
					waveforms[0] = this.leftCurve.U6Fgu(waveforms[0], null);
					waveforms[1] = this.rightCurve.U6Fgu(waveforms[1], null);
				} else
					throw new Exception(ResourceStringDecoder.GetString(508048339));
			} else {
				waveforms[0] = new float[1];
				waveforms[0][0] = 1;
				waveforms[1] = new float[1];
				waveforms[1][0] = 1;
			}
		} else
			throw new Exception(ResourceStringDecoder.GetString(508048339));
	}

	/// <summary>
	/// Follows the same child order as CollectWaveforms, so the norm lands on the leaf whose
	/// vectors were just collected. Children finish in that order, so the parent marks itself 0
	/// only after bottom-right is done.
	/// </summary>
	private void AssignNorm(float norm) {
		if (this.error >= 0)
			throw new Exception(ResourceStringDecoder.GetString(508048339));

		if (base.Z) {
			if (this.topLeft.error < 0)
				this.topLeft.AssignNorm(norm);
			else if (this.topRight.error < 0)
				this.topRight.AssignNorm(norm);
			else if (this.bottomLeft.error < 0)
				this.bottomLeft.AssignNorm(norm);
			else if (this.bottomRight.error < 0) {
				this.bottomRight.AssignNorm(norm);
				if (this.bottomRight.error >= 0)
					this.error = 0;
			} else {
				throw new Exception(ResourceStringDecoder.GetString(508048339));
			}
		} else
			this.error = norm;
	}

	/// <summary>
	/// Each pass collects the vectors for the next pending leaf, multiplies their Euclidean lengths
	/// using sums kept in double, and assigns the product. This repeats until this node is done.
	/// Example: vectors [3, 4] and [1] give 5 * 1 = 5, and a node that never subdivided gets 1 * 1
	/// = 1.
	/// </summary>
	private void ComputeNorms() {
		float[][] waveforms = new float[2][];
		int i;
		while (this.error < 0) {
			this.CollectWaveforms(waveforms);
			double sum = 0;

			for (i = waveforms[0].Length - 1; i >= 0; i--)
				sum += waveforms[0][i] * waveforms[0][i];

			float norm = (float)Math.Sqrt(sum);
			sum = 0;

			for (i = waveforms[1].Length - 1; i >= 0; i--)
				sum += waveforms[1][i] * waveforms[1][i];

			norm *= (float)Math.Sqrt(sum);
			waveforms[0] = null;
			waveforms[1] = null;
			this.AssignNorm(norm);
		}
	}
}
