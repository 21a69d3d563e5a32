using System.Xml;

namespace Singletons
{
    internal static class PathGeometry
    {
        internal static XmlElement Invoke(XmlNode node, string name) => node[name];
    }
}
