/*
 * Shared machinery for HTML exporters: subclasses supply a style key and the style text, and this
 * base turns them into numbered style names, escapes text, formats lengths and colors, and writes
 * the page skeleton. Output, image and base locations are resolved from ExportOptions into fields
 * beforehand, because SaveOutput and SaveImage read those resolved paths. Style definitions
 * collect in bodyBuffer, which WriteHtmlDocument either inlines or hands to SaveOutput for a
 * separate file. Image bytes go either to files through SaveImage or as Base64 into styleBuffer
 * through WriteImageData, and when options.hyi() is set it can rename or replace each image first.
 */
using PrivovanSoft.Document.Drawing;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

internal abstract class HtmlExportBase
{

    protected DocumentModel document;
    protected ExportOptions options;
    protected NumberFormatInfo twoDigitFormat;
    protected NumberFormatInfo nineDigitFormat;
    /// <summary>
    /// Collects the style definitions written by GetOrAddStyle; SaveOutput and WriteHtmlDocument
    /// copy its contents out.
    /// </summary>
    protected TextBuffer bodyBuffer;
    /// <summary>
    /// Receives the prefix, type and Base64 data written by WriteImageData.
    /// </summary>
    protected TextBuffer styleBuffer;
    protected SkiaRenderer styleState;
    /// <summary>
    /// outputPath is where SaveOutput writes the style file; relativeOutputPath is the reference
    /// WriteHtmlDocument puts into the page. Both are set by ResolveOutputPaths.
    /// </summary>
    protected string outputPath; protected string relativeOutputPath;
    /// <summary>
    /// imageFolderPath is where SaveImage writes files and imageUrlBase is the prefix of the URLs
    /// it returns; both are set by ResolveImagePaths.
    /// </summary>
    protected string imageFolderPath; protected string imageUrlBase;
    /// <summary>
    /// Set by ResolveBasePaths in the same way as the image pair above.
    /// </summary>
    protected string baseFolder; protected string baseUrl;
    /// <summary>
    /// Numbers new image files from 1; it advances only when SaveImage stores an image with no
    /// byte-identical match.
    /// </summary>
    private int imageCounter;
    /// <summary>
    /// Maps ComputeStyleKey results to generated names, so each key gets one name and one written
    /// definition.
    /// </summary>
    private Dictionary<int, string> styleNames;
    /// <summary>
    /// Maps each returned image URL to the bytes written, so SaveImage can hand back an existing
    /// URL for identical content.
    /// </summary>
    private Dictionary<string, byte[]> storedImages;
    /// <summary>
    /// Equal keys make GetOrAddStyle reuse the first name and definition, so two shape and font
    /// pairs with the same key share one style.
    /// </summary>
    protected abstract int ComputeStyleKey(ShapeOptions shape, FontSettings font);
    /// <summary>
    /// Called once per new key, between the opening and closing strings that GetOrAddStyle writes
    /// around it.
    /// </summary>
    protected abstract void WriteStyleDefinition(TextBuffer buffer, ShapeOptions shape, FontSettings font);

    /// <summary>
    /// Extensions for four picture formats; any other format gets no extension in SaveImage and
    /// falls back to the Png entry in WriteImageData.
    /// </summary>
    private static Dictionary<PictureFormat, string> pictureExtensions = new Dictionary<PictureFormat, string>(6)
    {
        {
            PictureFormat.Jpeg,
            ResourceStringDecoder.GetString(508119650)
        },
        {
            PictureFormat.Gif,
            ResourceStringDecoder.GetString(508119661)
        },
        {
            PictureFormat.Png,
            ResourceStringDecoder.GetString(508119671)
        },
        {
            PictureFormat.Tiff,
            ResourceStringDecoder.GetString(508119787)
        },
    };
    protected HtmlExportBase()
    {
        // Both providers get the same resource string as decimal separator, so number output does
        // not follow the current culture.
        twoDigitFormat =
            new System.Globalization.NumberFormatInfo();
        twoDigitFormat.NumberDecimalDigits = 2;
        twoDigitFormat.NumberDecimalSeparator =
            ResourceStringDecoder.GetString(508184800);
        nineDigitFormat = new System.Globalization.NumberFormatInfo();
        nineDigitFormat.NumberDecimalDigits = 9;
        nineDigitFormat.NumberDecimalSeparator =
            ResourceStringDecoder.GetString(508184800);

        styleState = new SkiaRenderer();

        styleNames = new Dictionary<int, string>();
        storedImages = new Dictionary<string, byte[]>();
        bodyBuffer = new TextBuffer();
        styleBuffer = new TextBuffer();
        imageCounter = 0;
    }
    /// <summary>
    /// Joins a resource-string prefix with u(), C() and y(), each formatted with the same format
    /// string; Z() is appended only when it is not 255, so a value of 255 yields three parts.
    /// </summary>
    protected string FormatHexColor(ArgbColor color)
    {
        return
            ResourceStringDecoder.GetString(508184789) +
        color.u().ToString(
            ResourceStringDecoder.GetString(508119798)
        ) +
        color.C().ToString(
            ResourceStringDecoder.GetString(508119798)
        ) +
        color.y().ToString(
            ResourceStringDecoder.GetString(508119798)
        ) +
        (
            color.Z() != 255
            ?
            color.Z().ToString(
                ResourceStringDecoder.GetString(508119798)
            )
            :
            string.Empty
        );
    }
    /// <summary>
    /// Hex mode delegates to FormatHexColor; every other mode fills a resource template with u(),
    /// C(), y() and Z() scaled to the range 0 to 1, so 255 gives 1 and 0 gives 0.
    /// </summary>
    protected string FormatColorWithMode(ArgbColor color, ColorFormatMode mode)
    {
        switch (mode)
        {

            case ColorFormatMode.Hex:
                {
                    return this.FormatHexColor(color);
                }

            default:
                {
                    // float.ToString follows the current culture, which may use a decimal comma,
                    // so commas are turned into dots.
                    return string.Format(
                        ResourceStringDecoder.GetString(508119807), color.u(), color.C(), color.y(),
                        (color.Z() / 255.0f).ToString(ResourceStringDecoder.GetString(508119771)).Replace(',', '.')
                    );
                }

        }

    }
    /// <summary>
    /// Returns options.D() whenever it is not null, even if empty; otherwise the Title document
    /// property when it has visible text, else a fallback resource string.
    /// </summary>
    protected string GetDocumentTitle()
    {
        if (options.D() != null)
        {
            return options.D();
        }
        else
        {
            if (!string.IsNullOrWhiteSpace(document.GetDocumentProperties().Z()[PrivovanSoft.Document.BuiltInDocumentProperty.Title]))
            {
                return document.GetDocumentProperties().Z()[PrivovanSoft.Document.BuiltInDocumentProperty.Title];
            }
            else
            {
                return
                    ResourceStringDecoder.GetString(508119718);
            }
        }
    }
    /// <summary>
    /// Every branch rounds toward zero to a multiple of 0.05 before formatting: 12.37 gives
    /// (int)247.4 = 247, divided by 20 is 12.35. Twips pass through unconverted; Point, Centimeter,
    /// Inch and Pixel are first converted by UnitConverter.u, and any other unit falls back to the
    /// twip suffix without conversion.
    /// </summary>
    protected string FormatLength(double value)
    {

        switch (options.hyd())
        {

            case
                LengthUnit.Twip:
                {
                    // Truncation also pulls negatives toward zero: -1.237 gives (int)-24.74 = -24,
                    // then -1.2.
                    return (((int)(value * 20)) / 20.0).ToString(twoDigitFormat) + ResourceStringDecoder.GetString(508193664);
                }


            default:
                {
                    // Every unit except Twip reaches this branch, so the unit is tested again to
                    // pick the conversion and suffix.
                    if (options.hyd() ==
                        LengthUnit.Point)
                    {
                        value = UnitConverter.u(value,
                            LengthUnit.Point);
                        return (((int)(value * 20)) / 20.0).ToString(twoDigitFormat) +
                            ResourceStringDecoder.GetString(508193766);
                    }
                    else if (options.hyd() ==
                        LengthUnit.Centimeter)
                    {
                        value = UnitConverter.u(value,
                            LengthUnit.Centimeter);
                        return (((int)(value * 20)) / 20.0).ToString(twoDigitFormat) +
                            ResourceStringDecoder.GetString(508193683);
                    }
                    else if (options.hyd() ==
                        LengthUnit.Inch)
                    {
                        value = UnitConverter.u(value,
                            LengthUnit.Inch);
                        return (((int)(value * 20)) / 20.0).ToString(twoDigitFormat) +
                            ResourceStringDecoder.GetString(508193556);
                    }
                    else if (options.hyd() ==
                        LengthUnit.Pixel)
                    {
                        value = UnitConverter.u(value,
                            LengthUnit.Pixel);
                        return (((int)(value * 20)) / 20.0).ToString(twoDigitFormat) +
                            ResourceStringDecoder.GetString(508193547);
                    }
                    return (((int)(value * 20)) / 20.0).ToString(twoDigitFormat) +
                        ResourceStringDecoder.GetString(508193664);
                }

        }
    }
    /// <summary>
    /// Unlike FormatLength, the value is neither converted nor rounded; it is formatted with the
    /// given provider and gets the twip-case suffix.
    /// </summary>
    protected string FormatNumber(double value, NumberFormatInfo format)
    {
        return value.ToString(format) +
            ResourceStringDecoder.GetString(508193664);
    }

    /// <summary>
    /// A known key returns its cached name; a new key gets a resource prefix plus the count so far
    /// plus one, so the first style ends in 1 and the second in 2, and its definition is written to
    /// bodyBuffer only this once.
    /// </summary>
    protected string GetOrAddStyle(ShapeOptions shape, FontSettings font)
    {
        var cp = ComputeStyleKey(shape, font);

        string rv;
        if (styleNames.TryGetValue(cp, out rv)) return rv;
        rv =
            ResourceStringDecoder.GetString(508187686) + (styleNames.Count + 1).ToString();
        styleNames.Add(cp, rv);
        // The definition is written as separator and name, an opening string, the subclass text
        // and a closing string.
        bodyBuffer.Z(
            ResourceStringDecoder.GetString(508184800) + rv);
        bodyBuffer.Z(
            ResourceStringDecoder.GetString(508055062));
        this.WriteStyleDefinition(bodyBuffer, shape, font);
        bodyBuffer.Z(
            ResourceStringDecoder.GetString(508123199));
        return rv;
    }
    /// <summary>
    /// A tab becomes three no-break spaces. Printable ASCII uses a named entity when EntityTable.Z
    /// has one and otherwise stays as is; everything else, including control characters and 0x7F,
    /// goes through the hym() branch, so with hym() set a newline becomes &amp;#10;.
    /// </summary>
    protected void WriteEscapedChar(TextBuffer buffer, char ch)
    {
        switch (ch)
        {

            case
                '\t':
                {
                    buffer.Z('\u00A0');
                    buffer.Z('\u00A0');
                    buffer.Z('\u00A0');
                    return;
                }

        }
        string chName;

        if (ch >= ' ' && ch < '\x0080')
        {
            if (EntityTable.Z.TryGetValue(ch, out chName))
            {
                buffer.Z('&');
                buffer.Z(chName);
                buffer.Z(';');
            }
            else
            {
                buffer.Z(ch);
            }
        }
        else
        {
            // When hym() is set, non-ASCII characters without a named entity become decimal
            // references, for example U+00E9 gives &#233;. Each half of a surrogate pair is
            // referenced separately, because char is one UTF-16 unit.
            if (options.hym())
            {
                if (EntityTable.Z.TryGetValue(ch, out chName))
                {
                    buffer.Z('&');
                    buffer.Z(chName);
                    buffer.Z(';');
                }
                else
                {
                    var dec = (int)ch;
                    buffer.Z('&');
                    buffer.Z('#');
                    buffer.Z(dec.ToString());
                    buffer.Z(';');
                }
            }
            else
            {
                if (EntityTable.Z.TryGetValue(ch, out chName))
                {
                    buffer.Z('&');
                    buffer.Z(chName);
                    buffer.Z(';');
                }
                else
                {
                    buffer.Z(ch);
                }
            }
        }
    }
    protected void WriteChars(TextBuffer buffer, char[] chars)
    {
        buffer.Z(chars);
    }
    /// <summary>
    /// Characters from space through 0x7F pass unchanged, without entity lookup; every other
    /// character becomes a backslash, its code formatted with a resource format string, and a space
    /// that ends the escape. Surrogate halves are escaped one by one.
    /// </summary>
    protected void WriteEscapedText(TextBuffer buffer, string text)
    {
        var cp = text.ToCharArray();
        foreach (char fk in cp)
        {

            if (fk >= ' ' && fk < '\x0080')
            {
                buffer.Z(fk);
            }
            else
            {
                var ff = (int)fk;
                buffer.Z('\\');
                buffer.Z(ff.ToString(
                    ResourceStringDecoder.GetString(508119742)));
                buffer.Z(' ');
            }
        }
    }
    /// <summary>
    /// Sets both output paths from options.u(), falling back on the ExportOptions2.Z() path; it
    /// must run before SaveOutput writes to a file. Null and blank u() differ: with Z() =
    /// C:\docs\report.docx and u() null, the file goes into a new folder named report plus a
    /// resource suffix under C:\docs, while a blank non-null u() puts it beside report.docx with a
    /// changed extension.
    /// </summary>
    protected void ResolveOutputPaths()
    {
        if (string.IsNullOrWhiteSpace(options.u()))
        {
            if (string.IsNullOrWhiteSpace(((ExportOptions2)options).Z()))
            {
                // With neither u() nor Z(), both paths are the same random relative name, which a
                // file write resolves against the current directory.
                relativeOutputPath = outputPath = Path.GetRandomFileName() +
                    ResourceStringDecoder.GetString(508179262);
            }
            else
            {
                string location; location = Path.GetDirectoryName(((ExportOptions2)options).Z());
                if (string.IsNullOrWhiteSpace(location))
                {
                    location = Directory.GetCurrentDirectory();
                }


                if (options.u() == null)
                {
                    string fileName; fileName = Path.GetFileNameWithoutExtension(((ExportOptions2)options).Z());
                    string dir;
                    dir = fileName +
                        ResourceStringDecoder.GetString(508119686);
                    outputPath = Path.Combine(location, dir, Path.ChangeExtension(fileName,
                        ResourceStringDecoder.GetString(508119699)));
                    relativeOutputPath = Path.Combine(dir, Path.GetFileName(outputPath));
                }
                else
                {
                    outputPath = Path.ChangeExtension(((ExportOptions2)options).Z(),
                        ResourceStringDecoder.GetString(508119699));
                    relativeOutputPath = Path.GetFileName(outputPath);
                }
            }
        }
        else
        {
            // Path.GetFileName returns an empty string when u() ends with a separator, so u() is
            // then treated as a folder and a file name is made from Z() or at random.
            outputPath = Path.GetFileName(options.u());
            if (string.IsNullOrWhiteSpace(outputPath))
            {
                if (string.IsNullOrWhiteSpace(((ExportOptions2)options).Z()))
                {
                    outputPath = Path.GetRandomFileName();
                }
                else
                {
                    outputPath = Path.GetFileNameWithoutExtension(((ExportOptions2)options).Z());
                }

                outputPath = Path.Combine(options.u(), Path.ChangeExtension(outputPath,
                    ResourceStringDecoder.GetString(508119699)));
            }
            else
            {
                outputPath = options.u();
            }

            // A rooted path serves as both the written path and the page reference; a relative one
            // stays the reference, while the written path is placed under Z()'s folder, the
            // current directory, or no folder when Z() is blank.
            if (Path.IsPathRooted(outputPath))
            {
                relativeOutputPath = outputPath;
            }
            else
            {
                string folder;
                if (string.IsNullOrWhiteSpace(((ExportOptions2)options).Z()))
                {
                    folder = string.Empty;
                }
                else
                {
                    folder = Path.GetDirectoryName(((ExportOptions2)options).Z());
                    if (string.IsNullOrWhiteSpace(folder))
                    {
                        folder = Directory.GetCurrentDirectory();
                    }
                }
                relativeOutputPath = outputPath;
                outputPath = Path.Combine(folder, relativeOutputPath);
            }
        }
    }
    /// <summary>
    /// Same pattern for the image folder option C(): null C() means a folder named after Z() plus
    /// the resource suffix, blank non-null C() means Z()'s own folder, and a relative C() is placed
    /// under Z()'s folder or the current directory.
    /// </summary>
    protected void ResolveImagePaths()
    {
        string dir;
        if (string.IsNullOrWhiteSpace(options.C()))
        {
            if (string.IsNullOrWhiteSpace(((ExportOptions2)options).Z()))
            {
                imageFolderPath = dir = string.Empty;
            }
            else
            {
                string location; location = Path.GetDirectoryName(((ExportOptions2)options).Z());

                if (string.IsNullOrWhiteSpace(location))
                {
                    location = Directory.GetCurrentDirectory();
                }

                if (options.C() == null)
                {
                    dir = Path.GetFileNameWithoutExtension(((ExportOptions2)options).Z()) +
                        ResourceStringDecoder.GetString(508119686);
                    imageFolderPath = Path.Combine(location, dir);
                }
                else
                {
                    dir = string.Empty;
                    imageFolderPath = location;
                }
            }
        }
        else
        {
            if (Path.IsPathRooted(options.C()))
            {
                imageFolderPath = dir = options.C();
            }
            else
            {
                string location = null;
                if (!string.IsNullOrWhiteSpace(((ExportOptions2)options).Z()))
                {
                    location = Path.GetDirectoryName(((ExportOptions2)options).Z());
                }

                if (string.IsNullOrWhiteSpace(location))
                {
                    location = Directory.GetCurrentDirectory();
                }

                dir = options.C();
                imageFolderPath = Path.Combine(location, dir);
            }
        }

        // Text in y() overrides the URL prefix; null keeps dir, which is the relative folder name
        // or the full path when C() is rooted, and blank non-null gives an empty prefix, so
        // returned URLs are bare file names.
        if (options.y() == null)
        {
            imageUrlBase = dir;
        }
        else if (string.IsNullOrWhiteSpace(options.y()))
        {
            imageUrlBase = string.Empty;
        }
        else
        {
            imageUrlBase = options.y();
        }
    }
    /// <summary>
    /// Mirrors ResolveImagePaths, with U() and b() feeding baseFolder and baseUrl.
    /// </summary>
    protected void ResolveBasePaths()
    {
        string dir;
        if (string.IsNullOrWhiteSpace(options.U()))
        {
            if (string.IsNullOrWhiteSpace(((ExportOptions2)options).Z()))
            {
                this.baseFolder = dir = string.Empty;
            }
            else
            {
                string location; location = Path.GetDirectoryName(((ExportOptions2)options).Z());

                if (string.IsNullOrWhiteSpace(location))
                {
                    location = Directory.GetCurrentDirectory();
                }

                if (options.U() == null)
                {
                    dir = Path.GetFileNameWithoutExtension(((ExportOptions2)options).Z()) +
                        ResourceStringDecoder.GetString(508119686);
                    this.baseFolder = Path.Combine(location, dir);
                }
                else
                {
                    dir = string.Empty;
                    this.baseFolder = location;
                }
            }
        }
        else
        {
            if (Path.IsPathRooted(options.U()))
            {
                this.baseFolder = dir = options.U();
            }
            else
            {
                string location = null;
                if (!string.IsNullOrWhiteSpace(((ExportOptions2)options).Z()))
                {
                    location = Path.GetDirectoryName(((ExportOptions2)options).Z());
                }

                if (string.IsNullOrWhiteSpace(location))
                {
                    location = Directory.GetCurrentDirectory();
                }

                dir = options.U();
                this.baseFolder = Path.Combine(location, dir);
            }
        }

        if (options.b() == null)
        {
            this.baseUrl = dir;
        }
        else if (string.IsNullOrWhiteSpace(options.b()))
        {
            this.baseUrl = string.Empty;
        }
        else
        {
            this.baseUrl = options.b();
        }
    }
    /// <summary>
    /// Writes bodyBuffer in the options.hyb() encoding either to outputPath, creating its folder
    /// first, or to the caller's stream options.hyg().
    /// </summary>
    protected void SaveOutput()
    {
        if (options.hyg() == null)
        {
            string folder = Path.GetDirectoryName(outputPath);
            if (!string.IsNullOrWhiteSpace(folder) && !System.IO.Directory.Exists(folder))
            {
                System.IO.Directory.CreateDirectory(folder);
            }
            using (System.IO.FileStream ff = System.IO.File.Create(outputPath))
            {
                using (StreamWriter fs = new StreamWriter(ff, options.hyb()))
                {
                    fs.Write(bodyBuffer.hpo(), 0, bodyBuffer.Z());
                }
            }
        }
        else
        {
            StreamWriter s = new StreamWriter(options.hyg(), options.hyb());
            try
            {
                s.Write(bodyBuffer.hpo(), 0, bodyBuffer.Z());
            }
            finally
            {

                // Only the writer is flushed, never disposed, so hyg() stays open unless hyh() is
                // false, in which case the stream itself is disposed.
                s.Flush();
                if (!options.hyh())
                {
                    options.hyg().Dispose();
                }
            }
        }
    }
    /// <summary>
    /// First looks for a stored image with the same length and bytes, rereading sourceStream from
    /// position 0 for each candidate, so sourceStream has to be seekable; a match returns the
    /// earlier URL and writes nothing.
    /// </summary>
    protected string SaveImage(Stream sourceStream, IResourceItem item, PictureFormat format)
    {
        var fn =
            storedImages.FirstOrDefault<KeyValuePair<string, byte[]>>
            (
                (KeyValuePair<string, byte[]> e) =>
                {
                    if (e.Value.Length != sourceStream.Length)
                    {
                        return false;
                    }
                    sourceStream.Position = 0;
                    for (int i = 0; i < e.Value.Length; i++)
                    {
                        if (sourceStream.ReadByte() != e.Value[i])
                        {
                            return false;
                        }
                    }
                    return true;
                }
            );
        // FirstOrDefault yields a default pair with a null key when nothing matches.
        if (!string.IsNullOrEmpty(fn.Key))
        {
            return fn.Key;
        }

        // New images are named with a resource prefix and the counter, plus a separator and
        // extension when the format is in pictureExtensions; the third new image gets counter 3.
        imageCounter++;
        string result = ResourceStringDecoder.GetString(508196011) + imageCounter.ToString();
        string x;
        if (pictureExtensions.TryGetValue(format, out x))
        {
            result += ResourceStringDecoder.GetString(508184800) + x;
        }

        // The hyi() handler receives the proposed name, stream and format; its label becomes the
        // file name, and a stream it supplies replaces the source bytes when the source is not
        // empty. That stream is read through an as MemoryStream cast, so it has to be a
        // MemoryStream, and it is disposed afterwards unless IsVisible() returns true.
        if (options.hyi() != null)
        {
            ImageInfo2 imageInfo;
            var fl = new ImageInfo2(document, item);
            fl.Z(result);
            fl.Z(sourceStream);
            fl.Z(format);
            imageInfo = fl;
            options.hyi().DZFgZ(imageInfo);
            result = imageInfo.GetLabel();
            if (imageInfo.GetStream() != null)
            {
                try
                {
                    if (sourceStream.Length > 0L)
                    {
                        imageInfo.Z((int)sourceStream.Length);
                        sourceStream.Dispose();
                        var ms = (imageInfo.GetStream() as MemoryStream).ToArray();
                        sourceStream = new MemoryStream(ms);
                    }
                }
                finally
                {
                    imageInfo.GetStream().Flush();
                    if (!imageInfo.IsVisible())
                    {
                        imageInfo.GetStream().Dispose();
                    }
                }
            }
        }
        if (!string.IsNullOrWhiteSpace(imageFolderPath) && !System.IO.Directory.Exists(imageFolderPath))
        {
            System.IO.Directory.CreateDirectory(imageFolderPath);
        }
        // The original or replacement stream is also read through an as MemoryStream cast.
        var f = (sourceStream as MemoryStream).ToArray();
        System.IO.File.WriteAllBytes(Path.Combine(imageFolderPath, result), f);
        // Backslashes become forward slashes so Windows separators do not end up in the URL; the
        // URL, not the file path, is the key for later matches.
        var sr2 = Path.Combine(imageUrlBase, result).Replace('\\', '/');
        storedImages.Add(sr2, f);
        return sr2;
    }
    /// <summary>
    /// Writes a resource prefix, the image type, a separator string and the Base64 of the whole
    /// stream into styleBuffer. A hyi() handler can change the type through the extension of its
    /// label, so a label ending in .jpg gives jpg, and it can replace the bytes as in SaveImage.
    /// </summary>
    protected void WriteImageData(Stream stream, PictureFormat format)
    {
        styleBuffer.Z(
            ResourceStringDecoder.GetString(508119938));
        string imgType;
        if (!pictureExtensions.TryGetValue(format, out imgType))
        {
            imgType = ResourceStringDecoder.GetString(508119671);
        }
        if (options.hyi() != null)
        {
            ImageInfo2 imageInfo;
            var fl = new ImageInfo2(document, null);
            fl.Z(ResourceStringDecoder.GetString(508119709) + imgType);
            fl.Z(stream);
            fl.Z(format);
            imageInfo =
            fl;
            options.hyi().DZFgZ(imageInfo);
            imgType = Path.GetExtension(imageInfo.GetLabel()).TrimStart(new char[] {
                '.'});
            if (imageInfo.GetStream() != null)
            {
                try
                {
                    if (stream.Length > 0L)
                    {
                        stream.Dispose();
                        stream = new MemoryStream((imageInfo.GetStream() as MemoryStream).ToArray());
                    }
                }
                finally
                {
                    imageInfo.GetStream().Flush();
                    if (!imageInfo.IsVisible())
                    {
                        imageInfo.GetStream().Dispose();
                    }
                }
            }
        }
        styleBuffer.Z(imgType);
        styleBuffer.Z(
            ResourceStringDecoder.GetString(508130665));
        // An empty stream leaves only the prefix, type and separator; InsertLineBreaks splits the
        // Base64 text every 76 characters.
        if (stream.Length > 0L)
        {
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            byte[] fn = new byte[stream.Length];
            stream.Read(fn, 0, fn.Length);
            styleBuffer.Z(System.Convert.ToBase64String(fn, 0, fn.Length,
                System.Base64FormattingOptions.InsertLineBreaks));
        }
    }
    /// <summary>
    /// Writes one of three resource doctypes for Html5, Xhtml and Html4, and a fourth for any other
    /// hyc() value.
    /// </summary>
    protected void WriteDocType(StreamWriter writer)
    {
        switch (options.hyc())
        {

            case
                DocTypeKind.Html5:
                {
                    writer.Write(ResourceStringDecoder.GetString(508130680));
                    break;

                }

            case
                DocTypeKind.Xhtml:
                {
                    writer.Write(ResourceStringDecoder.GetString(508130614));
                    break;

                }

            case
                DocTypeKind.Html4:
                {
                    writer.Write(ResourceStringDecoder.GetString(508130812));
                    break;

                }

            default:
                {
                    writer.Write(ResourceStringDecoder.GetString(508130770));
                    break;
                }

        }

    }
    /// <summary>
    /// Writes the page in order: an opening string, a charset name chosen from the BodyName of the
    /// hyb() encoding, a line built from FormatDetector.Z outputs, the body, the collected style
    /// text and a closing string. Encoding names not in the chain keep the first default.
    /// </summary>
    protected void WriteHtmlDocument(StreamWriter writer, string body)
    {
        writer.Write(
            ResourceStringDecoder.GetString(508130386));
        string bodyName = ResourceStringDecoder.GetString(508260203);
        string encodingName = options.hyb().BodyName;
        if (encodingName == ResourceStringDecoder.GetString(508259503))
        {
            bodyName =
                ResourceStringDecoder.GetString(508130315);
        }
        else if (encodingName == ResourceStringDecoder.GetString(508259874))
        {
            bodyName =
                ResourceStringDecoder.GetString(508259732);
        }
        else if (encodingName == ResourceStringDecoder.GetString(508130339) || encodingName == ResourceStringDecoder.GetString(508260177))
        {
            bodyName =
                ResourceStringDecoder.GetString(508260177);
        }
        else if (encodingName == ResourceStringDecoder.GetString(508130354))
        {
            bodyName =
                ResourceStringDecoder.GetString(508130354);
        }
        else if (encodingName == ResourceStringDecoder.GetString(508130367))
        {
            bodyName =
                ResourceStringDecoder.GetString(508130367);
        }
        writer.Write(
            ResourceStringDecoder.GetString(508130327) + bodyName + ResourceStringDecoder.GetString(508130523));
        writer.Write(
            ResourceStringDecoder.GetString(508130472));

        // fm and xm from FormatDetector.Z are joined by a separator string and wrapped between two
        // fixed strings.
        string fm, xm; string p16r2 = string.Empty; FormatDetector.Z(out fm, out xm, out p16r2);
        writer.Write(
            ResourceStringDecoder.GetString(508131181) + string.Format(fm +
            ResourceStringDecoder.GetString(508186923) + xm
        ) +
            ResourceStringDecoder.GetString(508118965));
        writer.Write(
            ResourceStringDecoder.GetString(508131157) + body +
            ResourceStringDecoder.GetString(508131110));

        // Style text is emitted only when bodyBuffer holds something. External mode writes it to a
        // separate file through SaveOutput and refers to relativeOutputPath, so ResolveOutputPaths
        // must have run; otherwise it is inlined between two resource strings.
        if (bodyBuffer.Z() > 0)
        {
            if (options.hye() == ImageStorageMode.External)
            {
                SaveOutput();
                writer.Write(
                    ResourceStringDecoder.GetString(508131125) + relativeOutputPath +
                    ResourceStringDecoder.GetString(508131083));
            }
            else
            {
                writer.Write(
                    ResourceStringDecoder.GetString(508131267));
                writer.Write(bodyBuffer.hpo(), 0, bodyBuffer.Z());
                writer.Write(
                    ResourceStringDecoder.GetString(508131285));
            }
        }

        writer.Write(
            ResourceStringDecoder.GetString(508131236));
    }
}
