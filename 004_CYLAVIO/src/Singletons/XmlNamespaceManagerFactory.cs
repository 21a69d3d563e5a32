namespace Singletons
{
    internal static class XmlNamespaceManagerFactory
    {
        internal static System.Xml.XmlNamespaceManager Invoke(System.Xml.XmlNameTable nameTable) => new System.Xml.XmlNamespaceManager(nameTable);
    }
}
