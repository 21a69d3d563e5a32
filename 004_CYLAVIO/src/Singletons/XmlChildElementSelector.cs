using System.Collections.Generic;
using System.Xml.Linq;

namespace Singletons
{
    internal static class XmlChildElementSelector
    {
        internal static IEnumerable<XElement> GetElements(XElement element, XName name) => element.Elements(name);
        internal static IEnumerable<XElement> SelectElements(XElement element, XName name) => element.Elements(name);
    }
}
