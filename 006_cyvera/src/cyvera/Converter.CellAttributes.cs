using System;
using System.Collections;
using System.IO;

namespace cyvera
{
    public partial class Converter
    {
        private void SetEvenCellWidths(nest_tables table, int totalWidth)
        {
            for (int i = 0; i < table.td - 1; i++)
            {
                table.td_width[i] = totalWidth * (i + 1) / table.td;
            }
            table.td_width[table.td - 1] = totalWidth;
        }

        private void DumpTableMatrix(int[,] matrix, table_params tableParams, string caption)
        {
            StreamWriter writer = new StreamWriter(q.am("ZAA6AFwAdAByAGEAYwBlAC4AdAB4AHQA"), true);
            writer.WriteLine(caption);
            for (int i = 0; i < tableParams.rows; i++)
            {
                for (int j = 0; j < tableParams.cols + 1; j++)
                {
                    writer.Write(matrix[i, j].ToString() + q.am("IAA="));
                }
                writer.WriteLine();
            }
            writer.Close();
        }

        private void CalculateColumnWidths(int[] widths, int[] percentFlags, int count, int totalWidth, int mode, int overrideWidth)
        {
            int zeroCount = 0;
            int sum = 0;
            if (bPreserveTableWidth && count != 0)
            {
                if (mode == 1)
                {
                    if (overrideWidth > 0)
                    {
                        totalWidth = overrideWidth;
                    }
                    else
                    {
                        totalWidth = textWidthPixels;
                    }
                }
                for (int i = 0; i < count; i++)
                {
                    if (percentFlags[i] == 1)
                    {
                        widths[i] = widths[i] * totalWidth / 100;
                    }
                    sum += widths[i];
                    if (widths[i] == 0)
                    {
                        zeroCount++;
                    }
                }
                if (totalWidth >= sum && sum > 0)
                {
                    for (int j = 0; j < count; j++)
                    {
                        if (widths[j] == 0)
                        {
                            widths[j] = (totalWidth - sum) / zeroCount;
                            if (widths[j] == 0)
                            {
                                widths[j]++;
                            }
                        }
                    }
                    sum = 0;
                    for (int k = 0; k < count - 1; k++)
                    {
                        widths[k] = textWidthTwips * widths[k] / totalWidth;
                        sum += widths[k];
                        widths[k] = sum;
                    }
                    widths[count - 1] = textWidthTwips;
                    return;
                }
                if (count > 0)
                {
                    EvenColumnEdges(widths, count, textWidthTwips);
                    return;
                }
            }
            else if (count > 0)
            {
                EvenColumnEdges(widths, count, textWidthTwips);
            }
        }
        private int ParseCellAttributes(ByteClass html, int start, int end, ref int widthInPercent, ref int colSpan, ref int rowSpan, ArrayList colorNames, int colorCount, ref int backgroundColor, Converter.CSS_params cssParams, ref int verticalAlign, ref int horizontalAlign, ref int border)
        {
            int pos = 0;
            colSpan = 1;
            rowSpan = 1;
            int index = 0;
            ByteClass digits = new ByteClass(20);
            ByteClass colorName = new ByteClass(20);
            int width = -1;
            ByteClass className = new ByteClass(41);
            bool styleFound = false;
            if (backgroundColor != -1111)
            {
                backgroundColor = 0;
            }
            widthInPercent = 0;
            ByteClass alignValue = new ByteClass(31);
            if (verticalAlign != -1111)
            {
                verticalAlign = cellVAlignTop;
            }
            pos = start;
            while (html.b[pos] != 62 && pos < end)
            {
                if (IsSpaceByte(html.b[pos]) || html.b[pos] == 34 || html.b[pos] == 39 || html.b[pos] == 59)
                {
                    if (html.b[pos + 1] == 119 || html.b[pos + 1] == 87)
                    {
                        if (html.b[pos + 2] == 105 || html.b[pos + 2] == 73)
                        {
                            if (html.b[pos + 3] == 100 || html.b[pos + 3] == 68)
                            {
                                if (html.b[pos + 4] == 116 || html.b[pos + 4] == 84)
                                {
                                    if (html.b[pos + 5] == 104 || html.b[pos + 5] == 72)
                                    {
                                        pos += 4;
                                        while (html.b[pos] != 61 && html.b[pos] != 58)
                                        {
                                            if (html.b[pos] == 62)
                                            {
                                                return width;
                                            }
                                            pos++;
                                        }
                                        while (html.b[pos] < 48 || html.b[pos] > 57)
                                        {
                                            if (html.b[pos] == 62)
                                            {
                                                return width;
                                            }
                                            pos++;
                                        }
                                        index = 0;
                                        digits.Clear();
                                        while (html.b[pos] >= 48 && html.b[pos] <= 57)
                                        {
                                            if (html.b[pos] == 62)
                                            {
                                                return width;
                                            }
                                            digits.Add(html.b[pos]);
                                            pos++;
                                        }
                                        if (html.b[pos] == 37)
                                        {
                                            widthInPercent = 1;
                                        }
                                        width = digits.ByteToInt();
                                        digits.Clear();
                                        continue;
                                    }
                                }
                            }
                        }
                    }
                }
                if (html.b[pos] == 99 || html.b[pos] == 67)
                {
                    if (html.b[pos + 1] == 111 || html.b[pos + 1] == 79)
                    {
                        if (html.b[pos + 2] == 108 || html.b[pos + 2] == 76)
                        {
                            if (html.b[pos + 3] == 115 || html.b[pos + 3] == 83)
                            {
                                if (html.b[pos + 4] == 112 || html.b[pos + 4] == 80)
                                {
                                    if (html.b[pos + 5] == 97 || html.b[pos + 5] == 65)
                                    {
                                        if (html.b[pos + 6] == 110 || html.b[pos + 6] == 78)
                                        {
                                            pos += 6;
                                            while (html.b[pos] != 61)
                                            {
                                                if (html.b[pos] == 62)
                                                {
                                                    return width;
                                                }
                                                pos++;
                                            }
                                            while (html.b[pos] < 48 || html.b[pos] > 57)
                                            {
                                                if (html.b[pos] == 62)
                                                {
                                                    return width;
                                                }
                                                pos++;
                                            }
                                            index = 0;
                                            digits.Clear();
                                            while (html.b[pos] >= 48 && html.b[pos] <= 57)
                                            {
                                                if (html.b[pos] == 62)
                                                {
                                                    return width;
                                                }
                                                digits.Add(html.b[pos]);
                                                pos++;
                                            }
                                            colSpan = digits.ByteToInt();
                                            continue;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (html.b[pos] == 114 || html.b[pos] == 82)
                {
                    if (html.b[pos + 1] == 111 || html.b[pos + 1] == 79)
                    {
                        if (html.b[pos + 2] == 119 || html.b[pos + 2] == 87)
                        {
                            if (html.b[pos + 3] == 115 || html.b[pos + 3] == 83)
                            {
                                if (html.b[pos + 4] == 112 || html.b[pos + 4] == 80)
                                {
                                    if (html.b[pos + 5] == 97 || html.b[pos + 5] == 65)
                                    {
                                        if (html.b[pos + 6] == 110 || html.b[pos + 6] == 78)
                                        {
                                            pos += 6;
                                            while (html.b[pos] != 61)
                                            {
                                                if (html.b[pos] == 62)
                                                {
                                                    return width;
                                                }
                                                pos++;
                                            }
                                            while (html.b[pos] < 48 || html.b[pos] > 57)
                                            {
                                                if (html.b[pos] == 62)
                                                {
                                                    return width;
                                                }
                                                pos++;
                                            }
                                            index = 0;
                                            digits.Clear();
                                            while (html.b[pos] >= 48 && html.b[pos] <= 57)
                                            {
                                                if (html.b[pos] == 62)
                                                {
                                                    return width;
                                                }
                                                digits.Add(html.b[pos]);
                                                pos++;
                                            }
                                            rowSpan = digits.ByteToInt();
                                            digits.Clear();
                                            continue;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (html.b[pos] == 98 || html.b[pos] == 66)
                {
                    if (html.b[pos + 1] == 103 || html.b[pos + 1] == 71)
                    {
                        if (html.b[pos + 2] == 99 || html.b[pos + 2] == 67)
                        {
                            if (html.b[pos + 3] == 111 || html.b[pos + 3] == 79)
                            {
                                if (html.b[pos + 4] == 108 || html.b[pos + 4] == 76)
                                {
                                    if (html.b[pos + 5] == 111 || html.b[pos + 5] == 79)
                                    {
                                        if (html.b[pos + 6] == 114 || html.b[pos + 6] == 82)
                                        {
                                            if (html.b[pos + 7] == 61)
                                            {
                                                pos += 8;
                                                if (colorCount != -1111 && colorNames != null)
                                                {
                                                    colorName.Clear();
                                                    ReadColorValue(html, ref pos, end, colorName);
                                                    index = 0;
                                                    while (index < colorCount)
                                                    {
                                                        if (colorName.byteCmpi(colorNames[index].ToString()) == 0 && backgroundColor != -1111)
                                                        {
                                                            backgroundColor = index + 3;
                                                        }
                                                        index++;
                                                    }
                                                }
                                                continue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (html.b[pos] == 98 || html.b[pos] == 66)
                {
                    if (html.b[pos + 1] == 97 || html.b[pos + 1] == 65)
                    {
                        if (html.b[pos + 2] == 99 || html.b[pos + 2] == 67)
                        {
                            if (html.b[pos + 3] == 107 || html.b[pos + 3] == 75)
                            {
                                if (html.b[pos + 4] == 103 || html.b[pos + 4] == 71)
                                {
                                    if (html.b[pos + 5] == 114 || html.b[pos + 5] == 82)
                                    {
                                        if (html.b[pos + 6] == 111 || html.b[pos + 6] == 79)
                                        {
                                            if (html.b[pos + 7] == 117 || html.b[pos + 7] == 85)
                                            {
                                                if (html.b[pos + 8] == 110 || html.b[pos + 8] == 78)
                                                {
                                                    if (html.b[pos + 9] == 100 || html.b[pos + 9] == 68)
                                                    {
                                                        if (html.b[pos + 10] == 58)
                                                        {
                                                            pos += 11;
                                                            if (colorCount != -1111 && colorNames != null)
                                                            {
                                                                colorName.Clear();
                                                                ReadColorValue(html, ref pos, end, colorName);
                                                                index = 0;
                                                                while (index < colorCount)
                                                                {
                                                                    if (colorName.byteCmpi(colorNames[index].ToString()) == 0 && backgroundColor != -1111)
                                                                    {
                                                                        backgroundColor = index + 3;
                                                                    }
                                                                    index++;
                                                                }
                                                            }
                                                            continue;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (html.b[pos] == 98 || html.b[pos] == 66)
                {
                    if (html.b[pos + 1] == 97 || html.b[pos + 1] == 65)
                    {
                        if (html.b[pos + 2] == 99 || html.b[pos + 2] == 67)
                        {
                            if (html.b[pos + 3] == 107 || html.b[pos + 3] == 75)
                            {
                                if (html.b[pos + 4] == 103 || html.b[pos + 4] == 71)
                                {
                                    if (html.b[pos + 5] == 114 || html.b[pos + 5] == 82)
                                    {
                                        if (html.b[pos + 6] == 111 || html.b[pos + 6] == 79)
                                        {
                                            if (html.b[pos + 7] == 117 || html.b[pos + 7] == 85)
                                            {
                                                if (html.b[pos + 8] == 110 || html.b[pos + 8] == 78)
                                                {
                                                    if (html.b[pos + 9] == 100 || html.b[pos + 9] == 68)
                                                    {
                                                        if (html.b[pos + 10] == 45)
                                                        {
                                                            if (html.b[pos + 11] == 99 || html.b[pos + 11] == 67)
                                                            {
                                                                if (html.b[pos + 12] == 111 || html.b[pos + 12] == 79)
                                                                {
                                                                    if (html.b[pos + 13] == 108 || html.b[pos + 13] == 76)
                                                                    {
                                                                        if (html.b[pos + 14] == 111 || html.b[pos + 14] == 79)
                                                                        {
                                                                            if (html.b[pos + 15] == 114 || html.b[pos + 15] == 82)
                                                                            {
                                                                                if (html.b[pos + 16] == 58)
                                                                                {
                                                                                    pos += 17;
                                                                                    if (colorCount != -1111 && colorNames != null)
                                                                                    {
                                                                                        colorName.Clear();
                                                                                        ReadColorValue(html, ref pos, end, colorName);
                                                                                        index = 0;
                                                                                        while (index < colorCount)
                                                                                        {
                                                                                            if (colorName.byteCmpi(colorNames[index].ToString()) == 0 && backgroundColor != -1111)
                                                                                            {
                                                                                                backgroundColor = index + 3;
                                                                                            }
                                                                                            index++;
                                                                                        }
                                                                                    }
                                                                                    continue;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (html.b[pos] == 99 || html.b[pos] == 67)
                {
                    if (html.b[pos + 1] == 108 || html.b[pos + 1] == 76)
                    {
                        if (html.b[pos + 2] == 97 || html.b[pos + 2] == 65)
                        {
                            if (html.b[pos + 3] == 115 || html.b[pos + 3] == 83)
                            {
                                if (html.b[pos + 4] == 115 || html.b[pos + 4] == 83)
                                {
                                    if (html.b[pos + 5] == 61)
                                    {
                                        pos += 5;
                                        className.Clear();
                                        ReadValue(html, ref pos, end, className);
                                        if (className.len > 0)
                                        {
                                            styleFound = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (html.b[pos] == 105 || html.b[pos] == 73)
                {
                    if (html.b[pos + 1] == 100 || html.b[pos + 1] == 68)
                    {
                        if (html.b[pos + 2] == 61)
                        {
                            pos += 2;
                            className.Clear();
                            ReadValue(html, ref pos, end, className);
                            if (className.len > 0)
                            {
                                styleFound = true;
                            }
                        }
                    }
                }
                if (html.b[pos] == 118 || html.b[pos] == 86)
                {
                    if (html.b[pos + 1] == 97 || html.b[pos + 1] == 65)
                    {
                        if (html.b[pos + 2] == 108 || html.b[pos + 2] == 76)
                        {
                            if (html.b[pos + 3] == 105 || html.b[pos + 3] == 73)
                            {
                                if (html.b[pos + 4] == 103 || html.b[pos + 4] == 71)
                                {
                                    if (html.b[pos + 5] == 110 || html.b[pos + 5] == 78)
                                    {
                                        if (html.b[pos + 6] == 61)
                                        {
                                            pos += 7;
                                            alignValue.Clear();
                                            ReadValue(html, ref pos, end, alignValue);
                                            if (alignValue.len > 0 && verticalAlign != -1111)
                                            {
                                                if (alignValue.byteCmp(q.am("")) == 0)
                                                {
                                                    verticalAlign = cellVAlignCenter;
                                                }
                                                else if (alignValue.byteCmp(q.am("")) == 0)
                                                {
                                                    verticalAlign = cellVAlignCenter;
                                                }
                                                else if (alignValue.byteCmp(q.am("")) == 0)
                                                {
                                                    verticalAlign = cellVAlignBottom;
                                                }
                                                else
                                                {
                                                    verticalAlign = cellVAlignTop;
                                                }
                                            }
                                            continue;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (html.b[pos] == 97 || html.b[pos] == 65)
                {
                    if (html.b[pos + 1] == 108 || html.b[pos + 1] == 76)
                    {
                        if (html.b[pos + 2] == 105 || html.b[pos + 2] == 73)
                        {
                            if (html.b[pos + 3] == 103 || html.b[pos + 3] == 71)
                            {
                                if (html.b[pos + 4] == 110 || html.b[pos + 4] == 78)
                                {
                                    if (html.b[pos + 5] == 61)
                                    {
                                        pos += 6;
                                        alignValue.Clear();
                                        ReadValue(html, ref pos, end, alignValue);
                                        if (alignValue.len > 0 && horizontalAlign != -1111)
                                        {
                                            if (alignValue.byteCmp(q.am("")) == 0)
                                            {
                                                horizontalAlign = cellHAlignCenter;
                                            }
                                            else if (alignValue.byteCmp(q.am("")) == 0)
                                            {
                                                horizontalAlign = cellHAlignRight;
                                            }
                                        }
                                        continue;
                                    }
                                }
                            }
                        }
                    }
                }
                pos++;
            }
            if (cssParams != null)
            {
                if (styleFound)
                {
                    styleFound = false;
                    index = 0;
                    while (index < cssParams.styles)
                    {
                        if (className.byteCmp(((Converter.CSSstyles)cssParams.CSS_style[index]).name) == 0)
                        {
                            if (((Converter.CSSstyles)cssParams.CSS_style[index]).styleStruct.tagName == Converter.eTagName.td || ((Converter.CSSstyles)cssParams.CSS_style[index]).styleStruct.tagName == Converter.eTagName.undefined)
                            {
                                styleFound = true;
                                break;
                            }
                        }
                        index++;
                    }
                    if (styleFound)
                    {
                        if (((Converter.CSSstyles)cssParams.CSS_style[index]).ablaze.b[7] == 1 && backgroundColor != -1111)
                        {
                            backgroundColor = ((Converter.CSSstyles)cssParams.CSS_style[index]).background_color + 3;
                        }
                        if (((Converter.CSSstyles)cssParams.CSS_style[index]).ablaze.b[11] == 1)
                        {
                            width = ((Converter.CSSstyles)cssParams.CSS_style[index]).width;
                            if (((Converter.CSSstyles)cssParams.CSS_style[index]).width_in_percent)
                            {
                                widthInPercent = 1;
                            }
                        }
                        if (((Converter.CSSstyles)cssParams.CSS_style[index]).ablaze.b[18] == 1 && border != -1111)
                        {
                            border = ((Converter.CSSstyles)cssParams.CSS_style[index]).border;
                        }
                    }
                }
            }
            return width;
        }
        private void FormatListMarker(int number, ByteClass output, int style)
        {
            if (style == 7)
            {
                if (number < 1 || number > 26)
                {
                    number = 1;
                }
                output.Clear();
                output.Add((byte)(97 + number - 1));
                return;
            }
            if (style == 8)
            {
                if (number < 1 || number > 26)
                {
                    number = 1;
                }
                output.Clear();
                output.Add((byte)(number - 1 + 65));
                return;
            }
            if (style == 1)
            {
                output.Clear();
                return;
            }
            if (style == 5)
            {
                if (number < 1 || number > 20)
                {
                    number = 1;
                }
                output.Clear();
                int value = number;
                switch (value)
                {
                    case 1:
                        output.Add(q.am("aQA="));
                        return;
                    case 2:
                        output.Add(q.am(""));
                        return;
                    case 3:
                        output.Add(q.am(""));
                        return;
                    case 4:
                        output.Add(q.am("aQB2AA=="));
                        return;
                    case 5:
                        output.Add(q.am("dgA="));
                        return;
                    case 6:
                        output.Add(q.am(""));
                        return;
                    case 7:
                        output.Add(q.am(""));
                        return;
                    case 8:
                        output.Add(q.am(""));
                        return;
                    case 9:
                        output.Add(q.am("aQB4AA=="));
                        return;
                    case 10:
                        output.Add(q.am("eAA="));
                        return;
                    case 11:
                        output.Add(q.am(""));
                        return;
                    case 12:
                        output.Add(q.am(""));
                        return;
                    case 13:
                        output.Add(q.am(""));
                        return;
                    case 14:
                        output.Add(q.am("eABpAHYA"));
                        return;
                    case 15:
                        output.Add(q.am("eAB2AA=="));
                        return;
                    case 16:
                        output.Add(q.am(""));
                        return;
                    case 17:
                        output.Add(q.am("eAB2AGkAaQA="));
                        return;
                    case 18:
                        output.Add(q.am(""));
                        return;
                    case 19:
                        output.Add(q.am(""));
                        return;
                    case 20:
                        output.Add(q.am("eAB4AA=="));
                        return;
                    default:
                        return;
                }
            }
            else
            {
                if (style != 6)
                {
                    output.Clear();
                    output.Add(number.ToString());
                    return;
                }
                if (number < 1 || number > 20)
                {
                    number = 1;
                }
                output.Clear();
                int value = number;
                switch (value)
                {
                    case 1:
                        output.Add(q.am("SQA="));
                        return;
                    case 2:
                        output.Add(q.am("SQBJAA=="));
                        return;
                    case 3:
                        output.Add(q.am("SQBJAEkA"));
                        return;
                    case 4:
                        output.Add(q.am("SQBWAA=="));
                        return;
                    case 5:
                        output.Add(q.am("VgA="));
                        return;
                    case 6:
                        output.Add(q.am("VgBJAA=="));
                        return;
                    case 7:
                        output.Add(q.am("VgBJAEkA"));
                        return;
                    case 8:
                        output.Add(q.am("VgBJAEkASQA="));
                        return;
                    case 9:
                        output.Add(q.am("SQBYAA=="));
                        return;
                    case 10:
                        output.Add(q.am("WAA="));
                        return;
                    case 11:
                        output.Add(q.am("WABJAA=="));
                        return;
                    case 12:
                        output.Add(q.am("WABJAEkA"));
                        return;
                    case 13:
                        output.Add(q.am("WABJAEkASQA="));
                        return;
                    case 14:
                        output.Add(q.am("WABJAFYA"));
                        return;
                    case 15:
                        output.Add(q.am("WABWAA=="));
                        return;
                    case 16:
                        output.Add(q.am("WABWAEkA"));
                        return;
                    case 17:
                        output.Add(q.am("WABWAEkASQA="));
                        return;
                    case 18:
                        output.Add(q.am("WABWAEkASQBJAA=="));
                        return;
                    case 19:
                        output.Add(q.am("WABJAFgA"));
                        return;
                    case 20:
                        output.Add(q.am("WABYAA=="));
                        return;
                    default:
                        return;
                }
            }
        }
        private int ReadAttributeValue(ByteClass html, ref int position, ByteClass value)
        {
            int i = position;
            bool inSingleQuotes = false;
            bool inDoubleQuotes = false;
            value.Clear();
            for (; i < html.len; i++)
            {
                if (IsLetterByte(html.b[i]) || is_digit(html.b[i]))
                {
                    break;
                }
                if (html.b[i] == 39)
                {
                    inSingleQuotes = true;
                    i++;
                    break;
                }
                if (html.b[i] == 34)
                {
                    inDoubleQuotes = true;
                    i++;
                    break;
                }
                if (html.b[i] == 62)
                {
                    break;
                }
            }
            while (i < html.len)
            {
                if (((html.b[i] == 32 || html.b[i] == 61 || html.b[i] == 62 || html.b[i] == 39 || html.b[i] == 34) && !inSingleQuotes && !inDoubleQuotes) || (html.b[i] < 32 && !inSingleQuotes && !inDoubleQuotes) || (html.b[i] == 39 && inSingleQuotes) || (html.b[i] == 34 && inDoubleQuotes))
                {
                    break;
                }
                value.Add(html.b[i]);
                i++;
            }
            position = i;
            if (html.b[i] != 62)
            {
                return 0;
            }
            return -1;
        }
        private void ResetCssStyle(Converter.CSSstyles style)
        {
            for (int i = 0; i < cssFlagCount; i++)
            {
                style.ablaze.b[i] = 0;
            }
            style.name.Clear();
            style.font_family = 0;
            style.color = 0;
            style.font_weight = 0;
            style.font_size = 0;
            style.text_align = 0;
            style.font_style = 0;
            style.margin_top = 0;
            style.background_color = 0;
            style.font = 0;
            style.top = 0;
            style.left = 0;
            style.width = 0;
            style.text_decoration = 0;
            style.vertical_align = 0;
            style.page_break_before = 0;
            style.page_break_after = 0;
            style.list_style_type = Converter.eListStyleSubType.LIST_STANDARD;
            style.margin_bottom = 0;
            style.width_in_percent = false;
        }
        private bool IsRowOpen(ByteClass html, int start, int end)
        {
            int offset = 0;
            bool result = true;
            while (start + offset < html.len)
            {
                if (html.b[start + offset] == 60 && html.b[start + offset + 1] == 47 && (html.b[start + offset + 2] == 116 || html.b[start + offset + 2] == 84) && (html.b[start + offset + 3] == 114 || html.b[start + offset + 3] == 82) && html.b[start + offset + 4] == 62)
                {
                    result = false;
                    break;
                }
                if (html.b[start + offset] == 60 && html.b[start + offset + 1] == 47 && ((html.b[start + offset + 2] == 116 || html.b[start + offset + 2] == 84) && ((html.b[start + offset + 3] == 97 || html.b[start + offset + 3] == 65) && ((html.b[start + offset + 4] == 98 || html.b[start + offset + 4] == 66) && ((html.b[start + offset + 5] == 108 || html.b[start + offset + 5] == 76) && ((html.b[start + offset + 6] == 101 || html.b[start + offset + 6] == 69) && html.b[start + offset + 7] == 62))))))
                {
                    break;
                }
                offset++;
            }
            return result;
        }
        private bool HasRowBeforeCell(ByteClass html, int start, int end)
        {
            int offset = 0;
            bool result = false;
            while (start + offset < html.len)
            {
                if ((html.b[start + offset] == 60 && html.b[start + offset + 1] == 47 && ((html.b[start + offset + 2] == 116 || html.b[start + offset + 2] == 84) && ((html.b[start + offset + 3] == 97 || html.b[start + offset + 3] == 65) && ((html.b[start + offset + 4] == 98 || html.b[start + offset + 4] == 66) && ((html.b[start + offset + 5] == 108 || html.b[start + offset + 5] == 76) && ((html.b[start + offset + 6] == 101 || html.b[start + offset + 6] == 69) && html.b[start + offset + 7] == 62)))))) || (html.b[start + offset] == 60 && ((html.b[start + offset + 1] == 116 || html.b[start + offset + 1] == 84) && ((html.b[start + offset + 2] == 100 || html.b[start + offset + 2] == 68 || html.b[start + offset + 2] == 104 || html.b[start + offset + 2] == 72) && (html.b[start + offset + 3] == 62 || IsSpaceByte(html.b[start + offset + 3]))))))
                {
                    break;
                }
                if (html.b[start + offset] == 60 && (html.b[start + offset + 1] == 116 || html.b[start + offset + 1] == 84) && (html.b[start + offset + 2] == 114 || html.b[start + offset + 2] == 82) && (html.b[start + offset + 3] == 62 || IsSpaceByte(html.b[start + offset + 3])))
                {
                    result = true;
                    break;
                }
                offset++;
            }
            return result;
        }
        private void ReadLowerWord(ByteClass html, ref int position, ByteClass word)
        {
            int i = position;
            int count = 0;
            word.Clear();
            while (html.b[i] == 39 || html.b[i] == 34 || html.b[i] == 32 || html.b[i] == 61)
            {
                i++;
            }
            while (html.b[i] != 39 && html.b[i] != 34 && html.b[i] > 32 && html.b[i] != 62 && count < 30)
            {
                word.Add((byte)char.ToLower((char)html.b[i]));
                count++;
                i++;
            }
        }
        private void RemoveAttribute(ByteClass html, ref int position, int nameLength)
        {
            int cutStart = position;
            cutStart--;
            position += nameLength;
            bool inSingleQuotes = false;
            bool inDoubleQuotes = false;
            while (position < html.len)
            {
                if (IsLetterByte(html.b[position]) || is_digit(html.b[position]))
                {
                    break;
                }
                if (html.b[position] == 39)
                {
                    inSingleQuotes = true;
                    position++;
                    break;
                }
                if (html.b[position] == 34)
                {
                    inDoubleQuotes = true;
                    position++;
                    break;
                }
                position++;
            }
            while (position < html.len)
            {
                if ((html.b[position] == 32 || html.b[position] == 62 || html.b[position] == 39 || html.b[position] == 34) && !inSingleQuotes && !inDoubleQuotes)
                {
                    break;
                }
                if (html.b[position] == 39 && inSingleQuotes)
                {
                    position++;
                    break;
                }
                if (html.b[position] == 34 && inDoubleQuotes)
                {
                    position++;
                    break;
                }
                position++;
            }
            if (cutStart >= position)
            {
                return;
            }
            ByteClass rest = new ByteClass();
            rest.Clear();
            rest.AddFrom(html, 0, cutStart);
            rest.AddFrom(html, position, html.len - position);
            html.Clear();
            html.Add(rest);
        }
        private void ReadValue(ByteClass html, ref int position, int end, ByteClass value)
        {
            int i = position;
            int count = 0;
            value.Clear();
            while (html.b[i] == 39 || html.b[i] == 34 || html.b[i] == 32 || html.b[i] == 61)
            {
                i++;
            }
            while (html.b[i] != 39 && html.b[i] != 34 && html.b[i] > 32 && html.b[i] != 62 && i < end && count < 30)
            {
                value.Add(html.b[i]);
                count++;
                i++;
            }
        }
        private void ReadLowerLongValue(ByteClass html, ref int position, int end, ByteClass value)
        {
            int i = position;
            int count = 0;
            value.Clear();
            while (html.b[i] == 39 || html.b[i] == 34 || html.b[i] == 32 || html.b[i] == 61)
            {
                i++;
            }
            while (html.b[i] != 39 && html.b[i] != 34 && html.b[i] > 32 && html.b[i] != 62 && i < end && count < 512)
            {
                value.Add((byte)char.ToLower((char)html.b[i]));
                count++;
                i++;
            }
        }
        private void ReadToken(ByteClass html, ref int position, int end, ByteClass token, int maxLength, bool allowSpaces)
        {
            int i = position;
            int count = 0;
            token.Clear();
            while (html.b[i] == 39 || html.b[i] == 34 || html.b[i] == 32 || html.b[i] == 61)
            {
                if (i >= html.len - 1)
                {
                    break;
                }
                i++;
            }
            while ((html.b[i] != 39 && html.b[i] != 34 && html.b[i] != 58 && html.b[i] != 61 && html.b[i] != 59 && html.b[i] != 44 && html.b[i] != 46 && html.b[i] != 125 && html.b[i] != 32 && html.b[i] > 31 && html.b[i] != 62 && i < html.len) || (html.b[i] == 32 && allowSpaces))
            {
                token.Add(html.b[i]);
                count++;
                i++;
                if (i >= html.len)
                {
                    break;
                }
            }
            if (position == i)
            {
                i++;
            }
            position = i;
        }
        private void ReadLowerNumber(ByteClass html, ref int position, int end, ByteClass value, int maxLength)
        {
            int i = position;
            int count = 0;
            value.Clear();
            while (html.b[i] == 39 || html.b[i] == 34 || html.b[i] == 32 || html.b[i] == 61)
            {
                i++;
            }
            while (html.b[i] != 39 && html.b[i] != 34 && html.b[i] != 58 && html.b[i] != 59 && html.b[i] != 44 && html.b[i] != 125 && html.b[i] != 32 && html.b[i] > 32 && html.b[i] != 62 && i < end)
            {
                value.Add((byte)char.ToLower((char)html.b[i]));
                count++;
                i++;
            }
            if (position == i)
            {
                i++;
            }
            position = i;
        }
        private void ReadLowerPhrase(ByteClass html, ref int position, int end, ByteClass value, int maxLength)
        {
            int i = position;
            int count = 0;
            value.Clear();
            while (html.b[i] == 39 || html.b[i] == 34 || html.b[i] == 32 || html.b[i] == 61)
            {
                i++;
            }
            while (html.b[i] != 39 && html.b[i] != 34 && html.b[i] != 58 && html.b[i] != 59 && html.b[i] != 125 && html.b[i] >= 32 && html.b[i] != 62 && i < end)
            {
                value.Add((byte)char.ToLower((char)html.b[i]));
                count++;
                i++;
            }
            if (position == i)
            {
                i++;
            }
            position = i;
        }
        private bool ParseRgbColor(ByteClass source, ByteClass hexColor)
        {
            int len = source.len;
            ByteClass number = new ByteClass(7);
            ByteClass hexPart = new ByteClass(5);
            int red = 0;
            int green = 0;
            int blue = 0;
            int i;
            int found = 0;
            for (i = 0; i < len; i++)
            {
                if (is_digit(source.b[i]) && found == 0)
                {
                    ReadLowerNumber(source, ref i, len, number, 5);
                    red = RgbComponent(number);
                    found++;
                }
                if (is_digit(source.b[i]) && found == 1)
                {
                    ReadLowerNumber(source, ref i, len, number, 5);
                    green = RgbComponent(number);
                    found++;
                }
                if (is_digit(source.b[i]) && found == 2)
                {
                    ReadLowerNumber(source, ref i, len, number, 5);
                    blue = RgbComponent(number);
                    found++;
                }
            }
            if (found != 3)
            {
                return false;
            }
            hexColor.Clear();
            ToTwoHexDigits(red, hexPart);
            hexColor.Add(hexPart, 2);
            ToTwoHexDigits(green, hexPart);
            hexColor.Add(hexPart, 2);
            ToTwoHexDigits(blue, hexPart);
            hexColor.Add(hexPart, 2);
            return true;
        }
    }
}
