/*
 * Turns an input stream into a DocumentModel according to the style sheet carried by the options.
 * Non-image formats with a converter are read to bytes, converted and loaded. Images become a
 * one-section document holding a centred floating picture. Any other combination returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

sealed partial class StreamImporter
    : IStreamReader
{
    public StreamImporter()
    {
    }
    public DocumentModel Read(System.IO.Stream stream, IProcessingOptions options)
    {
        DocumentModel document = null;
        // options must be a StyleContainer; any other implementation fails this cast.
        StyleContainer styles = (StyleContainer)options;
        if (styles.GetStyleSheet().GetFormat() != SourceFormat.Image && styles.GetStyleSheet().GetConverter() != null)
        {
            byte[] bytes = null;
            // A MemoryStream is taken whole through ToArray; any other stream is copied from its
            // current position.
            if (stream is System.IO.MemoryStream)
                bytes = ((System.IO.MemoryStream)stream).ToArray();
            else
            {
                using (var memoryStream = new System.IO.MemoryStream())
                {
                    stream.CopyTo(memoryStream);
                    bytes = memoryStream.ToArray();
                }
            }
            using (var memoryStream = new System.IO.MemoryStream(styles.GetStyleSheet().GetConverter()(bytes)))
                document = DocumentModel.Load(memoryStream, new SessionOptions { Category = true });
        }
        else if (styles.GetStyleSheet().GetFormat() == SourceFormat.Image)
        {
            document = new DocumentModel();
            document.GetBodySection().Add(new Section2(document));
            var picture = new PictureElement(document, stream);
            var size = picture.GetPicture().GetSize();
            // The scale never drops below 1, so images are shrunk to fit the page but never
            // enlarged. A 1200 by 800 image on a 600 by 800 page gives max(1, 2, 1) = 2, a size of
            // 600 by 400, placed at x 0 and y 200.
            var scaleFactor = Math.Max(1, size.Width / document.GetBodySection().Last().GetOptions().PageWidth);
            scaleFactor = Math.Max(scaleFactor, size.Height / document.GetBodySection().Last().GetOptions().PageHeight);

            var width = size.Width / scaleFactor;
            var height = size.Height / scaleFactor;
            var x = (document.GetBodySection().Last().GetOptions().PageWidth - width) / 2;
            var y = (document.GetBodySection().Last().GetOptions().PageHeight - height) / 2;

            picture.SetPicture(ContextualNode.CreateSession(new Measurement(x, LengthUnit.Point, DataSource2.Page), new EndPoint(y, LengthUnit.Point, ArrowKind2.Page), new ColorRange(width, height)));
            picture.GetPicture().SetWrapStyle(WrapStyle.Floating);
            ((ChildElement)document).GetContent().GetLast().Append(((ChildElement)picture).GetContent());
        }
        return document;
    }
}
