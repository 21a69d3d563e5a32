namespace Singletons
{
    internal static class XNameFactory
    {
        internal static System.Xml.Linq.XName Invoke(string name) => System.Xml.Linq.XName.Get(name);
    }
}
