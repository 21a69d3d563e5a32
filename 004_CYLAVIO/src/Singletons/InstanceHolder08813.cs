using System.Xml.Linq;

namespace Singletons
{
    internal static class InstanceHolder08813
    {
        internal static XNamespace GetNamespace(string name) => XNamespace.Get(name);
    }
}
