using System.Xml.Linq;

namespace Singletons
{
    internal static class XmlNamespaceFactory
    {
        internal static XNamespace GetNamespace(string name) => XNamespace.Get(name);
    }
}
