using System.Xml.Linq;

namespace Singletons
{
    internal static class XElementFactory
    {
        internal static XElement CreateElement(XName name, object content) => new XElement(name, content);
        internal static XElement Invoke(XName name, object content) => new XElement(name, content);
    }
}
