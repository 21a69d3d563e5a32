using LanlaZa.ApplicationServices;

namespace Singletons
{
    internal static class DocumentNameGetter
    {
        internal static string GetName(Document document) => document.Name;
    }
}
