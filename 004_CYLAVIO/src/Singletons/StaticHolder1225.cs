using System.Xml;

namespace Singletons
{
    internal static class StaticHolder1225
    {
        internal static string Invoke(XmlNode node) => node.InnerText;
    }
}
