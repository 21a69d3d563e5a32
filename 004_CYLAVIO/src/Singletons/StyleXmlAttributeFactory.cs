using System.Xml.Linq;

namespace Singletons
{
    internal static class StyleXmlAttributeFactory
    {
        internal static XAttribute Invoke(XName name, object value) => new XAttribute(name, value);
    }
}
