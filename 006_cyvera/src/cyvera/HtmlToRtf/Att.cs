/*
 * Holds one style attribute of a tag, both as parsed values (an enum name, a float with its
 * measurement unit and type, and an object value) and as raw text in strings and ByteClass
 * buffers. Copy makes one Att take over another's contents.
 */
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using cyvera;
namespace cyvera
{
    public partial class Converter
    {
    //attribut of tags
    //after embedding of stylesheet <b> <I ...

    public class Att
    {
        public eCssStyleName name;
        public string nameS;
        public string valueS;
        public ByteClass nameBC;
        public ByteClass valueBC;
        public float valueFloat;
        public eMeasurement valueMeasure;
        public eValueType valueType;
        public object value;   //color,width

        //default constructor
        public Att()
        {
            name = eCssStyleName.Undefined;
            nameBC = new ByteClass();
            valueBC = new ByteClass();
            valueFloat = 0;
            valueMeasure = eMeasurement.Undefined; //undefined value
            valueType = eValueType.Undefined;
        }
        /// <summary>
        /// Clears and refills this object's own nameBC and valueBC rather than taking a's buffers,
        /// so the two Att objects never share those ByteClass instances. The value field copies the
        /// same object reference.
        /// </summary>
        public void Copy(Att a)
        {
            name = a.name;
            nameS = a.nameS;
            valueS = a.valueS;
            nameBC.Clear();
            nameBC.Add(a.nameBC);
            valueBC.Clear();
            valueBC.Add(a.valueBC);
            valueFloat = a.valueFloat;
            valueMeasure = a.valueMeasure;
            valueType = a.valueType;
            value = a.value;
        }
        //end class Att
    }
}
}
