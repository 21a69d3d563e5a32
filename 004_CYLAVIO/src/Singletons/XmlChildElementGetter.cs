using System.Xml;

namespace Singletons
{
    internal static class XmlChildElementGetter
    {
        internal static XmlElement Invoke(XmlNode node, string name) => node[name];
    }
}
