namespace Misc
{
    using System.Xml.Linq;

    public interface IBaseSaveToXml
    {
        XObject GetXObject(string name, object value);

        bool TryParse(XObject xobj, ref object value);
    }
}
