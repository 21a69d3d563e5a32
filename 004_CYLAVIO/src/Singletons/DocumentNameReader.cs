using LanlaZa.ApplicationServices;

namespace Singletons
{
    internal static class DocumentNameReader
    {
        internal static string GetValue(Document document) => document.Name;
    }
}
