using System.CodeDom.Compiler;
using System.Drawing.Imaging;
using System.Security.Cryptography;

namespace cyvera
{
    public partial class Converter
    {
    public class CHtmlToRtfTable : CHtmlToRtfCell
    {
        public CHtmlToRtfCell[,] cells = null;
        public bool borderCollapse = false;
        public bool allBordersHidden = false;
        public int nestLevel = 0;
        public int cols = 0;
        public int rows = 0;
        public bool repeatTrowdForWordPad = false;
        public int repeatForWordPadRow = -1;
    }
}
}
