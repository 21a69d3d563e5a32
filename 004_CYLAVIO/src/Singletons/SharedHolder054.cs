using System.Collections.Generic;
using System.Xml.Linq;

namespace Singletons
{
    internal static class SharedHolder054
    {
        internal static IEnumerable<XElement> FindElements(XElement element, XName name) => element.Descendants(name);
        internal static IEnumerable<XElement> SelectElements(XElement element, XName name) => element.Descendants(name);
    }
}
