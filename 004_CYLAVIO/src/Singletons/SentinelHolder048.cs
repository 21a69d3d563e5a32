using LanlaZa.ApplicationServices;

namespace Singletons
{
    internal static class SentinelHolder048
    {
        internal static string GetValue(Document document) => document.Name;
    }
}
