using System.Xml;

namespace Singletons
{
    internal static class XmlNodeTextReader
    {
        internal static string Invoke(XmlNode node) => node.InnerText;
    }
}
