using LanlaZa.ApplicationServices;

namespace Singletons
{
    internal static class SingletonHolder02413
    {
        internal static string GetName(Document document) => document.Name;
    }
}
