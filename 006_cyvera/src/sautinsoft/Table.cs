/*
 * Holds table layout data. A Table keeps rows in arTrow, each row an ArrayList of Cell objects.
 * The fields r and c select the current row and cell, and AddRow and AddCell grow the grid. Both
 * classes use -1 to mark unset integer fields, and each has a copy method that writes from this
 * object into its argument.
 */
using System;
using System.Collections;

namespace sautinsoft
{

	public class Cell : Object
	{
		public float x1;
		public float y1;
		public float x2;
		public float y2;

		public int brdr;
		public int mrg;
		public int mrg2;
		public int mrgv;

		public int btext;
		public int etext;

		public int [] color = new int [4];
		public double [] width =  new double [4];

		public Cell()
		{
			Clear();
		}

		/// <summary>
		/// Resets a cell to its unset state: coordinates become 0; brdr, the margins, btext, etext
		/// and all four colors become -1; all four widths become 0.5.
		/// </summary>
		public void Clear()
		{
			x1 = y1 = x2 = y2 = 0;

			brdr = -1;
			mrg2 = mrg = mrgv = -1;

			btext = -1;
			etext = -1;

			int i = 0;

			for ( ; i < 4; )
			{
				color [i++] = -1;
			}

			i = 0;
			
			for( ; i < 4;)
			{
				width [i++] = 0.5;
			}
		}

		/// <summary>
		/// Copies field by field into cl, so cl keeps its own color and width arrays.
		/// </summary>
		public void CellCopy (Cell cl)
		{			
			cl.x1 = x1;
			cl.x2 = x2;
			cl.y1 = y1;
			cl.y2 = y2;
			
			cl.brdr = brdr;
			cl.mrg = mrg;
			cl.mrg2 = mrg2;
			cl.mrgv = mrgv;

			cl.btext = btext;
			cl.etext = etext;

			for( int i = 0; i < 4; i++)
			{
			cl.color [i] = color[i];
			cl.width [i] = width [i];
			}
		}
	}

	public class Table : Object
	{
		public ArrayList arTrow;
		public Cell tmpCell;

		public float bx;
		public float by;

		public int rn;
		public int cn;

		public int r, c;
		public int rh;
		public int flag;
		public int view12;
		public int intbl;

		public double [] pad = new double [4];

		public Table()
		{
			arTrow = new ArrayList();
			tmpCell = new Cell();

			Clear();
		}

		/// <summary>
		/// Empties the rows and resets counters, and r and c become -1. bx, by and view12 keep
		/// their values.
		/// </summary>
		public void Clear()
		{
			arTrow.Clear();
			tmpCell.Clear();

			rn = 0;
			cn = 0;

			r = c = -1;
			rh = 0;
			flag = -1;

			intbl = 0;

			int i = 0;
			
			for (; i < 4; )
			{
				pad [i++] = 0;
			}
		}

		public void AddRow()
		{
			arTrow.Add (new ArrayList());
		}

		/// <summary>
		/// The new cell goes into row r, so AddRow must have been called and r set to an existing
		/// row index first; with r still -1 after Clear, the ArrayList indexer throws.
		/// </summary>
		public Cell AddCell()
		{
			Cell cl = new Cell();

			((ArrayList)arTrow[r]).Add (cl);

			return cl;
		}

		/// <summary>
		/// Both indexes must be in range, or the ArrayList indexer throws.
		/// </summary>
		public Cell GetCell ( int rr, int cc)
		{
			return (Cell) ((ArrayList)arTrow[rr])[cc];
		}

		/// <summary>
		/// Overwrites tbl with this table's values; tbl.tmpCell is left unchanged.
		/// </summary>
		public void TableCopy ( Table tbl)
		{
			tbl.bx = bx;
			tbl.by = by;
			tbl.rn = rn;
			tbl.cn = cn;

			tbl.r = r; tbl.c = c;
			tbl.rh = rh;
			tbl.flag = flag;
			tbl.view12 = view12;
			tbl.intbl = intbl;

			for ( int i = 0; i < 4; i++)
			{
				tbl.pad [i] = pad[i];
			}

			tbl.arTrow.Clear();

			// This loop's r and c are locals that hide the fields. Each row and cell is rebuilt as
			// a new Cell, so the two tables share no Cell objects.
			for ( int r = 0; r < arTrow.Count; r++)
			{
				tbl.arTrow.Add( new ArrayList());

				for ( int c = 0; c < ((ArrayList)arTrow[r]).Count; c++)
				{
					((ArrayList)tbl.arTrow[r]).Add ( new Cell());

					((Cell)((ArrayList)tbl.arTrow[r])[c]).x1 = ((Cell)((ArrayList)arTrow[r])[c]).x1;
					((Cell)((ArrayList)tbl.arTrow[r])[c]).x2 = ((Cell)((ArrayList)arTrow[r])[c]).x2;
					((Cell)((ArrayList)tbl.arTrow[r])[c]).y1 = ((Cell)((ArrayList)arTrow[r])[c]).y1;
					((Cell)((ArrayList)tbl.arTrow[r])[c]).y2 = ((Cell)((ArrayList)arTrow[r])[c]).y2;

					((Cell)((ArrayList)tbl.arTrow[r])[c]).brdr = ((Cell)((ArrayList)arTrow[r])[c]).brdr;
					((Cell)((ArrayList)tbl.arTrow[r])[c]).mrg = ((Cell)((ArrayList)arTrow[r])[c]).mrg;
					((Cell)((ArrayList)tbl.arTrow[r])[c]).mrg2 = ((Cell)((ArrayList)arTrow[r])[c]).mrg2;
					((Cell)((ArrayList)tbl.arTrow[r])[c]).mrgv = ((Cell)((ArrayList)arTrow[r])[c]).mrgv;

					((Cell)((ArrayList)tbl.arTrow[r])[c]).btext = ((Cell)((ArrayList)arTrow[r])[c]).btext;
					((Cell)((ArrayList)tbl.arTrow[r])[c]).etext = ((Cell)((ArrayList)arTrow[r])[c]).etext;

					for ( int j = 0; j < 4; j++)
					{
						((Cell)((ArrayList)tbl.arTrow[r])[c]).color [j] = ((Cell)((ArrayList)arTrow[r])[c]).color[j];
						((Cell)((ArrayList)tbl.arTrow[r])[c]).width [j] = ((Cell)((ArrayList)arTrow[r])[c]).width[j];
					}
				}
			}
		}
	}
}
