/*
 * Builds the dictionary body of a PDF link annotation. The constructor writes the annotation type
 * and link subtype. WriteRect then adds the clickable rectangle with a black colour and a
 * zero-width border, and WriteURI adds a URI action with invert highlighting.
 */
using System;
using System.Globalization;

namespace sautinsoft
{
    public class Annots : CustomObject
    {
        public Annots(XRef xref, TextFormat tf)
            : base(xref)
        {
            WriteType();
        }

        private void WriteType()
        {
            s.Add("/Type /Annot\r");
            s.Add("/Subtype /Link\r");
        }

        public void WriteRect(float x1, float y1, float x2, float y2)
        {
            s.Add("/Rect [ ");
            // An empty culture name gives the invariant culture, so decimals always use a period;
            // 12.5 prints as "12.50".
            s.Add(x1.ToString("#.00", new CultureInfo("")));
            s.Add(" ");
            s.Add(y1.ToString("#.00", new CultureInfo("")));
            s.Add(" ");
            s.Add(x2.ToString("#.00", new CultureInfo("")));
            s.Add(" ");
            s.Add(y2.ToString("#.00", new CultureInfo("")));
            s.Add(" ] \r");
            s.Add("/C [ 0 0 0 ]\r");
            s.Add("/Border [ 0 0 0 ]\r");
        }

        public void WriteURI(ByteClass urlname)
        {
            s.Add("/A << /URI (");
            s.Add(urlname);
            s.Add(") /S /URI >>\r");
            s.Add("/H /I\r");
        }
    }
}
