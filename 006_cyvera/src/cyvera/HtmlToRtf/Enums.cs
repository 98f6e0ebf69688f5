/*
 * Declares the shared enumerations for the HTML-to-RTF namespace, which name tags, attributes and
 * CSS properties, units, list and paint styles, and parse and output modes. The file has no logic.
 * Each enum takes default int values counted from zero in declaration order, so inserting or
 * reordering a member shifts the numeric value of every member after it.
 */
namespace cyvera.HtmlToRtf
{
	/// <summary>
	/// Members prefixed att follow HTML attribute names. The unprefixed members after them follow
	/// CSS property names, with hyphens written as underscores, so background_color stands for
	/// background-color.
	/// </summary>
	public enum eCssAndHtmlAtt
	{
		attStyle,
		attClass,
		attId,
		attAlign,
		attAlt,
		attColor,
		attHref,
		attBorder,
		attSrc,
		attHeight,
		attWidth,
		attSize,
		attSpan,
		attAbr,
		attAccept_charset,
		attAccept,
		attAccesskey,
		attAction,
		attAlink,
		attArchive,
		attAxis,
		attBackground,
		attBgcolor,
		attBordercolor,
		attCellpadding,
		attCellspacing,
		attCharAtt,
		attCharoff,
		attCharset,
		attChecked,
		attCite,
		attClassid,
		attClear,
		attCode,
		attCodebase,
		attCodetype,
		attCols,
		attColspan,
		attCompact,
		attContent,
		attCoords,
		attData,
		attDatetime,
		attDeclare,
		attDefer,
		attDir,
		attDisabled,
		attEnctype,
		attFace,
		attFor,
		attHreflang,
		attHspace,
		attHttp_equiv,
		attIsmap,
		attLabel,
		attLang,
		attLanguage,
		attLink,
		attName,
		attRel,
		attRowspan,
		attRules,
		attScope,
		attSelected,
		attShape,
		attSummary,
		attTarget,
		attTitle,
		attType,
		attValign,
		attValue,
		attVspace,
		/// <summary>
		/// From here on the members are CSS properties rather than HTML attributes.
		/// </summary>
		accelerator,
		azimuth,
		background,
		background_attachment,
		background_color,
		background_image,
		background_position,
		background_position_x,
		background_position_y,
		background_repeat,
		behavior,
		border,
		border_bottom,
		border_bottom_color,
		border_bottom_style,
		border_bottom_width,
		border_collapse,
		border_color,
		border_left,
		border_left_color,
		border_left_style,
		border_left_width,
		border_right,
		border_right_color,
		border_right_style,
		border_right_width,
		border_spacing,
		border_style,
		border_top,
		border_top_color,
		border_top_style,
		border_top_width,
		border_width,
		bottom,
		caption_side,
		clear,
		clip,
		color,
		content,
		counter_increment,
		counter_reset,
		cue,
		cue_after,
		cue_before,
		cursor,
		direction,
		display,
		elevation,
		empty_cells,
		filter,
		/// <summary>
		/// The CSS float property is spelled floatCss, since float is a C# keyword and cannot stand
		/// as a bare member name.
		/// </summary>
		floatCss,
		font,
		font_family,
		font_size,
		font_size_adjust,
		font_stretch,
		font_style,
		font_variant,
		font_weight,
		height,
		ime_mode,
		include_source,
		layer_background_color,
		layer_background_image,
		layout_flow,
		layout_grid,
		layout_grid_char,
		layout_grid_char_spacing,
		layout_grid_line,
		layout_grid_mode,
		layout_grid_type,
		left,
		letter_spacing,
		line_break,
		line_height,
		list_style,
		list_style_image,
		list_style_position,
		list_style_type,
		margin,
		margin_bottom,
		margin_left,
		margin_right,
		margin_top,
		marker_offset,
		marks,
		max_height,
		max_width,
		min_height,
		min_width,
		orphans,
		outline,
		outline_color,
		outline_style,
		outline_width,
		overflow,
		overflow_X,
		overflow_Y,
		padding,
		padding_bottom,
		padding_left,
		padding_right,
		padding_top,
		page,
		page_break_after,
		page_break_before,
		page_break_inside,
		pause,
		pause_after,
		pause_before,
		pitch,
		pitch_range,
		play_during,
		position,
		quotes,
		_replace,
		richness,
		right,
		ruby_align,
		ruby_overhang,
		ruby_position,
		_set_link_source,
		size,
		speak,
		speak_header,
		speak_numeral,
		speak_punctuation,
		speech_rate,
		stress,
		scrollbar_arrow_color,
		scrollbar_base_color,
		scrollbar_dark_shadow_color,
		scrollbar_face_color,
		scrollbar_highlight_color,
		scrollbar_shadow_color,
		scrollbar_3d_light_color,
		scrollbar_track_color,
		table_layout,
		text_align,
		text_align_last,
		text_decoration,
		text_indent,
		text_justify,
		text_overflow,
		text_shadow,
		text_transform,
		text_autospace,
		text_kashida_space,
		text_underline_position,
		top,
		unicode_bidi,
		_use_link_source,
		vertical_align,
		visibility,
		voice_family,
		volume,
		white_space,
		widows,
		width,
		word_break,
		word_spacing,
		word_wrap,
		writing_mode,
		z_index,
		zoom,
		/// <summary>
		/// Undefined is the last member, so any new member added after it gets a larger value than
		/// Undefined.
		/// </summary>
		Undefined
	}

	/// <summary>
	/// The two text directions, left-to-right and right-to-left, named as in the HTML dir
	/// attribute.
	/// </summary>
	public enum eDirection
	{
		ltr,
		rtl
	}

	/// <summary>
	/// Chooses between nothing, an HTML string and an RTF string.
	/// </summary>
	public enum eHFType
	{
		none,
		htmlString,
		rtfString
	}

	public enum eHtmlTagRemove
	{
		No,
		Yes,
		YesWithData
	}

	public enum eImageType
	{
		Jpeg,
		Png,
		Gif,
		Bmp
	}

	/// <summary>
	/// LIST_UL members name bullet shapes and LIST_OL members name numbering schemes (roman,
	/// alphabetic, arabic), each in lower and upper case where that applies.
	/// </summary>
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

	/// <summary>
	/// A twip is one twentieth of a point, the unit RTF uses for sizes, so 12 points equals 240
	/// twips.
	/// </summary>
	public enum eMeasurement
	{
		Pixel,
		Point,
		Twip,
		Percent,
		Undefined
	}

	/// <summary>
	/// Three output forms: plain text, RTF, and RTF with tables.
	/// </summary>
	public enum eOutputMode
	{
		Text,
		Rtf,
		Rtf_with_tables
	}

	/// <summary>
	/// Except Complete, each member names the edges it lists, for example LeftTopRight covers left,
	/// top and right but not bottom.
	/// </summary>
	public enum ePaintType
	{
		Complete,
		LeftRight,
		LeftTopRight,
		LeftBottomRight
	}

	public enum eParseType
	{
		All,
		Html40,
		Css
	}

	/// <summary>
	/// Members are lowercase, like the tag names. The numbering does not follow heading level: h
	/// comes before h1, and nobr sits between h2 and h3, so h1 to h6 do not form one contiguous
	/// range.
	/// </summary>
	public enum eTagName
	{
		p,
		span,
		div,
		dl,
		dd,
		dt,
		br,
		td,
		tr,
		th,
		thead,
		table,
		img,
		ul,
		ol,
		li,
		pre,
		font,
		h,
		h1,
		h2,
		nobr,
		h3,
		h4,
		h5,
		h6,
		em,
		b,
		i,
		input,
		strong,
		strike,
		sub,
		sup,
		s,
		u,
		hr,
		blockquote,
		center,
		a,
		body,
		textarea,
		cite,
		caption,
		colgroup,
		col,
		label,
		meta,
		undefined
	}

	public enum eTagType
	{
		Opening,
		Closing,
		Undefined,
		Comments,
		Single
	}

	/// <summary>
	/// FontStyleVariantWeight joins three font aspects that otherwise have members of their own.
	/// </summary>
	public enum eValueType
	{
		Numeric,
		Color,
		BgColor,
		BorderType,
		String,
		NullString,
		Align,
		FontSize,
		FontWeight,
		FontStyle,
		FontVariant,
		FontStyleVariantWeight,
		FontFamily,
		Undefined
	}

	public enum eVisibility
	{
		Visible,
		Hidden,
		Undefined
	}

	/// <summary>
	/// Two table kinds, normal and unclosed.
	/// </summary>
	public enum table_types
	{
		TABLE_NORMAL,
		TABLE_UNCLOSED
	}
}
