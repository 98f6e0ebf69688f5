using System.Collections;
using System;

namespace cyvera 
{
public partial class Converter
{

		#region XAML style
private bool ApplyTagStyles( HtmlFormatter formatter, bool pushFormat, eTagName tagName, ByteClass source, int offset, ByteClass output, CSS_params cssParams, ArrayList firstList, ArrayList secondList, Tag tag, TextFormat pureFormat )
{
TextFormat tf = null;
if ( pushFormat )
{
tf = new TextFormat();
if ( formatter.textFormats.Count > 0 )
{
tf.Copy((TextFormat)formatter.textFormats[formatter.textFormats.Count - 1]);
}
else
{
tf.FillDefault(formatter.defTf);
}
formatter.textFormats.Add( tf );
}
else
{
tf = (TextFormat)formatter.textFormats[formatter.textFormats.Count - 1];
}
tf.tagName = tagName;
pureFormat.tagName = tagName;
 
formatter.textFormatsPure.Add( pureFormat );
var i = 0;
var flagIndex = 0;
var alignValue = new ByteClass(20);
var inlineStyle = new ByteClass();
var p = 0;

inlineStyle.Clear();
cssParams.style_name.Clear();
cssParams.found = false;
for ( i = 0; i < tag.Atts.Count; i++ )
{
if ( ByteClassTextCmpi(((Att)tag.Atts[ i ]).nameBC, q.am("")))
{
inlineStyle.Add(((Att)tag.Atts[ i ]).valueBC.ByteToString());
}
if ( ByteClassTextCmpi(((Att)tag.Atts[ i ]).nameBC, q.am("YwBsAGEAcwBzAA=="))) // class
{
cssParams.style_name.Clear();
cssParams.style_name.Add(((Att)tag.Atts[ i ]).valueBC.ByteToString());
if ( cssParams.style_name.len > 0)
{
cssParams.found = true;
}
}
if ( ByteClassTextCmpi(((Att)tag.Atts[ i ]).nameBC, q.am("")))
{
cssParams.style_name.Clear();
cssParams.style_name.Add(((Att)tag.Atts[ i ]).valueBC.ByteToString());
if ( cssParams.style_name.len > 0)
{
cssParams.found = true;
}
}
if ( ( ByteClassTextCmpi(((Att)tag.Atts[ i ]).nameBC, q.am("")) )
				&& ( tag.tagName != eTagName.table ) ) // not table
{
alignValue.Clear();
alignValue.Add(((Att)tag.Atts[ i ]).valueBC.ByteToString());
if ( alignValue.byteCmpi( q.am("") ) == 0 )
{
tf.align = eAlign.Center;
}
else if ( alignValue.byteCmpi( q.am("")) == 0 )
{
tf.align = eAlign.Center;
}
else if ( alignValue.byteCmpi( q.am("bABlAGYAdAA=")) == 0 ) // left
{
tf.align = eAlign.Left;
}
else if ( alignValue.byteCmpi( q.am("")) == 0 )
{
tf.align = eAlign.Right;
}
else if ( alignValue.byteCmpi( q.am("agB1AHMAdABpAGYAeQA=")) == 0 )
{
tf.align = eAlign.Justify;
}
}
}
 
for ( i = 0; i < cssParams.styles; i++ )
{
if (( ((CSSstyles)cssParams.CSS_style[ i ]).name.len == 0 ) &&
				( ((CSSstyles)cssParams.CSS_style[ i ]).styleStruct.tagName != eTagName.undefined) &&
				( ((CSSstyles)cssParams.CSS_style[ i ]).styleStruct.tagName == tagName))
{
ApplyCssToTextFormat(tf, ((CSSstyles)cssParams.CSS_style[ i ]).ablaze,
					(CSSstyles)cssParams.CSS_style[ i ], cssParams, source, offset, output, ref tag );
break;
}
}

int spacePos;
if ( cssParams.found)
{
spacePos = 0;
if (( spacePos = cssParams.style_name.IndexOfBegin(q.am("IAA="))) > 0 ) // " "
{
cssParams.style_name.len = spacePos;
}
cssParams.found = false;
for ( i = 0; i < cssParams.styles; i++ ) // for h1,h2,h3... => style="class = "classname"
{
if ( ((CSSstyles)cssParams.CSS_style[ i ]).name.byteCmp(cssParams.style_name ) == 0)
{
if (( ((CSSstyles)cssParams.CSS_style[ i ]).styleStruct.tagName == tagName ) ||
					( ((CSSstyles)cssParams.CSS_style[ i ]).styleStruct.tagName == eTagName.undefined ))
{
cssParams.found = true;
break;
}
}
}
if ( cssParams.found)
{
flagIndex = 0;
for ( ; flagIndex < cssFlagCount; flagIndex++ )
{
cssParams.ablaze.b[ flagIndex ] = ((CSSstyles)cssParams.CSS_style[ i ]).ablaze.b[ flagIndex ];
}
ApplyCssToTextFormat(tf, cssParams.ablaze, (CSSstyles)cssParams.CSS_style[ i ],
					cssParams, source, offset, output, ref tag );
}
}

var inlineCss = new CSSstyles();
ResetCssStyle( inlineCss );

if (ParseCssProperties(inlineStyle, ref p, inlineStyle.len,
				inlineCss, cssParams, firstList, secondList, ref formatter )) // parse "style=..."
{
ApplyCssToTextFormat(tf,inlineCss.ablaze, inlineCss,
					cssParams, source, offset, output, ref tag );
}
return cssParams.found;
}
private void MergeCssStyles( CSSstyles target, CSSstyles source )
{
if (source.ablaze.b[0/*css_font_family_member*/] == 1)
{
target.ablaze.b[0/*css_font_family_member*/] = 1;
target.font_family = source.font_family;
}
if (source.ablaze.b[1/*css_color_member*/] == 1)
{
target.ablaze.b[1/*css_color_member*/] = 1;
target.color = source.color;
}
if (source.ablaze.b[2/*css_font_weight_member*/] == 1)
{
target.ablaze.b[2/*css_font_weight_member*/] = 1;
target.font_weight = source.font_weight;
}
if (source.ablaze.b[3/*css_font_size_member*/] == 1)
{
target.ablaze.b[3/*css_font_size_member*/] = 1;
target.font_size = source.font_size;
}
if (source.ablaze.b[4/*css_text_align_member*/] == 1)
{
target.ablaze.b[4/*css_text_align_member*/] = 1;
target.text_align = source.text_align;
}
if (source.ablaze.b[5/*css_font_style_member*/] == 1)
{
target.ablaze.b[5/*css_font_style_member*/] = 1;
target.font_style = source.font_style;
}
if (source.ablaze.b[6/*css_margin_top_member*/] == 1)
{
target.ablaze.b[6/*css_margin_top_member*/] = 1;
target.margin_top = source.margin_top;
}
if (source.ablaze.b[7/*css_background_color_member*/] == 1)
{
target.ablaze.b[7/*css_background_color_member*/] = 1;
target.background_color = source.background_color;
}
if (source.ablaze.b[12/*css_text_decoration_member*/] == 1)
{
target.ablaze.b[12/*css_text_decoration_member*/] = 1;
target.text_decoration = source.text_decoration;
}
if (source.ablaze.b[17/*css_margin_bottom_member*/] == 1)
{
target.ablaze.b[17/*css_margin_bottom_member*/] = 1;
target.margin_bottom = source.margin_bottom;
}
}
		#endregion
}
}
