using System.Xml.Linq;

namespace Singletons
{
    internal static class HarborAnchor2
    {
        internal static XAttribute Invoke(XName name, object value) => new XAttribute(name, value);
    }
}
