/*
 * Collects several small, independent types. They are a three-part key whose label joins the
 * labels of its parts, a set of static defaults, and an element exposing keyed listener
 * registration and string properties. The rest are a two-way name/code table built once from an
 * embedded resource, an options object with fixed constructor defaults, and a debugger-facing
 * formatted view of a byte. The name table is the only type with shared static state, and it is
 * filled during type initialization, before any lookup runs.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
/// <summary>
/// The label is the KeyPair label of the first two parts, with the third part's label appended
/// after a separator only when a third part exists.
/// </summary>
internal sealed class CompositeKeyPart : KeyBase, INamed
{
private readonly INamed first;
private readonly INamed second;
private readonly INamed third;
public CompositeKeyPart(INamed first, INamed second, INamed third)
{
this.first = first;
this.second = second;
this.third = third;
}
[System.Runtime.CompilerServices.SpecialName]
public string GetLabel()
{
string text = new KeyPair(this.first, this.second).GetLabel();
if (this.third == null)
{
return text;
}
return text + ResourceStringDecoder.GetString(508186923) + this.third.GetLabel();
}
public INamed GetFirst()
{
return this.first;
}
public INamed GetSecond()
{
return this.second;
}
public INamed GetThird()
{
return this.third;
}
}
/// <summary>
/// Set once at type initialization from other registries. The fields are not readonly, so any code
/// can reassign them.
/// </summary>
internal static class DefaultSettings5
{
public static string DefaultLabel = ResourceNames.Pg;
public static IContentProvider DefaultProvider = Catalog.g;
public static INamed DefaultKey = CodecRegistry.rh;
public static Level DefaultLevel = Level.dxd;
}
/// <summary>
/// Every Add/Remove pair passes the same StringConstants key and false to hFgZ or hFgu
/// respectively. Each Get/Set pair reads or writes one string through PropertyAccessor.Z under a
/// CharsetKeywords key.
/// </summary>
internal sealed class TextAnnotation : BaseRequest, ow, nw, IElement, Container, Settings, q0, IParentNode, IChildNode, P0, yS, jS
{
/// <summary>
/// Forwards Defaults2.C and ElementFlags.ZC with the optional text, which defaults to null.
/// </summary>
public TextAnnotation(ContainerHandle handle, string text = null) : base(handle, Defaults2.C, text, ElementFlags.ZC)
{
}
[System.Runtime.CompilerServices.SpecialName]
public void AddDAListener(xS listener)
{
this.hFgZ(StringConstants.TextKey68, listener, false);
}
[System.Runtime.CompilerServices.SpecialName]
public void RemoveDAListener(xS listener)
{
this.hFgu(StringConstants.TextKey68, listener, false);
}
[System.Runtime.CompilerServices.SpecialName]
public void AddEAListener(xS listener)
{
this.hFgZ(StringConstants.TextKey70, listener, false);
}
[System.Runtime.CompilerServices.SpecialName]
public void RemoveEAListener(xS listener)
{
this.hFgu(StringConstants.TextKey70, listener, false);
}
[System.Runtime.CompilerServices.SpecialName]
public void AddNAListener(xS listener)
{
this.hFgZ(StringConstants.TextKey72, listener, false);
}
[System.Runtime.CompilerServices.SpecialName]
public void RemoveNAListener(xS listener)
{
this.hFgu(StringConstants.TextKey72, listener, false);
}
[System.Runtime.CompilerServices.SpecialName]
public void AddJListener(xS listener)
{
this.hFgZ(StringConstants.TextKey30, listener, false);
}
[System.Runtime.CompilerServices.SpecialName]
public void RemoveJListener(xS listener)
{
this.hFgu(StringConstants.TextKey30, listener, false);
}
[System.Runtime.CompilerServices.SpecialName]
public void AddNListener(xS listener)
{
this.hFgZ(StringConstants.TextKey32, listener, false);
}
[System.Runtime.CompilerServices.SpecialName]
public void RemoveNListener(xS listener)
{
this.hFgu(StringConstants.TextKey32, listener, false);
}
[System.Runtime.CompilerServices.SpecialName]
public void AddHAListener(xS listener)
{
this.hFgZ(StringConstants.TextKey73, listener, false);
}
[System.Runtime.CompilerServices.SpecialName]
public void RemoveHAListener(xS listener)
{
this.hFgu(StringConstants.TextKey73, listener, false);
}
[System.Runtime.CompilerServices.SpecialName]
public void AddQAListener(xS listener)
{
this.hFgZ(StringConstants.TextKey74, listener, false);
}
[System.Runtime.CompilerServices.SpecialName]
public void RemoveQAListener(xS listener)
{
this.hFgu(StringConstants.TextKey74, listener, false);
}
[System.Runtime.CompilerServices.SpecialName]
public void AddCAListener(xS listener)
{
this.hFgZ(StringConstants.TextKey75, listener, false);
}
[System.Runtime.CompilerServices.SpecialName]
public void RemoveCAListener(xS listener)
{
this.hFgu(StringConstants.TextKey75, listener, false);
}
[System.Runtime.CompilerServices.SpecialName]
public void AddAAListener(xS listener)
{
this.hFgZ(StringConstants.TextKey76, listener, false);
}
[System.Runtime.CompilerServices.SpecialName]
public void RemoveAAListener(xS listener)
{
this.hFgu(StringConstants.TextKey76, listener, false);
}
[System.Runtime.CompilerServices.SpecialName]
public void AddXAListener(xS listener)
{
this.hFgZ(StringConstants.TextKey77, listener, false);
}
[System.Runtime.CompilerServices.SpecialName]
public void RemoveXAListener(xS listener)
{
this.hFgu(StringConstants.TextKey77, listener, false);
}
[System.Runtime.CompilerServices.SpecialName]
public void AddKAListener(xS listener)
{
this.hFgZ(StringConstants.TextKey80, listener, false);
}
[System.Runtime.CompilerServices.SpecialName]
public void RemoveKAListener(xS listener)
{
this.hFgu(StringConstants.TextKey80, listener, false);
}
[System.Runtime.CompilerServices.SpecialName]
public void AddPAListener(xS listener)
{
this.hFgZ(StringConstants.TextKey78, listener, false);
}
[System.Runtime.CompilerServices.SpecialName]
public void RemovePAListener(xS listener)
{
this.hFgu(StringConstants.TextKey78, listener, false);
}
/// <summary>
/// All six property pairs differ only in their CharsetKeywords key, and every setter passes false
/// as the final argument.
/// </summary>
public string GetTitle()
{
return PropertyAccessor.Z(this, CharsetKeywords.hh);
}
public void SetTitle(string value)
{
PropertyAccessor.Z(this, CharsetKeywords.hh, value, false);
}
public string GetAuthor()
{
return PropertyAccessor.Z(this, CharsetKeywords.jh);
}
public void SetAuthor(string value)
{
PropertyAccessor.Z(this, CharsetKeywords.jh, value, false);
}
public string GetSubject()
{
return PropertyAccessor.Z(this, CharsetKeywords.rA);
}
public void SetSubject(string value)
{
PropertyAccessor.Z(this, CharsetKeywords.rA, value, false);
}
public string GetKeywords()
{
return PropertyAccessor.Z(this, CharsetKeywords.ih);
}
public void SetKeywords(string value)
{
PropertyAccessor.Z(this, CharsetKeywords.ih, value, false);
}
public string GetCreator()
{
return PropertyAccessor.Z(this, CharsetKeywords.Wh);
}
public void SetCreator(string value)
{
PropertyAccessor.Z(this, CharsetKeywords.Wh, value, false);
}
public string GetProducer()
{
return PropertyAccessor.Z(this, CharsetKeywords.Yh);
}
public void SetProducer(string value)
{
PropertyAccessor.Z(this, CharsetKeywords.Yh, value, false);
}
}
/// <summary>
/// Both dictionaries are written only by the static constructor and only read afterwards.
/// </summary>
internal sealed class CharacterNameTable
{
private static readonly System.Collections.Concurrent.ConcurrentDictionary<System.Int32, System.String> namesByCode = new System.Collections.Concurrent.ConcurrentDictionary<System.Int32, System.String>();
private static readonly System.Collections.Concurrent.ConcurrentDictionary<System.String, System.Int32> codesByName = new System.Collections.Concurrent.ConcurrentDictionary<System.String, System.Int32>();
static CharacterNameTable()
{
try
{
// Reads the whole decompressed resource into a byte array sized by its Length, turns it into a
// string with ObjectResolver.Z, and walks the result with m8.
using (Stream stream = PrivovanSoft.Common.ResourceUtils.GetDecompressedStream(ResourceStringDecoder.GetString(508453186)))
{
int num = (int)stream.Length;
byte[] array = new byte[num];
stream.Read(array, 0, array.Length);
m8 lines = new m8(ObjectResolver.Z(ColorFactory.u(), array), ResourceStringDecoder.GetString(508190674));
while (lines.Z())
{
string text = lines.kdo();
// Items beginning with a fixed prefix are skipped. Each other item is split again: its first part
// is the name and its second part is parsed as hexadecimal, so a part of 41 becomes code 65.
if (!text.StartsWith(ResourceStringDecoder.GetString(508184789)))
{
m8 fields = new m8(text, ResourceStringDecoder.GetString(508453209));
string text2 = null;
if (fields.Z())
{
text2 = fields.kdo();
if (fields.Z())
{
int num2 = int.Parse(fields.kdo(), NumberStyles.HexNumber);
// A repeated name or code overwrites the earlier entry, so the last line wins in each direction
// and the two maps can then disagree.
CharacterNameTable.namesByCode[num2] = text2;
CharacterNameTable.codesByName[text2] = num2;
}
}
}
}
}
}
catch
{
// Any failure, including a malformed hex field, becomes this IOException. Because it is thrown
// from a static constructor, callers see a TypeInitializationException, and the type stays
// unusable for the rest of the process.
throw new IOException(ResourceStringDecoder.GetString(508453158));
}
}
/// <summary>
/// An unknown name gives 0, so a stored code of 0 cannot be told apart from a missing name. A null
/// name makes TryGetValue throw ArgumentNullException.
/// </summary>
public static int GetCodeByName(string name)
{
int result;
if (CharacterNameTable.codesByName.TryGetValue(name, out result))
{
return result;
}
return 0;
}
/// <summary>
/// An unknown code gives null.
/// </summary>
public static string GetNameByCode(int code)
{
string result;
if (CharacterNameTable.namesByCode.TryGetValue(code, out result))
{
return result;
}
return null;
}
}
/// <summary>
/// Text and layout can never become null, because their setters substitute an empty string or a new
/// PageSetup, while the encoding setter rejects null outright.
/// </summary>
internal sealed class RenderOptions : IProcessingOptions
{
private ParagraphAlignment template;
private string text;
private Encoding textEncoding;
private PageSetup layout;
private bool enabled;
private bool highlighted;
private bool embedded;
private bool interactive;
private bool printable;
private string title;
private float fontSize;
private ArgbColor pageSize;
private VW orientation;
private int width;
private int height;
/// <summary>
/// Defaults are four margin calls of 10 in LengthUnit.oC, enabled, interactive and printable on,
/// highlighted and embedded off, font size 12, and 1920 by 1080. The template is left at its
/// default value.
/// </summary>
public RenderOptions()
{
this.text = string.Empty;
this.textEncoding = Encoding.UTF8;
this.layout = new PageSetup();
this.layout.GetMargins().U(UnitConverter.Z(10.0, LengthUnit.oC));
this.layout.GetMargins().D(UnitConverter.Z(10.0, LengthUnit.oC));
this.layout.GetMargins().b(UnitConverter.Z(10.0, LengthUnit.oC));
this.layout.GetMargins().Z(UnitConverter.Z(10.0, LengthUnit.oC));
this.enabled = true;
this.SetHighlighted(false);
this.SetEmbedded(false);
this.SetInteractive(true);
this.SetPrintable(true);
this.SetTitle(ResourceStringDecoder.GetString(508196376));
this.SetFontSize(12f);
this.SetPageSize(ArgbColor.gmz);
this.SetOrientation(VW.R);
this.SetWidth(1920);
this.SetHeight(1080);
}
[System.Runtime.CompilerServices.SpecialName]
internal override IStreamReader CreateWriter()
{
// A new wW is created on every call, so writers are never shared between callers.
return new wW();
}
public ParagraphAlignment GetTemplate()
{
return this.template;
}
public void SetTemplate(ParagraphAlignment value)
{
this.template = value;
}
public string GetText()
{
return this.text;
}
public void SetText(string value)
{
this.text = ((value == null) ? string.Empty : value);
}
public Encoding GetTextEncoding()
{
return this.textEncoding;
}
public void SetTextEncoding(Encoding value)
{
if (value == null)
{
throw new ArgumentNullException();
}
this.textEncoding = value;
}
public PageSetup GetLayout()
{
return this.layout;
}
public void SetLayout(PageSetup value)
{
this.layout = ((value == null) ? new PageSetup() : value);
}
internal bool IsEnabled()
{
return this.enabled;
}
internal void SetEnabled(bool value)
{
this.enabled = value;
}
internal bool IsHighlighted()
{
return this.highlighted;
}
internal void SetHighlighted(bool value)
{
this.highlighted = value;
}
public bool IsEmbedded()
{
return this.embedded;
}
public void SetEmbedded(bool value)
{
this.embedded = value;
}
public bool IsInteractive()
{
return this.interactive;
}
public void SetInteractive(bool value)
{
this.interactive = value;
}
public bool IsPrintable()
{
return this.printable;
}
public void SetPrintable(bool value)
{
this.printable = value;
}
public string GetTitle()
{
return this.title;
}
public void SetTitle(string value)
{
this.title = value;
}
public float GetFontSize()
{
return this.fontSize;
}
public void SetFontSize(float value)
{
this.fontSize = value;
}
public ArgbColor GetPageSize()
{
return this.pageSize;
}
public void SetPageSize(ArgbColor value)
{
this.pageSize = value;
}
public VW GetOrientation()
{
return this.orientation;
}
public void SetOrientation(VW value)
{
this.orientation = value;
}
public int GetWidth()
{
return this.width;
}
public void SetWidth(int value)
{
this.width = value;
}
public int GetHeight()
{
return this.height;
}
public void SetHeight(int value)
{
this.height = value;
}
}
/// <summary>
/// Represents a byte such that it is formatted for debugging.
/// </summary>
internal readonly struct ByteEscape
{
/// <summary>
/// Hidden from debugger variable windows. Only the formatted string is kept, not the byte itself.
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private readonly string display;
public ByteEscape(byte value)
{
// The byte appears twice, then as three octal digits taken from bits 6-7, 3-5 and 0-2, then as a
// description. For example, 65 gives the digits 1, 0 and 1.
this.display = string.Format(ResourceStringDecoder.GetString(508141449), new object[]
{
value,
value,
System.Convert.ToString(value >> 6 & 7, 8),
System.Convert.ToString(value >> 3 & 7, 8),
System.Convert.ToString(value & 7, 8),
ByteEscape.Describe((char)((int)value))
});
}
/// <summary>
/// Eight control characters each get a fixed string. Other characters below space, and code 156,
/// are formatted by number. Everything else, including 127 and the codes 128..255 apart from 156,
/// is shown as the character itself.
/// </summary>
private static string Describe(char character)
{
string value;
switch (character)
{
case '\0':
value = ResourceStringDecoder.GetString(508141169);
break;
case '\a':
value = ResourceStringDecoder.GetString(508141178);
break;
case '\b':
value = ResourceStringDecoder.GetString(508109096);
break;
case '\t':
value = ResourceStringDecoder.GetString(508108214);
break;
case '\n':
value = ResourceStringDecoder.GetString(508109151);
break;
case '\v':
value = ResourceStringDecoder.GetString(508141123);
break;
case '\f':
value = ResourceStringDecoder.GetString(508113669);
break;
case '\r':
value = ResourceStringDecoder.GetString(508109142);
break;
default:
if (character < ' ' || character == 156)
{
return string.Format(ResourceStringDecoder.GetString(508141132), (int)character);
}
value = character.ToString();
break;
}
return value;
}
}
