using System;
using System.Collections;

namespace cyvera 
{
public partial class Converter
{
		#region XAML style
private bool ParseStyleAttribute( ByteClass name, ByteClass value, ByteClass buffer, ref int i, ref Tag tag, eParseType parseType, ref HtmlFormatter formatter )
{
if ((parseType==eParseType.Html40) || (parseType==eParseType.Xaml))
{
if (name.byteCmpi(q.am("")) == 0)
{
var styleAtt = new Att();
styleAtt.nameBC.Add( name);
styleAtt.nameS = name.ByteToString();
styleAtt.valueBC.Add(value);
styleAtt.valueS = value.ByteToString();
tag.Atts.Add(styleAtt);
return ParseInlineStyle( value, ref tag, ref formatter );
}
if (name.byteCmpi(q.am("YwBsAGEAcwBzAA==")) == 0)
{
var classAtt = new Att();
classAtt.nameBC.Add( name );
classAtt.nameS = name.ByteToString();
classAtt.valueBC.Add( value );
classAtt.valueS = value.ByteToString();
tag.Atts.Add( classAtt );
return ApplyCssClass( value, ref tag, ref formatter );
}
if (name.byteCmpi(q.am("")) == 0)
{
var idAtt = new Att();
idAtt.nameBC.Add( name);
idAtt.nameS = name.ByteToString();
idAtt.valueBC.Add(value);
idAtt.valueS = value.ByteToString();
tag.Atts.Add(idAtt);
return ApplyCssClass( value, ref tag, ref formatter );
}
if (name.byteCmpi(q.am("YgBvAHIAZABlAHIA")) == 0) // border
{
return AddNumericAtt(name.ByteToString(), buffer, ref i, value, ref tag, false, parseType);
}
if (name.byteCmpi(q.am("")) == 0)
{
return AddNumericAtt(name.ByteToString(), buffer, ref i, value, ref tag, false, parseType);
}
if (name.byteCmpi(q.am("YgBvAHIAZABlAHIAYwBvAGwAbwByAA==")) == 0) // bordercolor
{
return AddColorAtt(name.ByteToString(), buffer, ref i, value, ref tag, false, parseType);
}
if (name.byteCmpi(q.am("")) == 0)
{
return AddNumericAtt(name.ByteToString(), buffer, ref i, value, ref tag, false, parseType);
}
if (name.byteCmpi(q.am("")) == 0)
{
return AddNumericAtt(name.ByteToString(), buffer, ref i, value, ref tag, false, parseType);
}
var otherAtt = new Att();
otherAtt.nameBC.Add( name);
otherAtt.nameS = name.ByteToString();
otherAtt.valueBC.Add(value);
otherAtt.valueS = value.ByteToString();
tag.Atts.Add(otherAtt);
}
 
if ((parseType==eParseType.Css) || (parseType==eParseType.Xaml))
{
if (name.byteCmpi(q.am("YgBvAHIAZABlAHIA")) == 0) // border
{
bool r = ParseBorderShorthand(
				q.am("YgBvAHIAZABlAHIALQB0AG8AcAA="), buffer, ref i, value, ref tag, true, parseType);
if ( r )
{
var j = 0;
var m = 0;
var sidePart = "";
var z = tag.Styles.Count - 3;
if ( z < 0 )
{
return false;
}
for ( m = 0; m < 3; m++ )
{
switch ( m )
{
case 0:
sidePart = q.am("");
break;
case 1:
sidePart = q.am("LQBiAG8AdAB0AG8AbQAtAA==");
break;
case 2:
sidePart = q.am("");
break;
}
for ( j = z; j < z + 3; j++ )
{
var sideStyle = new Att();
sideStyle.Copy((Att)tag.Styles[j]);
sideStyle.nameS = sideStyle.nameS.Replace( q.am("LQB0AG8AcAAtAA=="), sidePart);
sideStyle.nameBC.Clear();
sideStyle.nameBC.Add(sideStyle.nameS);
tag.Styles.Add( sideStyle );
}
}
}
return r;
}
if (name.byteCmpi( q.am("YgBvAHIAZABlAHIALQB0AG8AcAA=")) == 0)
{
return ParseBorderShorthand(name.ByteToString(), buffer, ref i, value, ref tag, true, parseType);
}
if (name.byteCmpi( q.am("")) == 0)
{
return ParseBorderShorthand(name.ByteToString(), buffer, ref i, value, ref tag, true, parseType);
}
if (name.byteCmpi( q.am("YgBvAHIAZABlAHIALQBiAG8AdAB0AG8AbQA=")) == 0)
{
return ParseBorderShorthand(name.ByteToString(), buffer, ref i, value, ref tag, true, parseType);
}
if (name.byteCmpi( q.am("YgBvAHIAZABlAHIALQBsAGUAZgB0AA==")) == 0)
{
return ParseBorderShorthand(name.ByteToString(), buffer, ref i, value, ref tag, true, parseType);
}
if (name.byteCmpi( q.am("YgBvAHIAZABlAHIALQBzAHQAeQBsAGUA")) == 0)
{
var styles_array = ParseBoxValues( buffer, ref i );
if ( styles_array.Count != 4 )
{
return false;
}
AddStringAtt(q.am("YgBvAHIAZABlAHIALQB0AG8AcAAtAHMAdAB5AGwAZQA="), buffer, ref i,
				(ByteClass)styles_array[0], ref tag, false, parseType );
AddStringAtt(q.am(""), buffer, ref i,
				(ByteClass)styles_array[1], ref tag, false, parseType);
AddStringAtt(q.am("YgBvAHIAZABlAHIALQBiAG8AdAB0AG8AbQAtAHMAdAB5AGwAZQA="), buffer, ref i,
				(ByteClass)styles_array[2], ref tag, false, parseType);
AddStringAtt(q.am(""), buffer, ref i,
				(ByteClass)styles_array[3], ref tag, false, parseType);
return true;
}
 
if (name.byteCmpi( q.am("YgBvAHIAZABlAHIALQB0AG8AcAAtAHMAdAB5AGwAZQA=")) == 0)
{
return AddStringAtt(name.ByteToString(), buffer, ref i, value, ref tag, true, parseType);
}
if (name.byteCmpi( q.am("")) == 0)
{
return AddStringAtt(name.ByteToString(), buffer, ref i, value, ref tag, true, parseType);
}
if (name.byteCmpi( q.am("YgBvAHIAZABlAHIALQBiAG8AdAB0AG8AbQAtAHMAdAB5AGwAZQA=")) == 0)
{
return AddStringAtt(name.ByteToString(), buffer, ref i, value, ref tag, true, parseType);
}
if (name.byteCmpi( q.am("")) == 0)
{
return AddStringAtt(name.ByteToString(), buffer, ref i, value, ref tag, true, parseType);
}
if (name.byteCmpi( q.am("YgBvAHIAZABlAHIALQB0AG8AcAAtAHcAaQBkAHQAaAA=")) == 0)
{
return AddNumericAtt(name.ByteToString(), buffer, ref i, value, ref tag, true, parseType);
}
if (name.byteCmpi( q.am("")) == 0)
{
return AddNumericAtt(name.ByteToString(), buffer, ref i, value, ref tag, true, parseType);
}
if (name.byteCmpi( q.am("YgBvAHIAZABlAHIALQBiAG8AdAB0AG8AbQAtAHcAaQBkAHQAaAA=")) == 0)
{
return AddNumericAtt(name.ByteToString(), buffer, ref i, value, ref tag, true, parseType);
}
if (name.byteCmpi( q.am("YgBvAHIAZABlAHIALQBsAGUAZgB0AC0AdwBpAGQAdABoAA==")) == 0)
{
return AddNumericAtt(name.ByteToString(), buffer, ref i, value, ref tag, true, parseType);
}
if (name.byteCmpi( q.am("YgBvAHIAZABlAHIALQB0AG8AcAAtAGMAbwBsAG8AcgA=")) == 0)
{
return AddColorAtt(name.ByteToString(), buffer, ref i, value, ref tag, true, parseType);
}
if (name.byteCmpi( q.am("")) == 0)
{
return AddColorAtt(name.ByteToString(), buffer, ref i, value, ref tag, true, parseType);
}
if (name.byteCmpi( q.am("YgBvAHIAZABlAHIALQBiAG8AdAB0AG8AbQAtAGMAbwBsAG8AcgA=")) == 0)
{
return AddColorAtt(name.ByteToString(), buffer, ref i, value, ref tag, true, parseType);
}
if (name.byteCmpi( q.am("")) == 0)
{
return AddColorAtt(name.ByteToString(), buffer, ref i, value, ref tag, true, parseType);
}
if (name.byteCmpi( q.am("ZgBvAG4AdAAtAHMAaQB6AGUA")) == 0)
{
return AddNumericAtt(name.ByteToString(), buffer, ref i, value, ref tag, true, parseType);
}
if (name.byteCmpi( q.am("")) == 0)
{
return AddStringAtt(name.ByteToString(), buffer, ref i, value, ref tag, true, parseType);
}
if (name.byteCmpi( q.am("")) == 0)
{
return AddNumericAtt(name.ByteToString(), buffer, ref i, value, ref tag, true, parseType);
}
if (name.byteCmpi( q.am("")) == 0)
{
return AddValueAtt(name.ByteToString(), buffer, ref i, value, ref tag, true, parseType);
}
if (name.byteCmpi( q.am("")) == 0)
{
var result = AddStringAtt(name.ByteToString(), buffer, ref i, value, ref tag, true, parseType);
if ((result) && (value.IndexOfBegin(q.am("")) == 0))
{
tag.tagVisibility = eVisibility.Hidden;
}
return result;
}
if (name.byteCmpi( q.am("")) == 0)
{
return AddNumericAtt(name.ByteToString(), buffer, ref i, value, ref tag, true, parseType);
}
}
return true;
}
private bool ApplyCssClass( ByteClass className, ref Tag tag, ref HtmlFormatter formatter )
{
var i = 0;
var j = 0;
for ( i = 0; i < formatter.css.Count; i++ )
{
if ( className.byteCmp(((Tag)formatter.css[i]).Name ) == 0)
{
for ( j = 0; j < ((Tag)formatter.css[i]).Styles.Count; j++ )
{
tag.Styles.Add(((Tag)formatter.css[i]).Styles[j]);
}
}
}
return true;
}
private bool ParseInlineStyle( ByteClass style, ref  Tag tag, ref HtmlFormatter formatter )
{
var property = new ByteClass();
var pos = 0;
var result = false;
var flag = false;
for ( pos = 0; pos < style.len; )
{
ReadToken(style, ref pos, style.len, property, -1111, flag);
if ( pos < style.len - 1)
{
while ( ( style.b[ pos ] == q.ami( q.am("Ow=="))[0]) || ( style.b[ pos ] == q.ami( q.am("Og=="))[0]) || ( (style.b[ pos ] >= 0) && ( (style.b[ pos ] <= q.ami( q.am("IA=="))[0]) && (pos < style.len-1)) ) )
{
pos++;
}
}
ParseStyleAttribute( property, property, style, ref pos,
				ref tag, eParseType.Css, ref formatter );
}
return result;
}
/// <summary>
/// Parse "..., ..."  or "...."
/// </summary>
public int FindSelector( ByteClass rr_selector, ref int i, ByteClass selector )
{
var selectorBytes = new ByteClass();
var j = 0;
var k = 0;
var o = 1;
for ( k = i; k > 0; k-- )
{
if ( ( IsSpaceByte(rr_selector.b[k])) || ( IsPunctuationOrSymbolByte(rr_selector.b[k])) )
{
continue;
}
break;
}
var j_end = k;
for ( ; k > 0; k-- )
{
if ( rr_selector.b[k] == q.ami( q.am("LA=="))[0])
{
o++;
}
if (( !IsLetterByte(rr_selector.b[k])) && ( !IsPunctuationOrSymbolByte(rr_selector.b[k])) && ( !is_digit(rr_selector.b[k])) && ( rr_selector.b[k] != q.ami( q.am("IA=="))[0]) )
{
k++;
break;
} else
{
if ( rr_selector.b[k] == q.ami( q.am("fQ=="))[0])
{
k++;
break;
}
}
}
while ( rr_selector.b[k] == q.ami( q.am("IA=="))[0]) // space
{
if ( ( k ) >= rr_selector.len )
{
break;
}
k++;
}
j = k;
if ( o > 1 ) // CSS selector is a comma-separated list
{
i = k;
return o; // return number of selectors
}
if ( rr_selector.b[j] == q.ami( q.am("Cg=="))[0])
{
j++;
}
selectorBytes.Clear();
while ( j <= j_end )
{
selectorBytes.Add(rr_selector.b[j++]);
}
selector.Clear();
selector.Add(selectorBytes);
if ( selector.len == 0)
{
return 0;
}
return 1;
}
/// <summary>
/// yparser->parse_selector
/// </summary>
private void ParseSelector( ByteClass css, ref int i, int end, ByteClass selector )
{
var c = i;
selector.Clear();
while (( IsSpaceByte(css.b[c])) ) // space
{
c++;
}
for ( ; c < end; c++ )
{
if (( css.b[ c ] == q.ami( q.am("LA=="))[0]) || ( css.b[ c ] == q.ami( q.am("ew=="))[0]) || ( css.b[ c ] == q.ami( q.am("IA=="))[0]) )
break;
selector.Add(css.b[ c ]);
}
if (( css.b[ c ] == q.ami( q.am("LA=="))[0]) || ( css.b[ c ] == q.ami( q.am("IA=="))[0]) )
{
c++;
}
i = c;
}
private int ResolveSelectorTag( ByteClass selector, CSSstyles style )
{
var i = 0;
var j = 0;
var prefix = new ByteClass();
if (GetTagFrombyteClass(selector, ref style.styleStruct.tagName,
			ref style.styleStruct.tagType))
{
selector.Clear();
}
j = selector.len;
prefix.Clear();
for ( i = 0; i < j; i++ )
{
if ( ( selector.b[ i ] == q.ami( q.am("Lg=="))[0]) || ( selector.b[ i ] == q.ami( q.am("Iw=="))[0]) ) // is this a class or an identifier?
{
if ( prefix.IndexOf( q.am("RABJAFYA") ) != -1 )
{
style.styleStruct.tagName = eTagName.div;
} else if ( prefix.IndexOf(q.am("UwBQAEEATgA=")) != -1 )
{
style.styleStruct.tagName = eTagName.span;
} else if ( prefix.IndexOf(q.am("QgBPAEQAWQA=")) != -1 )
{
style.styleStruct.tagName = eTagName.body;
} else if ( prefix.IndexOf(q.am("UAA=")) != -1 )
{
style.styleStruct.tagName = eTagName.p;
} else if ( prefix.IndexOf(q.am("RQBNAA==")) != -1 )
{
style.styleStruct.tagName = eTagName.em;
} else if ( prefix.IndexOf(q.am("RgBPAE4AVAA=")) != -1 )
{
style.styleStruct.tagName = eTagName.font;
} else if ( prefix.IndexOf(q.am("VABEAA==")) != -1 )
{
style.styleStruct.tagName = eTagName.td;
} else if ( prefix.IndexOf(q.am("VABSAA==")) != -1 )
{
style.styleStruct.tagName = eTagName.tr;
} else if ( prefix.IndexOf(q.am("VABBAEIATABFAA==")) != -1 )
{
style.styleStruct.tagName = eTagName.table;
} else if ( prefix.IndexOf(q.am("VQBMAA==")) != -1 )
{
style.styleStruct.tagName = eTagName.ul;
} else if ( prefix.IndexOf(q.am("TwBMAA==")) != -1 )
{
style.styleStruct.tagName = eTagName.ol;
} else if ( prefix.IndexOf(q.am("SAAxAA==")) != -1 )
{
style.styleStruct.tagName = eTagName.h1;
} else if ( prefix.IndexOf(q.am("SAAyAA==")) != -1 )
{
style.styleStruct.tagName = eTagName.h2;
} else if ( prefix.IndexOf(q.am("SAAzAA==")) != -1 )
{
style.styleStruct.tagName = eTagName.h3;
} else if ( prefix.IndexOf(q.am("SAA0AA==")) != -1 )
{
style.styleStruct.tagName = eTagName.h4;
} else if ( prefix.IndexOf(q.am("SAA1AA==")) != -1 )
{
style.styleStruct.tagName = eTagName.h5;
} else if ( prefix.IndexOf(q.am("SAA2AA==")) != -1 )
{
style.styleStruct.tagName = eTagName.h6;
} else if ( prefix.IndexOf(q.am("SABSAA==")) != -1 )
{
style.styleStruct.tagName = eTagName.hr;
} else if ( prefix.IndexOf(q.am("QgBSAA==")) != -1 )
{
style.styleStruct.tagName = eTagName.br;
} else if ( prefix.IndexOf(q.am("QwBJAFQARQA=")) != -1 )
{
style.styleStruct.tagName = eTagName.cite;
}
prefix.Clear();
prefix.Add(selector);
style.name.Clear();
style.name.Add(prefix, i + 1);
break;
}
prefix.Add(selector.b[i]);
}
return 0;
}
private void ParseStyleSheet( CSS_params cssParams, ByteClass css, ArrayList firstList, ArrayList secondList, ref HtmlFormatter formatter )
{
var i = 0;
var j = 0;
var k = 0;
var selectorPos = 0;
var l_multiselector_number = 0; // if selector like .classname, .classname ...
var parsePos = 0;
var selectorName = new ByteClass();
css.ByteToString();
cssParams.styles = 0;
for ( i = 0; i < css.len; i++ )
{
if (( css.b[ i ] == q.ami( q.am("ew=="))[0]) && ( j == 0 )) // {
{
selectorPos = i;
j++;
l_multiselector_number = FindSelector(css, ref selectorPos, selectorName);
}
if (( css.b[ i ] == q.ami( q.am("fQ=="))[0]) && ( j == 1 )) // }
{
if ( l_multiselector_number > 1 ) // if selector like .classname, .classname ...
{
cssParams.styles += l_multiselector_number;
}
else
{
cssParams.styles++;
}
j = 0;
l_multiselector_number = 0;
}
}
for ( i = 0; i < cssParams.styles; i++ )
{
var style = new CSSstyles();
ResetCssStyle(style);
cssParams.CSS_style.Add(style);
}
i = 0;
for ( ; i < css.len -1; i++ )
{
if (( css.b[ i ] == 47) && ( css.b[ i+1 ] == 42 ) ) // delete comments from style
{
for ( ; i < css.len - 1; i++ )
{
if ( ( css.b[ i ] == 42 ) && ( css.b[ i + 1 ] == 47 ) )
{
css.b[ i ] = 32;
css.b[ i + 1 ] = 32;
break;
}
css.b[ i ] = 32;
}
}
}
i = 0;
k = 0;
for ( ; i < css.len; i++ )
{
if ( k >= cssParams.styles )
{
break;
}
if ( css.b[ i ] == q.ami( q.am("ew=="))[0] )
{
l_multiselector_number = FindSelector(css, ref i, ((CSSstyles)cssParams.CSS_style[ k ]).name);
if ( l_multiselector_number > 0 ) // valid CSS selectors
{
if ( l_multiselector_number > 1 ) // if selector like .classname, .classname ...
{
ParseSelector( css, ref i, cssParams.buf_size, ((CSSstyles)cssParams.CSS_style[ k ]).name);
ResolveSelectorTag(((CSSstyles)cssParams.CSS_style[ k ]).name,
							(CSSstyles)cssParams.CSS_style[ k ] );
l_multiselector_number--;
selectorPos = i;
for ( ; ( css.b[ i ] != q.ami( q.am("ew=="))[0] ) && ( i < cssParams.buf_size ); i++ )
;
}
else
{
ResolveSelectorTag(((CSSstyles)cssParams.CSS_style[ k ]).name, (CSSstyles)cssParams.CSS_style[ k ]);
l_multiselector_number--;
}
parsePos = i;
ParseCssBlock(css, ref parsePos,
						cssParams.buf_size, (CSSstyles)cssParams.CSS_style[k ],
						ref formatter );
ParseCssProperties( css, ref i,
						cssParams.buf_size,
						(CSSstyles)cssParams.CSS_style[ k ],
						cssParams, firstList,
						secondList,
						ref formatter );
k++;
}
if ( l_multiselector_number > 0 ) // if selector like ".classname, .classname ..." - copy styles for each selector
{
for ( ; l_multiselector_number != 0; l_multiselector_number-- )
{
if ( k < cssParams.styles )
{
((CSSstyles)cssParams.CSS_style[ k - 1 ]).CopyCSS_styles((CSSstyles)cssParams.CSS_style[ k ]);
ParseSelector(css, ref selectorPos, cssParams.buf_size, ((CSSstyles)cssParams.CSS_style[k]).name);
ResolveSelectorTag(((CSSstyles)cssParams.CSS_style[k]).name, (CSSstyles)cssParams.CSS_style[k ]);
AddInheritedCssTag( (CSSstyles)cssParams.CSS_style[ k ], ref formatter );
k++;
}
}
}
}
}
}
private bool ApplyCssToTextFormat( TextFormat tf, ByteClass flags, CSSstyles style, CSS_params cssParams, ByteClass source, int offset, ByteClass output, ref Tag tag )
{
var fontIndex = 0;
var i = 0;
if ( (cssParams.pos.open == false) && ( flags.b[ 9/*css_absolute_pos_member*/] == 1 ) && (flags.b[10/*css_top_pos_member*/] == 1) && (flags.b[11/*css_left_pos_member*/] == 1) )
{
cssParams.pos.x = style.left *twipsPerPixel;
cssParams.pos.y = style.top *twipsPerPixel;
if ( iPageOrientation == ePageOrientation.Portrait)
{
cssParams.pos.w = portraitPageWidth;
}
else
{
cssParams.pos.w = landscapePageWidth;
}
cssParams.pos.w -= cssParams.pos.x;
cssParams.pos.h = 10*twipsPerPixel;
cssParams.pos.pos_open_str = q.am("ewBcAHAAYQByAGQAXABwAGwAYQBpAG4AXABwAG8AcwB4AA==")
				+ cssParams.pos.x+ q.am("") + cssParams.pos.w + q.am("XABhAGIAcwBoAA==") + cssParams.pos.h + q.am("IAA=");
cssParams.pos.pos_close_str = (q.am("XABwAGEAcgB9AA==")); // \par}
if ( cssParams.pos.open)
{
output.Add(cssParams.pos.pos_open_str);
}
}
if ((flags.b[14/*css_handle_page_break_before_member*/] == 1)
			&& (bPreservePageBreaks)) // if option "page-break before" is set
{
if (style.page_break_before == 1) // and tag has "page-break-before: always"
{
output.Add(q.am(""));
}
}
if ((flags.b[15/*css_page_break_after_member*/] == 1)
			&& (bPreservePageBreaks) )
{
tf.pageBreakAfter = true;
}
if ((flags.b[0/*css_font_family_member*/] == 1) && bPreserveFontFace)
{
fontIndex = style.font_family;
if ( ( fontIndex >= 0 ) && ( fontIndex < maxStyleSheetFonts) )
{
tf.fontFamily = fontIndex + 2;
}
}
if (( flags.b[ 1/*css_color_member*/] == 1)
			&& ( bPreserveFontColor ) )
{
tf.fontColor = style.color + 3;
}
if ( flags.b[2/*css_font_weight_member*/] == 1)
{
if ( style.font_weight == 1)
{
tf.bold = true;
}
if ( style.font_weight == 0)
{
tf.bold = false;
}
}
if ((flags.b[ 3/*css_font_size_member*/] == 1) && ( bPreserveFontSize ) )
{
tf.fontSize = style.font_size/2;
}
if ((flags.b[4/*css_text_align_member*/] == 1) && ( bPreserveAlignment ))
{
if (style.text_align == (int)'l')
{
tf.align = eAlign.Left;
}
else if (style.text_align == (int)'r')
{
tf.align = eAlign.Right;
}
else if (style.text_align == (int)'c')
{
tf.align = eAlign.Center;
}
else if (style.text_align == (int)'j')
{
tf.align = eAlign.Justify;
}
}
if ((flags.b[5/*css_font_style_member*/] == 1) && (style.font_style == (int)'i') )
{
tf.italic = true;
}
if ( flags.b[ 6/*css_margin_top_member*/] == 1)
{
tf.sa = style.margin_top;
}
if (( flags.b[17/*css_margin_bottom_member*/] == 1) )
{
tf.sb = style.margin_bottom;
}
if (( flags.b[19/*css_margin_left_member*/] == 1) )
{
tf.li = style.margin_left;
}
if (( flags.b[20/*css_margin_right_member*/] == 1) )
{
tf.ri = style.margin_right;
}
if (( flags.b[ 7/*css_background_color_member*/] == 1)
			&& ( bPreserveBackgroundColor) && ( tag.tagName != eTagName.td) // do not set background-color if this is table
			&& ( tag.tagName != eTagName.th)
			&& ( tag.tagName != eTagName.tr) && ( tag.tagName != eTagName.table))
{
tf.bgColor = style.background_color + 3;
}
if ( flags.b[12/*css_text_decoration_member*/] == 1)
{
if ( style.text_decoration == (int)'u' ) // < underline
{
tf.underline = true;
}
if ( style.text_decoration == (int)'n' ) // < none
{
tf.underline = false;
}
if ( style.text_decoration == (int)'s' ) // < strikethrough
{
tf.strike = true;
}
cssParams.underline++;
if ( cssParams.underline <= 0)
{
cssParams.underline = 1;
}
}
if ( flags.b[13/*css_vertical_align_member*/] == 1)
{
if ( style.vertical_align == (int)'b' ) // < subscript
{
tf.sub = true;
}
if ( style.vertical_align == (int)'r' ) // < superscript
{
tf.super = true;
}
cssParams.vertical_align++;
if ( cssParams.vertical_align <= 0)
{
cssParams.vertical_align = 1;
}
}
if ( flags.b[21/*css_text_indent_member*/] == 1)
{
tf.fi = style.text_indent;
}
for ( i = 0; i < tag.Styles.Count; i++ )
{
if ( ( ( Att ) tag.Styles[ i ]).valueType == eValueType.Align )
{
if ( ( (Att)tag.Styles[ i ])
					.value != null)
{
tf.align = (eAlign)((Att)tag.Styles[ i ]).value;
}
}
}
return true;
}
		#endregion
}
}
