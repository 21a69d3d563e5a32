using System.Xml;

namespace Singletons
{
    internal static class NamespaceRegistrar
    {
        internal static void Invoke(XmlNamespaceManager manager, string prefix, string uri) => manager.AddNamespace(prefix, uri);
    }
}
