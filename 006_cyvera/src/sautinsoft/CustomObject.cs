/*
 * Base for PDF indirect objects. The constructor registers the object with the XRef, then
 * subclasses append dictionary entries to s. ToBytes wraps s in the "num gen obj << … >> endobj"
 * frame, and GetRef gives the "num gen R" reference that other objects embed. num and gen are
 * never assigned here, yet both methods print them.
 */
namespace sautinsoft
{
    public class CustomObject
    {
        public int num;
        public int gen;
        public ObjectType type;
        public int len;
        protected ByteClass s;		// содержимое объекта
        protected Errors err;

        public CustomObject(XRef xref)
        {
            err = new Errors();
            type = ObjectType.Custom;
            s = new ByteClass();
            len = 0;
            // Registration happens before any subclass constructor body adds content.
            xref.AddEntry(this);
        }

        protected ByteClass StrBegin()
        {
            ByteClass b = new ByteClass(100);
            b.Add(num.ToString());
            b.Add(" ");
            b.Add(gen.ToString());
            b.Add(" ");
            b.Add("obj\r<<\r");
            // len is added to, not reset, so across one ToBytes call it sums the header, body and
            // trailer lengths.
            len += b.len;
            return b;
        }

        protected ByteClass StrEnd()
        {
            ByteClass b = new ByteClass(30);
            b.Add(">>\rendobj\r");
            len += b.len;
            return b;
        }

        public virtual ByteClass ToBytes()
        {
            ByteClass bc = new ByteClass();
            bc.Add(StrBegin());
            bc.Add(s);
            len += s.len;
            bc.Add(StrEnd());
            return bc;
        }

        public ByteClass GetRef()
        {
            ByteClass bc = new ByteClass();
            bc.Add(num.ToString());
            bc.Add(" ");
            bc.Add(gen.ToString());
            bc.Add(" ");
            bc.Add("R");
            return bc;
        }
    }
}
