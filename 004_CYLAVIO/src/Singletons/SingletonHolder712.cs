namespace Singletons
{
    internal static class SingletonHolder712
    {
        internal static System.Xml.Linq.XName Invoke(string name) => System.Xml.Linq.XName.Get(name);
    }
}
