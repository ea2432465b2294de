/*
 * Converts a UInt16 to and from XML. Under the name "UInt16" it becomes an element holding a value
 * attribute; under any other name it becomes a plain attribute.
 */
using System;
namespace Misc
{
    class BaseSaveToXml_UInt16 : IBaseSaveToXml
    {
        public System.Xml.Linq.XObject GetXObject(string name, object value)
        {
            if (name.CompareTo(typeof(UInt16).Name) == 0)
            {
                return new System.Xml.Linq.XElement(name, GetXObject("value", value));

            }
            else
            {
                return new System.Xml.Linq.XAttribute(name, value.ToString());
            }
        }
        public virtual bool TryParse(System.Xml.Linq.XObject xobj, ref object value)
        {
            string str = "";
            if (xobj is System.Xml.Linq.XElement)
            {
                System.Xml.Linq.XAttribute attribute = (xobj as System.Xml.Linq.XElement).Attribute("value");
                if (attribute != null) str = attribute.Value;
            }
            else if (xobj is System.Xml.Linq.XAttribute)
            {
                str = (xobj as System.Xml.Linq.XAttribute).Value;
            }
            UInt16 result = 0;
            // An XObject of neither kind, a missing value attribute, or text outside 0..65535
            // fails the parse, returns false and leaves value unchanged.
            if (UInt16.TryParse(str, out result))
            {
                value = result;
                return true;
            }
            else return false;
        }
    }
}
