using System;

namespace cyvera
{
  public enum eFirsLineInPage
  {
    First = 0,
    Secondary = 1,
    Last = 2,
  }

  public enum eShp
  {
    None = -1,
    Text = 0,
    Line = 1,
    BkGround = 2,
    Image = 3,
  }
}

namespace cyvera.HtmlToRtf
{
  public enum eBorderType
  {
    None = 0,
    Hidden = 1,
    Dotted = 2,
    Dashed = 3,
    Solid = 4,
    Double = 5,
    Groove = 6,
    Ridge = 7,
    Inset = 8,
    Outset = 9,
    Inherit = 10,
    Unknown = 11,
  }

  public enum eCondition
  {
    Undefined = 0,
    Opened = 1,
    Cultivated = 2,
    Closed = 3,
    Ok = 4,
    NotFound = 5,
  }
}
