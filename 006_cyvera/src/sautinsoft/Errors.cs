/*
 * Holds a numeric error code and formats it as "code: text". Only code 0 has text ("Ok").
 */
namespace sautinsoft
{
    public class Errors
    {
        public int Code;

        public Errors()
        {
            Code = 0;
        }

        public ByteClass ErrorString()
        {
            ByteClass es = new ByteClass();
            es.Add(Code.ToString());
            es.Add(": ");
            switch (Code)
            {
                case 0: es.Add("Ok"); break;
            }
            return es;
        }
    }
}
