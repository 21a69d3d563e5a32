using System.Xml.Linq;

namespace Singletons
{
    internal static class XmlQualifiedNameBuilder
    {
        internal static XName GetName(XNamespace ns, string localName) => ns.GetName(localName);
    }
}
