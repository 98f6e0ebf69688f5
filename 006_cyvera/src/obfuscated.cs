/*
 * Groups small internal helpers of the document model. One wraps an attachment source and can
 * search its stream line by line. Another stores JPEG and fax tag values in a per-reader state
 * object, hands them back on request and writes the set ones out. Others cover a CCITT fax
 * decode-parameter dictionary with its decoder, annotation appearance settings, a parser for
 * function-style values, and a factory that picks a wrapper type from a dictionary's numeric type
 * entry. Dictionary wrappers read keys with fixed defaults when they are absent and write only
 * from setters. Parsers save the source position first and restore it on failure, so another
 * parser can retry the same input.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

/// <summary>
/// Marker attribute with no members; AttributeUsage limits it to properties and events and stops
/// derived members from inheriting it.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Event, Inherited = false)]
internal sealed class PropertyOrEventAttribute : Attribute
{
}

/// <summary>
/// Renderer that answers true only for a comparison whose lookup in Catalog.iA finds an entry whose
/// converted Rx value equals default(Rx); a missing entry gives false.
/// </summary>
internal sealed class EmptyLookupFilter : IRenderer
{
	public bool Render(ComparisonKind comparison, Rule2 rule)
	{
		// The key comes from comparison.axFgu(); a null result short-circuits the && below, so the
		// conversion never runs on a missing entry.
		INamed named = CollectionHelper.Z(Catalog.iA, comparison.axFgu());
		return named != null && CurveMath.Z<Rx>(named) == default(Rx);
	}
}

internal sealed class SearchableSource : FormSpec
{
	public SearchableSource(string name, AttachmentSource source, string path) : base(name, path)
	{
		this.source = source;
	}

	public string DisplayName()
	{
		// Returns an empty string rather than null when there is no source or its Z is null, so
		// callers can use the result directly.
		return this.source?.Z ?? string.Empty;
	}

	public string Location()
	{
		AttachmentSource source = this.source;
		// Falls back to m7.p both when the source is null and when its u is null.
		return ((null != source) ? source.u : null) ?? m7.p;
	}

	/// <summary>
	/// Returns true as soon as one line contains text (ordinal substring match). A null or
	/// non-seekable stream is never read and gives false. Reading starts at the stream's current
	/// position, not at its start.
	/// </summary>
	public override bool ContainsLine(string text, Encoding encoding)
	{
		bool result = false;
		AttachmentSource source = this.source;
		Stream stream = (source != null) ? source.oPFgZ() : null;
		if (stream != null && stream.CanSeek)
		{
			// leaveOpen is true so disposing the reader does not close the source's stream; false
			// turns off byte-order-mark detection, so the given encoding is always used.
			using (StreamReader streamReader = new StreamReader(stream, encoding, false, 4096, true))
			{
				while (streamReader.Peek() != -1)
				{
					if (streamReader.ReadLine().Contains(text))
					{
						result = true;
						break;
					}
				}
			}
			// Rewinds after the search so later readers of the same stream start at the beginning;
			// this step is why only seekable streams are searched.
			stream.Seek(0L, SeekOrigin.Begin);
		}
		return result;
	}

	public override void Accept(IWriter writer)
	{
		writer.WriteElement(this, this.DisplayName(), this.Location(), this.source);
	}

	private readonly AttachmentSource source;
}

/// <summary>
/// Contract for an image codec: the properties describe the sample layout, the two record methods
/// move data between buffers, and IsSupported reports whether a depth, channel count and kind
/// combination is handled.
/// </summary>
internal abstract class ImageCodec : Z6
{
	public abstract int Width();

	public abstract int Height();

	public abstract int Depth();

	public abstract int ChannelCount();

	public abstract int SampleFormat();

	public abstract int PlanarConfig();

	public abstract int Compression();

	public abstract int PhotometricKind();

	public abstract int StripCount();

	/// <summary>
	/// Each call takes three buffers with their offsets, plus a stride and length for the first two
	/// and a shared count for the third.
	/// </summary>
	public abstract void WriteRecord(object first, int firstOffset, int firstStride, int firstLength, object second, int secondOffset, int secondStride, int secondLength, object third, int thirdOffset, int count);

	public abstract void ReadRecord(object first, int firstOffset, int firstStride, int firstLength, object second, int secondOffset, int secondStride, int secondLength, object third, int thirdOffset, int count);

	public abstract bool IsSupported(int depth, int channels, int kind);
}

/// <summary>
/// Name checks against two fixed lists, using ordinal (case-sensitive) comparison.
/// </summary>
internal static class MatchOptions
{
	public static bool IsReserved(string name)
	{
		return IntConverter.Z(MatchOptions.reservedNames, name, StringComparison.Ordinal);
	}

	public static bool IsRestricted(string name)
	{
		return IntConverter.Z(MatchOptions.restrictedNames, name, StringComparison.Ordinal);
	}

	public static readonly string NameFirst = ResourceStringDecoder.GetString(508179209);

	public static readonly string NameSecond = ResourceStringDecoder.GetString(508256804);

	public static readonly string NameThird = ResourceStringDecoder.GetString(508256816);

	public static readonly string NameFourth = ResourceStringDecoder.GetString(508256826);

	public static readonly string NameFifth = ResourceStringDecoder.GetString(508172975);

	public static readonly string NameSixth = ResourceStringDecoder.GetString(508256779);

	public static readonly string NameSeventh = ResourceStringDecoder.GetString(508212367);

	public static readonly string NameEighth = ResourceStringDecoder.GetString(508256792);

	public static readonly string NameNinth = ResourceStringDecoder.GetString(508256993);

	public static readonly string NameTenth = ResourceStringDecoder.GetString(508257003);

	public static readonly string NameEleventh = ResourceStringDecoder.GetString(508257016);

	public static readonly string NameTwelfth = ResourceStringDecoder.GetString(508256962);

	public static readonly string NameThirteenth = ResourceStringDecoder.GetString(508256975);

	/// <summary>
	/// Seven names; NameFourth, NameFifth, NameSixth, NameTenth, NameEleventh and NameThirteenth
	/// are in neither list.
	/// </summary>
	private static readonly string[] reservedNames = new string[]
	{
		MatchOptions.NameFirst,
		MatchOptions.NameSecond,
		MatchOptions.NameThird,
		MatchOptions.NameSeventh,
		MatchOptions.NameEighth,
		MatchOptions.NameNinth,
		MatchOptions.NameTwelfth
	};

	/// <summary>
	/// Same as reservedNames minus NameSeventh, so a name can be reserved without being restricted,
	/// but never the reverse.
	/// </summary>
	private static readonly string[] restrictedNames = new string[]
	{
		MatchOptions.NameFirst,
		MatchOptions.NameSecond,
		MatchOptions.NameThird,
		MatchOptions.NameEighth,
		MatchOptions.NameNinth,
		MatchOptions.NameTwelfth
	};
}

/// <summary>
/// Default name, provider, result and mode. The fields are public, static and not readonly, so any
/// code can replace them for the whole process.
/// </summary>
internal static class PrimaryDefaults3
{
	public static string DefaultName = ResourceNames.PA;

	public static IContentProvider DefaultProvider = Catalog.Qh;

	public static INamed DefaultResult = CodecRegistry.y9;

	public static Level DefaultMode = Level.Do;
}

/// <summary>
/// Provider that matches the next token against a string-keyed dictionary; whether matching ignores
/// case depends on the comparer the supplied dictionary was built with.
/// </summary>
internal sealed class DictionaryLookup<T0> : IContentProvider
{
	public DictionaryLookup(IDictionary<string, T0> entries)
	{
		this.entries = entries;
	}

	public INamed Provide(StringSource source)
	{
		// Position is saved before reading so a miss leaves the source untouched for the next
		// provider.
		int position = source.jtk();
		string text = TokenReader.ReadToken(source);
		T0 value;
		if (text != null && this.entries.TryGetValue(text, out value))
		{
			// The result carries the token lowercased with invariant culture, whatever case it was
			// matched in, together with the stored value.
			return new Uy<T0>(text.ToLowerInvariant(), value);
		}
		// Restores the saved position for both a null token and an unknown one, then signals the
		// miss with null.
		CharLookup.jji(source, position);
		return null;
	}

	private readonly IDictionary<string, T0> entries;
}

/// <summary>
/// Second set of defaults shaped like PrimaryDefaults3; these fields are mutable too.
/// </summary>
internal static class SecondaryDefaults3
{
	public static string AltName = ResourceNames.z9;

	public static IContentProvider AltProvider = Catalog.T;

	public static INamed AltResult = CodecRegistry.r9;

	public static Level AltMode = Level.Dx;
}

/// <summary>
/// Immutable descriptor of one of three tag kinds. The constructor and setters are private, so
/// instances come only from the factories or Clone, and the tag name alone tells the kind.
/// </summary>
internal sealed class TagBuilder : CC
{
	private string tagName;

	private Container scope;

	private Container2 rangeStart;

	private Container2 rangeEnd;

	private Container source;

	private Container target;

	private string fallbackType;

	private string defaultValue;

	private string formatCode;

	private TagBuilder()
	{
	}

	/// <summary>
	/// Scalar kind: only scope and format code are set; the range and affix fields stay null.
	/// </summary>
	public static TagBuilder CreateFromKey(Container scope, string formatCode)
	{
		TagBuilder result = new TagBuilder();
		result.SetTagName(TagBuilder.scalarTag);
		result.SetScope(scope);
		result.SetFormatCode(formatCode);
		return result;
	}

	/// <summary>
	/// Range kind: carries scope, range bounds, source and target, and no format code.
	/// </summary>
	public static TagBuilder CreateFull(Container scope, Container2 rangeStart, Container2 rangeEnd, Container source, Container target)
	{
		TagBuilder result = new TagBuilder();
		result.SetTagName(TagBuilder.rangeTag);
		result.SetScope(scope);
		result.SetRangeStart(rangeStart);
		result.SetRangeEnd(rangeEnd);
		result.SetSource(source);
		result.SetTarget(target);
		return result;
	}

	/// <summary>
	/// Affixed kind: the tag name is tripleTag, so IsTripleKind, not a separate affix check,
	/// identifies these.
	/// </summary>
	public static TagBuilder CreateAffixed(Container scope, string fallbackType, string defaultValue, string formatCode)
	{
		TagBuilder result = new TagBuilder();
		result.SetTagName(TagBuilder.tripleTag);
		result.SetScope(scope);
		result.SetFallbackType(fallbackType);
		result.SetDefaultValue(defaultValue);
		result.SetFormatCode(formatCode);
		return result;
	}

	/// <summary>
	/// Copies every field, including the tag name and so the kind; passing true drops only the
	/// format code, leaving e.g. a scalar tag with a null format.
	/// </summary>
	public TagBuilder Clone(bool withoutFormat)
	{
		TagBuilder result = new TagBuilder();
		result.SetTagName(this.TagName());
		result.SetScope(this.Scope());
		result.SetRangeEnd(this.RangeEnd());
		result.SetTarget(this.Target());
		result.SetSource(this.Source());
		result.SetDefaultValue(this.DefaultValue());
		result.SetFormatCode(withoutFormat ? null : this.FormatCode());
		result.SetRangeStart(this.RangeStart());
		result.SetFallbackType(this.FallbackType());
		return result;
	}

	/// <summary>
	/// The kind tests compare the stored tag name with the static tag strings through
	/// IntConverter.Z.
	/// </summary>
	public bool IsTripleKind()
	{
		return IntConverter.Z(this.TagName(), TagBuilder.tripleTag);
	}

	public bool IsScalarKind()
	{
		return IntConverter.Z(this.TagName(), TagBuilder.scalarTag);
	}

	public bool IsRangeKind()
	{
		return IntConverter.Z(this.TagName(), TagBuilder.rangeTag);
	}

	public string TagName()
	{
		return this.tagName;
	}

	private void SetTagName(string value)
	{
		this.tagName = value;
	}

	public Container Scope()
	{
		return this.scope;
	}

	private void SetScope(Container value)
	{
		this.scope = value;
	}

	public Container2 RangeStart()
	{
		return this.rangeStart;
	}

	private void SetRangeStart(Container2 value)
	{
		this.rangeStart = value;
	}

	public Container2 RangeEnd()
	{
		return this.rangeEnd;
	}

	private void SetRangeEnd(Container2 value)
	{
		this.rangeEnd = value;
	}

	public Container Source()
	{
		return this.source;
	}

	private void SetSource(Container value)
	{
		this.source = value;
	}

	public Container Target()
	{
		return this.target;
	}

	private void SetTarget(Container value)
	{
		this.target = value;
	}

	public string FallbackType()
	{
		return this.fallbackType;
	}

	private void SetFallbackType(string value)
	{
		this.fallbackType = value;
	}

	public string DefaultValue()
	{
		return this.defaultValue;
	}

	private void SetDefaultValue(string value)
	{
		this.defaultValue = value;
	}

	public string FormatCode()
	{
		return this.formatCode;
	}

	private void SetFormatCode(string value)
	{
		this.formatCode = value;
	}

	private static readonly string scalarTag = ResourceStringDecoder.GetString(508168369);

	private static readonly string tripleTag = ResourceStringDecoder.GetString(508168325);

	private static readonly string rangeTag = ResourceStringDecoder.GetString(508168342);
}

/// <summary>
/// Handles JPEG and fax tags for a reader whose state object (hcr) is a cD. Values set here are
/// kept in that object, returned by GetTagValues, and written out by WriteExtraTags when their
/// field bit is set.
/// </summary>
internal sealed class JpegTagHandler : dD
{
	public JpegTagHandler()
	{
	}

	/// <summary>
	/// Cases that break fall through to the shared tail, which marks the field as set; cases that
	/// return skip it. JPEGQUALITY, JPEGCOLORMODE and JPEGTABLESMODE therefore change the state
	/// without marking any field.
	/// </summary>
	public override bool TrySetTag(ReaderLog reader, ev tag, tD[] values)
	{
		cD state = reader.hcr as cD;
		switch (tag)
		{
		case ev.JPEGTABLES:
		{
			// values[0] holds the byte count and values[1] the table bytes; a zero count is
			// rejected, so ejp is never an empty array from this path.
			int length = values[0].kvp();
			if (length == 0)
			{
				return false;
			}
			state.ejp = new byte[length];
			// The cast and copy throw if values[1] is not an array or holds fewer than length
			// bytes.
			Buffer.BlockCopy((Array)values[1].u(), 0, state.ejp, 0, length);
			state.ejq = length;
			// Marks bit 66, which WriteExtraTags checks before writing the table length.
			reader.lgp(66);
			break;
		}
		case ev.JPEGQUALITY:
			state.ejr = values[0].kvp();
			return true;
		case ev.JPEGCOLORMODE:
			state.ejs = (fD)values[0].kvn();
			// State derived from color mode is recomputed after the change; PHOTOMETRIC does the
			// same below after the base handler runs.
			state.u();
			return true;
		case ev.PHOTOMETRIC:
		{
			bool result = base.TrySetTag(reader, tag, values);
			state.u();
			return result;
		}
		case ev.JPEGTABLESMODE:
			state.ejt = (CompressionFlags)values[0].kvn();
			return true;
		case ev.YCBCRSUBSAMPLING:
			// Recording that subsampling was set explicitly stops EnsureSubsampling from
			// overwriting it later.
			state.eju = true;
			return base.TrySetTag(reader, tag, values);
		case ev.FAXRECVPARAMS:
			state.ejv = values[0].kvp();
			break;
		case ev.FAXSUBADDRESS:
			ReaderLog.Z(out state.ejw, values[0].ToString());
			break;
		case ev.FAXRECVTIME:
			state.ejx = values[0].kvp();
			break;
		case ev.FAXDCS:
			ReaderLog.Z(out state.I, values[0].ToString());
			break;
		default:
			return base.TrySetTag(reader, tag, values);
		}
		// Shared tail: the field bit comes from the reader's field entry for the tag. With no
		// entry the value has already been stored but false is returned and the Rk flag is not
		// raised.
		bv field = reader.lgm(tag);
		if (field != null)
		{
			reader.lgp((int)field.C());
		}
		else
		{
			return false;
		}
		// Raises Rk on the reader's flags once a field has been set through the tail.
		reader.hck |= wD.Rk;
		return true;
	}

	/// <summary>
	/// Returns null only if the base handler does; each handled tag yields a new array filled from
	/// the state.
	/// </summary>
	public override tD[] GetTagValues(ReaderLog reader, ev tag)
	{
		cD state = reader.hcr as cD;
		tD[] result = null;
		switch (tag)
		{
		// Two values, matching the layout TrySetTag expects: the byte count, then the table bytes.
		case ev.JPEGTABLES:
			result = new tD[2];
			result[0].Z(state.ejq);
			result[1].Z(state.ejp);
			break;
		case ev.JPEGQUALITY:
			result = new tD[1];
			result[0].Z(state.ejr);
			break;
		case ev.JPEGCOLORMODE:
			result = new tD[1];
			result[0].Z(state.ejs);
			break;
		case ev.JPEGTABLESMODE:
			result = new tD[1];
			result[0].Z(state.ejt);
			break;
		case ev.YCBCRSUBSAMPLING:
			// The subsampling values may be filled in from the image data before the base handler
			// reports them.
			JpegTagHandler.EnsureSubsampling(reader);
			return base.GetTagValues(reader, tag);
		case ev.FAXRECVPARAMS:
			result = new tD[1];
			result[0].Z(state.ejv);
			break;
		case ev.FAXSUBADDRESS:
			result = new tD[1];
			result[0].Z(state.ejw);
			break;
		case ev.FAXRECVTIME:
			result = new tD[1];
			result[0].Z(state.ejx);
			break;
		case ev.FAXDCS:
			result = new tD[1];
			result[0].Z(state.I);
			break;
		default:
			return base.GetTagValues(reader, tag);
		}
		return result;
	}

	/// <summary>
	/// Writes one formatted line for each of fields 66 to 70 that is set; tags not set produce no
	/// output.
	/// </summary>
	public override void WriteExtraTags(ReaderLog reader, Stream stream, Dv options)
	{
		cD state = reader.hcr as cD;
		if (reader.lgo(66))
		{
			ReaderLog.Z(stream, ResourceStringDecoder.GetString(508245513), new object[]
			{
				state.ejq
			});
		}
		if (reader.lgo(67))
		{
			ReaderLog.Z(stream, ResourceStringDecoder.GetString(508234190), new object[]
			{
				state.ejv
			});
		}
		if (reader.lgo(68))
		{
			ReaderLog.Z(stream, ResourceStringDecoder.GetString(508234167), new object[]
			{
				state.ejw
			});
		}
		if (reader.lgo(69))
		{
			ReaderLog.Z(stream, ResourceStringDecoder.GetString(508234132), new object[]
			{
				state.ejx
			});
		}
		if (reader.lgo(70))
		{
			ReaderLog.Z(stream, ResourceStringDecoder.GetString(508233848), new object[]
			{
				state.I
			});
		}
	}

	/// <summary>
	/// Fills in the YCbCr subsampling tag only when state.ejm.LmFgZ() is true, no value was set
	/// explicitly or found earlier, and the color space is YCbCr.
	/// </summary>
	private static void EnsureSubsampling(ReaderLog reader)
	{
		cD state = reader.hcr as cD;
		state.Z(false, false);
		if (!state.ejm.LmFgZ() || state.eju || reader.hcm.k != ImageColorSpace.YCBCR)
		{
			return;
		}
		// The flag is set before the read, so if the read below fails the method returns without
		// the tag and does not try again on later calls.
		state.eju = true;
		// liw() selects which of the two read calls, U(0) or y(0), is tried; a false result from
		// either leaves the tag unset.
		if (reader.liw())
		{
			if (!reader.U(0))
			{
				return;
			}
		}
		else if (!reader.y(0))
		{
			return;
		}
		// Stores the state's ejn and ejo as the two subsampling values.
		reader.Z(ev.YCBCRSUBSAMPLING, new object[]
		{
			state.ejn,
			state.ejo
		});
		// hco is set to -1 after the tag write.
		reader.hco = -1;
	}
}

/// <summary>
/// Concrete entity built on NE with the fixed defaults Defaults2.Bh and no element flags; the name
/// is optional.
/// </summary>
internal sealed class StandardEntity : NE, EE, OE, IElement, Container, Settings, Element4, IParentNode, IChildNode, ISiblingNavigation
{
	public StandardEntity(ContainerHandle handle, string name = null) : base(handle, Defaults2.Bh, name, ElementFlags.None)
	{
	}
}

/// <summary>
/// Wraps a CCITT fax decode-parameter dictionary. Getters read keys with fixed defaults when they
/// are absent. Setters write through base.Z(true) and reject out-of-range values. Decode turns fax
/// data into packed rows with one bit per pixel.
/// </summary>
internal sealed class CcittDecodeParameters : ObjectItem
{
	public CcittDecodeParameters()
	{
	}

	public override FilterLevel GetFilterLevel()
	{
		return FilterLevel.Image;
	}

	internal override PdfName DictionaryType()
	{
		return PdfName.U9;
	}

	public bool IsEncoded()
	{
		return DictionaryAccess.GetValueOrDefault(base.Z(false), PdfName.qh, BooleanObject.ForFalse()).GetValue();
	}

	public void SetEncoded(bool value)
	{
		base.Z(true)[PdfName.qh] = BooleanObject.FromBool(value);
	}

	/// <summary>
	/// Bytes per row, rounding the column count up to whole bytes; with the default 1728 columns,
	/// (1728 + 7) / 8 = 216.
	/// </summary>
	public int GetRowByteCount()
	{
		return (DictionaryAccess.GetValueOrDefault<PdfNumber>(base.Z(false), PdfName.Id, PdfNumber.Z(1728)).Z() + 7) / 8;
	}

	public void SetColumns(int value)
	{
		if (value < 1)
		{
			throw ExceptionFactory.OutOfRangeWithIndex(new object[]
			{
				ResourceStringDecoder.GetString(508172735),
				value,
				1
			});
		}
		base.Z(true)[PdfName.Id] = PdfNumber.Z(value);
	}

	public int GetRows()
	{
		return DictionaryAccess.GetValueOrDefault<PdfNumber>(base.Z(false), PdfName.kg, PdfNumber.u).Z();
	}

	/// <summary>
	/// Rejects a negative count and checks two other entries before writing: HasEndOfBlock must
	/// return true and GetDamagedRowsBeforeError must not be negative, otherwise InvalidOperation
	/// is thrown.
	/// </summary>
	public void SetRows(int value)
	{
		if (value < 0)
		{
			throw ExceptionFactory.OutOfRangeWithIndex(new object[]
			{
				ResourceStringDecoder.GetString(508172735),
				value,
				0
			});
		}
		if (!this.HasEndOfBlock())
		{
			throw ExceptionFactory.InvalidOperationJoined(new object[]
			{
				ResourceStringDecoder.GetString(508153464),
				ResourceStringDecoder.GetString(508179048)
			});
		}
		if (this.GetDamagedRowsBeforeError() < 0)
		{
			throw ExceptionFactory.InvalidOperationFormattedF(new object[]
			{
				ResourceStringDecoder.GetString(508153416),
				0
			});
		}
		base.Z(true)[PdfName.kg] = PdfNumber.Z(value);
	}

	public bool IsBlackIs1()
	{
		return DictionaryAccess.GetValueOrDefault(base.Z(false), PdfName.nB, BooleanObject.ForFalse()).GetValue();
	}

	public void SetBlackIs1(bool value)
	{
		base.Z(true)[PdfName.nB] = BooleanObject.FromBool(value);
	}

	/// <summary>
	/// Unlike the other flags, this one defaults to true when absent.
	/// </summary>
	public bool IsByteAligned()
	{
		return DictionaryAccess.GetValueOrDefault(base.Z(false), PdfName.YB, BooleanObject.ForTrue()).GetValue();
	}

	public void SetByteAligned(bool value)
	{
		base.Z(true)[PdfName.YB] = BooleanObject.FromBool(value);
	}

	public bool HasEndOfBlock()
	{
		return DictionaryAccess.GetValueOrDefault(base.Z(false), PdfName.sB, BooleanObject.ForFalse()).GetValue();
	}

	public void SetEndOfBlock(bool value)
	{
		base.Z(true)[PdfName.sB] = BooleanObject.FromBool(value);
	}

	public int GetDamagedRowsBeforeError()
	{
		return DictionaryAccess.GetValueOrDefault<PdfNumber>(base.Z(false), PdfName.Lx, PdfNumber.u).Z();
	}

	public void SetDamagedRowsBeforeError(int value)
	{
		base.Z(true)[PdfName.Lx] = PdfNumber.Z(value);
	}

	public int GetEndOfLineLength()
	{
		return DictionaryAccess.GetValueOrDefault<PdfNumber>(base.Z(false), PdfName.OS, PdfNumber.u).Z();
	}

	public void SetEndOfLineLength(int value)
	{
		if (value < 0)
		{
			throw ExceptionFactory.OutOfRangeWithIndex(new object[]
			{
				ResourceStringDecoder.GetString(508172735),
				value,
				0
			});
		}
		base.Z(true)[PdfName.OS] = PdfNumber.Z(value);
	}

	/// <summary>
	/// Reads the dimensions from bnv, validates them, sizes the output, then decodes, taking the
	/// bit inversion from IsEncoded.
	/// </summary>
	private protected override byte[] Decode(byte[] data)
	{
		LiteralParser columnsValue = (LiteralParser)DictionaryAccess.GetIndirectValue(bnv, PdfName.Id, true, new ObjectKind[]
		{
			ObjectKind.Number
		});
		LiteralParser rowsValue = (LiteralParser)DictionaryAccess.GetIndirectValue(bnv, PdfName.Bn, true, new ObjectKind[]
		{
			ObjectKind.Number
		});
		// Both dimensions must be numeric and present; either missing gives an IOException rather
		// than a default.
		if (columnsValue == null || rowsValue == null)
		{
			throw new IOException(ResourceStringDecoder.GetString(508153424));
		}
		double columnsNumber = columnsValue.Z();
		double rowsNumber = rowsValue.Z();
		// Columns must be at least 1 and rows at least 0, both within int range, so the casts
		// below cannot overflow; NaN fails these tests too.
		if (!(columnsNumber >= 1.0 && columnsNumber <= int.MaxValue) || !(rowsNumber >= 0.0 && rowsNumber <= int.MaxValue))
		{
			throw new IOException(ResourceStringDecoder.GetString(508153424));
		}
		int columns = (int)columnsNumber;
		int rows = (int)rowsNumber;
		// Computed in long so the product cannot wrap. For example, 1728 columns by 100 rows gives
		// 216 * 100 = 21600 bytes; any size above int.MaxValue is rejected.
		long outputSize = ((long)columns + 7L) / 8L * (long)rows;
		if (outputSize > int.MaxValue)
		{
			throw new IOException(ResourceStringDecoder.GetString(508153424));
		}
		byte[] output = new byte[(int)outputSize];
		YJ decoder = new YJ();
		// True whenever the value is zero or positive; only a negative value takes the WJ branch
		// below.
		if (this.GetDamagedRowsBeforeError() == 0 || this.GetDamagedRowsBeforeError() > 0)
		{
			// Bit 1 is set when the value is positive and bit 4 when IsBlackIs1 is true; for
			// example, 5 with BlackIs1 true gives 1 | 4 = 5.
			int options = ((this.GetDamagedRowsBeforeError() > 0) ? 1 : 0) | (this.IsBlackIs1() ? 4 : 0);
			decoder.Z(1, 3, options, 0);
			decoder.Z(output, data, columns, rows);
			// A first pass that reports errors (U > 0) triggers a second pass with mode 2 instead
			// of 3 into a fresh buffer.
			if (decoder.U > 0)
			{
				byte[] retry = new byte[(int)outputSize];
				int errors = decoder.U;
				decoder.Z(1, 2, options, 0);
				decoder.Z(retry, data, columns, rows);
				// The retry is kept only if it reported strictly fewer errors; on a tie the first
				// result stands.
				if (decoder.U < errors)
				{
					output = retry;
				}
			}
		}
		else
		{
			// Negative values use WJ over all rows starting at offset 0.
			new WJ(1L, (long)columns, (long)rows).WJFgu(output, data, 0, rows, 0L);
		}
		// When IsEncoded is false every byte is inverted, so 0x00 becomes 0xFF and 0x0F becomes
		// 0xF0.
		if (!this.IsEncoded())
		{
			for (int i = 0; i < output.Length; i++)
			{
				output[i] ^= 255;
			}
		}
		return output;
	}

	/// <summary>
	/// Encoding is not supported; any call throws NotSupportedException.
	/// </summary>
	private protected override byte[] Encode(byte[] data)
	{
		throw new NotSupportedException(ResourceStringDecoder.GetString(508153354));
	}
}

/// <summary>
/// Annotation appearance settings. The constructor seeds a cached stroke style (gnv) and line color
/// (gnw) from the element's graphics-state values; the setters rebuild the stroke and pass it with
/// the line color to Z.
/// </summary>
internal sealed class PlotSettings : MapItemBase
{
	internal PlotSettings(Element3 element) : base(element)
	{
		GraphicsStateValues values = this.kum();
		// When the placement array is present, element 0 must be a dictionary that yields the
		// color and element 1 a number that gives the size.
		if (values.Placement.dgq != null)
		{
			ColorValue color = new ColorValue(FontFace.Z((PdfDictionary)ArrayAccess.C(values.Placement.dgq, 0, new ObjectKind[]
			{
				ObjectKind.Dictionary
			})).RVFgy());
			double size = ((LiteralParser)ArrayAccess.C(values.Placement.dgq, 1, new ObjectKind[]
			{
				ObjectKind.Number
			})).Z();
			this.gnv = new StrokeStyle(color, size);
		}
		else
		{
			// Without a placement array the style falls back to ColorValue.M at size 12.0.
			this.gnv = new StrokeStyle(ColorValue.M, 12.0);
		}
		// Falls back to ColorDefaults.Z when values.MaxValue is null.
		this.gnw = (values.MaxValue ?? ColorDefaults.Z);
	}

	public ColorEntry? GetPrimaryStyle()
	{
		return this.ReadColor();
	}

	public void SetPrimaryStyle(ColorEntry? value)
	{
		this.WriteColor(value);
	}

	public ColorEntry? GetSecondaryStyle()
	{
		return this.GetColor();
	}

	public void SetSecondaryStyle(ColorEntry? value)
	{
		this.SetColor(value);
	}

	public ProjectionInfo GetBorderPaint()
	{
		return this.GetBorder();
	}

	public void SetBorderPaint(ProjectionInfo value)
	{
		base.SetBorder(value);
	}

	public new Behavior GetBorderStyle()
	{
		return base.GetBorderStyle();
	}

	public new void SetBorderStyle(Behavior value)
	{
		base.SetBorderStyle(value);
	}

	public new double GetBorderWidth()
	{
		return base.GetBorderWidth();
	}

	public new void SetBorderWidth(double value)
	{
		base.SetBorderWidth(value);
	}

	public ColorEntry GetLineStyle()
	{
		return this.gnw;
	}

	public void SetLineStyle(ColorEntry value)
	{
		// Keeps the current stroke style and replaces only the line color.
		this.Z(this.gnv, value);
	}

	public ColorValue GetFontFamily()
	{
		return this.gnv.Z();
	}

	public void SetFontFamily(ColorValue value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508164868));
		}
		// Rebuilds the style with the new color but keeps the current size and line color.
		this.Z(new StrokeStyle(value, this.GetFontSize()), this.GetLineStyle());
	}

	public double GetFontSize()
	{
		return this.gnv.jdw();
	}

	public void SetFontSize(double value)
	{
		// The value goes through LiteralParser.Z before the range check; zero is allowed,
		// negatives throw.
		LiteralParser.Z(value);
		if (value < 0.0)
		{
			throw ExceptionFactory.OutOfRangeWithIndex(new object[]
			{
				ResourceStringDecoder.GetString(508172735),
				value,
				0
			});
		}
		this.Z(new StrokeStyle(this.GetFontFamily(), value), this.GetLineStyle());
	}

	/// <summary>
	/// Takes the first numeric OR entry found along the dictionary chain, with inherited entries
	/// included.
	/// </summary>
	public OrientationKind GetOrientation()
	{
		PdfNumber orientation = DictionaryAccess.EnumerateChain(this.GetRootDictionary(), true).Select((PdfDictionary dictionary) => DictionaryAccess.GetIndirectValue(dictionary, PdfName.OR, true, new ObjectKind[]
		{
			ObjectKind.Number
		})).OfType<LiteralParser>().FirstOrDefault() as PdfNumber;
		if (orientation != null)
		{
			// 1 maps to Horizontal and 2 to Vertical; any other number, or no entry, gives None.
			switch (orientation.Z())
			{
			case 1:
				return OrientationKind.Horizontal;
			case 2:
				return OrientationKind.Vertical;
			}
		}
		return OrientationKind.None;
	}

	/// <summary>
	/// Mixed cannot be stored and throws; None and any other kind are stored as 0.
	/// </summary>
	public void SetOrientation(OrientationKind orientation)
	{
		if (orientation == OrientationKind.Mixed)
		{
			throw ExceptionFactory.NotSupportedFormatted(new object[]
			{
				ResourceStringDecoder.GetString(508162520),
				ResourceStringDecoder.GetString(508162470)
			});
		}
		// Attach runs before the dictionary is read or changed.
		this.Attach();
		int value;
		switch (orientation)
		{
		case OrientationKind.Horizontal:
			value = 1;
			break;
		case OrientationKind.Vertical:
			value = 2;
			break;
		default:
			value = 0;
			break;
		}
		// This lookup passes false to EnumerateChain, unlike GetOrientation.
		PdfNumber current = DictionaryAccess.EnumerateChain(this.GetRootDictionary(), false).Select((PdfDictionary dictionary) => (PdfNumber)DictionaryAccess.GetIndirectValue(dictionary, PdfName.OR, true, new ObjectKind[]
		{
			ObjectKind.Number
		})).OfType<LiteralParser>().FirstOrDefault() as PdfNumber;
		if (current != null)
		{
			// If the first value found already equals the request, the root's own OR entry is
			// removed rather than rewritten; e.g. asking for Vertical when 2 is found deletes OR.
			if (value == current.Z())
			{
				this.GetRootDictionary().Remove(PdfName.OR);
				return;
			}
			this.GetRootDictionary()[PdfName.OR] = PdfNumber.Z(value);
			return;
		}
		else
		{
			// With no value found, a non-zero request is written and a zero request only removes
			// the key.
			if (value != 0)
			{
				this.GetRootDictionary()[PdfName.OR] = PdfNumber.Z(value);
				return;
			}
			this.GetRootDictionary().Remove(PdfName.OR);
			return;
		}
	}

	public double GetSpacing()
	{
		return this.spacing;
	}

	/// <summary>
	/// Negative spacing throws; zero is accepted. The shown code keeps the value only in the field,
	/// not in the dictionary.
	/// </summary>
	public void SetSpacing(double value)
	{
		if (value < 0.0)
		{
			throw ExceptionFactory.OutOfRangeWithIndex(new object[]
			{
				ResourceStringDecoder.GetString(508172735),
				value,
				0
			});
		}
		this.Attach();
		this.spacing = value;
	}

	private double spacing;
}

internal static class ValueParser
{
	/// <summary>
	/// Reads an identifier. If '(' follows, the identifier names a function parser; otherwise it is
	/// looked up as a keyword in ExpressionTable.m. Any failure rewinds to the saved position and
	/// returns null.
	/// </summary>
	public static Ky ParseValue(this StringSource source)
	{
		int position = source.jtk();
		Ky result = null;
		string text = TokenReader.ReadToken(source);
		if (text != null)
		{
			// An identifier followed by '(' but not registered in parsers falls through with a
			// null result and is rewound.
			if (source.Z() == '(')
			{
				Func<StringSource, Ky> parser = null;
				if (ValueParser.parsers.TryGetValue(text, out parser))
				{
					// The opening parenthesis is consumed here, so each registered parser starts
					// at its first argument and must read the closing ')' itself.
					CharLookup.C(source);
					result = parser(source);
				}
			}
			else
			{
				ExpressionTable.m.TryGetValue(text, out result);
			}
		}
		// A null from a parser also rewinds past the identifier and '(', so no partial call is
		// left consumed.
		if (result == null)
		{
			CharLookup.jji(source, position);
		}
		return result;
	}

	/// <summary>
	/// Accepts an integer optionally followed by a comma and a keyword. The result flag is whether
	/// Keyword.og was consumed, and the closing ')' is required.
	/// </summary>
	private static Ky ParseCounter(StringSource source)
	{
		int? number = EL.U(source);
		char separator = CharLookup.jjj(source);
		if (number != null)
		{
			bool first = false;
			bool second = true;
			// After a comma exactly one of Keyword.og or Keyword.ZB must be consumed. og gives
			// (true, false) and ZB gives (false, true), both accepted; neither or both make first
			// equal second and the value is rejected.
			if (separator == ',')
			{
				first = TokenReader.ConsumeLiteral(source, Keyword.og);
				second = TokenReader.ConsumeLiteral(source, Keyword.ZB);
				separator = CharLookup.jjj(source);
			}
			// Without a comma the defaults false and true already differ, so '3)' yields dR(3,
			// false).
			if (first != second && separator == ')')
			{
				return new dR(number.Value, first);
			}
		}
		return null;
	}

	/// <summary>
	/// Reads four numbers and four following characters, accepting only comma separators and a
	/// closing ')'.
	/// </summary>
	private static Ky ParseRectangle(StringSource source)
	{
		double? first = EL.Z(source);
		char separator1 = CharLookup.jjj(source);
		double? second = EL.Z(source);
		char separator2 = CharLookup.jjj(source);
		double? third = EL.Z(source);
		char separator3 = CharLookup.jjj(source);
		double? fourth = EL.Z(source);
		char closing = CharLookup.jjj(source);
		// '1,2,3,4)' gives Ty(1, 2, 3, 4); a missing number, a separator other than ',' or a
		// missing ')' returns null, and ParseValue then rewinds.
		if (first != null && second != null && third != null && fourth != null && separator1 == separator2 && separator1 == separator3 && separator1 == ',' && closing == ')')
		{
			return new Ty(first.Value, second.Value, third.Value, fourth.Value);
		}
		return null;
	}

	/// <summary>
	/// Function parsers keyed by identifier; ParseValue consults this only when '(' follows the
	/// token.
	/// </summary>
	private static readonly Dictionary<string, Func<StringSource, Ky>> parsers = new Dictionary<string, Func<StringSource, Ky>>
	{
		{
			Keywords2.V,
			new Func<StringSource, Ky>(ValueParser.ParseCounter)
		},
		{
			Keywords2.f,
			new Func<StringSource, Ky>(ValueParser.ParseRectangle)
		}
	};
}

/// <summary>
/// Typed wrapper over a dictionary whose numeric RS entry decides the concrete type; instances are
/// obtained through Create.
/// </summary>
internal class ExtGStateKey : OwnedObject
{
	private protected ExtGStateKey(PdfDictionary dictionary) : base(dictionary)
	{
	}

	/// <summary>
	/// The w9 entry may be a name or an array; a name goes through FromType and anything else is
	/// cast to an array for FromNode.
	/// </summary>
	internal NumericValue GetContext()
	{
		PdfObject value = DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.w9, new ObjectKind[]
		{
			ObjectKind.Array,
			ObjectKind.Name
		});
		PdfName name = value as PdfName;
		if (null != name)
		{
			return NumericValue.FromType(name);
		}
		return NumericValue.FromNode((PdfArray)value);
	}

	internal ColorEntry? GetDecodeArray()
	{
		PdfArray decode = (PdfArray)DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.Zh, true, new ObjectKind[]
		{
			ObjectKind.Array
		});
		if (decode == null)
		{
			return null;
		}
		// Pairs the context with the decode values; an element that is not a LiteralParser makes
		// the cast throw InvalidCastException.
		return new ColorEntry?(new ColorEntry(this.GetContext(), ((IEnumerable<PdfObject>)decode).Select((PdfObject item) => ((LiteralParser)item).Z()).ToArray<double>()));
	}

	internal Box GetIccProfile()
	{
		PdfArray geometry = (PdfArray)DictionaryAccess.GetIndirectValue(NodeExtensions.ToKa(this), PdfName.eh, true, new ObjectKind[]
		{
			ObjectKind.Array
		});
		if (geometry != null)
		{
			return Box.FromGeometry(geometry);
		}
		return null;
	}

	internal bool HasMatte()
	{
		return DictionaryAccess.GetValueOrDefault(NodeExtensions.ToKa(this), PdfName.KA, BooleanObject.ForFalse()).GetValue();
	}

	/// <summary>
	/// Chooses the wrapper from RS: 1 gives this base type, 2 and 3 delegate to their own
	/// factories, 4 to 7 give the base type only when dictionary.Z() is not null. Every other value
	/// throws the error built by ErrorFactory.
	/// </summary>
	public static ExtGStateKey Create(PdfDictionary dictionary)
	{
		if (dictionary == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508154222));
		}
		PdfNumber type = (PdfNumber)DictionaryAccess.GetIndirectValue(dictionary, PdfName.RS, new ObjectKind[]
		{
			ObjectKind.Number
		});
		switch (type.Z())
		{
		case 1:
			// GetOrCreate caches the wrapper on the dictionary, so repeated calls for the same
			// dictionary return the same instance.
			return NodeExtensions.GetOrCreate<ExtGStateKey>(dictionary, () => new ExtGStateKey(dictionary));
		case 2:
			return ValueTagSet.Create(dictionary);
		case 3:
			return ArrayPropertySet.Create(dictionary);
		case 4:
		case 5:
		case 6:
		case 7:
			// A null dictionary.Z() breaks out of the switch and reaches the same error as an
			// unknown type.
			if (dictionary.Z() != null)
			{
				return NodeExtensions.GetOrCreate<ExtGStateKey>(dictionary, () => new ExtGStateKey(dictionary));
			}
			break;
		}
		throw ErrorFactory.CreateWithName(dictionary, PdfName.RS, type, new ObjectKind[]
		{
			ObjectKind.Number
		});
	}
}
