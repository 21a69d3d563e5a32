using System.Xml;

namespace Singletons
{
    internal static class XmlDocumentStringLoader
    {
        internal static void Invoke(XmlDocument document, string xml) => document.LoadXml(xml);
    }
}
