/*
 * Represents a table style made of five owned property groups, a collection of conditional parts
 * keyed by FieldName, and an optional base style read through Copy and set through Assign. Lookups
 * enter through Dispatch, which asks the property group matching the requested kind. They also
 * enter through ResolveEdge, which picks conditional parts from a cell's position and the table's
 * look flags. Both fall back to the base style when nothing answers, so a chain of base styles is
 * searched in order. Each setter hands ownership over, so a replaced group no longer points back
 * at this style.
 */
#nullable disable
using PrivovanSoft.Document;
using System;
using System.Collections.Generic;
using System.Linq;

#nullable enable
internal sealed class ObjectReference : DocumentComponent, IDocumentContext
{
  private BodyResult background;
  private ParagraphFormat spacing;
  private CellBorders borders;
  private FlagSink margins;
  private CellProperties textFormat;
  private ElementCollection4 cells;

  public ObjectReference(string value)
  {
    // The part collection is created first and bound to this style; the setters below then attach
    // fresh groups.
    this.cells = new ElementCollection4(this);
    this.Background(new BodyResult());
    this.Spacing(new ParagraphFormat());
    this.Borders(new CellBorders());
    this.Margins(new FlagSink());
    this.TextFormat(new CellProperties());
    this.SetName(value);
  }

  /// <summary>
  /// Returns the base style, or null when none is set; every fallback in this class goes through
  /// it.
  /// </summary>
  public ObjectReference Copy() => (ObjectReference) this.GetBase();

  public void Assign(ObjectReference value) => this.SetBase((DocumentComponent) value);

  public BodyResult Background() => this.background;

  public void Background(BodyResult value)
  {
    if (value == null)
      throw new ArgumentNullException();
    // Reassigning the current instance returns early. Otherwise the old group's owner is cleared
    // before the new group is bound to this style; the other four setters follow the same pattern.
    if (value == this.background)
      return;
    if (this.background != null)
      this.background.SetOwner((IDocumentContext) null);
    value.SetOwner((IDocumentContext) this);
    this.background = value;
  }

  public ParagraphFormat Spacing() => this.spacing;

  public void Spacing(ParagraphFormat value)
  {
    if (value == null)
      throw new ArgumentNullException();
    if (value == this.spacing)
      return;
    if (this.spacing != null)
      this.spacing.SetOwner((IDocumentContext) null);
    value.SetOwner((IDocumentContext) this);
    this.spacing = value;
  }

  public CellBorders Borders() => this.borders;

  public void Borders(CellBorders value)
  {
    if (value == null)
      throw new ArgumentNullException();
    if (value == this.borders)
      return;
    if (this.borders != null)
      this.borders.SetOwner((IDocumentContext) null);
    value.SetOwner((IDocumentContext) this);
    this.borders = value;
  }

  public FlagSink Margins() => this.margins;

  public void Margins(FlagSink value)
  {
    if (value == null)
      throw new ArgumentNullException();
    if (value == this.margins)
      return;
    if (this.margins != null)
      this.margins.SetOwner((IDocumentContext) null);
    value.SetOwner((IDocumentContext) this);
    this.margins = value;
  }

  public CellProperties TextFormat() => this.textFormat;

  public void TextFormat(CellProperties value)
  {
    if (value == null)
      throw new ArgumentNullException();
    if (value == this.textFormat)
      return;
    if (this.textFormat != null)
      this.textFormat.SetOwner((IDocumentContext) null);
    value.SetOwner((IDocumentContext) this);
    this.textFormat = value;
  }

  public ElementCollection4 Cells() => this.cells;

  public override ComponentKey Kind => ComponentKey.TableStyle;

  public override bool Equals(object obj)
  {
    // Equality is structural: the five groups, then the parts matched by key, then the base styles
    // compared recursively down the chain.
    if (!(obj is ObjectReference other))
      return false;
    if (object.ReferenceEquals((object) this, obj))
      return true;
    if (!this.background.Equals((object) other.background) || !this.spacing.Equals((object) other.spacing) || !this.borders.Equals((object) other.borders) || !this.margins.Equals((object) other.margins) || !this.textFormat.Equals((object) other.textFormat))
      return false;
    // Parts are matched by the key each reports through GetContext, so their order in the
    // collection does not matter; the count check first rules out extra parts in other.
    ContainerShape[] array = Enumerable.ToArray<ContainerShape>((IEnumerable<ContainerShape>) this.cells);
    if (array.Length != Enumerable.Count<ContainerShape>((IEnumerable<ContainerShape>) other.cells))
      return false;
    foreach (ContainerShape item in array)
    {
      if (!other.cells.Contains(item.GetContext()) || !item.Equals((object) other.cells[item.GetContext()]))
        return false;
    }
    // Two styles with the same base instance, or both with no base, are equal here. Otherwise the
    // bases must compare equal in turn, and a style with no base never equals one that has one.
    if (object.ReferenceEquals((object) this.Copy(), (object) other.Copy()))
      return true;
    return this.Copy() != null && this.Copy().Equals((object) other.Copy());
  }

  internal override DocumentComponent Duplicate()
  {
    // Copies the name, each group and each part into a new style. Assign is never called here, so
    // the base style is not carried over.
    ObjectReference copy = new ObjectReference(this.GetName());
    copy.Background(this.Background().Copy());
    copy.Spacing(this.Spacing().Clone());
    copy.Borders(this.Borders().CloneDeep());
    copy.Margins(this.Margins().Clone());
    copy.TextFormat(this.TextFormat().Clone());
    foreach (ContainerShape item in this.Cells())
      copy.Cells().Add(item.Duplicate());
    return (DocumentComponent) copy;
  }

  internal override DocumentComponent DeepCopy(CloneContext value)
  {
    // The base style is mapped through the context's Translate first. A result that is not an
    // ObjectReference becomes null in Assign below, leaving the copy with no base.
    DocumentComponent basedOn = (DocumentComponent) null;
    if (this.Copy() != null)
      basedOn = value.Translate((DocumentComponent) this.Copy());
    ObjectReference copy = new ObjectReference(this.GetName());
    // The copy is registered in the target scope before its groups and parts are cloned, and the
    // pair map records the link from original to copy at the end.
    value.GetTargetScope().GetItems().Add((DocumentComponent) copy, true);
    copy.Background((BodyResult) this.Background().CloneFor(value));
    copy.Spacing((ParagraphFormat) this.Spacing().CloneFor(value));
    copy.Borders((CellBorders) this.Borders().CloneFor(value));
    copy.Margins((FlagSink) this.Margins().CloneFor(value));
    copy.TextFormat((CellProperties) this.TextFormat().CloneFor(value));
    foreach (ContainerShape item in this.Cells())
      copy.Cells().Add((ContainerShape) item.CopyWith(value));
    copy.Assign(basedOn as ObjectReference);
    value.GetPairMap()[(DocumentComponent) this] = (DocumentComponent) copy;
    return (DocumentComponent) copy;
  }

  internal override void Invalidate()
  {
    // Clears the base state first, then has each group refresh (Background through Apply) and each
    // part flush its own parts.
    base.Invalidate();
    this.background.Apply();
    this.spacing.Refresh();
    this.borders.Refresh();
    this.margins.Refresh();
    this.textFormat.Refresh();
    foreach (ContainerShape item in (IEnumerable<ContainerShape>) this.cells)
      item.FlushParts();
  }

  internal override bool Dispatch<T1>(
    CacheKey source,
    ContentResolver<T1> convert,
    out T1 data,
    params object[] args)
  {
    data = default (T1);
    CacheKey target;
    // The group is chosen by the runtime type of source; any type not matched earlier falls to
    // TextFormat.
    if (source is BodyResult)
      target = (CacheKey) this.Background();
    else if (source is ParagraphFormat)
      target = (CacheKey) this.Spacing();
    else if (source is CellBorders)
    {
      // A single-border request gets no answer from the whole-style borders and returns false
      // without consulting the base; in this class only ResolveEdge's parts handle such requests.
      if (args[0] is SingleBorderType)
        return false;
      target = (CacheKey) this.Borders();
    }
    else if (source is FlagSink)
      target = (CacheKey) this.Margins();
    else
      target = (CacheKey) this.TextFormat();
    // If the chosen group cannot convert, the same request goes to the base style, recursing until
    // a base answers or none is left.
    if (convert(target, out data, args))
      return true;
    return this.Copy() != null && this.Copy().Dispatch<T1>(source, convert, out data, args);
  }

  internal bool ResolveEdge<T1>(
    CacheKey source,
    ContentResolver<T1> convert,
    TableElement table,
    ArrayNode row,
    ElementItem cell,
    out T1 data,
    object[] args)
  {
    data = default (T1);
    // With no conditional parts, the whole position logic is skipped and the request goes straight
    // to the base style.
    if (Enumerable.Count<ContainerShape>((IEnumerable<ContainerShape>) this.Cells()) > 0)
    {
      int rowIndex = table.GetRows().IndexOf(row);
      int lastRow = table.GetRows().Count - 1;
      // A null cell means a row-level request: columnIndex -1 and lastColumn 0 make every first-
      // or last-column test fail, and the band column stays negative, so only row parts and row
      // bands can apply.
      int columnIndex = -1;
      int lastColumn = 0;
      if (cell != null)
      {
        columnIndex = row.GetChildren().IndexOf(cell);
        lastColumn = row.GetChildren().Count - 1;
      }
      int rowShift = 0;
      int columnShift = 0;
      ChartItem look = table.GetFormat().GetOrientation();
      // When the table shows a first row and the style defines FirstRow or a top corner part, the
      // header row is left out of banding. bandRow becomes rowIndex - 1, so row 0 gets -1 and
      // skips row bands, and row 1 starts at band position 0.
      if ((look & ChartItem.FirstRow) == ChartItem.FirstRow && (this.Cells().Contains(FieldName.FirstRow) || this.Cells().Contains(FieldName.TopLeftCell) || this.Cells().Contains(FieldName.TopRightCell)))
        rowShift = -1;
      // The same shift applies to columns when the first column is shown and FirstColumn,
      // TopLeftCell or BottomLeftCell exists.
      if ((look & ChartItem.FirstColumn) == ChartItem.FirstColumn && (this.Cells().Contains(FieldName.FirstColumn) || this.Cells().Contains(FieldName.TopLeftCell) || this.Cells().Contains(FieldName.BottomLeftCell)))
        columnShift = -1;
      // Order is corners, first and last row, first and last column, column bands, then row bands.
      // The first part whose TryResolve succeeds wins, and a part that cannot answer lets the cell
      // fall through to the next test.
      if (columnIndex == 0 && rowIndex == 0 && (look & ChartItem.FirstColumn) == ChartItem.FirstColumn && (look & ChartItem.FirstRow) == ChartItem.FirstRow && this.Cells().Contains(FieldName.TopLeftCell))
      {
        columnShift = -1;
        rowShift = -1;
        ContainerShape part = this.Cells()[FieldName.TopLeftCell];
        // For single-border requests, args[1] carries a mask of edge bits, and a corner sets all
        // of them with 255. The args array is shared, and each later branch overwrites args[1]
        // before its own call.
        if (source is CellBorders && args[0] is SingleBorderType)
          args[1] = (object) 255;
        if (part.TryResolve<T1>(source, convert, out data, args))
          return true;
      }
      if (columnIndex == lastColumn && rowIndex == 0 && (look & ChartItem.LastColumn) == ChartItem.LastColumn && (look & ChartItem.FirstRow) == ChartItem.FirstRow && this.Cells().Contains(FieldName.TopRightCell))
      {
        rowShift = -1;
        ContainerShape part = this.Cells()[FieldName.TopRightCell];
        if (source is CellBorders && args[0] is SingleBorderType)
          args[1] = (object) 255;
        if (part.TryResolve<T1>(source, convert, out data, args))
          return true;
      }
      if (columnIndex == 0 && rowIndex == lastRow && (look & ChartItem.FirstColumn) == ChartItem.FirstColumn && (look & ChartItem.LastRow) == ChartItem.LastRow && this.Cells().Contains(FieldName.BottomLeftCell))
      {
        columnShift = -1;
        ContainerShape part = this.Cells()[FieldName.BottomLeftCell];
        if (source is CellBorders && args[0] is SingleBorderType)
          args[1] = (object) 255;
        if (part.TryResolve<T1>(source, convert, out data, args))
          return true;
      }
      if (columnIndex == lastColumn && rowIndex == lastRow && (look & ChartItem.LastColumn) == ChartItem.LastColumn && (look & ChartItem.LastRow) == ChartItem.LastRow && this.Cells().Contains(FieldName.BottomRightCell))
      {
        ContainerShape part = this.Cells()[FieldName.BottomRightCell];
        if (source is CellBorders && args[0] is SingleBorderType)
          args[1] = (object) 255;
        if (part.TryResolve<T1>(source, convert, out data, args))
          return true;
      }
      if (rowIndex == 0 && (look & ChartItem.FirstRow) == ChartItem.FirstRow && this.Cells().Contains(FieldName.FirstRow))
      {
        ContainerShape part = this.Cells()[FieldName.FirstRow];
        if (source is CellBorders && args[0] is SingleBorderType)
        {
          // Row-part mask: 10 sets bits 2 and 8, plus 1 in column 0 and 4 in the last column. With
          // four columns, column 0 gives 11, column 2 gives 10 and column 3 gives 14.
          int mask = (columnIndex == 0 ? 1 : 0) + (columnIndex == lastColumn ? 4 : 0) + 10;
          args[1] = (object) mask;
        }
        if (part.TryResolve<T1>(source, convert, out data, args))
          return true;
      }
      if (rowIndex == lastRow && (look & ChartItem.LastRow) == ChartItem.LastRow && this.Cells().Contains(FieldName.LastRow))
      {
        ContainerShape part = this.Cells()[FieldName.LastRow];
        if (source is CellBorders && args[0] is SingleBorderType)
        {
          int mask = (columnIndex == 0 ? 1 : 0) + (columnIndex == lastColumn ? 4 : 0) + 10;
          args[1] = (object) mask;
        }
        if (part.TryResolve<T1>(source, convert, out data, args))
          return true;
      }
      if (columnIndex == 0 && (look & ChartItem.FirstColumn) == ChartItem.FirstColumn && this.Cells().Contains(FieldName.FirstColumn))
      {
        ContainerShape part = this.Cells()[FieldName.FirstColumn];
        if (source is CellBorders && args[0] is SingleBorderType)
        {
          // Column-part mask: 5 sets bits 1 and 4, plus 2 on row 0 and 8 on the last row; a
          // single-row table sets all four, giving 15.
          int mask = (rowIndex == 0 ? 2 : 0) + (rowIndex == lastRow ? 8 : 0) + 5;
          args[1] = (object) mask;
        }
        if (part.TryResolve<T1>(source, convert, out data, args))
          return true;
      }
      if (columnIndex == lastColumn && (look & ChartItem.LastColumn) == ChartItem.LastColumn && this.Cells().Contains(FieldName.LastColumn))
      {
        ContainerShape part = this.Cells()[FieldName.LastColumn];
        if (source is CellBorders && args[0] is SingleBorderType)
        {
          int mask = (rowIndex == 0 ? 2 : 0) + (rowIndex == lastRow ? 8 : 0) + 5;
          args[1] = (object) mask;
        }
        if (part.TryResolve<T1>(source, convert, out data, args))
          return true;
      }
      int bandColumn = columnIndex + columnShift;
      int bandRow = rowIndex + rowShift;
      if ((look & ChartItem.ColumnBands) == ChartItem.ColumnBands && bandColumn >= 0)
      {
        // Column bands use GetRowSpan as the band width and alternate odd and even every size
        // columns: with size 2, band columns 0-1 are odd, 2-3 even and 4-5 odd again.
        int size = this.TextFormat().GetRowSpan();
        int position = bandColumn % (size * 2);
        if (position < size)
        {
          if (this.Cells().Contains(FieldName.OddColumnBand))
          {
            ContainerShape part = this.Cells()[FieldName.OddColumnBand];
            if (source is CellBorders && args[0] is SingleBorderType)
            {
              // Band mask: bit 1 on the band's first column, 4 on its last, 2 on row 0 and 8 on
              // the last row. With size 2, band column 1 on row 0 gives 6.
              int mask = (position == 0 ? 1 : 0) + (rowIndex == 0 ? 2 : 0) + (position == size - 1 ? 4 : 0) + (rowIndex == lastRow ? 8 : 0);
              args[1] = (object) mask;
            }
            if (part.TryResolve<T1>(source, convert, out data, args))
              return true;
          }
        }
        else if (this.Cells().Contains(FieldName.EvenColumnBand))
        {
          ContainerShape part = this.Cells()[FieldName.EvenColumnBand];
          if (source is CellBorders && args[0] is SingleBorderType)
          {
            // Position is rebased into 0..size-1 inside the even band so the same edge tests
            // apply. Band column 3 with size 2 gives 3 % 4 = 3, then 1, which is the band's last
            // column.
            position -= size;
            int mask = (position == 0 ? 1 : 0) + (rowIndex == 0 ? 2 : 0) + (position == size - 1 ? 4 : 0) + (rowIndex == lastRow ? 8 : 0);
            args[1] = (object) mask;
          }
          if (part.TryResolve<T1>(source, convert, out data, args))
            return true;
        }
      }
      if ((look & ChartItem.RowBands) == ChartItem.RowBands && bandRow >= 0)
      {
        // Row bands mirror column bands, using GetColumnSpan as band height and bandRow as index.
        // They are tried only after no column band answered.
        int size = this.TextFormat().GetColumnSpan();
        int position = bandRow % (size * 2);
        if (position < size)
        {
          if (this.Cells().Contains(FieldName.OddRowBand))
          {
            ContainerShape part = this.Cells()[FieldName.OddRowBand];
            if (source is CellBorders && args[0] is SingleBorderType)
            {
              // Row-band mask: bit 1 in column 0, 4 in the last column, 2 on the band's first row
              // and 8 on its last.
              int mask = (columnIndex == 0 ? 1 : 0) + (position == 0 ? 2 : 0) + (columnIndex == lastColumn ? 4 : 0) + (position == size - 1 ? 8 : 0);
              args[1] = (object) mask;
            }
            if (part.TryResolve<T1>(source, convert, out data, args))
              return true;
          }
        }
        else if (this.Cells().Contains(FieldName.EvenRowBand))
        {
          ContainerShape part = this.Cells()[FieldName.EvenRowBand];
          if (source is CellBorders && args[0] is SingleBorderType)
          {
            position -= size;
            int mask = (columnIndex == 0 ? 1 : 0) + (position == 0 ? 2 : 0) + (columnIndex == lastColumn ? 4 : 0) + (position == size - 1 ? 8 : 0);
            args[1] = (object) mask;
          }
          if (part.TryResolve<T1>(source, convert, out data, args))
            return true;
        }
      }
    }
    // When no part answers, the base style repeats the whole search with the same table, row and
    // cell, and with args as the branches above left them.
    return this.Copy() != null && this.Copy().ResolveEdge<T1>(source, convert, table, row, cell, out data, args);
  }
}
