using System.Collections.Generic;
using System.Xml.Linq;

namespace Singletons
{
    internal static class XmlAncestorSelector
    {
        internal static IEnumerable<XElement> SelectElements(XElement element, XName name) => element.Ancestors(name);
    }
}
