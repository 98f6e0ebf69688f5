using System;
using System.Collections;

namespace cyvera
{
	public partial class Converter
	{
		/// <summary>
		/// Style sheet state: the CSS text gathered from &lt;style&gt; blocks and linked files,
		/// the parsed rules and the property names that ParseCssProperties looks for.
		/// </summary>
		public class CSS_params
		{
			public ByteClass buf = new ByteClass();
			public int buf_pos;
			public int buf_size;
			public bool use;
			public ByteClass file_name = new ByteClass();
			public ArrayList CSS_style = new ArrayList();
			public int styles;
			public ByteClass style_name = new ByteClass();
			public bool found;
			public ByteClass ablaze = new ByteClass(css_members);
			public int font_list_num;
			public int color_list_num;
			public int underline;
			public int vertical_align;
			public position pos = new position();
			// names[n] is the property whose flag is ablaze.b[n]
			public ArrayList names = new ArrayList();

			public CSS_params()
			{
				eCssStyleName[] members = { eCssStyleName.font_family, eCssStyleName.color, eCssStyleName.font_weight,
					eCssStyleName.font_size, eCssStyleName.text_align, eCssStyleName.font_style, eCssStyleName.margin_top,
					eCssStyleName.background_color, eCssStyleName.font, eCssStyleName.top, eCssStyleName.left,
					eCssStyleName.width, eCssStyleName.text_decoration, eCssStyleName.vertical_align,
					eCssStyleName.page_break_before, eCssStyleName.page_break_after, eCssStyleName.list_style_type,
					eCssStyleName.margin_bottom, eCssStyleName.border, eCssStyleName.margin_left,
					eCssStyleName.margin_right, eCssStyleName.text_indent };
				for (int i = 0; i < members.Length; i++)
					names.Add(members[i].ToString().Replace('_', '-'));
			}
		}

		/// <summary>
		/// One CSS rule: its selector (name, styleStruct) and the values of the properties whose
		/// flag is set in ablaze.
		/// </summary>
		public class CSSstyles
		{
			public ByteClass name = new ByteClass();
			public Tag styleStruct = new Tag();
			public ByteClass ablaze = new ByteClass(css_members);
			public int font_family;
			public int color;
			public int font_weight;
			public int font_size;
			public int text_align;
			public int font_style;
			public int margin_top;
			public int margin_bottom;
			public int margin_left;
			public int margin_right;
			public int background_color;
			public int font;
			public int top;
			public int left;
			public int width;
			public bool width_in_percent;
			public int text_decoration;
			public int vertical_align;
			public int page_break_before;
			public int page_break_after;
			public eListStyleSubType list_style_type = eListStyleSubType.LIST_STANDARD;
			public int text_indent;
			public int border;

			public void CopyCSS_styles(CSSstyles target)
			{
				for (int i = 0; i < css_members; i++)
					target.ablaze.b[i] = ablaze.b[i];
				target.font_family = font_family;
				target.color = color;
				target.font_weight = font_weight;
				target.font_size = font_size;
				target.text_align = text_align;
				target.font_style = font_style;
				target.margin_top = margin_top;
				target.margin_bottom = margin_bottom;
				target.margin_left = margin_left;
				target.margin_right = margin_right;
				target.background_color = background_color;
				target.font = font;
				target.top = top;
				target.left = left;
				target.width = width;
				target.width_in_percent = width_in_percent;
				target.text_decoration = text_decoration;
				target.vertical_align = vertical_align;
				target.page_break_before = page_break_before;
				target.page_break_after = page_break_after;
				target.list_style_type = list_style_type;
				target.text_indent = text_indent;
				target.border = border;
			}
		}

		/// <summary>
		/// State of one level of (nested) HTML table: its size, the per-cell arrays and the open row and cell.
		/// </summary>
		public class nest_tables
		{
			public bool table;
			public bool table_border_visible;
			public table_params table_p = new table_params();
			public int table_level;
			public int tblen;
			public int td;
			public bool td_open;
			public int td_bg;
			public eAlign tdAlign = eAlign.Undefined;
			public eAlign[] tdAlignColgroup = new eAlign[max_columns];
			public int[] td_width = new int[max_columns];
			public int[] td_percent_width = new int[max_columns];
			public int td_up_columns;
			public int td_up_curcol;
			public int td_up_width;
			public bool tr_open;
			public int tr_cur;
			public int tr_bg;
			public eAlign trAlign = eAlign.Undefined;
			public int[,] table_array;
			public int[,] table_colspan;
			public int[,] table_rowspan;
			public int[,] table_images;
			public int[,] table_symbols;
			public int[,] table_width;
			public int[,] tableColumnBg;
			public int[,] table_valign;
			public int[,] table_borders;
			public int[,] table_map;
			public CHtmlToRtfTable tableObj = new CHtmlToRtfTable();
		}

		/// <summary>
		/// Page header or footer of the RTF document.
		/// </summary>
		public class CHeaderFooter
		{
		}

		public partial class HtmlFormatter
		{
			public ArrayList css = new ArrayList();
			public ArrayList textFormats = new ArrayList();
			public ArrayList textFormatsPure = new ArrayList();
			public TextFormatDefault defTf;
		}
	}
}
