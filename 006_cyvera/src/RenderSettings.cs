/*
 * Holds export options whose renderer, from CreateRenderer, is a new HtmlDocumentWriter. Numeric
 * settings are clamped as they are stored. Setting the offset or the page size resets the column
 * widths to an empty array, so widths have to be set after both.
 */
using System;

internal sealed class RenderSettings : ExportOptions
{
    #region Members

    private Double scale;
    private Boolean wrapEnabled;
    private Int32 offset, pageSize;
    private Int32[] columnWidths;

    public RenderSettings()
    {
        this.SetScale(10);
        this.SetWrapEnabled(true);

        this.SetOffset(0);
        this.SetPageSize(Int32.MaxValue);
    }

    #endregion
    #region Methods

    [System.Runtime.CompilerServices.SpecialName]
    internal override IDocumentWriter CreateRenderer()
    {
        return new HtmlDocumentWriter();
    }

    public Double GetScale()
    {
        return this.scale;
    }
    public void SetScale(Double value)
    {
        // Negative scales are stored as 0.
        this.scale = Math.Max(0, value);
    }

    public Boolean IsWrapEnabled()
    {
        return this.wrapEnabled;
    }
    public void SetWrapEnabled(Boolean value)
    {
        this.wrapEnabled = value;
    }

    public Int32 GetOffset()
    {
        return this.offset;
    }
    public void SetOffset(Int32 value)
    {
        // Negative offsets are stored as 0.
        this.offset = value < 0 ? 0 : value;

        this.SetColumnWidths(null);
    }

    public Int32 GetPageSize()
    {
        return this.pageSize;
    }
    public void SetPageSize(Int32 value)
    {
        // Values below 1 are stored as 1, so both 0 and -5 give 1.
        this.pageSize = value < 1 ? 1 : value;

        this.SetColumnWidths(null);
    }

    public Int32[] GetColumnWidths()
    {
        return this.columnWidths;
    }
    public void SetColumnWidths(Int32[] value)
    {
        // A null array is stored as empty. Any negative width throws IndexOutOfRangeException
        // before the assignment, so the previous widths remain.
        if (value == null)
        {
            value = new Int32[0];
        }
        for (Int32 i = 0; i < value.Length; i++)
        {
            if (value[i] < 0)
            {
                throw new IndexOutOfRangeException();
            }
        }

        this.columnWidths = value;
    }

    #endregion
}
