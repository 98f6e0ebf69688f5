/*
 * Keeps one list's state: the running item number liNum, which starts at 0, the list tag type and
 * the numbering subtype, which default to undefined and LIST_STANDARD.
 */
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using cyvera;
namespace cyvera
{
    public partial class Converter
    {
    public class Bullets
    {
        public int liNum; //bullet number - sequence number
        public eTagName bulletType;
        public eListStyleSubType bulletSubType; //STANDART,DECIMAL,LOWER-ALPHA,...

        public Bullets()
        {
            liNum = 0;
            bulletType = eTagName.undefined;
            bulletSubType = eListStyleSubType.LIST_STANDARD;
        }
    }
}
}
