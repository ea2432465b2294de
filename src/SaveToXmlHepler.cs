/*
 * Turns object graphs into XML and back by reflection, through one static XmlConverter shared by
 * every call. The converter keeps handlers for single-value types, keyed by exact type, and a list
 * of registered composite types used to find a list item's type from its element name. Save asks
 * GetXObject for an element named after the object's type and writes it to disk. Load registers
 * the type, reads the file and has TryParse fill the given object's members in place. Lists,
 * handler types, enums and other objects each take their own branch, both when writing and when
 * reading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Misc
{
    public class SaveToXmlHepler
    {
        /// <summary>
        /// Static, so every registration is process-wide and every Save and Load goes through this
        /// one instance.
        /// </summary>
        private static XmlConverter converter = new XmlConverter();
        private class XmlConverter
        {
            /// <summary>
            /// Maps a type to the handler that writes and reads it as a single value. The
            /// constructor fills it with ten built-in types before any registration can run.
            /// </summary>
            public Dictionary<Type, IBaseSaveToXml> base_elements = new Dictionary<Type, IBaseSaveToXml>();
            /// <summary>
            /// Composite types are matched to list item elements by their short Name, and the first
            /// match wins, so two registered types with the same name resolve to whichever was
            /// registered first.
            /// </summary>
            public List<Type> elements = new List<Type>();
            public XmlConverter()
            {
                base_elements.Add(typeof(bool), new BaseSaveToXml_Bool());
                base_elements.Add(typeof(int), new BaseSaveToXml_Int());
                base_elements.Add(typeof(uint), new BaseSaveToXml_UInt32());
                base_elements.Add(typeof(UInt16), new BaseSaveToXml_UInt16());
                base_elements.Add(typeof(double), new BaseSaveToXml_Double());
                base_elements.Add(typeof(float), new BaseSaveToXml_Float());
                base_elements.Add(typeof(string), new BaseSaveToXml_String());
                base_elements.Add(typeof(TimeSpan), new BaseSaveToXml_TimeSpan());
                base_elements.Add(typeof(DateTime), new BaseSaveToXml_DateTime());
                base_elements.Add(typeof(System.Net.IPEndPoint), new BaseSaveToXml_IPEndPoint());
            }
            public void Regist(Type type, IBaseSaveToXml ie)
            {
                // The first handler registered for a type stays, and later ones are ignored, so
                // built-in handlers cannot be replaced.
                if (!base_elements.Keys.Contains(type))
                {
                    base_elements.Add(type, ie);
                }
            }
            public void Regist(Type type)
            {
                // Adds the type only if it is not already listed, so the static constructors and
                // Load can register the same type repeatedly.
                var count = (from e in elements where e.Equals(type) select e).Count();
                if (count == 0) elements.Add(type);
            }
            public XObject GetXObject(string name, object value)
            {
                // A null value returns null, and every caller skips null results, so null members
                // are left out of the XML entirely.
                if (value == null) return null;

                var type = value.GetType();
                // Arrays also implement IList. Each item becomes a child named by its runtime
                // type, so a List<int> holding 1 and 2 gives <Name><Int32 value="1"/><Int32
                // value="2"/></Name>, because the int handler wraps an element around the value
                // when the name equals "Int32".
                if (typeof(System.Collections.IList).IsAssignableFrom(type)
                    || type.BaseType.Equals(typeof(System.Array)))
                {
                    XElement xele = new XElement(name);
                    var list = (value as System.Collections.IList);

                    foreach (var v in list)
                    {
                        var vxml = GetXObject(v.GetType().Name, v);
                        if (vxml != null)
                        {
                            xele.Add(vxml);
                        }

                    }
                    return xele;

                }
                if (base_elements.Keys.Contains(type))
                {
                    var ie = base_elements[type];
                    return ie.GetXObject(name, value);
                }
                else if (type.BaseType.Equals(typeof(Enum)))
                {
                    // Enums are written as an attribute holding the member name text.
                    return new XAttribute(name, value.ToString());
                }

                {
                    List<string> plist = new List<string>();

                    // For a Range, GetSavePropertyNames yields Begin and End, and since the int
                    // handler writes non-"Int32" names as attributes, the result is <Range
                    // Begin="3" End="8"/>.
                    if (typeof(ISaveToXml).IsAssignableFrom(type))
                    {
                        plist.AddRange((value as ISaveToXml).GetSavePropertyNames());
                    }
                    // With no ISaveToXml or an empty name list, every public property is listed
                    // and then every public field.
                    if (plist.Count() == 0)
                    {
                        plist.AddRange(type.GetProperties().Select((p) => { return p.Name; }));
                        plist.AddRange(type.GetFields().Select((p) => { return p.Name; }));
                    }


                    XElement xele = new XElement(name);

                    foreach (var pn in plist)
                    {
                        // Each name is looked up as a property first, then as a field, and names
                        // matching neither are skipped without error.
                        PropertyInfo pi = type.GetProperty(pn);
                        if (pi != null)
                        {
                            object p = pi.GetValue(value, null);
                            var pxml = GetXObject(pn, p);
                            if (pxml != null) xele.Add(pxml);
                            continue;
                        }

                        FieldInfo fi = type.GetField(pn);
                        if (fi != null)
                        {
                            object p = fi.GetValue(value);
                            var pxml = GetXObject(pn, p);
                            if (pxml != null) xele.Add(pxml);
                            continue;
                        }
                    }
                    return xele;
                }

            }

            /// <summary>
            /// Reads xobj back into value for the given type. Lists and composite objects are
            /// filled in place rather than replaced, and recursion follows the same branch order as
            /// GetXObject.
            /// </summary>
            public bool TryParse(Type type, XObject xobj, ref object value)
            {
                if (typeof(System.Collections.IList).IsAssignableFrom(type)
                    || (type.BaseType != null && type.BaseType.Equals(typeof(System.Array))))
                {
                    // The list must already exist, because this branch never creates one. It is
                    // cleared so that the parsed items replace the old contents.
                    if (value == null) return false;
                    var list = (value as System.Collections.IList);
                    list.Clear();
                    var listElement = xobj as XElement;
                    int count = 0;


                    foreach (var item in listElement.Elements())
                    {
                        // Handler types are found by their short name, so an element named Int32
                        // matches typeof(int). Item elements that match neither a handler nor a
                        // registered type are skipped.
                        var handlers = base_elements.Where(e => e.Key.Name.CompareTo(item.Name.LocalName) == 0);
                        if (handlers.Count() > 0)
                        {
                            var handler = handlers.First();
                            object val = null;
                            // The handler's result is not checked, so an item that fails to parse
                            // is stored as null.
                            handler.Value.TryParse(item, ref val);
                            // Fixed-size lists such as arrays are overwritten from slot 0 onward,
                            // and items beyond their length are dropped.
                            if (list.IsFixedSize)
                            {
                                if (count < list.Count)
                                {
                                    list[count] = val;
                                    count++;
                                }
                            }
                            else
                            {
                                list.Add(val);
                            }
                        }
                        else
                        {

                            var types = elements.Where(e => e.Name.CompareTo(item.Name.LocalName) == 0);
                            if (types.Count() > 0)
                            {
                                var itemType = types.First();
                                // A composite item is made with its parameterless constructor and
                                // then filled recursively.
                                object val = Activator.CreateInstance(itemType);

                                this.TryParse(itemType, item, ref val);
                                if (list.IsFixedSize)
                                {
                                    if (count < list.Count)
                                    {
                                        list[count] = val;
                                        count++;
                                    }
                                }
                                else
                                {
                                    list.Add(val);
                                }
                            }


                        }
                    }
                    return true;
                }

                if (base_elements.Keys.Contains(type))
                {
                    IBaseSaveToXml ie = base_elements[type];
                    return ie.TryParse(xobj, ref value);
                }
                else if (type.BaseType != null && type.BaseType.Equals(typeof(Enum)))
                {
                    string vs = "";

                    if (xobj is XElement)
                    {
                        var xa = (xobj as XElement).Attribute("value");
                        if (xa != null) vs = xa.Value;
                    }
                    else if (xobj is XAttribute)
                    {
                        vs = (xobj as XAttribute).Value;
                    }

                    // Enum.Parse throws on an empty or unknown name, and nothing here catches it,
                    // so the exception reaches Load's caller.
                    value = Enum.Parse(type, vs);
                    return true;
                }

                // A missing object is created. An existing one is kept, so nested objects and
                // lists that the parent's constructor made are filled rather than rebuilt.
                if (value == null) value = Activator.CreateInstance(type);
                var ea = xobj as XElement;
                // Attributes carry single values and child elements carry nested objects and
                // lists. Both are matched by local name to a property first, then to a field.
                foreach (XAttribute xa in ea.Attributes())
                {
                    PropertyInfo pi = type.GetProperty(xa.Name.LocalName);

                    if (pi != null)
                    {
                        Type ptype = pi.PropertyType;
                        // The current value is read first so that a nested list or object can be
                        // filled in place before it is assigned back.
                        object p = pi.GetValue(value, null);
                        this.TryParse(ptype, xa, ref p);
                        // Setter failures are swallowed, so a property without a usable setter
                        // keeps its old value and parsing goes on.
                        try
                        {
                            pi.SetValue(value, p, null);
                        }
                        catch
                        {
                        }
                        continue;
                    }

                    FieldInfo fi = type.GetField(xa.Name.LocalName);
                    if (fi != null)
                    {
                        Type ftype = fi.FieldType;
                        object p = fi.GetValue(value);
                        this.TryParse(ftype, xa, ref p);
                        // Unlike the property path, a field assignment is not wrapped in a try
                        // block.
                        fi.SetValue(value, p);
                        continue;
                    }
                }

                foreach (XElement xa in ea.Elements())
                {
                    PropertyInfo pi = type.GetProperty(xa.Name.LocalName);

                    if (pi != null)
                    {
                        Type ptype = pi.PropertyType;
                        object p = pi.GetValue(value, null);
                        this.TryParse(ptype, xa, ref p);
                        try
                        {
                            pi.SetValue(value, p, null);
                        }
                        catch
                        {
                        }
                        continue;
                    }
                    FieldInfo fi = type.GetField(xa.Name.LocalName);
                    if (fi != null)
                    {
                        Type ftype = fi.FieldType;
                        object p = fi.GetValue(value);
                        this.TryParse(ftype, xa, ref p);
                        fi.SetValue(value, p);
                        continue;
                    }
                }
                return true;




            }

        }
        public static void Regist(Type type, IBaseSaveToXml ie)
        {
            converter.Regist(type, ie);
        }
        public static void Regist(Type type)
        {
            converter.Regist(type);
        }
        /// <summary>
        /// Registering obj's type lets lists of it be read back. A missing or unreadable file is
        /// replaced by a Save of obj's current state, and Load returns that result.
        /// </summary>
        public static bool Load(string path, object obj)
        {
            Type type = obj.GetType();
            Regist(type);
            if (!File.Exists(path)) return Save(path, obj);
            XElement xobj = null;
            try
            {
                xobj = XElement.Load(path);
            }
            catch (Exception)
            {

            }
            if (xobj == null)
            {
                return Save(path, obj);
            }
            else
            {
                // The result of TryParse is ignored, and a replacement assigned through ref
                // reaches only this parameter, so only changes to obj's own members reach the
                // caller.
                converter.TryParse(type, xobj, ref obj);
                return true;
            }
        }
        public static bool Save(string path,object obj)
        {
            if (obj == null) return false;
            Type type = obj.GetType();            

            // The root element takes the short type name, for example Range.
            XObject xobj = converter.GetXObject(type.Name,obj);
            string dirname = Path.GetDirectoryName(path);
            // A bare file name has no directory part, so nothing is created for it.
            if (!string.IsNullOrEmpty(dirname))
            {
                if (!Directory.Exists(dirname))
                {
                    Directory.CreateDirectory(dirname);
                }
            }
            if (xobj != null)(xobj as XElement).Save(path);
            // Returns false only for a null object, and true once the tree has been handed to
            // XElement.Save.
            return true;
        }
    }

    /// <summary>
    /// The element form, with a value attribute, is used only when the name equals "UInt32", as it
    /// does for list items. Any other name gives a bare attribute. TryParse accepts either form.
    /// </summary>
    internal class BaseSaveToXml_UInt32 : IBaseSaveToXml
    {
        public XObject GetXObject(string name, object value)
        {

            if (name.CompareTo(typeof(uint).Name) == 0)
                return new XElement(name, GetXObject("value", value));

            return new XAttribute(name, value.ToString());

        }
        public virtual bool TryParse(XObject xobj, ref object value)
        {

            string vs = "";

            if (xobj is XElement)
            {
                var xa = (xobj as XElement).Attribute("value");
                if (xa != null) vs = xa.Value;
            }
            else if (xobj is XAttribute)
            {
                vs = (xobj as XAttribute).Value;
            }

            UInt32 val = 0;
            // On a parse failure value is left untouched and false is returned, so a missing
            // attribute, read as the empty string, fails here.
            if (UInt32.TryParse(vs, out val))
            {
                value = val;
                return true;
            }
            return false;
        }


    }
    /// <summary>
    /// Works like the UInt32 handler, but the element form applies only to the name "Int32".
    /// </summary>
    internal class BaseSaveToXml_Int : IBaseSaveToXml
    {
        public XObject GetXObject(string name, object value)
        {

            if (name.CompareTo(typeof(int).Name) == 0)
                return new XElement(name, GetXObject("value", value));

            return new XAttribute(name, value.ToString());

        }
        public virtual bool TryParse(XObject xobj, ref object value)
        {

            string vs = "";

            if (xobj is XElement)
            {
                var xa = (xobj as XElement).Attribute("value");
                if (xa != null) vs = xa.Value;
            }
            else if (xobj is XAttribute)
            {
                vs = (xobj as XAttribute).Value;
            }

            int val = 0;
            if (int.TryParse(vs, out val))
            {
                value = val;
                return true;
            }
            return false;
        }


    }

    internal class BaseSaveToXml_String : IBaseSaveToXml
    {
        public XObject GetXObject(string name, object value)
        {

            if (name.CompareTo(typeof(string).Name) == 0)
                return new XElement(name, GetXObject("value", value));

            return new XAttribute(name, value.ToString());

        }
        public bool TryParse(XObject xobj, ref object value)
        {

            string vs = "";

            if (xobj is XElement)
            {
                var xa = (xobj as XElement).Attribute("value");
                if (xa != null) vs = xa.Value;
            }
            else if (xobj is XAttribute)
            {
                vs = (xobj as XAttribute).Value;
            }

            // This never fails: a missing value attribute or an unexpected XObject yields the
            // empty string.
            value = vs;
            return true;
        }


    }
}
