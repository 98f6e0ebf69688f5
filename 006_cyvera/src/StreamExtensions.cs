/*
 * Opens a builder stream for a format name. The string overload resolves its Encoding through
 * EncodingLookup and then defers to the Encoding overload.
 */
using System.IO;
using System.Text;

internal static class StreamExtensions
{
    public static Stream OpenStreamWithEncodingName(this MultipartBuilder builder, string format, string encodingName)
    {
        Encoding encoding = EncodingLookup.GetCharsetEncoding(encodingName);
        return OpenStreamWithEncoding(builder, format, encoding);
    }

    /// <summary>
    /// The format is tested in order against m7.O, m7.I, m7.U and m7.e. m7.e ignores the encoding,
    /// and any other format returns Stream.Null instead of throwing.
    /// </summary>
    public static Stream OpenStreamWithEncoding(this MultipartBuilder builder, string format, Encoding encoding)
    {
        if (IntConverter.u(format, m7.O))
        {
            return builder.u(encoding);
        }

        if (IntConverter.u(format, m7.I))
        {
            return builder.Z(encoding);
        }

        if (IntConverter.u(format, m7.U))
        {
            return builder.C(encoding);
        }

        if (!IntConverter.u(format, m7.e))
        {
            return Stream.Null;
        }

        return builder.ToDefaultStream();
    }
}
