/*
 * Builds a grid of two-slot cell pairs, taking either the FlagCell or the ValueCell kind from
 * CreateCells. The layout is either copied from the setting levels of a source grid or built from
 * a token specification read from options. Settings are placed grid-wide, per column, per row or
 * per cell through the GridBase setters. Each position is then checked against the source grid:
 * without a specification mismatches are overwritten, with one they throw ArgumentException. The
 * accessor methods read the pair stored at a position.
 */
using System;

internal sealed class RuleMatrix : GridBase
{
    public RuleMatrix(int rows, int columns, byte flags, GridSource source, ConfigCollection options)
        : base(rows, columns, flags)
    {
        options.CheckUnknownKeys('F', ConfigCollection.FirstColumn(Cell.Z()));

        string spec = options.fMFgZ(ResourceStringDecoder.GetString(508038008));
        bool hasSpec = true;
        // Without a spec string the layout follows source. hasSpec stays false, which makes the
        // final check overwrite mismatches instead of throwing.
        if (spec == null)
        {
            hasSpec = false;

            // This option forces the FlagCell kind grid-wide and returns at once, skipping both
            // the copy from source and the final check.
            if (options.fMFgZ(ResourceStringDecoder.GetString(508278053)))
            {
                GoFgZ(this.CreateCells(ResourceStringDecoder.GetString(508037853)));
                return;
            }
            for (int i = rows - 1; i >= 0; i--)
            {
                for (int j = columns - 1; j >= 0; j--)
                {
                    // Source's level code at (i, j) decides where the setting goes: 0 grid-wide, 1
                    // column j, 2 row i, 3 the single cell. A level is filled only when its check
                    // reports nothing set yet. The FlagCell kind is used when source's value at
                    // that level equals the reference string, and the ValueCell kind otherwise.
                    // The code is then written to this.y[i][j], and any other code throws.
                    switch (((GridBase)source).GoFgZ(i, j))
                    {
                    case 0:
                        if (((GridBase)this).GoFgZ() == null)
                        {
                            if (options.fMFgZ(ResourceStringDecoder.GetString(508278053)))
                            {
                                GoFgZ(this.CreateCells(ResourceStringDecoder.GetString(508037853)));
                            }
                            else
                            {
                                if (((string)((GridBase)source).GoFgZ()).Equals(ResourceStringDecoder.GetString(508056910)))
                                {
                                    GoFgZ(this.CreateCells(ResourceStringDecoder.GetString(508037853)));
                                }
                                else
                                {
                                    GoFgZ(this.CreateCells(ResourceStringDecoder.GetString(508037842)));
                                }
                            }
                        }
                        this.y[i][j] = 0;
                        break;
                    case 1:
                        if (!((GridBase)this).GoFgZ(j))
                        {
                            if (((string)((GridBase)source).GoFgZ(j)).Equals(ResourceStringDecoder.GetString(508056910)))
                            {
                                GoFgZ(j, this.CreateCells(ResourceStringDecoder.GetString(508037853)));
                            }
                            else
                            {
                                GoFgZ(j, this.CreateCells(ResourceStringDecoder.GetString(508037842)));
                            }
                        }
                        this.y[i][j] = 1;
                        break;
                    case 2:
                        if (!((GridBase)this).GoFgu(i))
                        {
                            if (((string)((GridBase)source).GoFgu(i)).Equals(ResourceStringDecoder.GetString(508056910)))
                            {
                                GoFgu(i, this.CreateCells(ResourceStringDecoder.GetString(508037853)));
                            }
                            else
                            {
                                GoFgu(i, this.CreateCells(ResourceStringDecoder.GetString(508037842)));
                            }
                        }
                        this.y[i][j] = 2;
                        break;
                    case 3:
                        if (!((GridBase)this).GoFgZ(i, j))
                        {
                            if (((string)((GridBase)source).GoFgZ(i, j)).Equals(ResourceStringDecoder.GetString(508056910)))
                            {
                                GoFgZ(i, j, this.CreateCells(ResourceStringDecoder.GetString(508037853)));
                            }
                            else
                            {
                                GoFgZ(i, j, this.CreateCells(ResourceStringDecoder.GetString(508037842)));
                            }
                        }
                        this.y[i][j] = 3;
                        break;
                    default:
                        throw new ArgumentException(ResourceStringDecoder.GetString(508037800));
                    }
                }
            }

            return;
        }

        // Tokens are read in order. T and C tokens build row and column masks, and a W token
        // applies its cells to whatever the masks select.
        BitHelpers.HeaderTokenizer tokenizer = new BitHelpers.HeaderTokenizer(spec);

        // target tracks which masks are pending: 0 none, 1 columns, 2 rows, 3 both. Example: T
        // then C gives 2 then 3, so the next W sets only cells in both a chosen row and a chosen
        // column.
        byte target = 0;
        bool[] rowMask = null, columnMask = null;

        while (tokenizer.hkv())
        {
            string token = tokenizer.Z();

            char kind = token[0];
            switch (kind)
            {
                case 'T':
                case 't':
                    // A later T replaces the row mask and sets target to 2 unless it was 1. So T,
                    // C, T leaves target 2, and the column mask is then ignored.
                    rowMask = GridBase.Z(token, this.u);
                    if (target == 1)
                    {
                        target = 3;
                    }
                    else
                    {
                        target = 2;
                    }
                    break;
                case 'C':
                case 'c':
                    columnMask = GridBase.Z(token, this.C);
                    if (target == 2)
                    {
                        target = 3;
                    }
                    else
                    {
                        target = 1;
                    }
                    break;
                case 'W':
                case 'w':
                    // The W token's own text names the cell kind and goes straight to CreateCells,
                    // so it must match one of the two kinds case-insensitively. The ValueCell kind
                    // is refused while the forcing option is set.
                    if (options.fMFgZ(ResourceStringDecoder.GetString(508278053)) && token.ToUpper().Equals(ResourceStringDecoder.GetString(508037842).ToUpper()))
                        throw new ArgumentException(ResourceStringDecoder.GetString(508037773));

                    Cell[][] cells = this.CreateCells(token);

                    if (target == 0)
                    {
                        GoFgZ(cells);
                    }
                    else if (target == 2)
                    {
                        for (int row = rowMask.Length - 1; row >= 0; row--)
                        {
                            if (rowMask[row])
                            {
                                GoFgu(row, cells);
                            }
                        }
                    }
                    else if (target == 1)
                    {
                        for (int column = columnMask.Length - 1; column >= 0; column--)
                        {
                            if (columnMask[column])
                            {
                                GoFgZ(column, cells);
                            }
                        }
                    }
                    else
                    {
                        for (int row = rowMask.Length - 1; row >= 0; row--)
                        {
                            for (int column = columnMask.Length - 1; column >= 0; column--)
                            {
                                if (rowMask[row] && columnMask[column])
                                {
                                    GoFgZ(row, column, cells);
                                }
                            }
                        }
                    }

                    // The masks reset after each W, so T or C tokens left at the end have no
                    // effect.
                    target = 0;
                    rowMask = null;
                    columnMask = null;
                    continue;
                default:
                    throw new ArgumentException(ResourceStringDecoder.GetString(508280316) + token);
            }
        }

        // If no grid-wide setting was placed and some position still has level 0, the default
        // comes from source's grid-wide value.
        if (((GridBase)this).GoFgZ() == null)
        {
            int unsetCount = 0;

            for (int i = rows - 1; i >= 0; i--)
            {
                for (int j = columns - 1; j >= 0; j--)
                {
                    if (this.y[i][j] == 0)
                    {
                        unsetCount++;
                    }
                }
            }

            if (unsetCount != 0)
            {
                if (((string)((GridBase)source).GoFgZ()).Equals(ResourceStringDecoder.GetString(508056910)))
                {
                    GoFgZ(this.CreateCells(ResourceStringDecoder.GetString(508037853)));
                }
                else
                {
                    GoFgZ(this.CreateCells(ResourceStringDecoder.GetString(508037842)));
                }
            }
            else
            {
                // Otherwise every position has its own level. The setting at (0, 0) becomes
                // grid-wide, and the level that (0, 0) used is reset to 0 along row 0, along
                // column 0, or for that cell alone.
                GoFgZ(((GridBase)this).GoFgZ(0, 0));
                switch (this.y[0][0])
                {
                    case 2:
                        for (int column = columns - 1; column >= 0; column--)
                        {
                            if (this.y[0][column] == 2)
                            {
                                this.y[0][column] = 0;
                            }
                        }

                        this.D[0] = null;
                        break;
                    case 1:
                        for (int row = rows - 1; row >= 0; row--)
                        {
                            if (this.y[row][0] == 1)
                            {
                                this.y[row][0] = 0;
                            }
                        }
                        this.b[0] = null;
                        break;
                    case 3:
                        this.y[0][0] = 0;
                        break;
                }

                this.t[ResourceStringDecoder.GetString(508277724)] = null;
            }
        }

        // Every position is compared with source. Where source holds the reference string the pair
        // must pass AreCellsSet, and elsewhere it must fail it. Without a spec the pair is
        // replaced with the matching kind; with a spec an ArgumentException names the row and
        // column.
        for (int row = rows - 1; row >= 0; row--)
        {
            for (int column = columns - 1; column >= 0; column--)
            {
                if (((string)((GridBase)source).GoFgZ(row, column)).Equals(ResourceStringDecoder.GetString(508056910)))
                {
                    if (AreCellsSet(row, column) == false)
                    {
                        if (hasSpec == false)
                        {
                            GoFgZ(row, column, this.CreateCells(ResourceStringDecoder.GetString(508037853)));
                        }
                        else
                        {
                            throw new ArgumentException(
                                ResourceStringDecoder.GetString(508048727) + row + ResourceStringDecoder.GetString(508195159) + column + ResourceStringDecoder.GetString(508048696));
                        }
                    }
                }
                else
                {
                    if (AreCellsSet(row, column))
                    {
                        if (hasSpec == false)
                        {
                            GoFgZ(row, column, this.CreateCells(ResourceStringDecoder.GetString(508037842)));
                        }
                        else
                        {
                            throw new ArgumentException(
                                ResourceStringDecoder.GetString(508048727) + row + ResourceStringDecoder.GetString(508195159) + column + ResourceStringDecoder.GetString(508048811));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns a two-by-one jagged array: slot 0 is read by GetSourceCells and slot 1 by
    /// GetTargetCells. The kind is matched case-insensitively, each pair gets fresh instances, and
    /// any other text throws with the kind appended.
    /// </summary>
    private Cell[][] CreateCells(string kind)
    {
        Cell[][] cells = new Cell[2][];
        for (int i = 0; i < 2; i++)
        {
            cells[i] = new Cell[1];
        }
        if (kind.ToUpper().Equals(ResourceStringDecoder.GetString(508037853).ToUpper()))
        {
            cells[0][0] = new FlagCell();
            cells[1][0] = new FlagCell();
            return cells;
        }
        else
        {
            if (kind.ToUpper().Equals(ResourceStringDecoder.GetString(508037842).ToUpper()))
            {
                cells[0][0] = new ValueCell();
                cells[1][0] = new ValueCell();
                return cells;
            }
        }
        throw new ArgumentException(ResourceStringDecoder.GetString(508048463) + kind);
    }

    /// <summary>
    /// Returns Z6Fge() of the first source cell in the pair stored at the position.
    /// </summary>
    public int GetCellType(int row, int column)
    {
        return ((Cell[][])GoFgu(row, column))[0][0].Z6Fge();
    }
    public Cell[] GetSourceCells(int row, int column)
    {
        return ((Cell[][])GoFgu(row, column))[0];
    }

    public Cell[] GetTargetCells(int row, int column)
    {
        return ((Cell[][])GoFgu(row, column))[1];
    }
    /// <summary>
    /// Lists the grid size, then both cell arrays for every position in row-major order. Null cells
    /// print as empty text through the null-conditional call.
    /// </summary>
    public override string ToString()
    {
        string text = string.Empty;

        text += ResourceStringDecoder.GetString(508048435) + this.u + ResourceStringDecoder.GetString(508048385) + this.C + ResourceStringDecoder.GetString(508048399);
        for (int i = 0; i < this.u; i++)
        {
            for (int j = 0; j < this.C; j++)
            {
                Cell[][] cells = (Cell[][])GoFgu(i, j);
                text = text + ResourceStringDecoder.GetString(508048408) + i + ResourceStringDecoder.GetString(508048610) + j + ResourceStringDecoder.GetString(508273934);
                text += ResourceStringDecoder.GetString(508048620);
                for (int k = 0; k < cells[0].Length; k++)
                {
                    text = text + ResourceStringDecoder.GetString(508186923) + cells[0][k]?.ToString();
                }

                text += ResourceStringDecoder.GetString(508048630);
                for (int l = 0; l < cells[1].Length; l++)
                {
                    text = text + ResourceStringDecoder.GetString(508186923) + cells[1][l]?.ToString();
                }

                text += ResourceStringDecoder.GetString(508198635);
            }
        }
        return text;
    }

    /// <summary>
    /// True only when every index passes Z6FgZ() on both the source and the target cell. The target
    /// array is indexed by the source length; pairs from CreateCells hold one cell in each.
    /// </summary>
    public bool AreCellsSet(int row, int column)
    {
        Cell[] sourceCells = GetSourceCells(row, column);
        Cell[] targetCells = GetTargetCells(row, column);

        for (int i = sourceCells.Length - 1; i >= 0; i--)
        {
            if (!sourceCells[i].Z6FgZ() || !targetCells[i].Z6FgZ())
            {
                return false;
            }
        }

        return true;
    }
}
