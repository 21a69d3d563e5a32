using System.Xml.Linq;

namespace Singletons
{
    internal static class Marble2
    {
        internal static XName GetName(XNamespace ns, string localName) => ns.GetName(localName);
    }
}
