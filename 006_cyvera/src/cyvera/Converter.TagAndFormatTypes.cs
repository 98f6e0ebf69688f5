using System;
using cyvera;
using System.Collections;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Drawing;


namespace cyvera
{
	public partial class Converter
	{
		public enum eListStyleSubType
		{
			LIST_STANDARD,
			LIST_NONE,
			LIST_UL_DISC,
			LIST_UL_CIRCLE,
			LIST_UL_SQUARE,
			LIST_OL_LOWER_ROMAN,
			LIST_OL_UPPER_ROMAN,
			LIST_OL_LOWER_ALPHA,
			LIST_OL_UPPER_ALPHA,
			LIST_OL_ARABIC
		}

		public enum eTagName
		{
			p, span, div, br, td, tr, th, thead, table, img, ul, ol, li, pre, font, h, h1, h2, h3, h4, h5, h6, em, b, i, strong, strike, sub, sup, s, u, hr,
			blockquote, center, a, body, textarea, cite, caption, undefined
		}

		public enum eAlign
		{
			Left, Right, Center, Justify, Top, Bottom, Undefined
		}

		public enum eCssStyleName
		{
            accelerator,              // = "accelerator"  
			azimuth,                  // = "azimuth" 
			background,               // = "background" 
			background_attachment,    // = "background-attachment" 
			background_color,         // = "background-color" 
			background_image,         // = "background-image" 
			background_position,      // = "background-position" 
			background_position_x,    // = "background-position-x" 
			background_position_y,    // = "background-position-y" 
			background_repeat,        // = "background-repeat" 
			behavior,                 // = "behavior" 
			border,                   // = "border" 
			border_bottom,            // = "border-bottom" 
			border_bottom_color,      // = "border-bottom-color" 
			border_bottom_style,      // = "border-bottom-style" 
			border_bottom_width,      // = "border-bottom-width" 
			border_collapse,          // = "border-collapse" 
			border_color,             // = "border-color" 
			border_left,              // = "border-left" 
			border_left_color,        // = "border-left-color" 
			border_left_style,        // = "border-left-style" 
			border_left_width,        // = "border-left-width" 
			border_right,             // = "border-right" 
			border_right_color,       // = "border-right-color" 
			border_right_style,       // = "border-right-style" 
			border_right_width,       // = "border-right-width" 
			border_spacing,           // = "border-spacing" 
			border_style,             // = "border-style" 
			border_top,               // = "border-top" 
			border_top_color,         //= "border-top-color" 
			border_top_style,         // = "border-top-style" 
			border_top_width,         // = "border-top-width" 
			border_width,             // = "border-width" 
			bottom,                   // = "bottom" 
			caption_side,             // = "caption-side" 
			clear,                    // = "clear" 
			clip,                     // = "clip" 
			color,                    // = "color" 
			content,                  // = "content" 
			counter_increment,        // = "counter-increment" 
			counter_reset,            // = "counter-reset" 
			cue,                      // = "cue" 
			cue_after,                // = "cue-after" 
			cue_before,               // = "cue-before" 
			cursor,                   // = "cursor" 
			direction,                // = "direction" 
			display,                  // = "display" 
			elevation,                // = "elevation" 
			empty_cells,              // = "empty-cells" 
			filter,                   // = "filter" 
			floatCss,                 //  = "float"
			font,                     // = "font" 
			font_family,              // = "font-family" 
			font_size,                // = "font-size" 
			font_size_adjust,         // = "font-size-adjust" 
			font_stretch,             // = "font-stretch" 
			font_style,               // = "font-style" 
			font_variant,             // = "font-variant" 
			font_weight,              // = "font-weight" 
			height,                   // = "height" 
			ime_mode,                 // = "ime-mode" 
			include_source,           // = "include-source" 
			layer_background_color,   // = "layer-background-color" 
			layer_background_image,   // = "layer-background-image" 
			layout_flow,              // = "layout-flow" 
			layout_grid,              // = "layout-grid" 
			layout_grid_char,         // = "layout-grid-char" 
			layout_grid_char_spacing, // = "layout-grid-char-spacing" 
			layout_grid_line,         // = "layout-grid-line" 
			layout_grid_mode,         // = "layout-grid-mode" 
			layout_grid_type,         // = "layout-grid-type" 
			left,                     // = "left" 
			letter_spacing,           // = "letter-spacing" 
			line_break,               // = "line-break" 
			line_height,              // = "line-height" 
			list_style,               // = "list-style" 
			list_style_image,         // = "list-style-image" 
			list_style_position,      // = "list-style-position" 
			list_style_type,          // = "list-style-type" 
			margin,                   // = "margin" 
			margin_bottom,            // = "margin-bottom" 
			margin_left,              // = "margin-left" 
			margin_right,             // = "margin-right" 
			margin_top,               // = "margin-top" 
			marker_offset,            // = "marker-offset" 
			marks,                    // = "marks"	 
			max_height,               // = "max-height" 
			max_width,                // = "max-width" 
			min_height,               // = "min-height" 
			min_width,                // = "min-width" 
			orphans,                  // = "orphans" 
			outline,                  // = "outline" 
			outline_color,            //= "outline-color" 
			outline_style,            // = "outline-style" 
			outline_width,            // = "outline-width" 
			overflow,                 // = "overflow" 
			overflow_X,               // = "overflow-X" 
			overflow_Y,               // = "overflow-Y" 
			padding,                  // = "padding" 
			padding_bottom,           // = "padding-bottom" 
			padding_left,             // = "padding-left" 
			padding_right,            // = "padding-right" 
			padding_top,              // = "padding-top" 
			page,                     // = "page" 
			page_break_after,         // = "page-break-after" 
			page_break_before,       //  = "page-break-before" 
			page_break_inside,       //  = "page-break-inside" 
			pause,                   //  = "pause" 
			pause_after,             //  = "pause-after" 
			pause_before,            //  = "pause-before" 
			pitch,                   //  = "pitch" 
			pitch_range,             //  = "pitch-range" 
			play_during,             //  = "play-during" 
			position,                //  = "position" 
			quotes,                  //  = "quotes" 
			_replace,                //  = "_replace" 
			richness,                //  = "richness" 
			right,                   //  = "right" 
			ruby_align,              //  = "ruby-align" 
			ruby_overhang,           //  = "ruby-overhang" 
			ruby_position,           //  = "ruby-position" 
			_set_link_source,        //  = "_set_link_source" 
			size,                    //  = "size" 
			speak,                   //  = "speak" 
			speak_header,            //  = "speak-header" 
			speak_numeral,           //  = "speak-numeral" 
			speak_punctuation,       //  = "speak-punctuation" 
			speech_rate,             //  = "speech-rate" 
			stress,                  //  = "stress" 
			scrollbar_arrow_color,   //  = "scrollbar-arrow-color" 
			scrollbar_base_color,    //  = "scrollbar-base-color" 
			scrollbar_dark_shadow_color, // = "scrollbar-dark-shadow-color" 
			scrollbar_face_color,    //  = "scrollbar-face-color" 
			scrollbar_highlight_color, // = "scrollbar-highlight-color" 
			scrollbar_shadow_color,  //  = "scrollbar-shadow-color" 
			scrollbar_3d_light_color, // = "scrollbar-3d-light-color" 
			scrollbar_track_color,   //  = "scrollbar-track-color" 
			table_layout,            //  = "table-layout" 
			text_align,              //  = "text-align" 
			text_align_last,         //  = "text-align-last" 
			text_decoration,         //  = "text-decoration" 
			text_indent,             //  = "text-indent" 
			text_justify,            //  = "text-justify" 
			text_overflow,           //  = "text-overflow" 
			text_shadow,             //  = "text-shadow" 
			text_transform,          //  = "text-transform" 
			text_autospace,          //  = "text-autospace" 
			text_kashida_space,      //  = "text-kashida-space" 
			text_underline_position, //  = "text-underline-position" 
			top,                      // = "top" 
			unicode_bidi,             // = "unicode-bidi" 
			_use_link_source,         // = "_use_link_source" 
			vertical_align,           // = "vertical-align" 
			visibility,               // = "visibility" 
			voice_family,             // = "voice-family" 
			volume,                   // = "volume" 
			white_space,              // = "white-space" 
			widows,                   // = "widows" 
			width,                    // = "width" 
			word_break,               // = "word-break" 
			word_spacing,             // = "word-spacing" 
			word_wrap,                // = "word-wrap" 
			writing_mode,             // = "writing-mode" 
			z_index,                  // = "z-index" 
			zoom,                     // = "zoom" 
			Undefined
		}

        public enum eValueType
        {
            Numeric, Color, BgColor, BorderType, String, Align, Undefined
        }

        public enum eMeasurement
        {
            Pixel, Point, Twip, Percent, Undefined
        }

        public enum eParseType
        {
            All, Html40, Css, Xaml
        }

        public enum eTagType
        {
            Opening, Closing, Undefined, Comments, Single
        }

        public enum eVisibility
        {
            Visible, Hidden, Undefined
        }

        public enum eCondition
        {
            Undefined, Opened, Cultivated, Closed
        }

        public enum eBorderType
        {
            None, Hidden, Dotted, Dashed, Solid, Double, Groove, Ridge, Inset, Outset, Inherit, Unknown
        }



        public enum ePaintType
        {
            Complete,
            LeftRight,
            LeftTopRight,
            LeftBottomRight
        }

        public partial class HtmlFormatter
        {
            private int FindString(ByteClass line, int pos, ByteClass substr)
            {
                int substr_pos = 0;
                int start_pos = pos;
                bool stars = false;
                if (substr.len < 1)
                    return -1;
                while (pos < line.len)
                {
                    if (substr_pos >= substr.len && !stars)
                        break;
                    byte line_case = (byte)System.Char.ToLower((char)line.b[pos]);
                    if (line_case == (byte)(System.Char.ToLower((char)substr.b[substr_pos])))
                    {
                        if (stars && line_case != '*')
                            stars = false;
                    }
                    else if (substr.b[substr_pos] == '*')
                    {
                        stars = true;
                        if (substr.len - 1 == substr_pos)
                        {
                            substr_pos = substr.len;
                            break;
                        }
                    }
                    else if (!stars)
                    {
                        break;
                    }
                    else
                    {
                        while (pos < line.len)
                        {
                            line_case = (byte)System.Char.ToLower((char)line.b[pos]);
                            if (line_case == (byte)(System.Char.ToLower((char)substr.b[substr_pos])))
                            {
                                stars = false;
                                break;
                            }
                            pos++;
                        }
                    }
                    pos++;
                    substr_pos++;
                }
                if (substr_pos == 0 || substr_pos != substr.len)
                    return -1;
                return pos - start_pos;
            }

            private int RemoveTrailingString(ByteClass line, int num_of_symbols, string substr)
            {
                int num_of_rep = -1;
                int i = line.len - 1;
                ByteClass s = new ByteClass();
                s.Add(substr);
                for (; i > 0 && num_of_symbols > 0; i--, num_of_symbols--)
                    if (line.b[i] == s.b[0] && line.b[i + 1] == s.b[1])
                        if (FindSubstringEnd(line, i, i + s.len, s) > 0)
                        {
                            // Replace
                            for (int j = 0; i + j < line.len - s.len; j++)
                                line.b[i + j] = line.b[i + j + s.len];
                            line.len -= s.len;
                            num_of_rep = 0;
                            break;
                        }
                return num_of_rep;
            }
            private int FindSubstringEnd(ByteClass line, int pos, int max_pos, ByteClass substr)
            {
                int substr_pos = 0;
                bool flag = false;
                if (substr.len < 1)
                    return -1;
                while (pos < line.len && pos < max_pos)
                {
                    byte line_case = (byte)System.Char.ToLower((char)line.b[pos]);
                    if (line_case == (byte)(System.Char.ToLower((char)substr.b[0])) &&
                        (byte)System.Char.ToLower((char)substr.b[substr.len - 1]) == (byte)System.Char.ToLower((char)line.b[pos + substr.len - 1]))
                    {
                        flag = true;
                        for (substr_pos = 0; substr_pos < substr.len; substr_pos++)
                        {
                            if ((byte)System.Char.ToLower((char)substr.b[substr_pos]) != (byte)System.Char.ToLower((char)line.b[pos]))
                            {
                                flag = false;
                                break;
                            }
                            ++pos;
                        }
                    }
                    pos++;
                }
                if (flag)
                    return pos;
                return -1;
            }
        }

        public class Tag
        {
            public ByteClass Name;
            public string NameS;
            public ArrayList Atts;
            public ArrayList Styles;
            public eTagType tagType;
            public eTagName tagName;
            public ArrayList ArTags;
            public Tag	Parent;
            public eVisibility tagVisibility;

            public Tag()
            {
                Name = new ByteClass();
                NameS = "";
                Atts = new ArrayList();
                Styles = new ArrayList();
                ArTags = new ArrayList();
                tagType = eTagType.Undefined;
                tagName = eTagName.undefined;
                tagVisibility = eVisibility.Undefined;
                Parent = null;

            }

            public void Clear()
            {
                Name.Clear();
                NameS = "";
                Atts.Clear();
                Styles.Clear();
                ArTags.Clear();
                tagType = eTagType.Undefined;
                tagName = eTagName.undefined;
                tagVisibility = eVisibility.Undefined;
            }
        }
        public class Paragraph
        {
            public eAlign align;
            public eTagName tagName;
            public ArrayList paragraphs;
            public Paragraph()
            {
                align = eAlign.Left;
                tagName = eTagName.undefined;
                paragraphs = new ArrayList();
            }
        }
        public class TextFormat
        {
            // Font format
            public int		fontColor;
            public int		bgColor;
            public int		fontSize;
            public int      fontFamily;

            // Paragraph format
            public eAlign align;
            public int		sb;
            public int		sa;
            public int		li;
            public int		fi;
            public int		ri;

            public bool		bold;
            public bool		italic;
            public bool		underline;
            public bool		strike;
            public bool		super;
            public bool		sub;

            // HTML DOM TAG name
            public eTagName	tagName;
            public eCondition	tagCondition;

            // Page break
            public bool pageBreakAfter;

            public TextFormat()
            {
                // Font format
                this.fontColor			= 0;
                this.bgColor			= 0;
                this.fontSize			= 12;
                this.fontFamily			= 0;

                // Paragraph format
                this.align				= eAlign.Left;
                this.sb					= 0;
                this.sa					= 0;
                this.li					= 0;
                this.fi					= 0;
                this.ri					= 0;

                this.bold				= false;
                this.italic				= false;
                this.underline			= false;
                this.strike				= false;
                this.super				= false;
                this.sub				= false;

                // HTML DOM TAG name
                this.tagName			= eTagName.undefined;
                this.tagCondition		= eCondition.Undefined;

                // Page break
                this.pageBreakAfter = false;
            }

            public void Copy(TextFormat old)
            {
                // Font
                this.fontColor			= old.fontColor;
                this.bgColor			= old.bgColor;
                this.fontSize			= old.fontSize;
                this.fontFamily         = old.fontFamily;

                // Paragraph
                this.align				= old.align;
                this.sb					= old.sb;
                this.sa					= old.sa;
                this.li					= old.li;
                this.fi					= old.fi;
                this.ri					= old.ri;

                // Style
                this.bold				= old.bold;
                this.italic				= old.italic;
                this.underline			= old.underline;
                this.strike				= old.strike;
                this.super				= old.super;
                this.sub				= old.sub;
            }

            public void CopyParagraph(TextFormat old)
            {
                // Paragraph
                this.align				= old.align;

                // Style
                this.bold				= old.bold;
                this.italic				= old.italic;
                this.underline			= old.underline;
                this.strike				= old.strike;
                this.super				= old.super;
                this.sub				= old.sub;
            }

            public void FillDefault(TextFormatDefault def)
            {
                this.fontColor			= def.fontColor;
                this.bgColor			= def.bgColor;
                this.fontSize			= def.fontSize;
                this.fontFamily			= def.fontFamily;

                // Paragraph format
                this.align				= def.align;
                this.sb					= def.sb;
                this.sa					= def.sa;
                this.li					= def.li;
                this.fi					= def.fi;
                this.ri					= def.ri;

                // Style
                this.bold				= def.bold;
                this.italic				= def.italic;
                this.underline			= def.underline;
                this.strike				= def.strike;
                this.super				= def.super;
                this.sub				= def.sub;
            }
        }
        public class TextFormatDefault
        {

            public int		fontColor;
            public int		bgColor;
            public int		fontSize;
            public int      fontFamily;

            // Paragraph format
            public eAlign	align;
            public int		sb;
            public int		sa;
            public int		li;
            public int		fi;
            public int		ri;


            public bool		bold;
            public bool		italic;
            public bool		underline;
            public bool		strike;
            public bool		super;
            public bool		sub;

            public TextFormatDefault(int _fontSize, eAlign _align)
            {
                // Font format
                this.fontColor			= 0;
                this.bgColor			= 0;
                this.fontSize			= _fontSize;
                this.fontFamily			= 0;
                this.align				= _align;
                this.sb					= 100;
                this.sa					= 100;
                this.li					= 0;
                this.fi					= 0;
                this.ri					= 0;
                this.bold				= false;
                this.italic				= false;
                this.underline			= false;
                this.strike				= false;
                this.super				= false;
                this.sub				= false;
            }
        }
        public class position
        {
            public bool  open;
            public int x;
            public int y;
            public int w;
            public int h;
           
            public string  pos_open_str;
            public string  pos_close_str;
          

    } 	

}
}
