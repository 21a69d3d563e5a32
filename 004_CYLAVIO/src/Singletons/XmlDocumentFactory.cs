using System.Xml;

namespace Singletons
{
    internal static class XmlDocumentFactory
    {
        internal static XmlDocument Invoke() => new XmlDocument();
    }
}
