/*
 * Contracts for XML conversion: one lists the property names to save, and the other turns a named
 * value into an XObject and parses it back.
 */
using System.Dynamic;
using System.Xml.Linq;


namespace Misc
{
    /// <summary>
    /// 本类型用来表示能够与XmlBase文件互相直接转换的类型
    /// 只要实现该接口，则SaveToXmlHelper可以自动支持关系属性的转换
    /// </summary>
    public interface ISaveToXml
    {
        string[] GetSavePropertyNames();
    }

    public interface IBaseSaveToXml
    {
        XObject GetXObject(string name, object value);
        bool TryParse(XObject xobj, ref object value);
    }
}
