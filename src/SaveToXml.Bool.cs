/*
 * Turns a bool into LINQ to XML and back. Under any other name it becomes an attribute holding its
 * text. Under the type name "Boolean" it becomes an element of that name wrapping a "value"
 * attribute. Reading accepts either shape and parses the text with bool.TryParse.
 */
namespace Misc
{
    using System.Xml.Linq;

    internal class BaseSaveToXml_Bool : IBaseSaveToXml
    {
        public XObject GetXObject(string name, object value)
        {
            if (name.CompareTo(typeof(bool).Name) == 0)
            {
                // The recursive call uses the name "value", so it takes the attribute branch and
                // produces <Boolean value="True" />.
                return new XElement(name, GetXObject("value", value));
            }
            else return new XAttribute(name, value.ToString());
        }

        public bool TryParse(XObject xobj, ref object value)
        {
            string text = "";
            // An element without a "value" attribute, or any other XObject kind, leaves text
            // empty, so parsing fails and value is not touched.
            if (xobj is XElement)
            {
                XElement xelement = xobj as XElement;
                XAttribute xattribute = xelement.Attribute("value");
                if (xattribute != null)
                    text = xattribute.Value;
            }
            else if (xobj is XAttribute)
            {
                XAttribute xattribute = xobj as XAttribute;
                text = xattribute.Value;
            }
            bool result = default(bool);
            if (bool.TryParse(text, out result))
            {
                value = result;
                return true;
            }
            else
                return false;
        }
    }
}
