/*
 * A plain holder for integer settings plus arrays of children and offsets. The constructor copies
 * the integers and allocates one slot at level 0, or four slots at any other level. Only the outer
 * arrays are allocated: each Children slot stays null and each Offsets entry stays 0 until
 * something assigns it. ToString joins decoded resource strings with Columns, Rows, Planes, Cells,
 * Start, End, Step and Limit in that order, leaving out Level.
 */
using System.Text;

internal sealed class SubdivisionNode
{
    #region Properties (2)
    public int Start;
    public int End;

    public int Step;
    public int Limit;

    public int Columns;
    public int Rows;

    public int Planes;
    public int Cells;

    public int Level;

    public LocatedItem[][][] Children;
    public int[] Offsets;

    #endregion Properties

    #region Constructors (1)

    public SubdivisionNode(int level, int columns, int rows, int planes, int cells, int start, int end, int step, int limit)
    {
        this.Level = level;
        
        this.Columns = columns;
        this.Rows = rows;
        this.Planes = planes;
        this.Cells = cells;
        this.Start = start;
        this.End = end;
        this.Step = step;
        this.Limit = limit;

        // Level 0 gets a single child slot. Every other level, including negative ones, gets four.
        if (level == 0)
        {
            Children = new LocatedItem[1][][];
            Offsets = new int[1];
        }
        else
        {
            Children = new LocatedItem[4][][];
            Offsets = new int[4];
        }
        
    }

    #endregion Constructors

    #region Methods (1)

    public override string ToString()
    {
        return ResourceStringDecoder.GetString(508279835) + this.Columns.ToString() + ResourceStringDecoder.GetString(508280038) + this.Rows.ToString() + ResourceStringDecoder.GetString(508280050) + this.Planes.ToString() + ResourceStringDecoder.GetString(508280060) + this.Cells.ToString() + ResourceStringDecoder.GetString(508274545) + this.Start.ToString() + ResourceStringDecoder.GetString(508274559) + this.End.ToString() + ResourceStringDecoder.GetString(508274509) + this.Step.ToString() + ResourceStringDecoder.GetString(508274521) + this.Limit.ToString();
    }

    #endregion Methods

}
