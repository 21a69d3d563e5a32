namespace Singletons
{
    internal static class XmlSingleNodeSelector
    {
        internal static System.Xml.XmlNode Invoke(System.Xml.XmlNode node, string xpath, System.Xml.XmlNamespaceManager namespaces) => node.SelectSingleNode(xpath, namespaces);
    }
}
