using System.Xml;

namespace Singletons
{
    internal static class XmlNameTableProvider
    {
        internal static XmlNameTable Invoke(XmlDocument document) => document.NameTable;
    }
}
