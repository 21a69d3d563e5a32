using System.Collections.Generic;
using System.Xml.Linq;

namespace Singletons
{
    internal static class XmlDescendantFinder
    {
        internal static IEnumerable<XElement> FindElements(XElement element, XName name) => element.Descendants(name);
        internal static IEnumerable<XElement> SelectElements(XElement element, XName name) => element.Descendants(name);
    }
}
