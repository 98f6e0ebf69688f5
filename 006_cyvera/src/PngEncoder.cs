/*
 * Re-encodes an image stream as PNG bytes through System.Drawing, and returns an empty array if
 * loading or saving throws.
 */
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;

using System.IO;

internal sealed class PngEncoder
{
    // Methods
    public PngEncoder()
    {
    }

    public static byte[] ToPngBytes(System.IO.Stream source)
    {
        try
        {
            MemoryStream output = new MemoryStream();
            using (Image image = Image.FromStream(source))
            {
                image.Save(output, ImageFormat.Png);
            }
            return output.ToArray();
        }
        catch
        {
        }
        return new byte[0];
    }
}
