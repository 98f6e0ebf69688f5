using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using cyvera;
namespace cyvera
{
    public partial class Converter
    {
    /// <summary>
    /// Per-cell layout data used for HTML to RTF tables. Four-element arrays are indexed by side.
    /// Minus one in padding, border and width fields means the value was not set.
    /// </summary>
    public class CHtmlToRtfCell
    {
        /* Begin work flow */
        public double[] padding = new double[4];  //Margins ByOrder t? r? l? inside the cell, maximum of 
        //padding'a and cellpadding table 
        //renders how child cellpadding
        //width percentage
        public int commonCellpadding;  //the maximum of the 2 (in pixels), roughly equal border
        public int commonCellspacing;  //general spacing of the cell in a pixel, defines the width of default 

        public int[] borderColor = new int[4];  //               ByOrder t? r? l? border 
        public eBorderType[] borderType = new eBorderType[4];  //               ByOrder t? r? l? border
        public double[] borderWidth = new double[4]; //             ByOrder t? r? l? border 
        public double commonBorderWidth;  //General width border (table definition border) for the cell
        public int commonBorderColor;   //General border color (table definition border) for the cell

        // Three fields are required to estimate the width of the cell for the case where the autolayout=off.
        public float widthBySymbMin;      // Depending on its content and computed in [Twips] it is the width of the cell 
        public float widthBySymbMax;      // Depending on its content and computed in [Twips] it width of the cell when
        // Automatic layout (strings are not wrapped)
        public int widthBySymbMinTwips;   //widthBySymbMin in Twips
        public int widthBySymbMaxTwips;   //widthBySymbMax in Twips
        public int width;                 //width cell (in pixels) widthBySymbMin<=width<=widthBySymbMax
        /// <summary>
        /// Example: 100 pixels * 15 gives 1500 twips.
        /// </summary>
        public int widthTwips;              //width sell (in twips) widthTwips=width * 15
        public int widthTwipsEr;           //maximum width of the cell by its content (results of the layout) 
        //if it is discovered, or the desired width otherwise
        public int widthTwipsMinEr;        //minimal width of the cell by its content (results of the layout)

        /// <summary>
        /// This field is not set by the constructor, and CopyCell does not copy it.
        /// </summary>
        public float k;
        public float widthPercentsFromPx; //width as a percentage for cell (in proportion to the width table)
        public eMeasurement widthMeasure;  //measurements width cell

        public int bgColor;                 //background color of the cell by default

        //width cell(in column), horizontal alignment of the contents of the cell
        public int ColumnsNumber;
        public int colspan;                 //extendability (in columns)
        public int colspanSum;               //total width cells occupied (in columns)
        public int rowspan;                 //extendability (for lines)
        public eAlign vAlign;            //Vertical alignment of the cell (defined by the table when layout lines)
        public eAlign Align;             //Alignment along the horizontal axis (top, bottom, center)

        /* End work flow */
        public CHtmlToRtfCell()
        {
            // Minus one marks padding that was not given, so that padding taken from the table can
            // still be applied later.
            padding[0] = -1;
            padding[1] = -1;   //Inside t? r? l? The default indentation
            padding[2] = -1;
            padding[3] = -1;
            commonCellpadding = 1; commonCellspacing = 1;
            widthBySymbMin = 0; widthBySymbMax = 0; //init values
            widthBySymbMinTwips = 0;
            widthBySymbMaxTwips = 0;
            width = -1; widthTwips = -1;
            widthPercentsFromPx = -1;
            widthTwipsEr = -1; widthTwipsMinEr = -1;
            widthMeasure = eMeasurement.Pixel;  //width,measure;
            bgColor = -1;   //background color of the cell by default
            borderType[0] = eBorderType.None;
            borderType[1] = eBorderType.None;         // t? r? l? border width
            borderType[2] = eBorderType.None;
            borderType[3] = eBorderType.None;
            borderColor[0] = -1;
            borderColor[1] = -1;            // t? r? l? by default
            borderColor[2] = -1;
            borderColor[3] = -1;
            commonBorderColor = -1;
            borderWidth[0] = -1;
            borderWidth[1] = -1;         // t? r? l? border width
            borderWidth[2] = -1;
            borderWidth[3] = -1;
            // With a width of 0, no common border is drawn until the table provides one.
            commonBorderWidth = 0;
            ColumnsNumber = 0;
            // A cell spans one column and one row unless colspan or rowspan says otherwise.
            colspan = 1; colspanSum = 1; rowspan = 1;
            vAlign = eAlign.Undefined; Align = eAlign.Left;
        }
        /// <summary>
        /// Copies only the column width and its unit from a col or colgroup, and only when that
        /// width was set. A value of -1 leaves this cell's own width in place.
        /// </summary>
        public void CopyCellColGroup(ref CHtmlToRtfCell c)  //copy ColGroup in cell
        {
            if (c.width != -1)
            {
                width = c.width;
                widthMeasure = c.widthMeasure;
            }
        }   //end CopyCellColGroup

        /// <summary>
        /// Copies layout values from c into this cell's existing arrays, so the two cells do not
        /// share arrays. Field k is not copied. The ref parameter is not reassigned.
        /// </summary>
        public void CopyCell(ref CHtmlToRtfCell c)
        {
            widthBySymbMin = c.widthBySymbMin;      //There are both fields, and method of calculation
            widthBySymbMax = c.widthBySymbMax;      //and figures this way
            widthBySymbMinTwips = c.widthBySymbMinTwips;
            widthBySymbMaxTwips = c.widthBySymbMaxTwips;
            widthPercentsFromPx = c.widthPercentsFromPx;
            width = c.width; widthTwips = c.widthTwips;
            widthTwipsEr = c.widthTwipsEr; widthTwipsMinEr = c.widthTwipsMinEr;
            widthMeasure = c.widthMeasure;    //width,metric
            bgColor = c.bgColor;
            borderType[0] = c.borderType[0];
            borderType[1] = c.borderType[1];    // t? r? l? border width
            borderType[2] = c.borderType[2];
            borderType[3] = c.borderType[3];
            borderColor[0] = c.borderColor[0];
            borderColor[1] = c.borderColor[1];    // t? r? l? border
            borderColor[2] = c.borderColor[2];
            borderColor[3] = c.borderColor[3];
            commonBorderColor = c.commonBorderColor;
            borderWidth[0] = c.borderWidth[0];
            borderWidth[1] = c.borderWidth[1];    // t? r? l? border width
            borderWidth[2] = c.borderWidth[2];
            borderWidth[3] = c.borderWidth[3];
            commonBorderWidth = c.commonBorderWidth;
            ColumnsNumber = c.ColumnsNumber;
            colspan = c.colspan; colspanSum = c.colspanSum; rowspan = c.rowspan;
            padding[0] = c.padding[0]; padding[1] = c.padding[1];   //Inside t? r? l? The default indentation
            padding[2] = c.padding[2]; padding[3] = c.padding[3];
            commonCellpadding = c.commonCellpadding; commonCellspacing = c.commonCellspacing;
            vAlign = c.vAlign; Align = c.Align;
        }  //end CopyCell

    }
}
}
