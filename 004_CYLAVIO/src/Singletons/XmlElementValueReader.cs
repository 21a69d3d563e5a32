using System.Xml.Linq;

namespace Singletons
{
    internal static class XmlElementValueReader
    {
        internal static string GetValue(XElement element) => element.Value;
    }
}
