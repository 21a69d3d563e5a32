using System.Xml.Linq;

namespace Singletons
{
    internal static class InstanceHolder80
    {
        internal static string GetValue(XElement element) => element.Value;
    }
}
