using System;
using System.Collections;

namespace cyvera
{  
  public class Table
  {
    public Table()
    {
      arTrow = new ArrayList();
      tmpCell = new Cell();
      rowParameters = new Cell();
      Clear();
    }
    public ArrayList arTrow;
    public Cell tmpCell;
    public Cell rowParameters;
    public float bx;
    public float by;
    public int rn;
    public int cn;
    public int r;
    public int c;
    public int rh;
    public double[] pad=new double[4];
    private int m_flag;
    public int flag
    {
      get
      {
        return m_flag;
      }
      set
      {
        m_flag = value;
      }
    }
    public int view12;
    private int m_intbl;
    public int intbl
    {
      get
      {
        return m_intbl;
      }
      set
      {
        m_intbl = value;
      }
    }
    public int posStartTbl;
    public int posEndRow;

    public void Clear()
    {
      arTrow.Clear();
      rowParameters.Clear();
      tmpCell.Clear();

      rn = 0;
      cn = 0;
      r = -1;
      c = -1;
      rh = 0;
      this.flag = -1;
      this.intbl = 0;
      for (int col = 0; col < 4; col++)
        pad[col] = 0;
      posStartTbl = -1;
      posEndRow = 0;
    }

    public void AddRow()
    {
      arTrow.Add(new ArrayList());
    }

    public Cell AddCell()
    {
      Cell newCell = new Cell();
      ((ArrayList)arTrow[r]).Add(newCell);
      return newCell;
    }

    public Cell GetCell(int rr, int cc)
    {
      if (rr < 0)
        return tmpCell;
      if (rr >= 0 && arTrow.Count <= rr)
        return tmpCell;
      if (cc >= 0 && ((ArrayList)arTrow[rr]).Count <= 0)
        return tmpCell;
      if (rr < arTrow.Count)
      {
        if (cc < ((ArrayList)arTrow[rr]).Count && cc >= 0)
          return (Cell)((ArrayList)arTrow[rr])[cc];
        else
          if ((rr + 1) < arTrow.Count)
          {
            if (cc >= 0 && cc < ((ArrayList)arTrow[rr + 1]).Count)
            {
              if (((Cell)((ArrayList)arTrow[rr + 1])[cc]).y2 == 0)
                ((Cell)((ArrayList)arTrow[rr + 1])[cc]).y2 = ((Cell)((ArrayList)arTrow[rr + 1])[cc]).y1;
              return (Cell)((ArrayList)arTrow[rr + 1])[cc];
            }
          }
      }
      return tmpCell;
    }

    public void TableCopy(Table tbl)
    {
      tbl.bx = bx;
      tbl.by = by;
      tbl.rn = rn;
      tbl.cn = cn;
      tbl.r = r;
      tbl.c = c;
      tbl.rh = rh;
      tbl.flag = flag;
      tbl.view12 = view12;
      tbl.intbl = intbl;
      tbl.posStartTbl = posStartTbl;
      tbl.posEndRow = posEndRow;
      for (int j = 0; j < 4; j++)
      {
        tbl.pad[j] = pad[j];
      }
      tbl.arTrow.Clear();
      for (int k = 0; k < arTrow.Count; k++)
      {
        tbl.arTrow.Add(new ArrayList());
        for (int j = 0; j < ((ArrayList)arTrow[k]).Count; j++)
        {
          (tbl.arTrow[k] as ArrayList).Add(new Cell());

          ((Cell)((ArrayList)tbl.arTrow[k])[j]).x1 = ((Cell)((ArrayList)arTrow[k])[j]).x1;
          ((Cell)((ArrayList)tbl.arTrow[k])[j]).x2 = ((Cell)((ArrayList)arTrow[k])[j]).x2;
          ((Cell)((ArrayList)tbl.arTrow[k])[j]).y1 = ((Cell)((ArrayList)arTrow[k])[j]).y1;
          ((Cell)((ArrayList)tbl.arTrow[k])[j]).y2 = ((Cell)((ArrayList)arTrow[k])[j]).y2;
          ((Cell)((ArrayList)tbl.arTrow[k])[j]).brdr = ((Cell)((ArrayList)arTrow[k])[j]).brdr;
          ((Cell)((ArrayList)tbl.arTrow[k])[j]).mrg = ((Cell)((ArrayList)arTrow[k])[j]).mrg;
          ((Cell)((ArrayList)tbl.arTrow[k])[j]).mrg2 = ((Cell)((ArrayList)arTrow[k])[j]).mrg2;
          ((Cell)((ArrayList)tbl.arTrow[k])[j]).mrgv = ((Cell)((ArrayList)arTrow[k])[j]).mrgv;
          ((Cell)((ArrayList)tbl.arTrow[k])[j]).btext = ((Cell)((ArrayList)arTrow[k])[j]).btext;
          ((Cell)((ArrayList)tbl.arTrow[k])[j]).etext = ((Cell)((ArrayList)arTrow[k])[j]).etext;
          for (int col = 0; col < 4; col++)
          {
            ((Cell)((ArrayList)tbl.arTrow[k])[j]).color[col] = ((Cell)((ArrayList)arTrow[k])[j]).color[col];
            ((Cell)((ArrayList)tbl.arTrow[k])[j]).width[col] = ((Cell)((ArrayList)arTrow[k])[j]).width[col];
          }
          ((Cell)((ArrayList)tbl.arTrow[k])[j]).bkcolor = ((Cell)((ArrayList)arTrow[k])[j]).bkcolor;
          ((Cell)((ArrayList)tbl.arTrow[k])[j]).shdng = ((Cell)((ArrayList)arTrow[k])[j]).shdng;
          ((Cell)((ArrayList)tbl.arTrow[k])[j]).tf_cell = ((Cell)((ArrayList)arTrow[k])[j]).tf_cell;
          if (((Cell)((ArrayList)arTrow[k])[j]).nested_table_in_next_page != null)
          {
            ((Cell)((ArrayList)tbl.arTrow[k])[j]).nested_table_in_next_page = new Table();
            ((Cell)((ArrayList)arTrow[k])[j]).nested_table_in_next_page.TableCopy(((Cell)((ArrayList)tbl.arTrow[k])[j]).nested_table_in_next_page);
          }
        }

      }

    }
  }


}
