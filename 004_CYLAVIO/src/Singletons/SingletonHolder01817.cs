using System.Xml;

namespace Singletons
{
    internal static class SingletonHolder01817
    {
        internal static XmlDocument Invoke() => new XmlDocument();
    }
}
