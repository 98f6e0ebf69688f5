using System.Drawing.Imaging;

namespace cyvera
{
    public partial class Converter
    {
    public class HtmlBeautifierImage
    {
        public string src;
        public int w;
        public int h;
        public string alt;
        public System.Drawing.Image img;
        public string path;
        public eCondition status;

        public HtmlBeautifierImage()
        {
            src = "";
            path = "";
            w = 0;
            h = 0;
            alt = "";
            img = null;
            status = eCondition.Undefined;
        }

        public void Copy(HtmlBeautifierImage image)
        {
            image.img = img;
        }
    }
}
}
