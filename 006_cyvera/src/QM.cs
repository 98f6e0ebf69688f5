/*
 * Reads single-component raw sample files whose first line is a text header, and parses year-month
 * text for a column converter. RawImageReader parses the header once in its constructor to fix
 * byte order, signedness, bit depth, width and height. MapPoint then seeks straight to each
 * requested row and unpacks its samples into an int array. Signed data is sign-extended, while
 * unsigned data passes through BitHelpers.Z and has 1 << (bitDepth - 1) subtracted. The file
 * stream stays open across calls until Reset disposes it. YearMonthConverter sends every parse
 * through ParseYearMonth, which yields a UTC first-of-month DateTime or null.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
/// <summary>
/// Samples follow the header row after row, each taking bytesPerSample bytes, so a sample's file
/// position depends only on its row and column. Depth is fixed at 1, and every component other than
/// 0 is rejected with ArgumentException.
/// </summary>
internal sealed class RawImageReader : ImageDecoderBase, IRasterSource
{
/// <summary>
/// Offset of the first sample byte: the header line's length plus one for its terminator.
/// </summary>
private int dataOffset;
private System.IO.FileStream stream;
private int bitDepth;
private bool isSigned;
private int bytesPerSample;
/// <summary>
/// 0 when the byte at the lower index of each multi-byte sample is the most significant, 1 when the
/// byte at the higher index is. The constructor only ever sets 0 or 1.
/// </summary>
private int byteOrder;
/// <summary>
/// Kept between MapPoint calls and replaced only when a wider row is requested; Reset sets it to
/// null.
/// </summary>
private byte[] rowBuffer;
/// <summary>
/// Target that MapPoint fills and returns when the caller's buffer fails the RzFgZ() check; it is
/// reused on later calls.
/// </summary>
private ImageRegion region;
public RawImageReader(System.IO.FileInfo file)
{
// Throws ArgumentException when the path names neither an existing file nor an existing directory.
if (!((System.IO.File.Exists(file.FullName)) || System.IO.Directory.Exists(file.FullName)))
{
throw new System.ArgumentException(ResourceStringDecoder.GetString(508039614) + file.Name + ResourceStringDecoder.GetString(508039566));
}
this.stream = BitHelpers.FileOpener.Z(file, ResourceStringDecoder.GetString(508039493));
try
{
string headerLine;
try
{
// The StreamReader may read ahead past the header, but that is harmless because every sample read
// seeks to an absolute offset.
headerLine = new System.IO.StreamReader(this.stream).ReadLine();
}
catch (System.IO.IOException)
{
throw new System.IO.IOException(file.Name + ResourceStringDecoder.GetString(508039268));
}
if (headerLine == null)
{
throw new System.IO.IOException(file.Name + ResourceStringDecoder.GetString(508039293));
}
// Samples start right after the header line plus one terminator byte.
this.dataOffset = headerLine.Length + 1;
BitHelpers.HeaderTokenizer tokenizer = new BitHelpers.HeaderTokenizer(headerLine);
try
{
// The token count decides whether a signedness token is present. With 6 tokens it is read third;
// otherwise isSigned keeps its default of false.
int tokenCount = tokenizer.hkw();
// The first token must match a fixed marker, or the file is rejected with an IOException that
// names it.
if (!tokenizer.Z().Equals(ResourceStringDecoder.GetString(508039253)))
{
throw new System.IO.IOException(file.Name + ResourceStringDecoder.GetString(508039268));
}
// The second token selects byteOrder; any token other than the two accepted ones is rejected.
string token = tokenizer.Z();
if (token.Equals(ResourceStringDecoder.GetString(508039262)))
{
this.byteOrder = 1;
}
else
{
if (!token.Equals(ResourceStringDecoder.GetString(508039207)))
{
throw new System.IO.IOException(file.Name + ResourceStringDecoder.GetString(508039268));
}
this.byteOrder = 0;
}
if (tokenCount == 6)
{
token = tokenizer.Z();
if (token.Equals(ResourceStringDecoder.GetString(508186915)))
{
this.isSigned = false;
}
else
{
if (!token.Equals(ResourceStringDecoder.GetString(508184577)))
{
throw new System.IO.IOException(file.Name + ResourceStringDecoder.GetString(508039268));
}
this.isSigned = true;
}
}
try
{
// Keeping the depth in 1..31 keeps the shift 32 - bitDepth in 1..31 and keeps 1 << (bitDepth - 1)
// positive.
this.bitDepth = int.Parse(tokenizer.Z());
if (this.bitDepth <= 0 || this.bitDepth > 31)
{
throw new System.IO.IOException(file.Name + ResourceStringDecoder.GetString(508039216));
}
// Width is the row stride, in samples, for every seek in MapPoint.
base.Width = int.Parse(tokenizer.Z());
base.Height = int.Parse(tokenizer.Z());
}
catch (System.FormatException)
{
throw new System.IO.IOException(file.Name + ResourceStringDecoder.GetString(508039268));
}
}
catch (System.ArgumentOutOfRangeException)
{
// An ArgumentOutOfRangeException from the tokenizer is reported in the same way as a malformed
// header.
throw new System.IO.IOException(file.Name + ResourceStringDecoder.GetString(508039268));
}
}
catch
{
// Any failure during header parsing closes the stream before the exception propagates, so a
// constructor that fails leaves no open handle.
this.stream.Dispose();
throw;
}
base.Depth = 1;
if (this.bitDepth <= 8)
{
this.bytesPerSample = 1;
return;
}
if (this.bitDepth <= 16)
{
this.bytesPerSample = 2;
return;
}
this.bytesPerSample = 4;
}
public RawImageReader(string path) : this(new System.IO.FileInfo(path))
{
}
/// <summary>
/// After this the stream field is null, so the reader cannot read samples again.
/// </summary>
public override void Reset()
{
this.stream.Dispose();
this.stream = null;
this.rowBuffer = null;
}
/// <summary>
/// For component 0, returns the bit depth parsed from the header.
/// </summary>
public override int GetTileOffset(int component)
{
if (component != 0)
{
throw new System.ArgumentException();
}
return this.bitDepth;
}
public override int MapIndex(int component)
{
if (component != 0)
{
throw new System.ArgumentException();
}
return 0;
}
/// <summary>
/// For each row from u to u + y - 1, seeks to dataOffset + bytesPerSample * (row * Width + cxa) and
/// reads C samples into rowBuffer. It then decodes them back to front into the row's slice of the
/// array, which starts at (row - u) * C. Example: 2-byte samples, Width 100, cxa 10 and row 3 seek
/// to dataOffset + 620.
/// </summary>
public override ImageBuffer MapPoint(ImageBuffer buffer, int component)
{
int i;
int target;
int row;
int rowEnd;
// Subtraction binds tighter than the shift, so this is 1 << (bitDepth - 1): 128 for 8-bit data and
// 2048 for 12-bit data.
int levelShift = 1 << this.bitDepth - 1;
if (component != 0)
{
throw new System.ArgumentException();
}
// Unless RzFgZ() reports 3, the request's cxa, u, C and y are copied into the reused region, and
// that object is filled and returned instead of the caller's.
if (buffer.RzFgZ() != 3)
{
if (this.region == null)
{
this.region = new ImageRegion(buffer.cxa, buffer.u, buffer.C, buffer.y);
}
else
{
this.region.cxa = buffer.cxa;
this.region.u = buffer.u;
this.region.C = buffer.C;
this.region.y = buffer.y;
}
buffer = this.region;
}
// A new array of C * y ints is attached to the buffer when none is present or the existing one
// fails the size check.
int[] array = (int[])buffer.RzFgZ();
if (array == null || array.Length < buffer.C * buffer.y * this.bytesPerSample)
{
array = new int[buffer.C * buffer.y];
buffer.RzFgZ(array);
}
// Shifting left by this amount puts a sample's top bit into bit 31; for 12-bit data the shift is
// 20.
int shift = 32 - this.bitDepth;
if (this.rowBuffer == null || this.rowBuffer.Length < this.bytesPerSample * buffer.C)
{
this.rowBuffer = new byte[this.bytesPerSample * buffer.C];
}
try
{
switch (this.bytesPerSample)
{
// With one byte per sample, the seek needs no multiplier and byte order does not apply.
case 1:
rowEnd = buffer.u + buffer.y;
if (this.isSigned)
{
for (row = buffer.u; row < rowEnd; ++row)
{
this.stream.Seek(this.dataOffset + row * base.Width + buffer.cxa, System.IO.SeekOrigin.Begin);
this.stream.Read(this.rowBuffer, 0, buffer.C);
target = (row - buffer.u) * buffer.C + buffer.C - 1;
for (i = buffer.C - 1; i >= 0;)
{
// Shifting left and then arithmetically right sign-extends from bitDepth bits. With 8-bit data,
// byte 0xFF becomes 0xFF000000 and then -1.
array[target] = (this.rowBuffer[i--] & 0xFF) << shift >> shift;
target -= 1;
}
}
}
else
{
for (row = buffer.u; row < rowEnd; ++row)
{
this.stream.Seek(this.dataOffset + row * base.Width + buffer.cxa, System.IO.SeekOrigin.Begin);
this.stream.Read(this.rowBuffer, 0, buffer.C);
target = (row - buffer.u) * buffer.C + buffer.C - 1;
for (i = buffer.C - 1; i >= 0;)
{
// Unsigned samples have levelShift subtracted after BitHelpers.Z, so 8-bit values are offset by
// 128.
array[target] = BitHelpers.Z((this.rowBuffer[i--] & 0xFF) << shift, shift) - levelShift;
target -= 1;
}
}
}
break;
case 2:
rowEnd = buffer.u + buffer.y;
if (this.isSigned)
{
for (row = buffer.u; row < rowEnd; ++row)
{
this.stream.Seek(this.dataOffset + 2 * (row * base.Width + buffer.cxa), System.IO.SeekOrigin.Begin);
this.stream.Read(this.rowBuffer, 0, buffer.C << 1);
// Each pair is consumed from the higher index downward. The left operand is evaluated first, so
// the byte at the higher index is always read first.
switch (this.byteOrder)
{
case 0:
target = (row - buffer.u) * buffer.C + buffer.C - 1;
for (i = (buffer.C << 1) - 1; i >= 0;)
{
// byteOrder 0 treats the higher-index byte as the low byte, so bytes 0x01, 0x02 give 0x0102 = 258
// before sign extension.
array[target] = (this.rowBuffer[i--] & 0xFF | (this.rowBuffer[i--] & 0xFF) << 8) << shift >> shift;
target -= 1;
}
break;
case 1:
target = (row - buffer.u) * buffer.C + buffer.C - 1;
for (i = (buffer.C << 1) - 1; i >= 0;)
{
// byteOrder 1 treats the higher-index byte as the high byte, so bytes 0x01, 0x02 give 0x0201 =
// 513.
array[target] = ((this.rowBuffer[i--] & 0xFF) << 8 | this.rowBuffer[i--] & 0xFF) << shift >> shift;
target -= 1;
}
break;
default:
// Reached only if byteOrder is neither 0 nor 1.
throw new System.Exception(ResourceStringDecoder.GetString(508039183));
}
}
}
else
{
for (row = buffer.u; row < rowEnd; ++row)
{
this.stream.Seek(this.dataOffset + 2 * (row * base.Width + buffer.cxa), System.IO.SeekOrigin.Begin);
this.stream.Read(this.rowBuffer, 0, buffer.C << 1);
switch (this.byteOrder)
{
case 0:
target = (row - buffer.u) * buffer.C + buffer.C - 1;
for (i = (buffer.C << 1) - 1; i >= 0;)
{
array[target] = BitHelpers.Z((this.rowBuffer[i--] & 0xFF | (this.rowBuffer[i--] & 0xFF) << 8) << shift, shift) - levelShift;
target -= 1;
}
break;
case 1:
target = (row - buffer.u) * buffer.C + buffer.C - 1;
for (i = (buffer.C << 1) - 1; i >= 0;)
{
array[target] = BitHelpers.Z(((this.rowBuffer[i--] & 0xFF) << 8 | this.rowBuffer[i--] & 0xFF) << shift, shift) - levelShift;
target -= 1;
}
break;
default:
throw new System.Exception(ResourceStringDecoder.GetString(508039183));
}
}
}
break;
// Four-byte samples use the same two orders, and the shift pair keeps only the low bitDepth bits.
case 4:
rowEnd = buffer.u + buffer.y;
if (this.isSigned)
{
for (row = buffer.u; row < rowEnd; ++row)
{
this.stream.Seek(this.dataOffset + 4 * (row * base.Width + buffer.cxa), System.IO.SeekOrigin.Begin);
this.stream.Read(this.rowBuffer, 0, buffer.C << 2);
switch (this.byteOrder)
{
case 0:
target = (row - buffer.u) * buffer.C + buffer.C - 1;
for (i = (buffer.C << 2) - 1; i >= 0;)
{
// Bytes 0x00, 0x01, 0x02, 0x03 build 0x00010203 here, and 0x03020100 under byteOrder 1.
array[target] = (this.rowBuffer[i--] & 0xFF | (this.rowBuffer[i--] & 0xFF) << 8 | (this.rowBuffer[i--] & 0xFF) << 16 | (this.rowBuffer[i--] & 0xFF) << 24) << shift >> shift;
target -= 1;
}
break;
case 1:
target = (row - buffer.u) * buffer.C + buffer.C - 1;
for (i = (buffer.C << 2) - 1; i >= 0;)
{
array[target] = ((this.rowBuffer[i--] & 0xFF) << 24 | (this.rowBuffer[i--] & 0xFF) << 16 | (this.rowBuffer[i--] & 0xFF) << 8 | this.rowBuffer[i--] & 0xFF) << shift >> shift;
target -= 1;
}
break;
default:
throw new System.Exception(ResourceStringDecoder.GetString(508039183));
}
}
}
else
{
for (row = buffer.u; row < rowEnd; ++row)
{
this.stream.Seek(this.dataOffset + 4 * (row * base.Width + buffer.cxa), System.IO.SeekOrigin.Begin);
this.stream.Read(this.rowBuffer, 0, buffer.C << 2);
switch (this.byteOrder)
{
case 0:
target = (row - buffer.u) * buffer.C + buffer.C - 1;
for (i = (buffer.C << 2) - 1; i >= 0;)
{
array[target] = BitHelpers.Z((this.rowBuffer[i--] & 0xFF | (this.rowBuffer[i--] & 0xFF) << 8 | (this.rowBuffer[i--] & 0xFF) << 16 | (this.rowBuffer[i--] & 0xFF) << 24) << shift, shift) - levelShift;
target -= 1;
}
break;
case 1:
target = (row - buffer.u) * buffer.C + buffer.C - 1;
for (i = (buffer.C << 2) - 1; i >= 0;)
{
array[target] = BitHelpers.Z(((this.rowBuffer[i--] & 0xFF) << 24 | (this.rowBuffer[i--] & 0xFF) << 16 | (this.rowBuffer[i--] & 0xFF) << 8 | this.rowBuffer[i--] & 0xFF) << shift, shift) - levelShift;
target -= 1;
}
break;
default:
throw new System.Exception(ResourceStringDecoder.GetString(508039183));
}
}
}
break;
default:
// Not reached by a constructed reader, because the constructor sets bytesPerSample only to 1, 2 or
// 4.
throw new System.IO.IOException(ResourceStringDecoder.GetString(508039401));
}
}
catch (System.IO.IOException ex)
{
To.Z(ex);
}
buffer.D = false;
buffer.U = 0;
buffer.b = buffer.C;
return buffer;
}
/// <summary>
/// Unmapping delegates to the same read as mapping.
/// </summary>
public override ImageBuffer UnmapPoint(ImageBuffer buffer, int component)
{
return MapPoint(buffer, component);
}
/// <summary>
/// For component 0, reports the signedness parsed from the header.
/// </summary>
public override bool IsValid(int component)
{
if (component != 0)
{
throw new System.ArgumentException();
}
return this.isSigned;
}
public override string ToString()
{
// After Reset the stream is null, and string concatenation turns it into an empty string.
return ResourceStringDecoder.GetString(508039388) + base.Width + ResourceStringDecoder.GetString(508256986) + base.Height + ResourceStringDecoder.GetString(508039351) + this.bitDepth + ResourceStringDecoder.GetString(508039323) + this.isSigned + ResourceStringDecoder.GetString(508040045) + this.stream;
}
}
/// <summary>
/// Every parse goes through ParseYearMonth, so text it rejects becomes null, and indexing or
/// shifting then returns null or does nothing.
/// </summary>
internal sealed class YearMonthConverter : ColumnConverterBase
{
public YearMonthConverter(ColumnContext context, string name) : base(context, name, true)
{
}
public override ColumnValue ConvertRow(Query query)
{
// The text from hni().X and the bounds from hni().I and hni().O are parsed the same way, then
// passed to Z together with the raw text.
var text = this.hni().X;
var current = YearMonthConverter.ParseYearMonth(text);
var minimum = YearMonthConverter.ParseYearMonth(this.hni().I);
var maximum = YearMonthConverter.ParseYearMonth(this.hni().O);
return this.Z(query, text, current, minimum, maximum);
}
/// <summary>
/// Counts whole months from 1970: year 1972, month 3 gives 2 * 12 + 2 = 26. Unparsable text gives
/// null.
/// </summary>
public override System.Nullable<double> ParseMonthIndex(string text)
{
var date = YearMonthConverter.ParseYearMonth(text);
return date != null
? new System.Nullable<double>((double)((date.Value.Year - 1970) * 12 + date.Value.Month - 1))
: null;
}
public override string FormatMonthOffset(double offset)
{
// The cast truncates toward zero, so an offset of 2.9 adds two months to bje.
var date = ColumnConverterBase.bje.AddMonths((int)offset);
var formatted = this.FormatYearMonth(date);
return formatted;
}
public override System.Nullable<System.DateTime> ParseNullableDate(string text)
{
var date = YearMonthConverter.ParseYearMonth(text);
return date;
}
public override string FormatYearMonth(System.DateTime date)
{
return string.Format(System.Globalization.CultureInfo.InvariantCulture, ResourceStringDecoder.GetString(508212783), date.Year, date.Month);
}
public override void ShiftByMilliseconds(int steps)
{
// If the current text does not parse, nothing changes.
System.Nullable<System.DateTime> current = YearMonthConverter.ParseYearMonth(this.hni().X);
if (current == null)
{
return;
}
// Moves by hnj() * steps milliseconds. The result is stored in G only if it lies within both
// parsed bounds, and a bound that does not parse imposes no limit.
System.DateTime shifted = current.Value.AddMilliseconds(this.hnj() * steps);
System.Nullable<System.DateTime> minimum = YearMonthConverter.ParseYearMonth(this.hni().I);
System.Nullable<System.DateTime> maximum = YearMonthConverter.ParseYearMonth(this.hni().O);
if (((minimum == null) ? true : minimum.Value <= shifted) && ((maximum == null) ? true : maximum.Value >= shifted))
{
this.hni().G = new System.Nullable<System.DateTime>(shifted);
}
}
protected override double GetMinimumValue()
{
return 0;
}
protected override double GetDefaultStep()
{
return 1.0;
}
protected override double GetUnitValue()
{
return 1.0;
}
/// <summary>
/// Null or empty text returns null without any parsing.
/// </summary>
protected static System.Nullable<System.DateTime> ParseYearMonth(string text)
{
if (!string.IsNullOrEmpty(text))
{
int separator = ColumnConverterBase.hnl(text);
if (YearMonthConverter.HasYearMonthShape(text, separator))
{
// The year is everything before the separator, and the month is the two characters after it.
int year = int.Parse(text.Substring(0, separator), System.Globalization.CultureInfo.InvariantCulture);
int month = int.Parse(text.Substring(separator + 1), System.Globalization.CultureInfo.InvariantCulture);
// A value comes back only when ColumnConverterBase.Z accepts the parts, and it is always day 1 at
// midnight UTC.
if (ColumnConverterBase.Z(1, month, year))
{
return new System.Nullable<System.DateTime>(new System.DateTime(year, month, 1, 0, 0, 0, 0, System.DateTimeKind.Utc));
}
}
}
return null;
}
private static bool HasYearMonthShape(string text, int separator)
{
// The separator must be '-' at index 4 or later and exactly three characters from the end. A
// 7-character text therefore has its separator at index 4, and a longer year moves the separator
// right.
return separator >= 4 && (separator == text.Length - 3 && ((text[separator] == '-' && CharClass.I(text[separator + 1])) && CharClass.I(text[separator + 2])));
}
}
