using System;
using System.Collections;
using System.IO;

namespace cyvera
{
  public partial class Converter
  {
    private bool ParseStyleBlock(Converter.CSS_params cssParams, int length, ByteClass source, ref int position)
    {
      int pos = position;
      int bufPos = 0;
      if (length <= 0)
        return false;
      if (source.b[pos] == 60 && source.b[pos + 1] == 115 && source.b[pos + 2] == 116 && source.b[pos + 3] == 121 && source.b[pos + 4] == 108 && source.b[pos + 5] == 101
        || source.b[pos] == 60 && source.b[pos + 1] == 83 && source.b[pos + 2] == 116 && source.b[pos + 3] == 121 && source.b[pos + 4] == 108 && source.b[pos + 5] == 101
        || source.b[pos] == 60 && source.b[pos + 1] == 83 && source.b[pos + 2] == 84 && source.b[pos + 3] == 89 && source.b[pos + 4] == 76 && source.b[pos + 5] == 69)
      {
        while (source.b[pos + 5] != 62 && pos < cssParams.buf_size + length)
          ++pos;
        pos += 6;
        bool found = false;
        bufPos = cssParams.buf_pos;
        while (!found && pos < cssParams.buf_size + length)
        {
          if (source.b[pos] == 60 && source.b[pos + 1] == 47 && source.b[pos + 2] == 115 && source.b[pos + 3] == 116 && source.b[pos + 4] == 121 && source.b[pos + 5] == 108 && source.b[pos + 6] == 101 && source.b[pos + 7] == 62
            || source.b[pos] == 60 && source.b[pos + 1] == 47 && source.b[pos + 2] == 83 && source.b[pos + 3] == 116 && source.b[pos + 4] == 121 && source.b[pos + 5] == 108 && source.b[pos + 6] == 101 && source.b[pos + 7] == 62
            || source.b[pos] == 60 && source.b[pos + 1] == 47 && source.b[pos + 2] == 83 && source.b[pos + 3] == 84 && source.b[pos + 4] == 89 && source.b[pos + 5] == 76 && source.b[pos + 6] == 69 && source.b[pos + 7] == 62)
          {
            found = true;
          }
          else
          {
            cssParams.buf.Add(source.b[pos]);
            ++bufPos;
            ++pos;
          }
        }
        pos += 7;
      }
      cssParams.buf_size += length;
      cssParams.buf_pos = bufPos;
      cssParams.use = true;
      position = pos;
      return true;
    }

    private bool LoadExternalCss(Converter.CSS_params cssParams)
    {
      string text = "";
      string fileName = cssParams.file_name.ByteToString();
      bool isUrl = false;
      if (fileName.Length > 6 && (fileName[0] == 'h' || fileName[0] == 'H') && (fileName[1] == 't' || fileName[1] == 'T') && (fileName[2] == 't' || fileName[2] == 'T') && (fileName[3] == 'p' || fileName[3] == 'P') && fileName[4] == ':' && fileName[5] == '/' && fileName[6] == '/' || fileName.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
        isUrl = true;
      try
      {
        if (isUrl)
        {
          text = this.DownloadPageText(fileName);
        }
        else
        {
          StreamReader reader = File.OpenText(fileName);
          text = reader.ReadToEnd();
          reader.Close();
        }
        cssParams.buf.Add(text);
      }
      catch
      {
        return false;
      }
      cssParams.buf_size = cssParams.buf.len;
      cssParams.buf_pos += text.Length - 1;
      cssParams.use = true;
      return true;
    }

    private bool CopyStyles(Converter.Tag source, ref Converter.Tag target)
    {
      for (int index = 0; index < source.Styles.Count; ++index)
        target.Styles.Add(source.Styles[index]);
      return true;
    }

    private bool AddInheritedCssTag(Converter.CSSstyles style, ref Converter.HtmlFormatter formatter)
    {
      Converter.Tag tag = new Converter.Tag();
      tag.Name.Add(style.name);
      tag.NameS = style.name.ByteToString();
      tag.tagName = style.styleStruct.tagName;
      if (formatter.css.Count < 1)
        return false;
      this.CopyStyles((Converter.Tag) formatter.css[formatter.css.Count - 1], ref tag);
      formatter.css.Add(tag);
      return true;
    }

    private bool ParseCssBlock(ByteClass source, ref int position, int end, Converter.CSSstyles style, ref Converter.HtmlFormatter formatter)
    {
      ByteClass bcCssValue = new ByteClass();
      int pos = position;
      bool bMinus = false;
      for (; position < end; ++position)
      {
        if (source.b[position] == 125)
        {
          end = position;
          break;
        }
      }
      while (source.b[pos] == 123)
        ++pos;
      Converter.Tag tag = new Converter.Tag();
      tag.Name.Add(style.name);
      tag.NameS = style.name.ByteToString();
      tag.tagName = style.styleStruct.tagName;
      while (pos < end && source.b[pos] != 125)
      {
        this.ReadToken(source, ref pos, end, bcCssValue, -1111, bMinus);
        if (pos < source.len - 1)
        {
          for (; source.b[pos] == 58 || source.b[pos] == 59 || source.b[pos] >= 0 && source.b[pos] <= 32 && pos < source.len - 1; ++pos)
            ;
        }
        ByteClass bcCssAttr = new ByteClass();
        this.ParseStyleAttribute(bcCssValue, bcCssAttr, source, ref pos, ref tag, Converter.eParseType.Css, ref formatter);
      }
      formatter.css.Add(tag);
      return true;
    }

    private bool ParseCssProperties(ByteClass source, ref int position, int end, Converter.CSSstyles style, Converter.CSS_params cssParams, System.Collections.ArrayList fontList, System.Collections.ArrayList colorList, ref Converter.HtmlFormatter formatter)
    {
      ByteClass bcCssValue = new ByteClass();
      int pos = position;
      bool hasStyles = false;
      bool bMinus = false;
      for (; position < end; ++position)
      {
        if (source.b[position] == 125)
        {
          end = position;
          break;
        }
      }
      while (source.b[pos] == 123)
        ++pos;
      while (pos < end && source.b[pos] != 125)
      {
        this.ReadToken(source, ref pos, end, bcCssValue, -1111, bMinus);
        if (pos < source.len - 1)
        {
          for (; source.b[pos] == 58 || source.b[pos] == 59 || source.b[pos] >= 0 && source.b[pos] <= 32 && pos < source.len - 1; ++pos)
            ;
        }
        if (bcCssValue.byteCmpi((string) cssParams.names[0]) == 0)
        {
          this.ReadToken(source, ref pos, end, bcCssValue, -1111, true);
          int index = 0;
          bool found = false;
          for (; index < cssParams.font_list_num && index < this.maxStyleSheetFonts; ++index)
          {
            if (bcCssValue.byteCmpi((string) fontList[index]) == 0)
            {
              found = true;
              break;
            }
          }
          if (!found)
          {
            fontList.Add(bcCssValue.ByteToString());
            style.ablaze.b[0] = 1;
            style.font_family = (byte) cssParams.font_list_num;
            cssParams.font_list_num++;
          }
          else
          {
            style.ablaze.b[0] = 1;
            style.font_family = (byte) index;
          }
        }
        else if (bcCssValue.byteCmpi((string) cssParams.names[1]) == 0)
        {
          this.ReadColorValue(source, ref pos, end, bcCssValue);
          pos += bcCssValue.len;
          int index = 0;
          bool found = false;
          for (; index < cssParams.color_list_num && index < this.maxStyleSheetColors; ++index)
          {
            if (bcCssValue.byteCmpi(colorList[index].ToString()) == 0)
            {
              found = true;
              break;
            }
          }
          if (!found)
          {
            colorList.Add(bcCssValue.ByteToString());
            bcCssValue.Clear();
            style.ablaze.b[1] = 1;
            style.color = (byte) cssParams.color_list_num;
            cssParams.color_list_num++;
          }
          else
          {
            style.ablaze.b[1] = 1;
            style.color = (byte) index;
          }
        }
        else if (bcCssValue.byteCmpi((string) cssParams.names[2]) == 0)
        {
          this.ReadToken(source, ref pos, end, bcCssValue, -1111, bMinus);
          if (bcCssValue.byteCmpi(q.am("YgBvAGwAZAA=")) == 0)
          {
            style.ablaze.b[2] = 1;
            style.font_weight = 1;
          }
          if (bcCssValue.byteCmpi(q.am("")) == 0)
          {
            style.ablaze.b[2] = 1;
            style.font_weight = 0;
          }
        }
        else if (bcCssValue.byteCmpi((string) cssParams.names[3]) == 0)
        {
          this.ReadLowerNumber(source, ref pos, end, bcCssValue, -1111);
          double size = this.LeadingNumber(bcCssValue);
          if (bcCssValue.IndexOfBegin(q.am("cAB4AA==")) != -1)
            size /= 1.29;
          else if (bcCssValue.IndexOfBegin(q.am("ZQBtAA==")) != -1)
            size *= 12.0;
          else if (bcCssValue.byteCmp(q.am("eAB4AC0AcwBtAGEAbABsAA==")) == 0)
            size = 8.0;
          else if (bcCssValue.byteCmp(q.am("")) == 0)
            size = 10.0;
          else if (bcCssValue.byteCmp(q.am("")) == 0)
            size = 12.0;
          else if (bcCssValue.byteCmp(q.am("")) == 0)
            size = 14.0;
          else if (bcCssValue.byteCmp(q.am("")) == 0)
            size = 18.0;
          else if (bcCssValue.byteCmp(q.am("")) == 0)
            size = 24.0;
          else if (bcCssValue.byteCmp(q.am("")) == 0)
            size = 36.0;
          else if (bcCssValue.IndexOfBegin(q.am("JQA=")) != -1)
            size = size * 12.0 / 100.0;
          if (size > this.minFontSize && size < this.maxFontSize)
          {
            size = Math.Round(size, 1);
            style.ablaze.b[3] = 1;
            style.font_size = (int) (size * 2.0);
          }
        }
        else if (bcCssValue.byteCmpi((string) cssParams.names[4]) == 0 || bcCssValue.byteCmpi(q.am("")) == 0)
        {
          this.ReadLowerNumber(source, ref pos, end, bcCssValue, -1111);
          if (bcCssValue.b[0] == 108 || bcCssValue.b[0] == 114 || bcCssValue.b[0] == 99 || bcCssValue.b[0] == 106)
          {
            style.ablaze.b[4] = 1;
            style.text_align = bcCssValue.b[0];
          }
        }
        else if (bcCssValue.byteCmpi((string) cssParams.names[5]) == 0)
        {
          this.ReadToken(source, ref pos, end, bcCssValue, -1111, bMinus);
          if (bcCssValue.byteCmpi(q.am("aQB0AGEAbABpAGMA")) == 0)
          {
            style.ablaze.b[5] = 1;
            style.font_style = 105;
          }
        }
        else if (bcCssValue.byteCmpi((string) cssParams.names[7]) == 0 || bcCssValue.byteCmpi(q.am("YgBhAGMAawBnAHIAbwB1AG4AZAA=")) == 0)
        {
          if (this.ReadColorValue(source, ref pos, end, bcCssValue))
          {
            pos += bcCssValue.len;
            int index = 0;
            bool found = false;
            for (; index < cssParams.color_list_num && index < this.maxStyleSheetColors; ++index)
            {
              if (bcCssValue.byteCmpi(colorList[index].ToString()) == 0)
              {
                found = true;
                break;
              }
            }
            if (!found)
            {
              colorList.Add(bcCssValue.ByteToString());
              bcCssValue.Clear();
              style.ablaze.b[7] = 1;
              style.background_color = (byte) cssParams.color_list_num;
              cssParams.color_list_num++;
            }
            else
            {
              style.ablaze.b[7] = 1;
              style.background_color = (byte) index;
            }
          }
        }
        else if (bcCssValue.byteCmpi((string) cssParams.names[8]) == 0)
        {
          bool previousRead = true;
          bool lastRead = true;
          for (int count = 0; (previousRead || lastRead) && count < 10; ++count)
          {
            this.ReadToken(source, ref pos, end, bcCssValue, -1111, bMinus);
            previousRead = lastRead;
            lastRead = bcCssValue.b[0] != 0;
            if (bcCssValue.byteCmpi(q.am("aQB0AGEAbABpAGMA")) == 0)
            {
              style.ablaze.b[5] = 1;
              style.font_style = 105;
            }
            if (bcCssValue.byteCmpi(q.am("YgBvAGwAZAA=")) == 0)
            {
              style.ablaze.b[2] = 1;
              style.font_weight = 1;
            }
            if (bcCssValue.IndexOfBegin(q.am("cAB4AA==")) != -1)
            {
              double size = this.LeadingNumber(bcCssValue);
              size = (int) (size * 0.75);
              if (size > this.minFontSize && size < this.maxFontSize)
              {
                style.ablaze.b[3] = 1;
                style.font_size = (int) (size * 2.0);
              }
            }
            if (bcCssValue.IndexOfBegin(q.am("cAB0AA==")) != -1)
            {
              double size = this.LeadingNumber(bcCssValue);
              if (size > this.minFontSize && size < this.maxFontSize)
              {
                style.ablaze.b[3] = 1;
                style.font_size = (int) (size * 2.0);
              }
            }
            if (bcCssValue.byteCmpi((string) cssParams.names[1]) == 0)
            {
              for (; source.b[pos] == 58 || source.b[pos] == 32; ++pos)
                ;
              this.ReadColorValue(source, ref pos, end, bcCssValue);
              pos += bcCssValue.len;
              int index = 0;
              bool found = false;
              for (; index < cssParams.color_list_num && index < this.maxStyleSheetColors; ++index)
              {
                if (bcCssValue.byteCmpi(colorList[index].ToString()) == 0)
                {
                  found = true;
                  break;
                }
              }
              if (!found)
              {
                colorList.Add(bcCssValue.ByteToString());
                bcCssValue.Clear();
                style.ablaze.b[1] = 1;
                style.color = (byte) cssParams.color_list_num;
                cssParams.color_list_num++;
              }
              else
              {
                style.ablaze.b[1] = 1;
                style.color = (byte) index;
              }
            }
          }
        }
        else if (bcCssValue.byteCmpi((string) cssParams.names[9]) == 0)
        {
          this.ReadLowerNumber(source, ref pos, end, bcCssValue, -1111);
          double number = (int) this.LeadingNumber(bcCssValue);
          if (number > 0.0)
          {
            style.ablaze.b[9] = 1;
            style.top = (int) number;
          }
        }
        else if (bcCssValue.byteCmpi((string) cssParams.names[10]) == 0)
        {
          this.ReadLowerNumber(source, ref pos, end, bcCssValue, -1111);
          double number = (int) this.LeadingNumber(bcCssValue);
          if (number > 0.0)
          {
            style.ablaze.b[10] = 1;
            style.left = (int) number;
          }
        }
        else if (bcCssValue.byteCmpi((string) cssParams.names[11]) == 0)
        {
          this.ReadLowerNumber(source, ref pos, end, bcCssValue, -1111);
          double number = (int) this.LeadingNumber(bcCssValue);
          if (number > 0.0)
          {
            style.ablaze.b[11] = 1;
            style.width = (int) number;
            if (bcCssValue.IndexOf(q.am("JQA=")) != -1)
              style.width_in_percent = true;
            else
              style.width_in_percent = false;
          }
        }
        else if (bcCssValue.byteCmpi((string) cssParams.names[12]) == 0)
        {
          this.ReadToken(source, ref pos, end, bcCssValue, -1111, bMinus);
          if (bcCssValue.byteCmpi(q.am("dQBuAGQAZQByAGwAaQBuAGUA")) == 0)
          {
            style.ablaze.b[12] = 1;
            style.text_decoration = 117;
          }
          if (bcCssValue.byteCmpi(q.am("bgBvAG4AZQA=")) == 0)
          {
            style.ablaze.b[12] = 1;
            style.text_decoration = 110;
          }
          if (bcCssValue.byteCmpi(q.am("")) == 0)
          {
            style.ablaze.b[12] = 1;
            style.text_decoration = 115;
          }
        }
        else if (bcCssValue.byteCmpi((string) cssParams.names[13]) == 0)
        {
          this.ReadToken(source, ref pos, end, bcCssValue, -1111, bMinus);
          if (bcCssValue.byteCmpi(q.am("cwB1AGIA")) == 0)
          {
            style.ablaze.b[13] = 1;
            style.vertical_align = 98;
          }
          if (bcCssValue.byteCmpi(q.am("cwB1AHAAZQByAA==")) == 0)
          {
            style.ablaze.b[13] = 1;
            style.vertical_align = 114;
          }
        }
        else if (bcCssValue.byteCmpi((string) cssParams.names[14]) == 0)
        {
          this.ReadToken(source, ref pos, end, bcCssValue, -1111, bMinus);
          if (bcCssValue.byteCmpi(q.am("YQB2AG8AaQBkAA==")) == 0)
          {
            style.ablaze.b[14] = 1;
            style.page_break_before = 0;
          }
          else if (bcCssValue.len > 0)
          {
            style.ablaze.b[14] = 1;
            style.page_break_before = 1;
          }
        }
        else if (bcCssValue.byteCmpi((string) cssParams.names[15]) == 0)
        {
          this.ReadToken(source, ref pos, end, bcCssValue, -1111, bMinus);
          if (bcCssValue.byteCmpi(q.am("YQB2AG8AaQBkAA==")) == 0)
          {
            style.ablaze.b[15] = 1;
            style.page_break_after = 0;
          }
          else if (bcCssValue.len > 0)
          {
            style.ablaze.b[15] = 1;
            style.page_break_after = 1;
          }
        }
        else if (bcCssValue.byteCmpi((string) cssParams.names[16]) == 0)
        {
          this.ReadToken(source, ref pos, end, bcCssValue, -1111, bMinus);
          if (bcCssValue.byteCmpi(q.am("bgBvAG4AZQA=")) == 0)
          {
            style.ablaze.b[16] = 1;
            style.list_style_type = Converter.eListStyleSubType.LIST_NONE;
          }
          else if (bcCssValue.byteCmpi(q.am("ZABpAHMAYwA=")) == 0)
          {
            style.ablaze.b[16] = 1;
            style.list_style_type = Converter.eListStyleSubType.LIST_UL_DISC;
          }
          else if (bcCssValue.byteCmpi(q.am("YwBpAHIAYwBsAGUA")) == 0)
          {
            style.ablaze.b[16] = 1;
            style.list_style_type = Converter.eListStyleSubType.LIST_UL_CIRCLE;
          }
          else if (bcCssValue.byteCmpi(q.am("cwBxAHUAYQByAGUA")) == 0)
          {
            style.ablaze.b[16] = 1;
            style.list_style_type = Converter.eListStyleSubType.LIST_UL_SQUARE;
          }
          else if (bcCssValue.byteCmpi(q.am("bABvAHcAZQByAC0AcgBvAG0AYQBuAA==")) == 0)
          {
            style.ablaze.b[16] = 1;
            style.list_style_type = Converter.eListStyleSubType.LIST_OL_LOWER_ROMAN;
          }
          else if (bcCssValue.byteCmpi(q.am("dQBwAHAAZQByAC0AcgBvAG0AYQBuAA==")) == 0)
          {
            style.ablaze.b[16] = 1;
            style.list_style_type = Converter.eListStyleSubType.LIST_OL_UPPER_ROMAN;
          }
          else if (bcCssValue.byteCmpi(q.am("")) == 0)
          {
            style.ablaze.b[16] = 1;
            style.list_style_type = Converter.eListStyleSubType.LIST_OL_LOWER_ALPHA;
          }
          else if (bcCssValue.byteCmpi(q.am("dQBwAHAAZQByAC0AYQBsAHAAaABhAA==")) == 0)
          {
            style.ablaze.b[16] = 1;
            style.list_style_type = Converter.eListStyleSubType.LIST_OL_UPPER_ALPHA;
          }
          else if (bcCssValue.byteCmpi(q.am("YQByAGEAYgBpAGMA")) == 0)
          {
            style.ablaze.b[16] = 1;
            style.list_style_type = Converter.eListStyleSubType.LIST_OL_ARABIC;
          }
        }
        else if (bcCssValue.byteCmpi(q.am("")) == 0)
        {
          int marginTop = 0;
          int marginRight = 0;
          int marginBottom = 0;
          int marginLeft = 0;
          this.ReadLowerNumber(source, ref pos, end, bcCssValue, -1111);
          if (bcCssValue.len != 0)
          {
            marginTop = (int) this.LengthInTwips(bcCssValue);
            ++pos;
            this.ReadLowerNumber(source, ref pos, end, bcCssValue, -1111);
            if (bcCssValue.len != 0)
            {
              marginRight = (int) this.LengthInTwips(bcCssValue);
            }
            else
            {
              style.ablaze.b[6] = 1;
              style.margin_top = marginTop;
              style.ablaze.b[20] = 1;
              style.margin_right = marginTop;
              style.ablaze.b[17] = 1;
              style.margin_bottom = marginTop;
              style.ablaze.b[19] = 1;
              style.margin_left = marginTop;
              continue;
            }
            this.ReadLowerNumber(source, ref pos, end, bcCssValue, -1111);
            if (bcCssValue.len != 0)
            {
              marginBottom = (int) this.LengthInTwips(bcCssValue);
            }
            else
            {
              style.ablaze.b[6] = 1;
              style.margin_top = marginTop;
              style.ablaze.b[17] = 1;
              style.margin_bottom = marginTop;
              style.ablaze.b[20] = 1;
              style.margin_right = marginRight;
              style.ablaze.b[19] = 1;
              style.margin_left = marginRight;
              continue;
            }
            this.ReadLowerNumber(source, ref pos, end, bcCssValue, -1111);
            if (bcCssValue.len != 0)
            {
              marginLeft = (int) this.LengthInTwips(bcCssValue);
            }
            else
            {
              style.ablaze.b[6] = 1;
              style.margin_top = marginTop;
              style.ablaze.b[20] = 1;
              style.margin_right = marginRight;
              style.ablaze.b[19] = 1;
              style.margin_left = marginRight;
              style.ablaze.b[17] = 1;
              style.margin_bottom = marginBottom;
              continue;
            }
            style.ablaze.b[6] = 1;
            style.margin_top = marginTop;
            style.ablaze.b[20] = 1;
            style.margin_right = marginRight;
            style.ablaze.b[17] = 1;
            style.margin_bottom = marginBottom;
            style.ablaze.b[19] = 1;
            style.margin_left = marginLeft;
          }
        }
        else if (bcCssValue.byteCmpi((string) cssParams.names[6]) == 0)
        {
          this.ReadLowerNumber(source, ref pos, end, bcCssValue, -1111);
          int number = (int) this.LengthInTwips(bcCssValue);
          style.ablaze.b[6] = 1;
          style.margin_top = number;
        }
        else if (bcCssValue.byteCmpi((string) cssParams.names[17]) == 0)
        {
          this.ReadLowerNumber(source, ref pos, end, bcCssValue, -1111);
          int number = (int) this.LengthInTwips(bcCssValue);
          style.ablaze.b[17] = 1;
          style.margin_bottom = number;
        }
        else if (bcCssValue.byteCmpi((string) cssParams.names[19]) == 0)
        {
          this.ReadLowerNumber(source, ref pos, end, bcCssValue, -1111);
          int number = (int) this.LengthInTwips(bcCssValue);
          style.ablaze.b[19] = 1;
          style.margin_left = number;
        }
        else if (bcCssValue.byteCmpi((string) cssParams.names[20]) == 0)
        {
          this.ReadLowerNumber(source, ref pos, end, bcCssValue, -1111);
          int number = (int) this.LengthInTwips(bcCssValue);
          style.ablaze.b[20] = 1;
          style.margin_right = number;
        }
        else if (bcCssValue.byteCmpi((string) cssParams.names[18]) == 0)
        {
          this.ReadLowerNumber(source, ref pos, end, bcCssValue, this.WEjHCOIFLj);
          if (bcCssValue.IndexOfBegin(q.am("")) != 0)
          {
            style.ablaze.b[18] = 1;
            style.border = 7777;
          }
          else
          {
            double number = this.LeadingNumber(bcCssValue);
            if (number > 0.0)
            {
              style.ablaze.b[18] = 1;
              style.border = 7777;
            }
          }
        }
        else if (bcCssValue.byteCmpi((string) cssParams.names[21]) == 0)
        {
          this.ReadLowerNumber(source, ref pos, end, bcCssValue, -1111);
          int number = (int) this.LengthInTwips(bcCssValue);
          style.ablaze.b[21] = 1;
          style.text_indent = number;
        }
        else if (bcCssValue.byteCmpi(q.am("")) == 0)
        {
          bMinus = true;
          while ((source.b[pos] == 58 || source.b[pos] == 32 || source.b[pos] == 61) && pos < end)
            ++pos;
        }
      }
      position = pos;
      for (int index = 0; index < this.cssFlagCount; ++index)
      {
        if (style.ablaze.b[index] == 1)
        {
          hasStyles = true;
          break;
        }
      }
      return hasStyles;
    }

    private bool SetNumericAtt(string name, ref Converter.Tag tag, ref Converter.Att att, ByteClass value, Converter.eParseType parseType)
    {
      att.nameBC.Add(name);
      this.GetCssStyleFromByteClass(att.nameBC, ref att.name, ref att.valueType);
      att.nameS = name;
      att.valueBC.Add(value);
      att.valueS = value.ByteToString();
      float number = (int) this.LeadingNumber(value);
      if (number > 0f)
      {
        att.valueFloat = number;
        if (value.IndexOf(q.am("JQA=")) != -1)
        {
          att.valueMeasure = Converter.eMeasurement.Percent;
        }
        else
        {
          att.valueFloat = this.LengthInPixels(value);
          att.valueMeasure = Converter.eMeasurement.Pixel;
        }
      }
      if (parseType == Converter.eParseType.Css)
        tag.Styles.Add(att);
      else
        tag.Atts.Add(att);
      return true;
    }

    private bool SetColorAtt(string name, ref Converter.Tag tag, ref Converter.Att att, ByteClass value, Converter.eParseType parseType)
    {
      att.nameBC.Add(name);
      this.GetCssStyleFromByteClass(att.nameBC, ref att.name, ref att.valueType);
      att.nameS = name;
      int index = 0;
      ByteClass bcStr = new ByteClass();
      this.ReadColorValue(value, ref index, value.len, bcStr);
      att.valueBC.Add(bcStr);
      att.valueS = bcStr.ByteToString();
      if (parseType == Converter.eParseType.Css)
        tag.Styles.Add(att);
      else
        tag.Atts.Add(att);
      return true;
    }

    private bool AddNumericAtt(string name, ByteClass source, ref int position, ByteClass value, ref Converter.Tag tag, bool readNext, Converter.eParseType parseType)
    {
      if (readNext)
        this.ReadLowerNumber(source, ref position, source.len, value, -1111);
      if (value.len == 0)
        return false;
      Converter.Att att = new Converter.Att();
      this.SetNumericAtt(name, ref tag, ref att, value, parseType);
      return true;
    }

    private bool ParseBorderShorthand(string name, ByteClass source, ref int position, ByteClass value, ref Converter.Tag tag, bool readNext, Converter.eParseType parseType)
    {
      if (readNext)
        this.ReadLowerNumber(source, ref position, source.len, value, -1111);
      Converter.eValueType eValueType = this.GetValueType(value);
      switch (eValueType)
      {
        case Converter.eValueType.Numeric:
          this.AddNumericAtt((name + q.am("")).ToLower(), source, ref position, value, ref tag, false, parseType);
          this.ReadLowerNumber(source, ref position, source.len, value, -1111);
          eValueType = this.GetValueType(value);
          if (eValueType == Converter.eValueType.BorderType)
          {
            this.AddStringAtt((name + q.am("")).ToLower(), source, ref position, value, ref tag, false, parseType);
            this.AddColorAtt((name + q.am("")).ToLower(), source, ref position, value, ref tag, true, parseType);
          }
          else
          {
            this.AddColorAtt((name + q.am("")).ToLower(), source, ref position, value, ref tag, false, parseType);
            this.AddStringAtt((name + q.am("")).ToLower(), source, ref position, value, ref tag, true, parseType);
          }
          break;
        case Converter.eValueType.BorderType:
          this.AddStringAtt((name + q.am("")).ToLower(), source, ref position, value, ref tag, false, parseType);
          this.ReadLowerNumber(source, ref position, source.len, value, -1111);
          eValueType = this.GetValueType(value);
          if (eValueType == Converter.eValueType.Numeric)
          {
            this.AddNumericAtt((name + q.am("")).ToLower(), source, ref position, value, ref tag, false, parseType);
            this.AddColorAtt((name + q.am("")).ToLower(), source, ref position, value, ref tag, true, parseType);
          }
          else
          {
            this.AddColorAtt((name + q.am("")).ToLower(), source, ref position, value, ref tag, false, parseType);
            this.AddNumericAtt((name + q.am("")).ToLower(), source, ref position, value, ref tag, true, parseType);
          }
          break;
        default:
          this.AddColorAtt((name + q.am("")).ToLower(), source, ref position, value, ref tag, false, parseType);
          this.ReadLowerNumber(source, ref position, source.len, value, -1111);
          eValueType = this.GetValueType(value);
          if (eValueType == Converter.eValueType.Numeric)
          {
            this.AddNumericAtt((name + q.am("")).ToLower(), source, ref position, value, ref tag, false, parseType);
            this.AddStringAtt((name + q.am("")).ToLower(), source, ref position, value, ref tag, true, parseType);
          }
          else
          {
            this.AddStringAtt((name + q.am("")).ToLower(), source, ref position, value, ref tag, false, parseType);
            this.AddNumericAtt((name + q.am("")).ToLower(), source, ref position, value, ref tag, true, parseType);
          }
          break;
      }
      return true;
    }

    private bool AddValueAtt(string name, ByteClass source, ref int position, ByteClass value, ref Converter.Tag tag, bool readNext, Converter.eParseType parseType)
    {
      if (readNext)
        this.ReadLowerNumber(source, ref position, source.len, value, -1111);
      if (value.len == 0)
        return false;
      Converter.Att att = new Converter.Att();
      att.nameBC.Add(name);
      this.GetCssStyleFromByteClass(att.nameBC, ref att.name, ref att.valueType);
      att.nameS = name;
      att.valueBC.Add(value);
      att.value = this.GetAlignFromByteClass(att.valueBC);
      att.valueS = value.ByteToString();
      if (parseType == Converter.eParseType.Css)
        tag.Styles.Add(att);
      else
        tag.Atts.Add(att);
      return true;
    }

    private System.Collections.ArrayList ParseBoxValues(ByteClass source, ref int position)
    {
      System.Collections.ArrayList values = new System.Collections.ArrayList();
      ByteClass number = new ByteClass();
      ByteClass top = new ByteClass();
      ByteClass right = new ByteClass();
      ByteClass bottom = new ByteClass();
      ByteClass left = new ByteClass();
      this.ReadLowerNumber(source, ref position, source.len, number, -1111);
      if (number.len != 0)
        top.Add(number);
      else
        return values;
      this.ReadLowerNumber(source, ref position, source.len, number, -1111);
      if (number.len != 0)
        right.Add(number);
      else
        return new System.Collections.ArrayList()
        {
          top,
          top,
          top,
          top
        };
      this.ReadLowerNumber(source, ref position, source.len, number, -1111);
      if (number.len != 0)
        bottom.Add(number);
      else
        return new System.Collections.ArrayList()
        {
          top,
          right,
          top,
          right
        };
      this.ReadLowerNumber(source, ref position, source.len, number, -1111);
      if (number.len != 0)
        left.Add(number);
      else
        return new System.Collections.ArrayList()
        {
          top,
          right,
          bottom,
          right
        };
      return new System.Collections.ArrayList()
      {
        top,
        right,
        bottom,
        left
      };
    }

    private bool AddStringAtt(string name, ByteClass source, ref int position, ByteClass value, ref Converter.Tag tag, bool readNext, Converter.eParseType parseType)
    {
      if (readNext)
        this.ReadLowerNumber(source, ref position, source.len, value, -1111);
      if (value.len == 0)
        return false;
      Converter.Att att = new Converter.Att();
      att.nameBC.Add(name);
      this.GetCssStyleFromByteClass(att.nameBC, ref att.name, ref att.valueType);
      att.nameS = name;
      att.valueBC.Add(value);
      att.valueS = value.ByteToString();
      if (parseType == Converter.eParseType.Css)
        tag.Styles.Add(att);
      else
        tag.Atts.Add(att);
      return true;
    }

    private Converter.eValueType GetValueType(ByteClass value)
    {
      if (value.len <= 0)
        return Converter.eValueType.String;
      if (value.b[0] >= 48 && value.b[0] <= 57)
        return Converter.eValueType.Numeric;
      return this.ParseBorderType(value.ByteToString().ToLower()) != Converter.eBorderType.Unknown ? Converter.eValueType.BorderType : Converter.eValueType.Color;
    }

    private bool AddColorAtt(string name, ByteClass source, ref int position, ByteClass value, ref Converter.Tag tag, bool readNext, Converter.eParseType parseType)
    {
      if (readNext)
        this.ReadLowerPhrase(source, ref position, source.len, value, -1111);
      if (value.len == 0)
        return false;
      Converter.Att att = new Converter.Att();
      this.SetColorAtt(name, ref tag, ref att, value, parseType);
      return true;
    }
  }
}
