namespace Singletons
{
    internal static class SingletonHolder09616
    {
        internal static System.Xml.XmlNamespaceManager Invoke(System.Xml.XmlNameTable nameTable) => new System.Xml.XmlNamespaceManager(nameTable);
    }
}
