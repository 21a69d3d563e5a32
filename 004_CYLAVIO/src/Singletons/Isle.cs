using System.Xml;

namespace Singletons
{
    internal static class Isle
    {
        internal static void Invoke(XmlDocument document, string xml) => document.LoadXml(xml);
    }
}
